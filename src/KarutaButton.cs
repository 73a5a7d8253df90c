/*
 * Drives one selectable karuta panel. On creation it takes its number and word from the
 * KarutaCreater, lays out its text and image from OptionManager settings, and loads its picture on
 * worker threads, posting texture creation back to the main thread. While the pointer rests on the
 * panel, a dwell gauge fills; when it is full, or Space, the "Oneswich" button or the left mouse
 * button is pressed, the Button's onClick fires. Push_Player and Push_COM start DwellEnter, which
 * speaks the word and stores KarutaCreater.CheckAnser's result in flager; Update then runs
 * Select_Panel_Gone, which makes a wrongly picked panel selectable again. A static flag shared by
 * every panel lets only one panel at a time take the pointer selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Threading.Tasks;

using System.IO;
using System.Threading;
using System;

public class KarutaButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    int mynum;
    WordInputer.WordProfile myword;//ボタンが持つ番号と文字列(以下,しりとり文字列)
    [SerializeField] GameObject ButtonImage;//パネル画像を表示するためのボタン下の画像(Unityのヒエラルキー)
    [SerializeField] GameObject ButtonText;//パネルにテキストを表示するためのボタン下の画像(Unityのヒエラルキー)
    [SerializeField] Image ButtonFill;//ドゥエルタイムのゲージの画像
    [SerializeField] GameObject Panel;//デザイン用パネル画像
    [SerializeField] RectTransform LogoImage; //中心ロゴ画像
    public GameObject ButtonHide;
    public static int def_c = 607,def_n = 607;

    bool first_flag;
    float sp_tmps;
    Animator anim;
    /// <summary>
    /// Seconds the pointer has rested on this panel; reset to 0 on pointer exit and in Hide.
    /// </summary>
    float dwelltime;
    float dwelltime_max;
    /// <summary>
    /// True while this panel holds the pointer selection granted in OnPointerEnter; it gates both
    /// the dwell gauge and direct key input in Update.
    /// </summary>
    bool enter;
    /// <summary>
    /// Set once the panel has been pushed, so dwell and key input fire onClick only once; only Hide
    /// clears it again.
    /// </summary>
    bool once;
    int flager = 0; //0:パネルがパッと現れるだけ 1:選ばれたとき移動してくくる 2:選ばれなかったときの処理
    public Sprite[] Button_image;
    FreeTTS ftts;
    string path;
    KarutaCreater KC;
    /// <summary>
    /// Shared by all panels: true while one panel holds the pointer selection or a player push is
    /// being checked, which makes OnPointerEnter on any other panel skip taking the selection.
    /// </summary>
    static bool selected_panel;

    void Awake()
    {
        KC = FindObjectOfType<KarutaCreater>();
        ftts = GameObject.Find("OpenJtalk").GetComponent<FreeTTS>();
        flager = 0;
        first_flag = false;
        once = false;
        // The panel takes the creator's current PanelNum; if that equals CreatedNumber, mynum and
        // myword are left unassigned.
        if (KC.PanelNum != KC.CreatedNumber)
        {
            mynum = KC.PanelNum;
            myword = KC.PanelString(mynum);
        }
    }

    void Start()
    {
        ButtonText.GetComponent<TextMeshProUGUI>().color = OptionManager.Color[1];
        ButtonText.GetComponent<TextMeshProUGUI>().text = myword.word;
        Panel.GetComponent<Image>().color = OptionManager.Color[2];
        // Not awaited, so image loading continues in the background while the layout below is set.
        S_ListMake_Async();

        Scaler();
        RT_Scaler();

        // GetComponentも負荷がかかるためここで変数に代入
        anim = GetComponent<Animator>();
        dwelltime_max = OptionManager.DwellTime;

        LoadingSlider.Progress();

    }

    void Update()
    {
        // The gauge runs only while hovered, with dwell enabled and no answer pending; flager
        // values 10 and 11 also stop it until Hide sets flager back to 0.
        if (enter && !OptionManager.Dwell_NotUse && flager == 0)
        {
            dwelltime += Time.deltaTime;
            // Example: with dwelltime_max 2 and 0.5 s elapsed, the gauge is a quarter full.
            ButtonFill.fillAmount = dwelltime / dwelltime_max;

            if (dwelltime > dwelltime_max)
            {
                if (!once)
                {
                    once = true;
                    //カーソルイベントを手動で発火
                    //ボタンのWordを取ってきているため選ばれた際のボタンに対する処理は下の関数へ
                    GetComponent<Button>().onClick.Invoke();
                }
            }
        }

        if (enter)
        {
            // Direct input fires the same onClick as the dwell timer, and once keeps a panel that
            // was already pushed from being pushed again.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Oneswich") || Input.GetMouseButtonDown(0))
            {   if(!once){
                GetComponent<Button>().onClick.Invoke();
                }
            }
        }



        // CheckAnser sets flager to 1 for a correct pick or 2 for a wrong one; 10 and 11 mark that
        // Select_Panel_Gone has been started for it, so it starts only once.
        if (flager == 1)
        {
            flager = 10;
            StartCoroutine(Select_Panel_Gone(2f, true));
        }
        else if (flager == 2)
        {
            flager = 11;
            StartCoroutine(Select_Panel_Gone(2f, false));
        }
        //ドゥエルタイムの更新
        if (dwelltime_max != OptionManager.DwellTime)
        {
            // Picks up dwell time changes made in the options while the panel is live.
            dwelltime_max = OptionManager.DwellTime;
        }
    }

    /// <summary>
    /// A computer push marks the panel used without taking the shared selection flag, then runs the
    /// same speak-and-check sequence with who set to com.
    /// </summary>
    public void Push_COM()
    {
        once = true;
        StartCoroutine(DwellEnter("com"));
    }

    public void Push_Player()
    {
        // Taking the shared flag keeps other panels from taking the selection while this answer is
        // checked; Select_Panel_Gone releases it.
        once = true;
        selected_panel = true;
        Debug.Log("-------------Push_KarutaButton-------------------");
        VibemanState.Write_Messeage("");
        StartCoroutine(DwellEnter("player"));
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Panels other than the computer's choice move to the end of the sibling list, which draws
        // them on top, and take the selection only if no other panel holds it.
        if (KC.COMSelect_Num != mynum) // COMが選んでいるパネルでなかったら処理を行う
        {
            // OnPointerEnterを発火したオブジェクトをHierarchyの一番下に移動
            transform.SetAsLastSibling();
            if(!selected_panel){
                selected_panel = true;
                enter = true;
                KC.PlayerSelect_Num = mynum;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving releases the shared flag, resets the gauge and sets PlayerSelect_Num to -1.
        selected_panel = false;
        enter = false;
        dwelltime = 0;
        ButtonFill.fillAmount = 0;
        ButtonFill.enabled = true;
        KC.PlayerSelect_Num = -1;
    }

    public void RT_Scaler()
    {
        // 全体画像、ボタン画像、六角形の画像のサイズを個別に調整

        Vector3 scl = new Vector3();
        Vector2 rect = GetComponent<RectTransform>().sizeDelta;
        // Both axes lose the same absolute margin, 5% of the shorter side. For 200x100: x_border 10
        // and y_border 5, so y scales to 0.95 and x to (200-5)/200 = 0.975.
        float x_border = rect.x * 0.05f;
        float y_border = rect.y * 0.05f;


        scl.z = 1;
        if (y_border < x_border)
        {
            scl.y = 1 - 0.05f;
            float x = rect.x - y_border;
            scl.x = x / rect.x;
        }
        else
        {
            scl.x = 1 - 0.05f;
            float y = rect.y - x_border;
            scl.y = y / rect.y;
        }
        Panel.GetComponent<RectTransform>().localScale = scl;

        // ButtonHide gets the same inset as Panel.
        ButtonHide.GetComponent<RectTransform>().localScale = scl;
        // 中心ロゴのサイズ調整
        LogoImage.sizeDelta = new Vector2(rect.y, rect.y);
    }

    /// <summary>
    /// Lays out the text and image children from the panel height split into 40 parts: one part of
    /// margin top and bottom, then 3/12 of the rest for text and 6/12 for the image. Example with a
    /// 400x400 panel: space 10, real 380, text 355x95 moved down 15, image 190x190 moved up 10.
    /// </summary>
    public void Scaler()
    {
        int button_base = 40;
        Vector2 rect = GetComponent<RectTransform>().sizeDelta;
        float space = rect.y / button_base;
        float real = rect.y - (space * 2);
        float num_w = 6;
        float num_h = 6;
        // Removes 4.5/40 of the width, so the text keeps 88.75% of it.
        float base_w = (rect.x - (rect.x / (button_base / 4.5f)));
        float base_h = (real / (num_w + num_h)) * (num_w - 3);
        float base_btn = (real / (num_w + num_h)) * (num_h);

        // A false flag shows images; otherwise the image is deactivated and the text is centred at
        // 1.4 times its normal size.
        if (!OptionManager.PanelImage_flag) // 画像を表示する時
        {
            Debug.Log("space:" + space);
            Debug.Log("real:" + real);
            Vector3 v;
            //文字
            v = ButtonText.GetComponent<RectTransform>().localPosition;
            ButtonText.GetComponent<RectTransform>().sizeDelta = new Vector2(base_w, base_h);
            ButtonText.GetComponent<RectTransform>().localPosition = new Vector3(v.x, v.y - (space * 1.5f), v.z);//一段に1つ余白を作ったので1*.5fずつ
                                                                                                                 //画像
            v = ButtonImage.GetComponent<RectTransform>().localPosition;
            ButtonImage.GetComponent<RectTransform>().sizeDelta = new Vector2(base_btn, base_btn);
            ButtonImage.GetComponent<RectTransform>().localPosition = new Vector3(v.x, v.y + (space), v.z);//一段に1つ余白を作ったので1*1
        }
        else
        {
            ButtonImage.SetActive(false);
            Vector3 v = ButtonText.GetComponent<RectTransform>().localPosition;
            ButtonText.GetComponent<RectTransform>().sizeDelta = new Vector2(base_w, base_h) * 1.4f;
            ButtonText.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            ButtonText.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            ButtonText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            ButtonText.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        }

        // When set, the text is deactivated and the image centred at 1.5 times size; if
        // PanelImage_flag is also set, both children end up inactive.
        if (OptionManager.PanelWord_flag) // 「文章表示しない」がいい時
        {
            ButtonText.SetActive(false);
            Vector3 v = ButtonImage.GetComponent<RectTransform>().localPosition;
            ButtonImage.GetComponent<RectTransform>().sizeDelta = new Vector2(base_btn, base_btn) * 1.5f;
            ButtonImage.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            ButtonImage.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            ButtonImage.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            ButtonImage.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        }


    }

    /// <summary>
    /// Coroutine loading of the picture with WWW: None.png from StreamingAssets when the word has
    /// no directory, otherwise the file found by S, falling back to None.png only when the error
    /// text is exactly 404 Not Found.
    /// </summary>
    IEnumerator SerchSprite()
    {
        if (myword.directory_name == null)
        {
            Texture2D texture = new WWW(Application.streamingAssetsPath + "\\None.png").textureNonReadable;
            yield return ButtonImage.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            Debug.Log("画像がありません");
            yield break;
        }
        yield return StartCoroutine(S());
        Debug.Log("_path : " + path);
        WWW www = new WWW(path);
        yield return www;
        if (www.error != "404 Not Found")
        {
            Texture2D texture;
            yield return texture = www.textureNonReadable;
            yield return ButtonImage.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        }
        else
        {
            string def_path = Application.streamingAssetsPath + "\\None.png";
            www = new WWW(def_path);
            Texture2D texture = www.textureNonReadable;
            yield return ButtonImage.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            Debug.Log("画像がありません");
        }
    }

    /// <summary>
    /// Sets path to the word's folder under YOUR_RESOURCES and appends the first file whose name
    /// before the first dot equals the word; if none matches, path stays the folder. For the word
    /// neko, neko.png and neko.2.png match, while koneko.png passes the wildcard but is rejected
    /// here.
    /// </summary>
    IEnumerator S()
    {
        path = ".\\YOUR_RESOURCES\\" + myword.directory_name + "\\";
        foreach ( System.IO.FileInfo f in new System.IO.DirectoryInfo( path ).EnumerateFiles( "*" + myword.word + "*" ) )
        {
            string[] p = f.Name.Split( '.' );
            if ( p[0] == myword.word ) // 正規表現で画像を探している以上当然のことを書いた
            {
                path += f.Name;
                Debug.Log( "p[0]" + p[0] );
                Debug.Log( "path:" + path );
                break;
            }
        }

        yield return null;
    }

    // これ、重いよなぁ マルチスレッドのほうがええと思う(resourceの負荷を一旦切るいい機会かもしれん)
    async void S_ListMake_Async()
    {
        // Captured before the first await, on the thread that called Start, so the worker tasks
        // can post texture creation back to it.
        SynchronizationContext main_thread = SynchronizationContext.Current;
        if ( myword.directory_name == null )
        {
            string def_path = Application.streamingAssetsPath + "\\None.png";
            await Task.Run( () => { ImageSerch_Async( def_path , main_thread); } );
            Debug.Log( "画像がありません" );
            return;
        }
        string s_path = ".\\YOUR_RESOURCES\\" + myword.directory_name + "\\";
        // The directory scan runs on a worker thread; execution resumes on the captured context
        // after the await.
        path = await Task.Run<string>(() =>
         {
           return  S_Async( s_path );
         });
        // S_Async returns the bare directory when it does not exist or no file matched, so
        // File.Exists fails and the None.png fallback is used.
        if (File.Exists(path)) 
        {
            // The file read runs on a worker too; the sprite is built later by the posted
            // callback, so this await can finish before the image appears.
            await Task.Run( () => { ImageSerch_Async( path , main_thread ); } );
        }
        else
        {
            string def_path = Application.streamingAssetsPath + "\\None.png";
            await Task.Run( () => { ImageSerch_Async( def_path , main_thread); } );
            Debug.Log( "画像がありません" );
        }
    }

    // Async使用時は条件でreturn使用禁止
    string S_Async( string pa)
    {
        // If the directory does not exist or no file matches, pa is returned unchanged as the
        // directory path.
        if ( System.IO.Directory.Exists( pa ) )
        foreach ( System.IO.FileInfo f in new System.IO.DirectoryInfo(pa).EnumerateFiles( "*" + myword.word + "*" ) )
        {
            // Splitting on '.' compares only the part before the first dot, narrowing the wildcard
            // match on any name containing the word to exact names.
            string[] p = f.Name.Split( '.' );
            if ( p[0] == myword.word ) // 正規表現で画像を探している以上当然のことを書いた
            {
                pa += f.Name;
                break;
            }
        }
        return pa;
    }

    // TextureがThread移動不可なので直母バイトにしてから画像生成
    void ImageSerch_Async( string pa , SynchronizationContext main_thread)
    {
        // The whole file is read into memory on the worker thread; only the byte array crosses to
        // the main thread.
        using (var fs = new System.IO.FileStream( pa , FileMode.Open , FileAccess.Read ))
        {
            using (var br = new System.IO.BinaryReader( fs ))
            {
                byte[] bin = br.ReadBytes( (int)br.BaseStream.Length );
                br.Close();
                main_thread.Post(_=>{
                    // LoadImage replaces the 1x1 placeholder size with the image's own dimensions,
                    // so the Rect covers the full picture; the sprite pivot is the bottom-left
                    // corner.
                    Texture2D tex = new Texture2D( 1 , 1 );
                    tex.LoadImage( bin );
                    ButtonImage.GetComponent<Image>().sprite = Sprite.Create( tex , new Rect( 0 , 0 , tex.width , tex.height ) , Vector2.zero );
                },null);
            }
        }
    }

    /// <summary>
    /// Hides the gauge, calls KC.RejectPanelMetod(1.5f), speaks the word after 0.5 s, and 1 s later
    /// stores the CheckAnser result in flager, which Update acts on in its next frame.
    /// </summary>
    IEnumerator DwellEnter(string who)
    {   
        ButtonFill.enabled = false;
        KC.RejectPanelMetod(1.5f);
        yield return new WaitForSeconds(0.5f);
        ftts.Talk(myword.word);
        yield return new WaitForSeconds(1f);
        flager = KC.CheckAnser(mynum,who);
    }

    /// <summary>
    /// Restores the panel for another pick: gauge back, raycasts on again, and once cleared so
    /// dwell and key input can push it again.
    /// </summary>
    void Hide()
    {
        flager = 0;
        dwelltime = 0;
        ButtonFill.enabled = true;
        GetComponent<Image>().raycastTarget = true;
        once = false;
    }

    /// <summary>
    /// After waitsTime seconds a wrong panel is restored with Hide, while a correct one keeps
    /// flager at 10 and stays out of play; either way the shared selection flag is released.
    /// </summary>
    IEnumerator Select_Panel_Gone(float waitsTime,bool correct)
    {
        yield return new WaitForSeconds(waitsTime);
        if(!correct){
            Hide();
        }
        selected_panel = false;
    }

}
