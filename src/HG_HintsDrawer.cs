/*
 * Draws hint curves with the mouse. The H key toggles drawing and turns HG_Draw's own drawing off
 * or back on. While the left button is held, the pointer is mapped to scene units, and each new
 * point at least distance from the last one adds a prefab segment between them. Each stroke's
 * segments go under its own new "_hint" object. Start destroys this component's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class HG_HintsDrawer : MonoBehaviour
{

    public bool isDrawEnabled;

    [Header("Settings")]
    public float distance;

    [Header("Input")]
    Vector2 mouse;
    Vector2 oldMouse;

    [Header("Prefab")]
    public GameObject prefab;

    // Update
    float tempFloat;

    // System
    float screenWidth;
    float screenHeight;

    // Info
    [Header("Info")]
    public GameObject curCurve;
    public List<Vector2> curPoints = new List<Vector2>();

    public void DrawSetEnable(bool _isEnable)
    {
        isDrawEnabled = _isEnable;
        if (isDrawEnabled)
        {
            HG_Draw.Instance.DrawSetEnable(false);
            Debug.Log("Hints Drawer Active =" + isDrawEnabled);
        }
        else
        {
            HG_Draw.Instance.DrawSetEnable(true);
            oldMouse = Vector2.zero;
        }
    }

    void Start()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.H))
        {
            DrawSetEnable(!isDrawEnabled);
        }
        if (isDrawEnabled)
        {
            UpdateDraw();
        }
    }

    void UpdateDraw()
    {
        if (Input.GetMouseButtonDown(0))
        {
            NewCurve();
        }
        if (Input.GetMouseButtonUp(0))
        {
            EndCurve();
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            oldMouse = Vector2.zero;
            return;
        }

        if (curCurve == null)
            return;



        screenWidth = Screen.width;
        screenHeight = Screen.height;

        mouse = Input.mousePosition;

        // Centres the pointer and scales it so the height spans 10 units and the width follows the
        // aspect ratio. On a 1920×1080 screen, pixel (1920, 540) maps to (960/1920*1920/1080*10,
        // 0) ≈ (8.89, 0).
        mouse.x -= screenWidth * 0.5f;
        mouse.y -= screenHeight * 0.5f;

        mouse.x = mouse.x / screenWidth;
        mouse.y = mouse.y / screenHeight;
        mouse.x *= screenWidth / screenHeight * 10f;
        mouse.y *= 10f;


        // Vector2.zero also means "no earlier sample", so a stroke's first sample is always
        // offered; after that, a sample is offered only when the position has changed.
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

    void NewCurve()
    {
        curPoints.Clear();
        curCurve = new GameObject();
        curCurve.name = "_hint";

    }

    /// <summary>
    /// Only forgets the stroke; its object and segments stay in the scene.
    /// </summary>
    void EndCurve()
    {
        if (curCurve != null)
        {
            curCurve = null;
        }
    }

    void TryAddNewPoint(Vector2 _vec)
    {
        // The first point only starts the curve. Later points closer than distance to the last
        // kept point are dropped, so each segment spans at least distance.
        if (curPoints.Count == 0)
        {
            curPoints.Add(_vec);
            return;
        }

        if ((curPoints[curPoints.Count - 1] - _vec).magnitude < distance)
            return;

        Add2DCollider(curPoints[curPoints.Count - 1], _vec);
        curPoints.Add(_vec);
    }

    public void Add2DCollider(Vector2 v1, Vector2 v2)
    {
        // Places one segment at the midpoint of v1 and v2 with a fixed scale of (0.2, 0.08),
        // whatever the distance. It needs curCurve, which UpdateDraw checks before any point is
        // added.
        GameObject _go = Instantiate(prefab);
        _go.transform.SetParent(curCurve.transform);

        // Задаем  
        _go.transform.position = v1 + (v2 - v1) * 0.5f;
        _go.transform.localScale = new Vector3(0.2f, 0.08f, 1);
        tempFloat = Vector2.Angle(v1 - v2, Vector2.right);

        // Vector2.Angle only returns 0 to 180 degrees, so the turn direction comes from which end
        // is higher.
        _go.transform.Rotate(Vector3.forward, v1.y > v2.y ? tempFloat : -tempFloat);
    }
}
