/*
 * Saves a screenshot when C is pressed or ScreenShot is called, then plays a shutter sound and
 * flashes an overlay image. Start keeps the first instance alive across scene loads through the
 * static CaptureObject and destroys any later copy. Shutter_Coroutine writes a PNG named by the
 * local time to a ScreenShot folder beside the data folder, then shows the overlay for 0.2
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

//マクロキー用

/// <summary>
/// スクショ取るだけ
/// </summary>
public class Capture : MonoBehaviour
{

    [SerializeField]
    AudioClip Camera_Sound;
    AudioSource SE_Audio;
    static GameObject CaptureObject;

    [SerializeField]
    Image shutter_Image; //暗転用画面

    // Start is called before the first frame update
    void Start()
    {
        if (CaptureObject == null)
        {
            CaptureObject = this.gameObject;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }

        //オーディオソース取得
        SE_Audio = this.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            ScreenShot();
        }
    }

    public void ScreenShot()
    {
        StartCoroutine(Shutter_Coroutine());
    }

    IEnumerator Shutter_Coroutine()
    {
        //スクリーンショットを撮り保存
        string SaveDir = Application.dataPath + "/../YOUR_RECORD/ScreenShot/";
        string fileName = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        if (!Directory.Exists(SaveDir))
            Directory.CreateDirectory(SaveDir);
        ScreenCapture.CaptureScreenshot(SaveDir + fileName + ".png");

        //シャッター音を鳴らす
        SE_Audio.PlayOneShot(Camera_Sound);

        // CaptureScreenshot grabs the frame as it ends, so waiting one frame keeps the overlay out
        // of the saved image.
        yield return null;

        shutter_Image.enabled = true;
        yield return new WaitForSeconds(0.2f);
        shutter_Image.enabled = false;
    }
}
