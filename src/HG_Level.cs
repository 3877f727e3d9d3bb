/*
 * Prepares a level when it is spawned. Awake collects every child Rigidbody2D, gives each a
 * collision-sound checker, records each body's start pose in rbItems, adds shadow sprites and
 * hides the hint. Start hides both balls and freezes the bodies. SetEnablePhysics and ResetLevel
 * switch the recorded bodies between frozen and simulated and put them back at their recorded
 * poses.
 */
using UnityEngine;

public class HG_Level : MonoBehaviour {

    [Header("RigidBodyes")]
    public Rigidbody2D[] rigidbodyes;
    public RigidBodyItem[] rbItems;

    [Header("Balls")]
    public Transform ball;
    public Transform ball2;

    [Header("Hint")]
    public GameObject hintObject;

    [HideInInspector]
    public HG_Controller_Type curType;

    [Header("Shadow")]
    public Sprite shadow_Cube;
    public Sprite shadow_Circle;
    public Sprite shadow_Triangle;
    public Color shadowColor;

    [Header("Level Settings")]
    public float levelSize = 5;
    /// <summary>
    /// World offset added to each shadow: a little right and down, and 0.9 further along z.
    /// </summary>
    Vector3 shadowVec = new Vector3(0.08f, -0.08f, 0.9f);

    public void ShowHint()
    {
        if (hintObject != null)
        {
            hintObject.SetActive(true);
        }
        else
        {
            Debug.LogError("hintObject == null");
        }
    }

    private void Awake()
    {
        // Save copies rigidbodyes, so FindAllRigidbody has to run first.
        FindAllRigidbody();
        Save();
        CreateShadow();
        // Hidden here, at Instantiate, so that HG_Controller.Init's ShowHint on level 1 stays.
        if(hintObject != null)
        {
            hintObject.SetActive(false);
        }
    }

    void Start()
    {
        ball.gameObject.SetActive(false);
        ball2.gameObject.SetActive(false);
        // Kinematic bodies ignore gravity and collisions, so the pieces hold still until
        // SetEnablePhysics(true).
        SetEnablePhysics(false);
    }

    public void SetEnablePhysics(bool _enable)
    {
        for (int i = 0; i < rbItems.Length; i++)
        {
            if(_enable)
            {
                rbItems[i].rb.bodyType = RigidbodyType2D.Dynamic;
            }
            else
            {
                rbItems[i].rb.bodyType = RigidbodyType2D.Kinematic;
            }
        }
    }

    public void ResetLevel()
    {
        for (int i = 0; i < rbItems.Length; i++)
        {
            // Velocities are cleared and poses restored before SetEnablePhysics(false) freezes
            // everything again.
            rbItems[i].rb.velocity = Vector2.zero;
            rbItems[i].rb.angularVelocity = 0;
            rbItems[i].rb.transform.position = rbItems[i].position;
            rbItems[i].rb.transform.rotation = rbItems[i].rotation;
        }
        SetEnablePhysics(false);
    }

    [ContextMenu("FindAllRigidbody")]
    public void FindAllRigidbody()
    {
        // GetComponentsInChildren without includeInactive skips bodies on inactive objects. Each
        // call adds another HG_CheckCollisionForSound to every body found.
        rigidbodyes = transform.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < rigidbodyes.Length; i++)
        {
            rigidbodyes[i].gameObject.AddComponent<HG_CheckCollisionForSound>();
        }
    }

    [ContextMenu("CreateShadow")]
    public void CreateShadow()
    {
        SpriteRenderer[] sprites = transform.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; i++)
        {
            // Names under five characters are skipped, which keeps Substring in range.
            if (sprites[i].name.Length < 5)
                continue;
            if (sprites[i].name.Substring(0, 5) == "Circl")
            {
                // A shadow is a new child sprite centred on the piece and then shifted by
                // shadowVec along world axes. It copies the piece's draw mode and size and is
                // tinted shadowColor.
                GameObject _go = new GameObject();
                SpriteRenderer _rend = _go.AddComponent<SpriteRenderer>();
                _rend.sprite = shadow_Circle;
                _rend.transform.SetParent(sprites[i].transform);

                _rend.transform.localPosition = Vector3.zero;
                _rend.transform.position += shadowVec;
                _rend.transform.localRotation = Quaternion.identity;
                _rend.transform.localScale = Vector3.one;

                _rend.drawMode = sprites[i].drawMode;
                _rend.size = sprites[i].size;
                _rend.color = shadowColor;
            }
            if (sprites[i].name.Substring(0, 5) == "Trian")
            {
                GameObject _go = new GameObject();
                SpriteRenderer _rend = _go.AddComponent<SpriteRenderer>();
                _rend.sprite = shadow_Triangle;
                _rend.transform.SetParent(sprites[i].transform);

                _rend.transform.localPosition = Vector3.zero;
                _rend.transform.position += shadowVec;
                _rend.transform.localRotation = Quaternion.identity;
                _rend.transform.localScale = Vector3.one;

                _rend.drawMode = sprites[i].drawMode;
                _rend.size = sprites[i].size;
                _rend.color = shadowColor;
            }
            // Cubes and platforms share the square shadow sprite.
            if (sprites[i].name.Substring(0, 4) == "Cube" || sprites[i].name.Substring(0, 4) == "Plat")
            {
                GameObject _go = new GameObject();
                SpriteRenderer _rend = _go.AddComponent<SpriteRenderer>();
                _rend.sprite = shadow_Cube;
                _rend.transform.SetParent(sprites[i].transform);

                _rend.transform.localPosition = Vector3.zero;
                _rend.transform.position += shadowVec;
                _rend.transform.localRotation = Quaternion.identity;
                _rend.transform.localScale = Vector3.one;

                _rend.drawMode = sprites[i].drawMode;
                _rend.size = sprites[i].size;
                _rend.color = shadowColor;
            }

        }
    }


    [ContextMenu("Save")]
    public void Save()
    {
        // Records the world position and rotation of each body found by FindAllRigidbody;
        // ResetLevel puts them back there.
        rbItems = new RigidBodyItem[rigidbodyes.Length];
        for (int i = 0; i < rigidbodyes.Length; i++)
        {
            rbItems[i] = new RigidBodyItem();
            rbItems[i].rb = rigidbodyes[i];
            rbItems[i].position = rigidbodyes[i].transform.position;
            rbItems[i].rotation = rigidbodyes[i].transform.rotation;
        }
    }

    [ContextMenu("Check")]
    public void Check()
    {
        if(hintObject == null)
        {
            Debug.LogError("Hint==null, " + name);
        }
    }

}

/// <summary>
/// One body and the world pose it had when Save ran.
/// </summary>
[System.Serializable]
public class RigidBodyItem
{
    public Rigidbody2D rb;
    public Vector3 position;
    public Quaternion rotation;
}
