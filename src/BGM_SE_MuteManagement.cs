/*
 * Keeps a mute button's sprite in step with OptionManager's mixer state. Start copies the
 * serialized sound, button image and sprites into static fields for the static methods, then sets
 * the first sprite after a short wait. A click plays the sound, calls OptionManager.MixerChange,
 * waits two end-of-frames and redraws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BGM_SE_MuteManagement : MonoBehaviour
{
    [SerializeField] private AudioSource selectSE;
    [SerializeField] private Button muteState_Button;
    [SerializeField] private Sprite[] muteState_Sprite;
        
    private static AudioSource staticSlectSE_AudioSource;
    private static Image staticMuteState_Image;
    private static Sprite[] staticmuteState_Sprite;
    

    IEnumerator Start()
    {
        muteState_Button.onClick.AddListener(() =>
        {
            StartCoroutine(MuteStateChange());
        });

        staticSlectSE_AudioSource = selectSE;
        staticMuteState_Image = muteState_Button.GetComponent<Image>();
        staticmuteState_Sprite = muteState_Sprite;

        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        MuteStateImageCheck();

        yield break;
    }

    public static IEnumerator MuteStateChange()
    {
        staticSlectSE_AudioSource.Play();
        OptionManager.MixerChange();
        //なんかそういう仕様らしいです
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        MuteStateImageCheck();
    }
    //スタートとボタンが押された時に変える処理
    public static void MuteStateImageCheck()
    {
        // num_static indexes the sprite array directly, so it must lie within the array's bounds.
        staticMuteState_Image.sprite = staticmuteState_Sprite[OptionManager.num_static];
        Debug.Log("AudioSetting_Canvas.num_static::" + OptionManager.num_static.ToString());
       

    }
}
