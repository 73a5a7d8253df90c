/*
 * A memory-card button that shows a word and its picture, turns over when pressed or when the
 * pointer dwells on it long enough, and lets ConcentrationGameCreater judge the turned card. Awake
 * takes the card's number and word from ConcentrationGameCreater, and Start lays out the front and
 * back and loads the picture on a worker thread. Flipping goes through DwellEnter, which stores
 * the judgment in flager. Update reads flager each frame and starts ShowResult. A correct card
 * moves to the centre, grows and is removed; a wrong one turns back through Hide, which clears
 * once and flager so the card can be picked again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ConcentrationButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private int mynum;
    private WordInputer.WordProfile myword;
    [SerializeField] private GameObject ButtonImage;
    [SerializeField] private GameObject ButtonText;
    [SerializeField] private Image ButtonFill;
    [SerializeField] private GameObject ButtonHide;
    [SerializeField] private GameObject Panel;
    [SerializeField] private RectTransform LogoImage;
    [SerializeField] private GameObject CorrectImage;

    /// <summary>
    /// Static, so all cards share them. In state 3 the card whose number equals def_c shows a
    /// correct result and the one equal to def_n a wrong one. Each is set back to 607 once used, so
    /// it is matched only once.
    /// </summary>
    public static int def_c=607, def_n=607;

    private bool first_flag;
    private float sp_tmps;
    /// <summary>
    /// カードのアニメーション
    /// </summary>
    private Animator anim;
    /// <summary>
    /// 滞在時間
    /// </summary>
    private float dwelltime;
    /// <summary>
    /// 滞在時間maxの値を入れます
    /// </summary>
    private float dwelltime_max;
    /// <summary>
    /// カードに手が触れてる間true
    /// </summary>
    private bool enter;
    /// <summary>
    /// 正解後のコルーチン発生を一回のみにするためのbool
    /// </summary>
    private bool once;
    /// <summary>
    /// 再起処理を止めるための値
    /// 0なら継続 1なら正解で 2ならはずれ
    /// </summary>
    private int flager;
    /// <summary>
    /// カード裏の画像を入れる
    /// </summary>
    public Sprite[] Button_image;
    FreeTTS ftts;
    #region 追加分

    private ConcentrationGameCreater CGC;
    /// <summary>
    /// 正答時の文字モデルが止まる時間
    /// </summary>
    const float wait_times = 5f;
    /// <summary>
    /// Starts as the word's directory and gets the matching file name appended when one is found.
    /// </summary>
    string path;
    /// <summary>
    /// Written by GetAnimation before the card moves and read back by SetBasePosition, so
    /// SetBasePosition only restores a real layout after GetAnimation has run.
    /// </summary>
    Vector2 rt_amin, rt_amax, rt_piv, rt_pos;
    Vector3 rt_sca;
    #endregion

    //最初の実行
    private void Awake()
    {
        CGC = FindObjectOfType<ConcentrationGameCreater>();
        ftts = GameObject.Find("OpenJtalk").GetComponent<FreeTTS>();
        flager = 0;
        // The number must be taken before the word, because YourWord looks the word up by that
        // number.
        mynum = ConcentrationGameCreater.YourNumber();
        myword = ConcentrationGameCreater.YourWord(mynum);
        first_flag = false;
        once = false;
    }

    //2回目の実行
    private void Start()
    {
        ButtonText.GetComponent<TextMeshProUGUI>().color = OptionManager.Color[1];
        ButtonText.GetComponent<TextMeshProUGUI>().text = myword.word;
        Panel.GetComponent<Image>().color = OptionManager.Color[2];
        // Being async void, this returns at its first await, so the picture is assigned in a later
        // frame while Start carries on.
        S_ListMake_Async();
        Scaler();
        RT_Scaler();
        anim = GetComponent<Animator>();
        dwelltime_max = OptionManager.DwellTime;
        LoadingSlider.Progress();

    }

    /// <summary>
    /// 裏面のカードサイズを調整するスクリプト
    /// </summary>
    private void RT_Scaler()
    {
        // Shrinks the back panel by the same absolute margin on both axes, 5% of the shorter side.
        // For a 200x100 card, x_scale is 10 and y_scale is 5, so scales.y is 0.95 and scales.x is
        // (200-5)/200 = 0.975, taking 5 units off each axis.
        Vector3 scales = new Vector3();
        Vector2 v = GetComponent<RectTransform>().sizeDelta;
        float x_scale = v.x * 0.05f;
        float y_scale = v.y * 0.05f;
        scales.z = 1;
        if (y_scale < x_scale)
        {
            scales.y = 0.95f;
            float x = v.x - y_scale;
            scales.x = x / v.x;
        }
        else
        {
            scales.x = 0.95f;
            float y = v.y - x_scale;
            scales.y = y / v.y;
        }
        Panel.GetComponent<RectTransform>().localScale = scales;
        ButtonHide.GetComponent<RectTransform>().localScale = scales;
        // The correct mark and the logo are kept square at the card's height, so they never
        // stretch on wide cards.
        CorrectImage.GetComponent<RectTransform>().localScale = new Vector3(scales.y, scales.y, scales.y);
        LogoImage.sizeDelta = new Vector2(v.y, v.y);
        CorrectImage.GetComponent<RectTransform>().sizeDelta = new Vector2(v.y, v.y);
    }

    private void Scaler()
    {
        // For a 400x200 card, all_y is 5, scale_y is 190 and scale_x is 400-45 = 355. The text
        // height is 190/12*3 = 47.5 and the image side is 190/12*6 = 95.
        const int sp_num = 40;
        Vector2 v = GetComponent<RectTransform>().sizeDelta;
        float all_y = v.y / sp_num;
        float scale_y = v.y - all_y * 2;
        float m = 6;    //タグ内の画像 と テキストの比率
        float k = 6;
        float scale_x = v.x - v.x/ (sp_num/4.5f);
        float scale_text = scale_y / (m + k) * (m - 3);
        float scale_image = scale_y / (m + k) * k;
        // With both text and image shown, the text is pushed down by 1.5 gaps and the image up by
        // one, so they stack. Otherwise the image is hidden and the text is enlarged 1.4x and
        // centred on anchors and pivot at 0.5.
        if (!OptionManager.PanelImage_flag)
        {
            Debug.Log("space:" + all_y);
            Debug.Log("real:" + scale_y);
            Vector3 pos;
            //textの大きさ設定
            pos = ButtonText.GetComponent<RectTransform>().localPosition;
            ButtonText.GetComponent<RectTransform>().sizeDelta = new Vector2(scale_x, scale_text);
            ButtonText.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y - (all_y * 1.5f), pos.z);
            //imageの大きさ設定
            pos = ButtonImage.GetComponent<RectTransform>().localPosition;
            ButtonImage.GetComponent<RectTransform>().sizeDelta = new Vector2(scale_image, scale_image);
            ButtonImage.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, pos.y + (all_y), pos.z);
        }
        else
        {
            ButtonImage.SetActive(false);
            Vector3 pos = ButtonText.GetComponent<RectTransform>().localPosition;
            ButtonText.GetComponent<RectTransform>().sizeDelta = (new Vector2(scale_x, scale_text))*1.4f;
            ButtonText.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            ButtonText.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            ButtonText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            ButtonText.GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);
        }
        // Hides the text and centres the image at 1.5x size. This runs after the branch above, so
        // with both flags set both elements end up inactive.
        if (OptionManager.PanelWord_flag)
        {
            ButtonText.SetActive(false);
            Vector3 pos = ButtonImage.GetComponent<RectTransform>().localPosition;
            ButtonImage.GetComponent<RectTransform>().sizeDelta = (new Vector2(scale_image, scale_image))*1.5f;
            ButtonImage.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            ButtonImage.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            ButtonImage.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            ButtonImage.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        }
    }

    public void Push()
    {
        // A card that is already turned or being judged ignores the press; Hide lets it be picked
        // again.
        if (once)
        {
            return;
        }
        once = true;
        StartCoroutine(DwellEnter());
    }

    private void Update()
    {
        // Dwell time only accumulates while the pointer is inside, dwell is enabled and the card
        // is idle (flager 0). With DwellTime 2, one second fills the bar halfway. Because Push
        // sets the same once flag, a card turned by a press cannot be turned again by dwell.
        if (enter && !OptionManager.Dwell_NotUse && flager == 0)
        {
            dwelltime += Time.deltaTime;
            ButtonFill.fillAmount = dwelltime / dwelltime_max;

            if (dwelltime > dwelltime_max && !once)
            {
                once = true;
                StartCoroutine(DwellEnter());
            }
        }
        if (enter)
        {
            // While hovered, Space or the "Oneswich" button fires the Button's onClick listeners,
            // as a click would.
            if (UnityEngine.Input.GetKeyDown(KeyCode.Space) || UnityEngine.Input.GetButtonDown("Oneswich"))
            {
                GetComponent<Button>().onClick.Invoke();
            }
        }
        // flager is a small state machine: 1 and 2 are results from Enter, 3 asks for a result
        // chosen through def_c and def_n, 10 and 11 mark that ShowResult has already been started so it
        // is never started twice.
        if (flager == 1)
        {
            flager = 10;
            StartCoroutine(ShowResult(true,false));
        }
        else if (flager == 2)
        {
            flager = 11;
            StartCoroutine(ShowResult(false,false));
        }
        else if(flager == 3)
        {
            // The two checks are independent, and each sets flager to 10 or 11 so the card is not
            // matched again on later frames.
            if (mynum == def_c)
            {
                flager = 10;
                #region 追加分
                def_c = 607;
                UnityEngine.Debug.Log("defc");
                #endregion
                StartCoroutine(ShowResult(true,true));
            }
            if (mynum == def_n)
            {
                flager = 11;
                #region 追加分
                def_n = 607;
                #endregion
                StartCoroutine(ShowResult(false,true));
                UnityEngine.Debug.Log("defn");
            }
        }
        // Picks up a changed DwellTime option on the next frame.
        if (dwelltime_max != OptionManager.DwellTime)
        {
            dwelltime_max = OptionManager.DwellTime;
        }
    }

    /// <summary>
    /// With first set (state 3), clicks are blocked through ClickBlock_Panel for the whole sequence
    /// and the Check_C/Check_N counters are skipped. Otherwise a correct card counts through
    /// Check_C and ends offset by (-10,10) from the centre, and a wrong one counts through Check_N.
    /// </summary>
    private IEnumerator ShowResult(bool correct,bool first)
    {
        if (first)
        {
            ConcentrationGameCreater CGC = GameObject.FindObjectOfType<ConcentrationGameCreater>();
            CGC.ClickBlock_Panel.SetActive(true);
            if (correct)
            {
                yield return StartCoroutine(GetAnimation(0,0));
                yield return new WaitForSeconds(OptionManager.waittime_concent);
                // The saved layout is put back before the card is handed to
                // ButtonCreate.PanelDestroy.
                SetBasePosition();
                Destroys();
            }
            else
            {
                yield return new WaitForSeconds(OptionManager.waittime_concent);
                // Hide is started without waiting on it, so the block panel is turned off while
                // the card is still turning back.
                StartCoroutine(Hide());
            }
            CGC.ClickBlock_Panel.SetActive(false);
        }
        else
        {
            if (correct)
            {
                ConcentrationGameCreater.Check_C();
                yield return StartCoroutine(GetAnimation(-10,10));
                yield return new WaitForSeconds(OptionManager.waittime_concent);
                SetBasePosition();
                Destroys();
            }
            else
            {
                ConcentrationGameCreater.Check_N();
                yield return new WaitForSeconds(OptionManager.waittime_concent);
                StartCoroutine(Hide());
            }
        }
    }

    private IEnumerator Correct_Task()
    {
        yield return null;
    }
    /// <summary>
    /// 文字カードが隠れるコルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator Hide()
    {
        // The card turns back 0.8 s after the result pause, and the state is reset 0.2 s after the
        // animation trigger. once is cleared last, so neither a press nor dwell can restart the
        // card before the rest of the reset is done.
        yield return new WaitForSeconds(0.8f);
        anim.SetTrigger("Rotation_g");
        yield return new WaitForSeconds(0.2f);
        Shiritori_SEAudio.Shinkei_SE(2);
        flager = 0;
        dwelltime = 0;
        ButtonFill.enabled = true;
        ButtonHide.SetActive(true);
        GetComponent<Image>().raycastTarget = true;
        once = false;
    }

    private IEnumerator SerchSprite()
    {
        if (myword.directory_name == null)
        {
            Texture2D texture2D = new WWW(Application.streamingAssetsPath + "\\" + "None.png").textureNonReadable;
            ButtonImage.GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
            Debug.Log("画像がありません");
            yield break;
        }
        yield return StartCoroutine(S());
        Debug.Log("_path : " + path);
        WWW www = new WWW(path);
        yield return www;
        if (www.error != "404 Not Found")
        {
            Texture2D texture2D = www.textureNonReadable;
            yield return ButtonImage.GetComponent<Image>().sprite = 
                Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
        }
        else
        {
            string p = Application.streamingAssetsPath + "\\" + "None.png";
            www = new WWW(p);
            Texture2D texture2D = www.textureNonReadable;
            ButtonImage.GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
            Debug.Log("画像がありません");
        }

    }

    /// <summary>
    /// Appends the first file whose name before its first dot equals the word. If none matches,
    /// path stays the bare directory.
    /// </summary>
    private IEnumerator S()
    {
        path = @".\YOUR_RESOURCES\" + myword.directory_name + @"\";
        DirectoryInfo d = new DirectoryInfo(path);
        foreach (var file in d.EnumerateFiles("*"+myword.word+"*"))
        {
            string[] p = file.Name.Split('.');
            if (p[0] == myword.word)
            {
                path += file.Name;
                Debug.Log("p[0]"+p[0]);
                break;
            }
        }
        yield return null;
    }

    /// <summary>
    /// The main-thread context is captured before any await, so ImageSerch_Async can post the Unity
    /// texture and sprite work back to the thread that owns them.
    /// </summary>
    private async void S_ListMake_Async()
    {
        // メインスレッド同期コンテキストを取得します。
        SynchronizationContext main_thread = SynchronizationContext.Current;
        // A word without a directory always gets None.png.
        if (myword.directory_name == null)
        {
            String none_image_path = Application.streamingAssetsPath + "\\" + "None.png";
            await Task.Run(() => { ImageSerch_Async(none_image_path, main_thread); });
            Debug.Log("画像がありません");
            return;
        }
        var p = @".\YOUR_RESOURCES\" + myword.directory_name + @"\";
        path = await Task.Run(() => { return S_Async(p); });
        // S_Async returns the bare directory when it does not exist or no file matches, which
        // File.Exists rejects, so None.png is used then as well.
        if (File.Exists(path))
        {
            await Task.Run(() => { ImageSerch_Async(path, main_thread); });
        }
        else
        {
            String none_image_path = Application.streamingAssetsPath + "\\" + "None.png";
            await Task.Run(() => { ImageSerch_Async(none_image_path, main_thread); });
            Debug.Log("画像がありません");
        }
    }

    /// <summary>
    /// Picks the first file in the directory whose name before its first dot equals the word
    /// exactly; "cat.png" matches "cat", but "cats.png" does not, even though the search pattern
    /// lists it. A directory that does not exist is returned as it is.
    /// </summary>
    private String  S_Async(String pa)
    {
        var p = pa;
        DirectoryInfo d = new DirectoryInfo(p);
        // The if guards only the foreach, so a missing directory skips the search and is returned
        // unchanged.
        if (d.Exists)
        foreach (var file in d.EnumerateFiles("*"+myword.word+"*"))
        {
            string[] s = file.Name.Split('.');
            if (s[0] == myword.word)
            {
                p += file.Name;
                break;
            }
        }
        return p;
    }

    /// <summary>
    /// Runs on a thread-pool thread. It reads the whole file there, then posts only the texture and
    /// sprite creation to the main thread.
    /// </summary>
    private void ImageSerch_Async(String pa,SynchronizationContext main_thread)
    {
        var f = new BinaryReader(new FileStream(pa, FileMode.Open, FileAccess.Read));
        byte[] bytes = f.ReadBytes((int)f.BaseStream.Length);
        f.Close();

        main_thread.Post(_=> {//メインスレッドで実行される内容

            // The 1x1 texture is a start value. LoadImage resizes it to the decoded image, so the
            // Rect below covers the full picture.
            Texture2D texture2D = new Texture2D(1, 1);
            texture2D.LoadImage(bytes);
            ButtonImage.GetComponent<Image>().sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
        }, null);

    }

    /// <summary>
    /// 手がカードに触れた時
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        //敷がみを上にもってくる
        transform.SetAsLastSibling();
        // enter drives both the dwell timer and the key check in Update, and the back is tinted
        // while hovered.
        enter = true;
        ButtonHide.GetComponent<Image>().color = new Color(238/255f, 236/255f, 150/255f, 255 / 255f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        enter = false;
        // Leaving resets progress, so dwell has to be continuous. Half a dwell, exit and re-entry
        // starts again from 0.
        dwelltime = 0;
        ButtonFill.fillAmount = 0;
        ButtonFill.enabled = true;
        ButtonHide.GetComponent<Image>().color = new Color(1, 1, 1, 255f / 255f);
    }
    /// <summary>
    /// 滞在コルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator DwellEnter()
    {
        // Raycasts and the fill bar are turned off first, so the card cannot be hovered or clicked
        // while it turns.
        if (!CGC.turn_change)
        {
            VibemanState.Write_Messeage("");
        }
        ButtonFill.enabled = false;
        GetComponent<Image>().raycastTarget = false;
        Shiritori_SEAudio.Shinkei_SE(1);
        anim.SetTrigger("Rotation");
        yield return new WaitForSeconds(0.5f);
        // The back is hidden 0.5 s into the turn animation, and the word is spoken once the front
        // shows.
        ButtonHide.SetActive(false);
        ftts.Talk(myword.word);
        yield return new WaitForSeconds(1f); 
        // Update acts on this value in the next frame. A returned 0 leaves the card face up with
        // once still set, so it stays turned until another path resets it.
        flager = ConcentrationGameCreater.Enter(mynum, myword);
    }

    /// <summary>
    /// 正解したカードを中央へ移動して拡大する
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetAnimation(float dx, float dy)
    {
        // After a 1 s pause the card is brought to the front, and its Animator is disabled before
        // the RectTransform is driven by hand.
        Panel.GetComponent<Image>().color = new Color(238 / 255f, 236 / 255f, 150 / 255f, 255 / 255f);
        yield return new WaitForSeconds(1);
        transform.SetAsLastSibling();
        //animator止める
        GetComponent<Animator>().enabled = false;
        //調整時間
        float move_time = 2f;
        //アニメーションカーブ作成
        //座標決め
        RectTransform rt = GetComponent<RectTransform>();
        // The anchors, pivot and position are recorded here, before anything moves, so
        // SetBasePosition can undo the move.
        Vector2 m_sca = ButtonCreate.Expand_Scale(rt.sizeDelta);
        rt_amin = rt.anchorMin;
        rt_amax = rt.anchorMax;
        rt_piv = rt.pivot;
        rt_pos = new Vector2(rt.localPosition.x, rt.localPosition.y);
        AnimationCurve curve_1 = new AnimationCurve(
                                    new Keyframe(0, rt.anchorMin.x), 
                                    new Keyframe(move_time,0.5f) );//移動完了時間
        AnimationCurve curve_2 = new AnimationCurve(
                                    new Keyframe(0, rt.anchorMin.y),
                                    new Keyframe(move_time,0.5f));
        AnimationCurve curve_3 = new AnimationCurve(
                                    new Keyframe(0, rt.anchorMax.x),
                                    new Keyframe(move_time,0.5f));
        AnimationCurve curve_4 = new AnimationCurve(
                                    new Keyframe(0, rt.anchorMax.y),
                                    new Keyframe(move_time,0.5f));
        AnimationCurve curve_5 = new AnimationCurve(
                                    new Keyframe(0, rt.pivot.x),
                                    new Keyframe(move_time, 0.5f));
        AnimationCurve curve_6 = new AnimationCurve(
                                    new Keyframe(0, rt.pivot.y),
                                    new Keyframe(move_time, 0.5f));
        AnimationCurve curve_7 = new AnimationCurve(
                                    new Keyframe(0, rt.localPosition.x),
                                    new Keyframe(move_time,0 + dx));//移動場所
        AnimationCurve curve_8 = new AnimationCurve(
                                    new Keyframe(0, rt.localPosition.y),
                                    new Keyframe(move_time, 0 + dy));
        // The first phase spends 2 s moving anchors and pivot to 0.5 and the local position to
        // (dx, dy). The loop exits on the first frame where times reaches 2, and the curves hold
        // their last key past that, so the final values equal the targets.
        float times = 0;
        while (true)
        {
            times += Time.deltaTime;
            rt.anchorMin = new Vector2(curve_1.Evaluate(times), curve_2.Evaluate(times));
            rt.anchorMax = new Vector2(curve_3.Evaluate(times), curve_4.Evaluate(times));
            rt.pivot = new Vector2(curve_5.Evaluate(times), curve_6.Evaluate(times));
            rt.localPosition = new Vector2(curve_7.Evaluate(times), curve_8.Evaluate(times));
            if (times >= move_time)
            {
                break;
            }
            yield return null;
        }
        // The scale is recorded after the move, just before the 2 s growth toward the size from
        // ButtonCreate.Expand_Scale.
        rt_sca = rt.localScale;
        AnimationCurve curve_9 = new AnimationCurve(
                                    new Keyframe(0, rt.localScale.x),
                                    new Keyframe(move_time, m_sca.x));
        AnimationCurve curve_10 = new AnimationCurve(
                                    new Keyframe(0, rt.localScale.y),
                                    new Keyframe(move_time, m_sca.y));
        times = 0;
        while (true)
        {
            times += Time.deltaTime;
            // z follows the y curve.
            rt.localScale = new Vector3(curve_9.Evaluate(times), curve_10.Evaluate(times), curve_10.Evaluate(times));
            if (times >= move_time)
            {
                break;
            }
            Debug.Log("scales :" + rt.localScale);
            yield return null;
        }
        yield return new WaitForSeconds(1);//完了後の待ち時間

    }
    /// <summary>
    /// 元のサイズ、大きさに戻す関数を作成
    /// </summary>
    private void SetBasePosition()
    {
        // Uses the fields filled by GetAnimation and re-enables the Animator that was disabled
        // there.
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchorMin= rt_amin;
        rt.anchorMax = rt_amax;
        rt.pivot = rt_piv;
        rt.localPosition = rt_pos;
        rt.localScale = rt_sca;
        GetComponent<Animator>().enabled = true;
        Panel.GetComponent<Image>().color = new Color(1,1,1, 255 / 255f);
    }
    /// <summary>
    /// カードを削除する
    /// </summary>
    private void Destroys()
    {
        // Removal is done by ButtonCreate, keyed by this card's number.
        ButtonCreate.PanelDestroy(mynum);
    }
}
