/*
 * Loops an Image's fill from 1 back to its starting fill, adding Time.deltaTime / fill_speedchange
 * each physics step. With fill_speedchange 2, a fill starting at 0 takes about two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeakingPanel_Image : MonoBehaviour
{
    Image image;
    float startFill;
    [SerializeField] private float fill_speedchange;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        startFill = image.fillAmount;


    }

    void FixedUpdate()
    {
        
            if (image.fillAmount < 1.0f)
            {
                image.fillAmount += Time.deltaTime / fill_speedchange;
            }
            else
            {
                image.fillAmount = startFill;
            }
    }
}
