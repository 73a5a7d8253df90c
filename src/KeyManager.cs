/*
 * Handles keyboard shortcuts and several UI buttons for the main scene. Update polls keys each
 * frame and forwards them to the text, option, game and audio components that Start looks up, so
 * Start must run before any key is handled. Escape, T and E lead to a delayed quit or a scene
 * reload, and they are ignored while AudioCreateAndMakeMovie.CreateRecord_Flag is set. The up and
 * down arrows step the dwell time and show a panel, which Update hides again after a short timer
 * kept in Take and time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class KeyManager : MonoBehaviour
{
    /// <summary>
    /// Escape quits the application when this is 0 and returns to the title through BackButton when
    /// it is 1. Any other value only resets the time scale and plays the click sound. Start resets
    /// it to 0.
    /// </summary>
    public static int process;

    public GameObject KeyConfig;
    public Canvas shiritoriCanvas;
    public Texture2D CursorImage;
    Vector2 hotspot;

    public GameObject MainCamera;
    RectTransform recttransform;
    Transform transform;
    [SerializeField]
    _GazeView gazeview;

    bool program;

    [SerializeField]
    OptionManager option;

    [SerializeField]
    GameObject DwellTime_Panel;

    [SerializeField]
    GameObject recordstopbutton_obj;

    [SerializeField]
    Camera Main_Camera;

    AnimationCurve curve;

    float next_size;

    float curve_time = 0.0f;

    bool go = false;

    int prog;

    RejectTimePanelManager RTP;

    ConcentrationGameCreater CGC;
    TextMaking TM;
    const int NEXT = 1002;//決定

    float move = 10f;

    private void Start()
    {
        recttransform = MainCamera.GetComponent<RectTransform>();
        transform = MainCamera.GetComponent<Transform>();
        // A hotspot of 64,64 puts the click point 64 pixels right of and below the cursor image's
        // top-left corner.
        hotspot = new Vector2(64.0f, 64.0f);
        Cursor.SetCursor(CursorImage, hotspot, CursorMode.ForceSoftware);
        program = false;
        process = 0;
        RTP = FindObjectOfType<RejectTimePanelManager>();
        CGC = FindObjectOfType<ConcentrationGameCreater>();
        TM = FindObjectOfType<TextMaking>();
    }


    private void Update()
    {
        if (!AudioCreateAndMakeMovie.CreateRecord_Flag)
        {

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The time scale is restored first because WaitForSeconds in QuitDelay and
                // ReloadDelay counts scaled time, and at a scale of 0 the delay would not finish.
                Time.timeScale = 1;
                OptionSE.Click_SE();
                if (process == 0)
                {
                    StartCoroutine(QuitDelay());
                }
                else if (process == 1)
                {
                    BackButton();
                }
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                OptionSE.Click_SE();
                BackButton();
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                OptionSE.Click_SE();
                StartCoroutine(QuitDelay());
            }

        }

        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            TextMaking.ButtonPUSH(NEXT);
        }


        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            TM.TextMove_Right_Button();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            TM.TextMove_Left_Button();
        }


        if (Input.GetKeyDown(KeyCode.P))
        {
            OptionSE.Click_SE();
            KeyConfig_Button();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            OptionSE.Click_SE();
            if (Cursor.visible)/*今見えている状態だったら隠す*/
            {
                Cursor.visible = false;
            }
            else
            {
                // Showing the cursor again reapplies the custom software cursor with the same
                // hotspot that Start uses.
                Cursor.visible = true;
                hotspot = new Vector2(64.0f, 64.0f);
                Cursor.SetCursor(CursorImage, hotspot, CursorMode.ForceSoftware);
            }
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
            Debug.Log("AudioSetting_Canvas.MixerChange()");
        }


        if (Input.GetKeyDown(KeyCode.G))
        {
            OptionSE.Click_SE();
            option.GazeTraceEnbleSlider_Change();
        }


        if (Input.GetKeyDown(KeyCode.A))
        {
            CGC.AnswerOpen();
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            // Logs each entry of the layout list together with the WordInputer.Initial value that
            // the entry indexes.
            for (int i = 0; i < OptionManager.Layout.Count; i++)
            {
                Debug.Log(OptionManager.Layout[i].ToString()+":"+WordInputer.Initial[OptionManager.Layout[i]]);
            }
        }

        /*DwellTime設定変更*/
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // The dwell time is raised only while it is below 5.0 seconds. The label is built
            // after DwellTimeKey runs, so it shows the updated value rounded to one decimal by F1.
            if (OptionManager.DwellTime < 5.0f)
            {
                option.DwellTimeKey(true);
                DwellTime_Panel.SetActive(true);
                DwellTime_Panel.GetComponentInChildren<TextMeshProUGUI>().text = "注視時間 : " + OptionManager.DwellTime.ToString("F1") + " s";
                if (!Take)
                {
                    Take = true;
                }
                // Resetting the timer on every press keeps the panel visible until 1.5 seconds
                // pass with no up or down press.
                time = 0.0f;
            }
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            // The dwell time is lowered only while it is above 0.2 seconds, mirroring the upper
            // limit of 5.0.
            if (OptionManager.DwellTime > 0.2f)
            {
                option.DwellTimeKey(false);
                DwellTime_Panel.SetActive(true);
                DwellTime_Panel.GetComponentInChildren<TextMeshProUGUI>().text = "注視時間 : " + OptionManager.DwellTime.ToString("F1") + " s";
                if (!Take)
                {
                    Take = true;
                }
                time = 0.0f;
            }
        }
        if (Take)
        {
            // The timer is checked before this frame's delta is added, so the panel hides on the
            // first frame after time has already passed 1.5 seconds.
            if (time > 1.5f)
            {
                time = 0.0f;
                Take = false;
                DwellTime_Panel.SetActive(false);
            }
            else
            {
                time += Time.deltaTime;
            }
        }
       
    }

    float time;

    IEnumerator ObjectDestroy()
    {
        // Waits for ButtonCreate.Destroy to finish as a nested coroutine.
        yield return StartCoroutine(ButtonCreate.Destroy());
        yield break;
    }

    void FixedUpdate()
    {

        // While go is set, the camera's orthographic size follows curve for the first 0.5 seconds
        // of curve_time, and then go is cleared. curve_time is not reset here.
        if (go)
        {
            curve_time += Time.deltaTime;
            if (curve_time <= 0.5f)
            {
                Main_Camera.orthographicSize = 1.0f * curve.Evaluate(curve_time);
            }
            else
            {
                go = false;
            }
        }

    }

    bool Take;

    public void BackButton()
    {
        Time.timeScale = 1;
        program = true;

        if (program)
        {
            // Resets shared game state before the reload: title music plays, Your_Num is set to
            // -1, and the word memory is cleared by WordMemory.Re.
            FindObjectOfType<GameBGM>().Title_BGM_Call();
            ShiritoriManager.Your_Num = -1;
            WordMemory.Re();
            StartCoroutine(ObjectDestroy());
            // Both coroutines start at once, so the reload comes 0.5 seconds later whether or not
            // ButtonCreate.Destroy has finished.
            StartCoroutine(ReloadDelay());
        }
    }

    public void RecordStopButton()
    {
        // A visible button starts heat map creation and hides itself, but only in recording mode
        // and while no record is already being created. A hidden button is simply shown again.
        if (recordstopbutton_obj.activeSelf)
        {
            if (AudioCreateAndMakeMovie.use_recording_flag)
            {
                if (!AudioCreateAndMakeMovie.CreateRecord_Flag)
                {
                    gazeview.HeatMapCrateing();
                    recordstopbutton_obj.SetActive(false);
                }
            }
            else
            {
                //録画を使用しないモードのときは録画を開始させない
            }
        }
        else
        {
            recordstopbutton_obj.SetActive(true);
        }
    }

    public void RecordButtonActive(bool which)
    {
        recordstopbutton_obj.SetActive(which);
    }

    IEnumerator Delay()
    {
        yield return null;
        program = true;
    }


    public void KeyConfig_Button()
    {
        // Closing the key configuration brings the shiritori canvas back only when Shiritori_flag
        // is set, while opening it always hides that canvas.
        if (KeyConfig.activeSelf)
        {
            if (ShiritoriManager.Shiritori_flag)
            {
                shiritoriCanvas.enabled = true;
            }
            KeyConfig.SetActive(false);
        }
        else
        {
            shiritoriCanvas.enabled = false;
            KeyConfig.SetActive(true);
        }

    }

    public void ExitButton()
    {
        OptionSE.Click_SE();
        StartCoroutine(QuitDelay());
    }

    IEnumerator ReloadDelay()
    {
        yield return new WaitForSeconds(0.5f);

        SceneManager.LoadScene("Main");

    }

    IEnumerator QuitDelay()
    {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

}
