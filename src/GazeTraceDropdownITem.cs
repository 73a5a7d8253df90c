/*
 * Colours a dropdown item with one of eight fixed colours, chosen by a digit taken from the
 * object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GazeTraceDropdownITem : MonoBehaviour
{
    private static Color[] eight_colors =
    {
        new Color(0f, 0f, 0f),
        new Color(1f, 0f, 0f),
        new Color(1f, 1f, 0f),
        new Color(1f, 0f, 1f),
        new Color(0f, 1f, 0f),
        new Color(0f, 1f, 1f),
        new Color(0f, 0f, 1f),
        new Color(1f, 1f, 1f)
    };

    private void Start()
    {
        Debug.Log("item name:" + gameObject.name.Split('m')[1].Substring(1, 1));

        // The name "Item 3: x" is split at 'm', which leaves " 3: x". The character at offset 1 is
        // "3", so the item gets index 3, (1,0,1).
        int name_num = int.Parse(gameObject.name.Split('m')[1].Substring(1, 1));

        Image[] image_objs = GetComponentsInChildren<Image>();
        Debug.Log("item image length: " + image_objs.Length);
        // Only the last Image that the child search returns gets the colour.
        image_objs[image_objs.Length - 1].color = eight_colors[name_num];
    }
}
