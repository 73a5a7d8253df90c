/*
 * Drives one on-screen word key that is chosen either by resting the pointer on it or by a scan
 * switch. Awake sizes the key's text and image in proportion to the panel height and reads its key
 * number and the dwell settings. Start then records the rest sizes and positions that Moving
 * enlarges from and First restores. Each frame, Update advances a fill or ring countdown while the
 * pointer is over the key. When the countdown completes, the key publishes its number through the
 * static change_num and change_word, and leaving a key that has fired calls B.Push and clears that
 * shared state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake and Start use Tmp_tra, Image_tra, site and button without checks, so these must be
/// assigned; Awake replaces ani with this object's own Animator.
/// </summary>
public class ButtonMove : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool Enter=false; //マウスポインタが予測があるときtrue
    private RectTransform tra;//自身のローカル座標を格納
    /// <summary>
    /// Step used after a dwell completes: it doubles each frame until it reaches dec, and ShiftText
    /// uses it as the text offset. Moving restarts it at dec/100.
    /// </summary>
    private float s;
    /// <summary>
    /// Index 0 is this button, 1 the text and 2 the image; Start fills these arrays and Moving and
    /// First read them.
    /// </summary>
    Vector2[] first_size = new Vector2[3];//初期サイズ
    Vector3[] first_pos = new Vector3[3];//初期位置
    public RectTransform Tmp_tra;//TMProのローカル座標を格納　単語表示
    public RectTransform Image_tra;//Imageのローカル座標を格納　カテゴリ表示
    /// <summary>
    /// Vertical text offset that Moving computes from sp_tmps and the enlarged text width.
    /// </summary>
    private float sp_tmp;
    /// <summary>
    /// Text offset at the key's rest size, set in Awake to 5/450 or 0/450 of the panel height
    /// depending on the layout.
    /// </summary>
    private float sp_tmps;
    private float pow = 1.5f;  //変化の比  輪郭表示
    private float dec = 0.4f;//減少幅  輪郭表示
    private float space = 5.0f;  //変化の比  輪郭表示
    /// <summary>
    /// Full size of the rt ring in modes 1 to 3; the ring scales between zero and this size.
    /// </summary>
    private Vector2 rt_Max = new Vector2(50f, 50f);
    private float a;//カテゴリイメージ＆単語テキスト　横の大きさの比
    private float b;//カテゴリイメージ＆単語テキスト　縦の大きさの比
    private float c;//重ならないように　調整　最小大きさ基準
    public Image site;//ドウェルタイム用　Imageを使用
    private bool once = false;
    public Button button;//各ボタンを格納　クリック処理
    private int num;//キーボード　英：＝１　ローマ字：＝２　文字＝３　記号＝３０＋　番号を使用
    private int S_num;//しりとり入力補助　キーボードのナンバー２０＋

    /// <summary>
    /// Static, so every key shares one pending word: the last key to fire overwrites change_num,
    /// and an exit or a scan click sets it to -1 with change_word false.
    /// </summary>
    public static bool change_word = false;//単語が使用されたとき　処理を変えるためのフラグ　
    public static int change_num;//単語番号を格納

    private float dwelltime;//ドウェルタイム格納用
    private float dt;//ドウェルタイム変更したとき　dwelltime変数更新
    private float time = 0f;//時間格納用　数をため～
    private float full_time = 0f;//時間格納用　数を増やしていく
    public RectTransform rt;//サイズ取得用
    /// <summary>
    /// Dwell display mode from OptionManager.DwellImage_num: 0 is a fill, 1 a growing ring, 2 a
    /// shrinking ring and 3 scan. Any other value leaves Update with no dwell branch to run.
    /// </summary>
    int select;
    /// <summary>
    /// Set once Moving has run for the current scan highlight; First clears it.
    /// </summary>
    private bool ononce;
    /// <summary>
    /// Scan order number of this key; ISDN keys take -2 instead of asking ScanMode.
    /// </summary>
    private int scanmode_number;
    private bool first_recorded;//Startで初期サイズ・位置を記録し終えたとき

    [SerializeField]
    private Animator ani;
    [SerializeField]
    private ButtonWords B;
    void Awake()
    {
        
        // Non-ISDN keys take their scan, key and shiritori numbers from the managers as they wake.
        // ISDN keys use one number from ButtonCreate.ISDN_Move for both num and S_num.
        scanmode_number = tag != "ISDN" ? ScanMode.ButtonNumber_Scan() : -2;
        if (tag != "ISDN")
        {
            num = ButtonCreate.Num();
            S_num = ShiritoriManager.S_Num();
        }
        else
        {
            num = ButtonCreate.ISDN_Move();
            S_num = num;
        }

        float panel_height = 450f;
        float canvas_height = ButtonCreate.canvas_height;
        float now_h = ButtonCreate.sp_y;
        // h is the panel height left below ButtonCreate.sp_y, and every size below is a fraction
        // of a 450-unit reference. For example, h = 900 gives a 40/450 image side of 80 and turns
        // the 72×22 text box into 144×44.
        float h = canvas_height - now_h;

        // Without image-only panels, normal keys get the small image and the wide text. ISDN keys
        // 1001 and 1003 show their image, 1002 and 1004 get a taller text box with no offset, and
        // other ISDN keys keep their sizes but stretch the text to twice its height.
        if (!OptionManager.PanelImage_flag)
        {
            if (tag != "ISDN")
            {
                Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
                Tmp_tra.sizeDelta = new Vector2(h * (72 / panel_height), h * (22 / panel_height));
                sp_tmps = h * (5 / panel_height);
            }
            else
            {
                if (num == 1001 || num == 1003)
                {
                    Image_tra.gameObject.SetActive(true);
                    Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
                    Tmp_tra.sizeDelta = new Vector2(h * (72 / panel_height), h * (22 / panel_height));
                    sp_tmps = h * (5 / panel_height);
                    
                }
                else if (num == 1002 || num == 1004)
                {
                    Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
                    Tmp_tra.sizeDelta = new Vector2(h * (70 / panel_height), h * (60 / panel_height));
                    sp_tmps = h * (0 / panel_height);
                }
                else
                {
                    Tmp_tra.localScale = new Vector3(1.0f, 2.0f, 1.0f);
                }
            }
        }
        else
        {
            // With image-only panels, the number checks apply to every tag: 1001 and 1003 hide
            // their image, and any key outside 1001 to 1004 only stretches its text.
            if (num == 1001 || num == 1003)
            {
                Image_tra.gameObject.SetActive(false);
                Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
                Tmp_tra.sizeDelta = new Vector2(h * (72 / panel_height), h * (22 / panel_height));
                sp_tmps = h * (5 / panel_height);

            }
            else if (num == 1002 || num == 1004)
            {
                Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
                Tmp_tra.sizeDelta = new Vector2(h * (70 / panel_height), h * (60 / panel_height));
                sp_tmps = h * (0 / panel_height);
            }
            else
            {
                Tmp_tra.localScale = new Vector3(1.0f, 2.0f, 1.0f);
            }
        }

        // Word panels override the sizes above for non-ISDN keys with a larger 60/450 image; ISDN
        // keys get the same choices as in the first branch.
        if (OptionManager.PanelWord_flag)
        {
            if (tag != "ISDN")
            {
                Image_tra.sizeDelta = new Vector2(h * (60 / panel_height), h * (60 / panel_height));
                Tmp_tra.sizeDelta = new Vector2(h * (72 / panel_height), h * (22 / panel_height));
                sp_tmps = h * (5 / panel_height);
            }
            else
            {
                if (num == 1001 || num == 1003)
                {
                    Image_tra.gameObject.SetActive(true);
                    Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
                    Tmp_tra.sizeDelta = new Vector2(h * (72 / panel_height), h * (22 / panel_height));
                    sp_tmps = h * (5 / panel_height);
                }
                else if (num == 1002 || num == 1004)
                {
                    Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
                    Tmp_tra.sizeDelta = new Vector2(h * (70 / panel_height), h * (60 / panel_height));
                    sp_tmps = h * (0 / panel_height);
                }
                else
                {
                    Tmp_tra.localScale = new Vector3(1.0f, 2.0f, 1.0f);
                }
            }
        }

        dwelltime = OptionManager.DwellTime;//ドウェルタイム格納
        dt = dwelltime / 100;
        select = OptionManager.DwellImage_num;//ドウェルタイム表示方法の種類を格納
        // Scan mode keeps Enter on from the start, so OnPointerEnter does nothing and Update runs
        // the scan branch every frame.
        if (select == 3)
        {
            Enter = true;//フラグオン　常時ドウェルタイム表示
        }
        // The dwell indicator takes the configured colour at alpha 168/255, about 66 percent
        // opaque.
        this.site.color = new Color(OptionManager.DwellColor.r, OptionManager.DwellColor.g, OptionManager.DwellColor.b, 168 / 255f);
        // SiteReset depends on select, so it must run after select is read.
        SiteReset();
        ani = GetComponent<Animator>();
    }
    /// <summary>
    /// Returns the indicator to the start state for its mode: mode 0 fills from 0, modes 1 and 2
    /// restart the ring timer, and every mode hides the indicator and zeroes time.
    /// </summary>
    void SiteReset()//ドウェルタイム表示準備
    {
        if (select == 0)
        {
            site.fillAmount = 0f;//初級モード
        }
        else if (select == 1)
        {
            site.fillAmount = 1f;//上級モード
            full_time = 0f;
        }
        else if (select == 2)
        {
            site.fillAmount = 1f;//高度モード
            full_time = 0f;
        }
        else if (select == 3)
        {
            full_time = 0f;//常時モード
        }
        site.enabled = false;
        time = 0f;
    }
    //ボタンの移動・拡大　offset
    IEnumerator Start()
    {
        // Clicks go through Push_Move, which marks the key as fired so that leaving it calls
        // B.Push.
        button.onClick.AddListener(Push_Move);
        if (!OptionManager.PanelImage_flag)
        {
            tra = GetComponent<RectTransform>();
            // Rest sizes are recorded here, after Awake has already resized the text and image.
            first_size[0] = tra.sizeDelta;
            first_pos[0] = tra.localPosition;
            if (tag == "ISDN")
            {
                if (num == 1001 || num == 1003)
                {
                    // ISDN keys 1001 and 1003 anchor their text to the top centre, wait two
                    // frames, then lower it 5 units, so first_pos[1] records the lowered position.
                    Tmp_tra.anchorMin = new Vector2(0.5f, 1);
                    Tmp_tra.anchorMax = new Vector2(0.5f, 1);
                    Tmp_tra.pivot = new Vector2(0.5f, 1);
                    yield return new WaitForEndOfFrame();
                    yield return new WaitForEndOfFrame();
                    Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y - 5.0f, Tmp_tra.localPosition.z);
                }
            }
            first_size[1] = Tmp_tra.sizeDelta;
            first_pos[1] = Tmp_tra.localPosition;//init
            first_size[2] = Image_tra.sizeDelta;
            first_pos[2] = Image_tra.localPosition;
        }
        else
        {
            // The image-only layout centres the text. Edge and corner rows keep x but zero y, the
            // bottom row then lifts the text 10 units, and untagged and ISDN keys put it exactly
            // at the centre.
            tra = GetComponent<RectTransform>();
            first_size[0] = tra.sizeDelta;
            first_pos[0] = tra.localPosition;
            if (tag == "edgeTop"|| tag == "TopRight"|| tag == "TopLeft")
            {
                Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y * 0, Tmp_tra.localPosition.z);
            }
            Tmp_tra.anchorMax = new Vector2(0.5f, 0.5f);
            Tmp_tra.anchorMin = new Vector2(0.5f, 0.5f);
            Tmp_tra.pivot = new Vector2(0.5f, 0.5f);
            if (tag == "Untagged"|| tag == "ISDN")
            {
                Tmp_tra.localPosition = new Vector3(0, 0, 0);
            }
            else if(tag == "edgeRight" || tag== "edgeLeft")
            {
                Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y * 0, Tmp_tra.localPosition.z);
            }
            else if (tag == "edgeUnder" || tag == "UnderRight"|| tag == "UnderLeft")
            {
                Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y +10, Tmp_tra.localPosition.z);
            }
            first_size[1] = Tmp_tra.sizeDelta;
            first_pos[1] = Tmp_tra.localPosition;//init
            first_size[2] = Image_tra.sizeDelta;
        }

        // Word panels record the button and text again and centre the image. Untagged keys go to
        // the centre, side edges to y 0, top and bottom rows 5 units lower, and ISDN 1001 and 1003
        // to the centre.
        if (OptionManager.PanelWord_flag)
        {
            tra = GetComponent<RectTransform>();
            first_size[0] = tra.sizeDelta;
            first_pos[0] = tra.localPosition;
            first_size[1] = Tmp_tra.sizeDelta;
            first_pos[1] = Tmp_tra.localPosition;//init
            Image_tra.anchorMax = new Vector2(0.5f, 0.5f);
            Image_tra.anchorMin = new Vector2(0.5f, 0.5f);
            Image_tra.pivot = new Vector2(0.5f, 0.5f);
            if (tag == "Untagged")
            {
                Image_tra.localPosition = new Vector3(0, 0, 0);
            }
            else if(tag == "edgeRight" || tag== "edgeLeft")
            {
                Image_tra.localPosition = new Vector3(Image_tra.localPosition.x, Image_tra.localPosition.y * 0, Image_tra.localPosition.z);
            }
            else if (tag == "edgeUnder" || tag == "UnderRight"|| tag == "UnderLeft")
            {
                Image_tra.localPosition = new Vector3(Image_tra.localPosition.x, Image_tra.localPosition.y - 5, Image_tra.localPosition.z);
            }
            else if (tag == "edgeTop" || tag == "TopRight" || tag == "TopLeft")
            {
                Image_tra.localPosition = new Vector3(Image_tra.localPosition.x, Image_tra.localPosition.y - 5, Image_tra.localPosition.z);
            }
            else if (tag == "ISDN")
            {
                if (num == 1001 || num == 1003)
                {
                    Image_tra.localPosition = new Vector3(0, 0, 0);
                }
            }
            first_size[2] = Image_tra.sizeDelta;
        }
        first_recorded = true;
    }
    //ボタンだけスケール調整　テキストの位置正規化
    void TestScaler()
    {
        float panel_height = 450f;
        float canvas_height = ButtonCreate.canvas_height;
        float now_h = ButtonCreate.sp_y;
        float h = canvas_height - now_h;
        if (!OptionManager.PanelImage_flag)
        {
            // This local space hides the field of the same name inside this branch.
            int space = 40;
            int row = 6;
            int column = 6;
            Vector2 tmp = this.gameObject.GetComponent<RectTransform>().sizeDelta;
            float space_Num =tmp.y / space;
            float real_height = tmp.y - (space_Num * 2);

            float New_deltax = tmp.x-(tmp.x/space*4.5f);
            float New_deltay = (real_height) / (row + column) * (row - 3);
            float New_imagedelta = (real_height) / (row + column) * column;
            UnityEngine.Debug.Log("space:" + space_Num.ToString());
            UnityEngine.Debug.Log("real:" + real_height.ToString());
            Vector3 old_pos = Tmp_tra.GetComponent<RectTransform>().localPosition;
            Tmp_tra.GetComponent<RectTransform>().sizeDelta = new Vector2(New_deltax, New_deltay);
            Tmp_tra.GetComponent<RectTransform>().localPosition = new Vector3(old_pos.x, old_pos.y- space_Num * 1.5f, old_pos.z);

            old_pos = Image_tra.GetComponent<RectTransform>().localPosition;
            Image_tra.GetComponent<RectTransform>().sizeDelta = new Vector2(New_imagedelta, New_imagedelta);
            Image_tra.GetComponent<RectTransform>().localPosition = new Vector3(old_pos.x, old_pos.y + space_Num, old_pos.z);
        }
        else
        {
            // Other layouts fall back to the same fractions of h that Awake uses.
            Image_tra.sizeDelta = new Vector2(h * (40 / panel_height), h * (40 / panel_height));
            Tmp_tra.sizeDelta = new Vector2(h * (70 / panel_height), h * (60 / panel_height));
            sp_tmps = h * (0 / panel_height);
        }

        if (OptionManager.PanelWord_flag)
        {
                Image_tra.sizeDelta = new Vector2(h * (60 / panel_height), h * (60 / panel_height));
                Tmp_tra.sizeDelta = new Vector2(h * (72 / panel_height), h * (22 / panel_height));
                sp_tmps = h * (5 / panel_height);
        }
    }
    void Update()
    {
        // Dwell runs only while Enter is set and dwell is enabled. The branches below differ in
        // how they show progress, but they all fire the same way.
        if (Enter && !OptionManager.Dwell_NotUse)//マウスボインタがボタン上にあるとき　常時ドウェル　OptionManagerから更新要
        {
            if (select == 0)
            {
                //初級ドウェルボタン
                if (site.fillAmount < 1)//円の大きさMAXまで増大
                {
                    time += Time.deltaTime;
                    // With dwelltime 2 s, the fill is 0.5 after one second and reaches 1 after
                    // two.
                    site.fillAmount = time / dwelltime;
                }
                else//１回りしたとき
                {
                    site.enabled = false;
                    if (s < dec)//拡大後の縮小用　今は拡大なし
                    {
                        s += s;
                    }
                    else
                    {
                        WordPanel.exist_flag = true;//単語リストを出現させ、ドウェルボタンの影として見せる
                    }
                    // The completed branch repeats every frame while the key stays hovered; once
                    // makes the key fire only once per hover, until OnPointerExit clears it.
                    if (!once)
                    {
                        VibemanState.Write_Messeage("");
                        ani.SetTrigger("Pressed");
                        // In shiritori mode with the random helper on, the key publishes S_num
                        // instead of num; Push_Move uses the same rule.
                        if (ShiritoriManager.Shiritori_flag)//しりとりがオンのとき
                        {
                            if (OptionManager.Random_S_flag)//しりとり補助
                            {
                                change_num = S_num;//しりとり補助の番号を入力
                            }
                            else
                            {
                                change_num = num;//通常入力の番号を入力
                            }
                        }
                        else
                        {
                            change_num = num;//通常入力の番号を入力
                        }
                        change_word = true;//単語文字として入力するとき
                        once = true;
                    }
                }
            }
            else if (select == 1)
            {
                //上級ドウェルボタン
                if (full_time < 1)//満月上昇　０～MAXまで
                {
                    time += Time.deltaTime;
                    full_time = time / dwelltime;
                    // With dwelltime 2 s, the ring is 25×25 after one second and 50×50 at
                    // completion.
                    rt.sizeDelta = rt_Max * full_time;
                }
                else//１回りしたとき　特に処理なしで戻る
                {
                    site.enabled = false;
                    if (s < dec)
                    {
                        s += s;
                    }
                    else
                    {
                        WordPanel.exist_flag = true;//単語リストを出す　入力しないのでただしりとり説明
                    }
                    if (!once)
                    {
                        VibemanState.Write_Messeage("");
                        ani.SetTrigger("Pressed");
                        Debug.Log("num" + num);
                        if (ShiritoriManager.Shiritori_flag)
                        {
                            if (OptionManager.Random_S_flag)
                            {
                                change_num = S_num;
                            }
                            else
                            {
                                change_num = num;
                            }
                        }
                        else
                        {
                            change_num = num;
                        }
                        change_word = true;
                        once = true;
                    }
                }
            }
            else if (select == 2)
            {
                //高度ドウェルボタン
                if (full_time < 1)//満月　MAX～０
                {
                    time += Time.deltaTime;
                    full_time = time / dwelltime;
                    // Same timing as mode 1, but the ring shrinks from 50×50 to zero.
                    rt.sizeDelta = (1-full_time) * rt_Max;

                }
                else//１周りしたとき　入力開始
                {
                    site.enabled = false;
                    if (s < dec)
                    {
                        s += s;
                    }
                    else
                    {
                        WordPanel.exist_flag = true;
                    }
                    if (!once)
                    {
                        VibemanState.Write_Messeage("");
                        ani.SetTrigger("Pressed");
                        Debug.Log("num"+num);
                        if (ShiritoriManager.Shiritori_flag)
                        {
                            if (OptionManager.Random_S_flag)
                            {
                                change_num = S_num;
                            }
                            else
                            {
                                change_num = num;
                            }
                        }
                        else
                        {
                            change_num = num;
                        }
                        change_word = true;
                        once = true;
                    }

                }
            }
            else if (select == 3)
            {
                // Only the key whose number matches ScanMode.ScanButton advances; every other key
                // falls through to First below on each frame.
                if (scanmode_number == ScanMode.ScanButton)
                {
                    //常時モード
                    //スキャンボタンモードのとき　変える
                    if (!ononce)
                    {
                        ononce = true;
                        // Enlarges the highlighted key once per highlight; ononce stays set until
                        // First runs.
                        Moving();
                    }
                    if (ScanMode.This)
                    {
                        Debug.Log("process2");
                        if (full_time < 1)
                        {
                            time += Time.deltaTime;
                            // A fixed 0.3 s countdown that ignores the dwell setting: after 0.15 s
                            // the ring is 25×25.
                            full_time = time / 0.3f;//スキャン0.3秒ずつ
                            rt.sizeDelta = (1 - full_time) * rt_Max;

                        }
                        else
                        {
                            if (s < dec)
                            {
                                s += s;
                                // ShiftText nudges the text by s each frame while s doubles; from
                                // dec/100 it passes dec after seven doublings.
                                ShiftText();
                            }
                            else
                            {
                                WordPanel.exist_flag = true;
                            }
                            if (!once)
                            {
                                VibemanState.Write_Messeage("");
                                ani.SetTrigger("Pressed");
                                Debug.Log("num" + num);
                                if (ShiritoriManager.Shiritori_flag)
                                {
                                    if (OptionManager.Random_S_flag)
                                    {
                                        change_num = S_num;
                                    }
                                    else
                                    {
                                        change_num = num;
                                    }
                                }
                                else
                                {
                                    change_num = num;
                                }
                                change_word = true;
                                once = true;
                            }
                            // After the countdown, a Space, switch or left mouse press clicks the
                            // key and clears the shared word. It then hands control back to
                            // ScanMode with This off and Reset on.
                            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Oneswich") || Input.GetMouseButtonDown(0))
                            {
                                button.onClick.Invoke();
                                change_word = false;
                                change_num = -1;
                                ScanMode.This = false;
                                ScanMode.Reset = true;
                                Debug.Log("process3");
                                full_time = 0f;
                            }
                        }
                    }
                }
                else if (first_recorded)
                {
                    // Not before Start has recorded the rest sizes: it waits two frames for
                    // the 1001 and 1003 keys, and First would set their text and image to zero.
                    First();
                }
            }
        }

        // Space or the switch clicks the hovered button in any mode but scan, including when dwell is off.
        if (Enter && select != 3)
        {
            // The click is not invoked here; SwhichClickMethod delays it.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Oneswich"))
            {
                    StartCoroutine(SwhichClickMethod());
            }
        }
        // Keeps the dwell duration in step with the options on every frame, so a changed setting
        // applies to a countdown already running.
        if (dwelltime != OptionManager.DwellTime)
        {
            dwelltime = OptionManager.DwellTime;

        }
    }
    /// <summary>
    /// Plays the press animation and the feedback sound, then clicks after half a second; the click
    /// reaches Push_Move like any other click.
    /// </summary>
    IEnumerator SwhichClickMethod()
    {
        VibemanState.Write_Messeage("");
        ani.SetTrigger("Pressed");

        FeedBack_SEManager.FeedBackSE_PlayOneShot();

        yield return new WaitForSeconds(0.5f);

         button.onClick.Invoke();

    }
    /// <summary>
    /// Pulses the animator: Pressed after 0.2 s, then Highlighted 0.2 s later.
    /// </summary>
    IEnumerator Animators()
    {
        yield return new WaitForSeconds(0.2f);
        ani.SetTrigger("Pressed");
        yield return new WaitForSeconds(0.2f);
        ani.SetTrigger("Highlighted");
    }
    //マウスポインタがボタン上にあるとき
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The guard stops repeated enter events from restarting anything; in scan mode Enter is
        // already true, so nothing happens.
        if (!Enter)
        {
            site.enabled = true;
            // Drawn last among its siblings, so the enlarged key and its indicator appear on top.
            transform.SetAsLastSibling();
            Enter = true;


        }
    }
    /// <summary>
    /// Records the key's number the same way a completed dwell does, but without animation; setting
    /// once lets OnPointerExit push the word.
    /// </summary>
    public void Push_Move()
    {
        if (ShiritoriManager.Shiritori_flag)
        {
            if (OptionManager.Random_S_flag)
            {
                change_num = S_num;
            }
            else
            {
                change_num = num;
            }
        }
        else
        {
            change_num = num;
        }
        change_word = true;
        once = true;
    }
    //マウスポインタがボタンから離れた時
    public void OnPointerExit(PointerEventData eventData)
    {
        if (Enter)
        {
            // Only a key that fired pushes its word to B when the pointer leaves.
            if (once)
            {
                B.Push();
                // StartCoroutine returns at the coroutine's first yield, so the lines after it run
                // in this same call.
                StartCoroutine(WaitThreeFrames());
                change_word = false;
                change_num = -1;
                Debug.Log("Exit");
                once = false;
                ani.SetTrigger("Normal");
            }
            // The indicator and the word list are reset on every exit, whether the key fired or
            // not.
            SiteReset();
            WordPanel.exist_flag = false;
            // In scan mode (select 3) Enter stays true, as set in Awake, so the button keeps scanning.
            Enter = select == 3;



        }
    }
    IEnumerator WaitThreeFrames()
    {
        yield return null;
        yield return null;
        yield return null;
    }
    /// <summary>
    /// Enlarges the key, text and image to pow - dec, which is 1.1 times their rest sizes (100×40
    /// becomes 110×44), and restarts s at dec/100.
    /// </summary>
    void Moving()
    {
        transform.SetAsLastSibling();
        tra.sizeDelta = first_size[0] * (pow - dec);
        Tmp_tra.sizeDelta = first_size[1] * (pow - dec);
        Image_tra.sizeDelta = first_size[2] * (pow - dec);
        s = dec / 100;
        // sp_tmp scales the rest offset by the enlarged text width over 1.5 times the rest width,
        // so it equals -sp_tmps × 1.1/1.5. With sp_tmps 10 it is about -7.33, and the text sits
        // 7.33 units above first_pos[1].
        sp_tmp = -sp_tmps * (Tmp_tra.sizeDelta.x / (first_size[1].x * pow));
        // Corner and edge keys move space (5 units) away from the sides their tag names; for
        // example, TopRight moves left and down. Other keys stay in place and only shift their
        // text by sp_tmp.
        if (tag == "TopRight")
        {
            tra.localPosition = new Vector3(first_pos[0].x - space, first_pos[0].y - space, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x - space, first_pos[1].y - space - sp_tmp, first_pos[1].z);
        }
        else if (tag == "UnderRight")
        {
            tra.localPosition = new Vector3(first_pos[0].x - space, first_pos[0].y + space, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x - space, first_pos[1].y + space - sp_tmp, first_pos[1].z);
        }
        else if (tag == "TopLeft")
        {
            tra.localPosition = new Vector3(first_pos[0].x + space, first_pos[0].y - space, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x + space, first_pos[1].y - space - sp_tmp, first_pos[1].z);
        }
        else if (tag == "UnderLeft")
        {
            tra.localPosition = new Vector3(first_pos[0].x + space, first_pos[0].y + space, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x + space, first_pos[1].y + space - sp_tmp, first_pos[1].z);
        }
        else if (tag == "edgeRight")
        {

            tra.localPosition = new Vector3(first_pos[0].x - space, first_pos[0].y, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x - space, first_pos[1].y - sp_tmp, first_pos[1].z);

        }
        else if (tag == "edgeLeft")
        {
            tra.localPosition = new Vector3(first_pos[0].x + space, first_pos[0].y, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x + space, first_pos[1].y - sp_tmp, first_pos[1].z);
        }
        else if (tag == "edgeTop")
        {
            tra.localPosition = new Vector3(first_pos[0].x, first_pos[0].y - space, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x , first_pos[1].y - space - sp_tmp, first_pos[1].z);

        }
        else if (tag == "edgeUnder")
        {
            tra.localPosition = new Vector3(first_pos[0].x, first_pos[0].y +space, first_pos[0].z);
            Tmp_tra.localPosition = new Vector3(first_pos[1].x,first_pos[1].y + space - sp_tmp, first_pos[1].z);

        }
        else
        {
            Tmp_tra.localPosition = new Vector3(first_pos[1].x, first_pos[1].y - sp_tmp, first_pos[1].z);

        }
    }
    /// <summary>
    /// Restores the rest sizes and positions from Start and clears once and ononce, so the key can
    /// enlarge and fire again on its next scan turn.
    /// </summary>
    void First()
    {
        tra.sizeDelta = first_size[0];
        Tmp_tra.sizeDelta = first_size[1];
        Tmp_tra.localPosition = first_pos[1];
        Image_tra.sizeDelta = first_size[2];
        tra.localPosition = first_pos[0];
        once = false;
        ononce = false;
    }
    /// <summary>
    /// Nudges the text by s toward the sides its tag names, the opposite way from Moving. Over the
    /// seven doublings from dec/100 it moves about 1.02 units in total (0.008 + 0.016 + … + 0.512);
    /// untagged and ISDN keys do not move.
    /// </summary>
    void ShiftText()
    {
        if (tag == "TopRight")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x + s, Tmp_tra.localPosition.y + s, Tmp_tra.localPosition.z);
        }
        else if (tag == "UnderRight")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x + s, Tmp_tra.localPosition.y - s, Tmp_tra.localPosition.z);
        }
        else if (tag == "TopLeft")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x - s, Tmp_tra.localPosition.y + s, Tmp_tra.localPosition.z);
        }
        else if (tag == "UnderLeft")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x - s, Tmp_tra.localPosition.y - s, Tmp_tra.localPosition.z);
        }
        else if (tag == "edgeRight")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x + s, Tmp_tra.localPosition.y, Tmp_tra.localPosition.z);
        }
        else if (tag == "edgeLeft")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x - s, Tmp_tra.localPosition.y, Tmp_tra.localPosition.z);
        }
        else if (tag == "edgeTop")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y + s, Tmp_tra.localPosition.z);
        }
        else if (tag == "edgeUnder")
        {
            Tmp_tra.localPosition = new Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y - s, Tmp_tra.localPosition.z);
        }
    }
    /// <summary>
    /// Forces one dwell step as if hovered: the loop runs once, and when that step fires the
    /// button, the hover is ended again.
    /// </summary>
    public void ScanMode_Push()
    {
        if (OptionManager.ScanMode_flag)
        {
            int scan_times = 0;
            // The condition scan_times < 1 limits the loop to a single pass.
            while (scan_times < 1)
            {
                site.enabled = true;
                Enter = true;
                Moving();
                // Calling Update directly runs one dwell step with this frame's Time.deltaTime.
                // That step comes on top of the one Unity's own Update call makes while Enter is
                // set.
                Update();
                if (once)
                {
                    Enter = false;
                    site.enabled = false;
                    break;
                }
                scan_times++;
            }
        }
    }
}
