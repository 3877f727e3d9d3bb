/*
 * Turns pointer drags into physical curves. UpdateDraw maps the pointer to world units. Each new
 * point at least 0.1 from the previous one becomes a thin box collider under the current curve's
 * CompositeCollider2D, unless the segment crosses something on raycastMask; a blocked segment is
 * shown as a gray line instead. Each segment uses up ink from curDistance, and running out ends
 * the curve. A finished curve either merges into an older curve it touches or becomes its own
 * dynamic body, re-centred on its centre of mass, and the first kept curve is reported to
 * HG_Controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class HG_Draw : MonoBehaviour
{      
    /// <summary>
    /// Assigned in Awake. HG_Controller reaches the drawing tool through this reference.
    /// </summary>
    public static HG_Draw Instance;

    public bool isDrawEnabled;

    [Header("Input")]
    public Vector2 mouse;
    /// <summary>
    /// Previous pointer sample. Vector2.zero means there is no previous sample, so a pointer
    /// exactly at the origin is read the same way.
    /// </summary>
    public Vector2 oldMouse;
    /// <summary>
    /// Full width and height of the drawing area in world units, set by HG_Controller.SetLevelSize.
    /// </summary>
    public Vector2 worldSize;

    [Header("Prefab")]
    public GameObject colliderPrefab;
    public GameObject boxcColliderPrefab;

       private float tempFloat;
    private Vector3 tempVec;

    private float screenWidth;
    private float screenHeight;

    [Header("Info")]
    public GameObject curCurve;
    public CompositeCollider2D curColl;
    /// <summary>
    /// Points of the curve being drawn. The last one is the start of the next segment.
    /// </summary>
    public List<Vector2> curPoints = new List<Vector2>();

    [Header("Distance Draw")]
    public float maxDistance;
    /// <summary>
    /// Ink left. It starts at maxDistance and falls by each segment's length.
    /// </summary>
    public float curDistance;
    public UI2DSprite distanceBar;
    public UILabel percentLabel;

    [Header("Pen")]
    public Transform pen;
    public float penMaxRotation;
    float penSwingPhase;
    bool isPenRight;

    [Header("Gray Line")]
    public Transform grayLine;


        public LayerMask raycastMask;
    private RaycastHit2D raycastHit2D;
    private RaycastHit2D[] hits;

    [Header("Colors")]
    public HG_Colors[] colorsPresets;
    private Color[] curColors;
    /// <summary>
    /// Index of the last colour used. GetNextColor advances before reading, so with three colours
    /// the order is 1, 2, 0, 1.
    /// </summary>
    private int currentColorNum;



    [Header("Curves (For Delete)")]
    public List<GameObject> curves = new List<GameObject>();
    /// <summary>
    /// Segment transforms of the curve being built or merged. ActivateCollider moves these when it
    /// re-centres a body.
    /// </summary>
    private List<Transform> boxColliders = new List<Transform>();

    [Header("Sound")]
    public AudioSource soundMel;

    /// <summary>
    /// Must run before the first segment is added, since GetNextColor reads curColors.
    /// </summary>
    public void SetColor(int index)
    {
        curColors = colorsPresets[index].colors;
    }

    private Color GetNextColor()
    {
        currentColorNum++;
        if (currentColorNum >= curColors.Length)
        {
            currentColorNum = 0;
        }
            
        return curColors[currentColorNum];
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Input.simulateMouseWithTouches = true;
    }

    public void DrawSetEnable(bool _isEnable)
    {
        isDrawEnabled = _isEnable;

        if (isDrawEnabled)
        {
            
        }
        else
        {
            // Clearing the last sample means the next enabled frame starts fresh instead of
            // linking to an old position.
            oldMouse = Vector2.zero;
        }
    }

    void Update()
    {
        if (isDrawEnabled) { UpdateDraw(); }
        else
        {
            if (soundMel.isPlaying)
            {
                soundMel.Stop();
            }
        }
    }

    void UpdatePen(Vector3 _newPos, float deltaRotation)
    {
        pen.transform.position = _newPos;

        

        penSwingPhase += deltaRotation;
        // The phase advances by the distance moved, so the pen swings between -45 and -15 degrees
        // only while the pointer moves.
        pen.transform.rotation = Quaternion.Euler(0, 0, -30 + Mathf.Sin(penSwingPhase) * 15);
    }    

    void UpdateDraw()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        mouse = Input.mousePosition;

        // Example on a 1920×1080 screen with worldSize (10, 10): pointer (1440, 810) becomes (480,
        // 270) from the centre, then (0.25, 0.25), then x 0.25 × 1.78 × 10 ≈ 4.44 and y 2.5.
        mouse.x -= screenWidth * 0.5f;
        mouse.y -= screenHeight * 0.5f;

        mouse.x = mouse.x / screenWidth;
        mouse.y = mouse.y / screenHeight;

        mouse.x *= screenWidth / screenHeight * worldSize.x;
        mouse.y *= worldSize.y;
       

        // Sound state is checked every 20 frames. It plays while the pointer moves with the button
        // held on an active curve and pauses otherwise.
        if (Time.frameCount % 20 == 0)
        {
            if (mouse != oldMouse && Input.GetMouseButton(0) && curCurve != null)
            {
                if (soundMel.isPlaying == false)
                {
                    soundMel.Play();
                }                
            }
            else
            {
                soundMel.Pause();
            }
        }

        // Above y 4.5 in world units, the pointer ends the current curve and nothing is drawn.
        if (mouse.y > 4.5f)
        {
            EndCurve();
            oldMouse = mouse;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            NewCurve();
        }

        if (Input.GetMouseButtonUp(0))
        {
            EndCurve();

            oldMouse = mouse;
            return;
        }

        // With the button up the previous sample is cleared, so the next press does not link to
        // the old position.
        if (Input.GetMouseButton(0) == false)
        {
            oldMouse = Vector2.zero;
            return;
        }

        if (curCurve == null)
        {            
            oldMouse = mouse;
            return;
        }

        UpdatePen(mouse, (mouse - oldMouse).magnitude);

        // The first sample of a press adds a point even without movement. Later samples add one
        // only when the pointer has moved.
        if (oldMouse != Vector2.zero)
        {
            if (mouse != oldMouse)
            {
                TryAddNewPoint(mouse);
            }
        }
        else
        {
            TryAddNewPoint(mouse);
        }

        oldMouse = mouse;
    }    

    /// <summary>
    /// No curve is started without ink. Otherwise a new composite object is created and tracked in
    /// curves so ResetDraw can destroy it.
    /// </summary>
    void NewCurve()
    {
        if(curDistance<=0)
        {
            return;
        }

        curPoints.Clear();

        curCurve = Instantiate(colliderPrefab);
        curves.Add(curCurve);

        curColl = curCurve.GetComponent<CompositeCollider2D>();        
        boxColliders.Clear();
    }

    void EndCurve()
    {
        if(curCurve!=null)
        {
            // A press that added no segments leaves an empty object, which is removed from curves
            // and destroyed.
            if (boxColliders.Count == 0)
            {
                curves.Remove(curCurve);
                Destroy(curCurve);
            }
            else
            {
                // Kept curves stay in the list, so a count of one here means this is the first
                // kept curve since the last reset.
                if (curves.Count == 1)
                {
                    HG_Controller.Instance.FirstCurveWasCreated();
                }

                if (CheckEndCurve() == false)
                {
                    ActivateCollider();
                }
            }

            curCurve = null;

            pen.gameObject.SetActive(false);
            SetActiveGrayLine(false);
        }
    }    

    /// <summary>
    /// Casts along each segment of the new curve. The first hit tagged HG_Curve merges the new
    /// segments into that older curve, whose body is then re-centred. Returns false when there is
    /// no such hit, leaving the new curve to become its own body.
    /// </summary>
    bool CheckEndCurve()
    {
        for (int j = 0; j < curPoints.Count - 1; j++)
        {            
            if (RayCast(curPoints[j], curPoints[j + 1]))
            {
                if(raycastHit2D.collider.CompareTag("HG_Curve"))
                {                    
                    for (int i = 0; i < boxColliders.Count; i++)
                    {
                        boxColliders[i].transform.SetParent(raycastHit2D.transform);
                    }

                    // The older curve's own segments join the list too, so that ActivateCollider
                    // keeps them in place when it moves the body to its new centre of mass.
                    boxColliders.Clear();
                    foreach (BoxCollider2D box in raycastHit2D.transform.GetComponentsInChildren<BoxCollider2D>())
                    {
                        boxColliders.Add(box.transform);
                    }

                    // Only the new curve's composite component is destroyed. Its object stays in
                    // curves until ResetDraw.
                    Destroy(curColl);
                    curColl = raycastHit2D.collider.gameObject.GetComponent<CompositeCollider2D>();                    

                    

                    ActivateCollider();                    

                    return true;
                }                
            }
        }        

        return false;
    }   

    void TryAddNewPoint(Vector2 _vec)
    {        
        // The first point is rejected if it lies inside any collider on raycastMask. The downward
        // cast from 10 units above collects colliders on that vertical line, and OverlapPoint
        // checks whether the point is inside one.
        if(curPoints.Count == 0)
        {
            hits = Physics2D.RaycastAll(_vec + Vector2.up * 10, Vector2.down, 10, raycastMask);
            for (int i = 0; i < hits.Length; i++)
            {
                if(hits[i].collider.OverlapPoint(_vec))
                {
                    return;
                }
            }

            curPoints.Add(_vec);
            pen.gameObject.SetActive(true);

            return;
        }

        // Samples closer than 0.1 to the last point are skipped, so every segment is at least 0.1
        // long.
        if ((curPoints[curPoints.Count - 1] - _vec).magnitude < 0.1f)
        {
            return;
        }

        

        if (CheckGrayLine(curPoints[curPoints.Count - 1], _vec))
        {
            return;
        }

        Add2DCollider(curPoints[curPoints.Count - 1], _vec);

        curPoints.Add(_vec);

        // Ink falls by the new segment's length, e.g. a segment from (0, 0) to (0.3, 0.4) costs
        // 0.5.
        ReduceDistance((curPoints[curPoints.Count - 1] - curPoints[curPoints.Count - 2]).magnitude);
    }

    bool CheckGrayLine(Vector2 v1, Vector2 v2)
    {
        // A perpendicular of length 0.07. It shifts two extra rays to either side of the segment,
        // so obstacles touching only its edges are also caught.
        tempVec = Vector3.Cross(v2 - v1, Vector3.forward).normalized * 0.07f;

        if (RayCast(v1, v2))
        {
            UpdateGrayLine(v1, v2);
            return true;
        }
        else if (RayCast(v1 + (Vector2)tempVec, v2 + (Vector2)tempVec))
        {
            UpdateGrayLine(v1, v2);
            return true;
        }
        else if (RayCast(v1 - (Vector2)tempVec, v2 - (Vector2)tempVec))
        {
            UpdateGrayLine(v1, v2);
            return true;
        }
        else
        {
            SetActiveGrayLine(false);
            return false;
        }        
    }

    void SetActiveGrayLine(bool _active)
    {
        grayLine.gameObject.SetActive(_active);
    }

    void UpdateGrayLine(Vector2 v1, Vector2 v2)
    {
        SetActiveGrayLine(true);
        grayLine.transform.position = v1 + (v2 - v1) * 0.5f;
        grayLine.transform.localScale = new Vector3((v2 - v1).magnitude, 0.08f, 1);

        // Vector2.Angle is unsigned, so the sign comes from which end is higher. From v1 (0, 0) to
        // v2 (1, 1) it gives 135, which becomes -135 and lays the scaled x axis along the
        // segment's line.
        tempFloat = Vector2.Angle(v1 - v2, Vector2.right);
        grayLine.transform.rotation = Quaternion.identity;
        grayLine.transform.Rotate(Vector3.forward, v1.y > v2.y ? tempFloat : -tempFloat);
    }

    public void Add2DCollider(Vector2 v1, Vector2 v2)
    {
        GameObject tempObj = Instantiate(boxcColliderPrefab);
        tempObj.transform.SetParent(curColl.transform);

        BoxCollider2D box = tempObj.GetComponent<BoxCollider2D>();

        tempObj.transform.position = v1 + (v2 - v1) * 0.5f;
        // The extra 0.03 of length makes neighbouring boxes overlap at their joints; 0.08 is the
        // thickness.
        tempObj.transform.localScale = new Vector3((v2 - v1).magnitude + 0.03f, 0.08f, 1);
        tempObj.GetComponent<HG_Mel>().Init(GetNextColor());

        // The box adds to the composite's merged shape instead of acting as a collider of its own.
        box.usedByComposite = true;


        tempFloat = Vector2.Angle(v1 - v2, Vector2.right);
        tempObj.transform.Rotate(Vector3.forward, v1.y > v2.y ? tempFloat : -tempFloat);
        boxColliders.Add(tempObj.transform);
    }

    /// <summary>
    /// Makes the composite solid and dynamic and builds its shape. It then moves the parent to the
    /// body's centre of mass while the children are detached, so their world positions stay put and
    /// the pivot ends up at the centre of mass. The shape is built again from the re-attached
    /// children.
    /// </summary>
    public void ActivateCollider()
    {        
        curColl.isTrigger = false;
        curColl.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        curColl.GenerateGeometry();

        for (int i = 0; i < boxColliders.Count; i++)
        {
            boxColliders[i].SetParent(null);
        }

        curColl.transform.position = curColl.GetComponent<Rigidbody2D>().worldCenterOfMass;

        for (int i = 0; i < boxColliders.Count; i++)
        {
            boxColliders[i].SetParent(curColl.transform);
        }

        curColl.GenerateGeometry();
    }

    public void ReduceDistance(float _value)
    {
        curDistance -= _value;
        UpdateDistance();           

        // Running out of ink mid-stroke ends the curve at once.
        if (curDistance <= 0)
        {
            EndCurve();
        }
    }

    public void UpdateDistance()
    {
        // fillAmount can fall below zero when the last segment overshoots; GetPercent clamps it.
        distanceBar.fillAmount = curDistance / maxDistance;
        percentLabel.text = GetPercent() + "%";
    }

    bool RayCast(Vector2 v1, Vector2 v2)
    {
        // The ray runs 0.05 past v2. The hit is kept in raycastHit2D for CheckEndCurve.
        raycastHit2D = Physics2D.Raycast(v1, v2 - v1, (v2 - v1).magnitude + 0.05f, raycastMask);

        if (raycastHit2D.transform != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Enables drawing, refills the ink and destroys every curve from the last attempt.
    /// </summary>
    public void ResetDraw()
    {
        isDrawEnabled = true;
        pen.gameObject.SetActive(false);

        curDistance = maxDistance;
        UpdateDistance();

        for (int i = 0; i < curves.Count; i++)
        {
            Destroy(curves[i]);
        }
        curves.Clear();
    }

    public int GetPercent()
    {
        // Derived from the bar, e.g. a fillAmount of 0.456 gives 45.
        return (int)(Mathf.Clamp01(distanceBar.fillAmount)*100);
    }
}

[System.Serializable]
public class HG_Colors
{
    /// <summary>
    /// Colour palette that GetNextColor cycles through, one colour per segment.
    /// </summary>
    public Color[] colors;
}
