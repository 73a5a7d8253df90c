/*
 * Plays UI click and slider sounds as one-shots on this object's AudioSource. Awake stores the
 * source and the slider clip in static fields, so the static Click_SE and Script_Slider_SE only
 * work once an Awake has run.
 */
using UnityEngine;

public class OptionSE : MonoBehaviour
{
    private static AudioSource click_se;

    public AudioClip SliderSE;
    static AudioClip sliderSE_script;
    void Awake()
    {
        click_se = GetComponent<AudioSource>();
        sliderSE_script = SliderSE;
    }

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
   static public void Click_SE() {

        click_se.PlayOneShot(click_se.clip);
    }
    public void Slider_SE()
    {

        click_se.PlayOneShot(SliderSE);
    }

    public void ButtonClickSE() {

        click_se.PlayOneShot(click_se.clip);
    }
    static public void Script_Slider_SE() {
        click_se.PlayOneShot(sliderSE_script);
    }
}
