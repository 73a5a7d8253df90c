//パネル左に配置したボタン用
//　効果　右上隅からレイアウトを消去する

using UnityEngine;
using UnityEngine.UI;
using System.IO;            // StreamWriter

public class LayoutButton_S : MonoBehaviour
{
    int mynum;

    /// <summary>
    /// Awake runs before Start, so mynum is already set when Start checks it.
    /// </summary>
    private void Awake()
    {
        mynum = LayoutButtonCreater.Num_S();
    }

    private void Start()
    {
        // Numbers held in Layout_S are drawn at alpha gre (0.2) and the others fully opaque.
        if (OptionManager.Layout_S.Contains(mynum))
            GetComponent<Image>().color = new Color(1, 1, 1, gre);
        else
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    float gre = 0.2f;

    //ボタン用
    public void Push()
    {
        // A result of 0 makes the image opaque and 1 dims it to gre; any other value leaves the
        // colour unchanged.
        int m = OptionManager.LayoutChange_S(mynum);

        if (m == 0) //レイアウトが消えた場合
        {
            GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else if (m == 1)
        {
            GetComponent<Image>().color = new Color(1, 1, 1, gre);
        }
    }
}
