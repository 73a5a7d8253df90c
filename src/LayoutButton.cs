/*
 * Represents one selectable layout entry whose number and label come from LayoutButtonCreater. Its
 * image is dimmed to alpha 0.2 when that number is in OptionManager.Layout and is fully opaque
 * otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LayoutButton : MonoBehaviour
{
    float gre = 0.2f;
    int mynum;
    string text;

    public TextMeshProUGUI Text;

    void Awake()
    {
        // The number and label are taken in Awake so that Start can apply them.
        mynum = LayoutButtonCreater.Num();
        text = LayoutButtonCreater.Text(mynum);
    }

    // Start is called before the first frame update
    void Start()
    {
        Text.text = text;
        if (OptionManager.Layout.Contains(mynum))
        {
            GetComponent<Image>().color = new Color(1, 1, 1, gre);
        }
        else
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    public void Push()
    {
        // The bool returned by LayoutChange picks the colour: true makes the button opaque, and
        // false dims it to the same look Start gives entries already in the layout.
        if (OptionManager.LayoutChange(mynum))
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            GetComponent<Image>().color = new Color(1, 1, 1, gre);
        }

        Debug.Log("mynum" + mynum.ToString());
    }
}
