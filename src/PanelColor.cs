using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints this panel's image material from the first OptionManager color, or orange while
/// highlighted.
/// </summary>
public class PanelColor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Image.material may be a shared material, so this tint can reach every image that uses
        // it.
        this.GetComponent<Image>().material.color = OptionManager.Color[0];
    }

    // Update is called once per frame
    void Update()
    {
      
            if (OptionManager.changecolor_flag) {
           
            this.GetComponent<Image>().material.color = OptionManager.Color[0];
        }
    }
    /// <summary>
    /// True sets the highlight orange; false restores OptionManager.Color[0].
    /// </summary>
    public void mat_color(bool com) {
        if (com) {
            this.GetComponent<Image>().material.color = new Color(1, 0.654902f, 0, 1);
        }
        else if (com == false) {
            this.GetComponent<Image>().material.color = OptionManager.Color[0];
        }
    }


}
