/*
 * Tints this object's Image white when OptionManager.DwellImage_num is 3 and grey otherwise. Awake
 * applies the tint once, and Update repaints only when the option differs from shownDwellImage,
 * the value last applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScanModeButton : MonoBehaviour
{
    

    private int shownDwellImage;
    private float gre = 0.4f;

    private void Awake()
    {
        shownDwellImage = OptionManager.DwellImage_num;
        if(shownDwellImage == 3)
        {
            GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,1.0f);
        }else{
            GetComponent<Image>().color = new Color(gre,gre,gre,1.0f);
        }
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Comparing with the cached value avoids setting the colour on every frame.
        if(shownDwellImage != OptionManager.DwellImage_num)
        {
            if(OptionManager.DwellImage_num == 3)
            {
                shownDwellImage = OptionManager.DwellImage_num;
                GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,1.0f);
            }else{
                shownDwellImage = OptionManager.DwellImage_num;
                GetComponent<Image>().color = new Color(gre,gre,gre,1.0f);
            }
        }
    }
}
