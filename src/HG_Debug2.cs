/*
 * Editor menu action that renames the listed objects HG_Level_1, HG_Level_2 and so on, in array
 * order.
 */
using UnityEngine;

public class HG_Debug2 : MonoBehaviour {

    public GameObject[] objects;

    [ContextMenu("Rename")]
    public void Rename()
    {
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i].name = "HG_Level_" + (i + 1);
                }
    }
}
