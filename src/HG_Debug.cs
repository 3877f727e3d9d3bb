/*
 * Editor helpers for level data. Awake overwrites the saved current level with LEVEL. FixTriangles
 * walks the level objects and restyles each child sprite by its name prefix. Cubes and platforms
 * are converted from scaled sprites into sliced sprites at a fixed scale of 0.2, and circles get
 * upright dynamic or static sprites.
 */
using UnityEngine;



public class HG_Debug : MonoBehaviour {

    public static HG_Debug Instance;

    [Header("Level")]
    public int LEVEL;

    [Header("Levels And Items")]
    public GameObject levels;
    public GameObject items;

    [Header("Circle Dinamic Fix")]

    [Header("Fix")]
    public Sprite spriteDinamicTriangle;
    public Sprite spriteStaticTriangle;
    public Sprite spriteDefault;
    public Color colorHint;

    public Sprite spriteDinamicCube;
    public Sprite spriteStaticCube;

    public Sprite spriteDinamicCircle;
    public Sprite spriteStaticCircle;

    public Sprite spriteStaticPlatform;

    public GameObject glassPrefab;

    void Awake()
    {
        Instance = this;
        // This runs in Awake, so every scene start with this component overwrites the saved level,
        // which HG_SelectItem's level lock also reads.
        PlayerPrefs.SetInt("HG_Controller_CurrentLevel", LEVEL);
    }
	
    [ContextMenu("FixTriangles")]
    public void FixTriangles()
    {
        // Visits HG_Level_1 through HG_Level_200; any number that loads nothing is skipped.
        for (int i = 1; i <= 200; i++)
        {
            GameObject g = ResourcesLoader.LoadGameObject("HG_Level_" + i);
            if (g == null)
                continue;
            SpriteRenderer[] sprites = g.transform.GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < sprites.Length; j++)
            {
                // Names under five characters are skipped, which keeps the four- and
                // five-character Substring calls below in range.
                if (sprites[j].name.Length < 5)
                    continue;
                                // Every piece is first reset to white; a Hint piece is recoloured
                                // right after.
                                sprites[j].color = Color.white;
                                if (sprites[j].name.Substring(0, 5) == "Trian")
                                {
                                }
                // Hint pieces take colorHint and a 1×1 size.
                if (sprites[j].name.Substring(0, 4) == "Hint")
                {
                    sprites[j].color = colorHint;
                    sprites[j].size = new Vector2(1, 1);
                }
                                if (sprites[j].name.Substring(0, 4) == "Cube")
                                {
                                    if (sprites[j].GetComponent<Rigidbody2D>() != null)
                                        sprites[j].sprite = spriteDinamicCube;
                                    else
                                        sprites[j].sprite = spriteStaticCube;

                                    // A cube already at scale 0.2 on both axes counts as converted
                                    // and is skipped. The continue also skips the later name
                                    // checks, none of which can match a cube name.
                                    if ((sprites[j].transform.localScale.x == 0.2f))
                                        if((sprites[j].transform.localScale.y == 0.2f))
                                        {
                                            continue;
                                        }
                                    sprites[j].drawMode = SpriteDrawMode.Sliced;
                                    // Moves the scale into the sliced size. For example, a
                                    // localScale of (0.4, 0.2) gives (0.4/0.2*5.12, 0.2/0.2*5.12)
                                    // = (10.24, 5.12). The box collider, if there is one, takes
                                    // the same size, and the scale then becomes 0.2 on every axis.
                                    sprites[j].GetComponent<SpriteRenderer>().size = new Vector2(sprites[j].transform.localScale.x / 0.2f * 5.12f, sprites[j].transform.localScale.y / 0.2f * 5.12f);
                                    if (sprites[j].GetComponent<BoxCollider2D>() != null)
                                        sprites[j].GetComponent<BoxCollider2D>().size = sprites[j].GetComponent<SpriteRenderer>().size;
                                    sprites[j].transform.localScale = Vector3.one * 0.2f;
                                }
                // Platforms get the static sprite whether or not they have a body, then the same
                // scale-to-size conversion as cubes.
                if (sprites[j].name.Substring(0, 4) == "Plat")
                {
                    sprites[j].sprite = spriteStaticPlatform;

                    if ((sprites[j].transform.localScale.x == 0.2f))
                        if ((sprites[j].transform.localScale.y == 0.2f))
                        {
                            continue;
                        }
                    sprites[j].drawMode = SpriteDrawMode.Sliced;
                    sprites[j].GetComponent<SpriteRenderer>().size = new Vector2(sprites[j].transform.localScale.x / 0.2f * 5.12f, sprites[j].transform.localScale.y / 0.2f * 5.12f);
                    if (sprites[j].GetComponent<BoxCollider2D>() != null)
                        sprites[j].GetComponent<BoxCollider2D>().size = sprites[j].GetComponent<SpriteRenderer>().size;
                    sprites[j].transform.localScale = Vector3.one * 0.2f;
                }
                if (sprites[j].name.Substring(0, 4) == "Circ")
                {
                    if (sprites[j].GetComponent<Rigidbody2D>() != null)
                        sprites[j].sprite = spriteDinamicCircle;
                    else
                        sprites[j].sprite = spriteStaticCircle;

                    // Circles are turned upright, which loses any rotation they were placed with.
                    sprites[j].transform.rotation = Quaternion.identity;
                }

                // Names starting with Cric are handled exactly like Circ.
                if (sprites[j].name.Substring(0, 4) == "Cric")
                {
                    if (sprites[j].GetComponent<Rigidbody2D>() != null)
                        sprites[j].sprite = spriteDinamicCircle;
                    else
                        sprites[j].sprite = spriteStaticCircle;

                    sprites[j].transform.rotation = Quaternion.identity;
                }
            }
        }
    }
}
