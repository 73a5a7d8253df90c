/*
 * Runs the title menu: it shows the word input at start, moves between the main mode buttons and
 * the memory-game and karuta sub-tabs, and launches the chosen mode. A launch goes through
 * Push_modeselsectbutton, which checks the panel options and then runs SelectMode as a coroutine.
 * SelectMode sets static flags on ShiritoriManager, ConcentrationGameCreater, ButtonCreate and
 * this class, and configures KarutaCreater and LoadingSlider. It hands off by enabling
 * Buttoncreate and disabling the 2D camera and its raycaster. Rejected choices show a timed
 * message on text and text_panel, which Awake hides at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TitleManager : MonoBehaviour
{
    public GameObject TitleButton;

    public GameObject[] ModeSelectButton;

    [SerializeField]
    private Button one_backButton;

    public GameObject WordInputer;

    public Camera D2_Camera; //D2カメラを入れる

    public Canvas D2_Canvas; //2DCanvasを入れる

    public GameObject Buttoncreate;

    public TextMeshProUGUI text; //テキスト

    public Image text_panel; //テキストパネル　Setvise

    [SerializeField]
    GameObject canvas_isdn;

    [SerializeField]
    GameObject canvas_freemove;

    [SerializeField]
    GameObject[] shinkei_titleButton;

    /// <summary>
    /// Set only by the two memory-game modes: true for the CPU match, false for solo.
    /// </summary>
    public static bool VS_CPU_Shinkei;

    KarutaCreater KC;

    [SerializeField]
    GameObject[] karuta_titleButton;

    OptionManager OP;

    LoadingSlider LS;

    /// <summary>
    /// Written by SelectMode for each mode: 0 for "false", 1 for "true" (even when it refuses to
    /// start), 2 for both memory-game modes and 3 for both karuta modes.
    /// </summary>
    public static int GAMELEVEL;

    /// <summary>
    /// Hides the error message before the first frame and looks up the scene's KarutaCreater,
    /// OptionManager and LoadingSlider, which SelectMode uses later, so they must exist in the
    /// scene.
    /// </summary>
    private void Awake()
    {
        text.enabled = false;
        text_panel.enabled = false;

        KC = FindObjectOfType<KarutaCreater>();
        OP = FindObjectOfType<OptionManager>();
        LS = FindObjectOfType<LoadingSlider>();
      
    }

    //ワードを入力しないとならない
    void Start()
    {
        WordInputer.SetActive(true);

        

    }

    // Update is called once per frame
    void Update()
    {

        
    }

    /// <summary>
    /// Returns from a sub-tab to the main mode list: it hides both sub-tab button sets, shows every
    /// mode button, plays the click sound and hides the back button itself.
    /// </summary>
    public　void Push_OneBackButton()
    {
        for(int i = 0; i < shinkei_titleButton.Length; i++)
        {
            shinkei_titleButton[i].SetActive(false);
        }

        for (int i = 0; i < karuta_titleButton.Length; i++)
        {
            karuta_titleButton[i].SetActive(false);
        }

        for (int i = 0; i < ModeSelectButton.Length; i++)
        {
            ModeSelectButton[i].SetActive(true);
        }

        OptionSE.Click_SE();

        one_backButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refuses to start when PanelImage_flag and PanelWord_flag are both set, because then the
    /// panels would show nothing, and shows a 3-second message instead. The click sound plays
    /// either way.
    /// </summary>
    public 　void Push_modeselsectbutton(string go)
    {
        if (OptionManager.PanelImage_flag == true && OptionManager.PanelWord_flag == true)
        {
            Debug.Log("パネルに何も表示されません");
            StartCoroutine(TitleErrorText("パネルに何も表示されません。"));
        }
        else
        {
            StartCoroutine(SelectMode(go));

        }

        OptionSE.Click_SE();
    }

    /// <summary>
    /// Maps a button's string to a game mode. It enables Buttoncreate with create_flag cleared and
    /// turns off the 2D camera and its canvas raycaster, so the title UI stops taking pointer
    /// events. An unknown string matches no case and changes nothing.
    /// </summary>
    IEnumerator SelectMode(string go)
    {
        switch (go)
        {
            case "true":

                ConcentrationGameCreater.Concentration_flag = false;

                // Shiritori needs images, so it starts only when PanelImage_flag is false.
                // Otherwise only the error shows, yet GAMELEVEL is still set to 1.
                if (OptionManager.PanelImage_flag == false)
                {
                    canvas_isdn.SetActive(false);
                    canvas_freemove.SetActive(false);

                    ShiritoriManager.Shiritori_flag = true;

                    Buttoncreate.SetActive(true);

                    ButtonCreate.create_flag = false;

                    D2_Camera.enabled = false;

                    D2_Canvas.GetComponent<GraphicRaycaster>().enabled = false;

                    // Only the modes reached through "true" and "false" turn the loading countdown
                    // on; every other successful mode turns it off.
                    LS.Do_CountDown = true;

                    GAMELEVEL = 1;
                }
                else
                {
                    Debug.Log("しりとりは画像なしには非対応です。");
                    StartCoroutine(TitleErrorText("しりとりは画像なしには非対応です。"));

                    GAMELEVEL = 1;
                }

                break;

            case "false":
                {
                    canvas_isdn.SetActive(true);

                    // The free-move canvas is shown only when the option canvas width is exactly
                    // 800.
                    if (OptionManager.Canvas_size_width == 800)
                    {
                        canvas_freemove.SetActive(true);
                    }
                    else
                    {
                        canvas_freemove.SetActive(false);
                    }

                    ConcentrationGameCreater.Concentration_flag = false;

                    ShiritoriManager.Shiritori_flag = false;

                    Buttoncreate.SetActive(true);

                    ButtonCreate.create_flag = false;

                    D2_Camera.enabled = false;

                    D2_Canvas.GetComponent<GraphicRaycaster>().enabled = false;

                    LS.Do_CountDown = true;

                    GAMELEVEL = 0;

                    break;

                }

            case "Shinkei_OnlyYou":

                // Passes this mode's index to the option dropdown (0, 1, 3 or 4 across the four
                // modes) and then waits one frame, so the rest of the setup runs on the next
                // frame.
                OP.Title_DropDown_C1(0);

                yield return null;

                //一人用の場合

                canvas_isdn.SetActive(false);
                canvas_freemove.SetActive(false);

                ShiritoriManager.Shiritori_flag = false;

                ConcentrationGameCreater.Concentration_flag = true;

                Buttoncreate.SetActive(true);

                ButtonCreate.create_flag = false;

                D2_Camera.enabled = false;

                D2_Canvas.GetComponent<GraphicRaycaster>().enabled = false;

                VS_CPU_Shinkei = false;

                LS.Do_CountDown = false;

                GAMELEVEL = 2;

                break;

            case "Shinkei_CPU":

                OP.Title_DropDown_C1(1);

                yield return null;

                //CPU対戦の場合

                canvas_isdn.SetActive(false);
                canvas_freemove.SetActive(false);

                ShiritoriManager.Shiritori_flag = false;

                ConcentrationGameCreater.Concentration_flag = true;

                Buttoncreate.SetActive(true);

                ButtonCreate.create_flag = false;

                D2_Camera.enabled = false;

                D2_Canvas.GetComponent<GraphicRaycaster>().enabled = false;

                VS_CPU_Shinkei = true;

                LS.Do_CountDown = false;

                GAMELEVEL = 2;

                break;

            case "Karuta":

                // The two karuta modes differ only in KC.CPU_Flag; both set KC.DataInput to 1.
                OP.Title_DropDown_C1(3);

                yield return null;

                canvas_isdn.SetActive(false);
                canvas_freemove.SetActive(false);

                ShiritoriManager.Shiritori_flag = false;

                ConcentrationGameCreater.Concentration_flag = false;

                Buttoncreate.SetActive(true);

                ButtonCreate.create_flag = false;

                D2_Camera.enabled = false;

                D2_Canvas.GetComponent<GraphicRaycaster>().enabled = false;

                KC.CPU_Flag = false;

                KC.DataInput = 1;

                LS.Do_CountDown = false;

                GAMELEVEL = 3;

                break;

            case "Karuta_CPU":

                OP.Title_DropDown_C1(4);

                yield return null;

                canvas_isdn.SetActive(false);
                canvas_freemove.SetActive(false);

                ShiritoriManager.Shiritori_flag = false;

                ConcentrationGameCreater.Concentration_flag = false;

                Buttoncreate.SetActive(true);

                ButtonCreate.create_flag = false;

                D2_Camera.enabled = false;

                D2_Canvas.GetComponent<GraphicRaycaster>().enabled = false;

                KC.CPU_Flag = true;

                KC.DataInput = 1;

                LS.Do_CountDown = false;

                GAMELEVEL = 3;

                break;
        }

        // Runs after every case, including an unmatched string.
        Debug.Log("LS.Do_CountDown" + LS.Do_CountDown);

    }

    /// <summary>
    /// Shows word on the panel for 3 seconds. Calls are not cancelled, so when messages overlap,
    /// the first call's timer hides the panel even if a newer message went up after it.
    /// </summary>
    IEnumerator TitleErrorText(string word)
    {
        text.text = word;

        text.enabled = true;
        text_panel.enabled = true;

        yield return new WaitForSeconds(3);

        text.enabled = false;
        text_panel.enabled = false;
    }

    /// <summary>
    /// Opens a sub-tab: 0 shows the memory-game buttons and 1 the karuta buttons, each hiding the
    /// mode list and showing the back button. Any other value resets to the main list like
    /// Push_OneBackButton, but without the click sound.
    /// </summary>
    public void Open_SubTab(int num)
    {
        switch (num)
        {
            case 0:

                for (int i = 0; i < shinkei_titleButton.Length; i++)
                {
                    shinkei_titleButton[i].SetActive(true);
                }

                for (int i = 0; i < ModeSelectButton.Length; i++)
                {
                    ModeSelectButton[i].SetActive(false);
                }

                one_backButton.gameObject.SetActive(true);

                break;

            case 1:

                for (int i = 0; i < karuta_titleButton.Length; i++)
                {
                    karuta_titleButton[i].SetActive(true);
                }

                for (int i = 0; i < ModeSelectButton.Length; i++)
                {
                    ModeSelectButton[i].SetActive(false);
                }

                one_backButton.gameObject.SetActive(true);

                break;

            default:

                for (int i = 0; i < ModeSelectButton.Length; i++)
                {
                    ModeSelectButton[i].SetActive(true);
                }

                for (int i = 0; i < shinkei_titleButton.Length; i++)
                {
                    shinkei_titleButton[i].SetActive(false);
                }

                for (int i = 0; i < karuta_titleButton.Length; i++)
                {
                    karuta_titleButton[i].SetActive(false);
                }

                one_backButton.gameObject.SetActive(false);
                break;


        }
    }

}
