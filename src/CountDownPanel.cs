/*
 * Gates the start of a game behind this panel, which is hidden until asked for. CountDownStart
 * either shows a waiting backdrop with a reject button, or plays a five-second countdown and then
 * starts the game. ActiveGame starts the game at once with no countdown. Starting means hiding the
 * panel, showing the gaze view and raising static start flags on other game components. KC is
 * found in Awake and game_BGM in Start, so a countdown must not finish before Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


public class CountDownPanel : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.GameObject GazeView;
    public Canvas LoadingCanvas;
    public TextMeshProUGUI CountDownText;
    /// <summary>
    /// When the game starts, DataInput moves from 2 to 3; any other value is left as it is.
    /// </summary>
    private KarutaCreater KC;

    public AudioSource countdown_audio;
    public GameObject gameBGM;
    private GameBGM game_BGM;
    [SerializeField]
    private AudioSource TitleBGM;


    private float time;
    private bool stop;
    private bool once;

    public bool Stop
    {
        get { return stop; }
        set { stop = value; }
    }

    [SerializeField] GameObject WaitPanelRejectButton;
    System.Timers.Timer timer;

    void Awake()
    {
        KC = FindObjectOfType<KarutaCreater>();
        if (GazeView.activeSelf)
        {
            GazeView.SetActive(false);
        }
        // The backdrop image and text stay hidden until CountDownStart shows them.
        GetComponent<Image>().enabled = false;
        CountDownText.enabled = false;
        stop = false;
        once = false;
        time = 0;
    }


    void Start()
    {
        timer = new System.Timers.Timer();
        
        game_BGM = FindObjectOfType<GameBGM>();
    }

    public IEnumerator CountDownStart(bool countdown)
    {
        if (countdown)
        {
            if (WaitPanelRejectButton.activeSelf)
            {
                WaitPanelRejectButton.SetActive(false);
            }
            // The music is silenced before the countdown clip plays, so the clip is heard alone.
            GetComponent<Image>().enabled = true;
            CountDownText.enabled = true;
            Audio(false);
            countdown_audio.PlayOneShot(countdown_audio.clip);
            Debug.Log("here");
            // The display starts at 5 after the first frame's subtraction (e.g. 5.48 shows "5")
            // and goes down to 1 (e.g. 0.6 shows "1"), which takes about five seconds.
            float count = 5.5f;
            // Moving the panel to last sibling draws it over the other UI in its parent.
            gameObject.transform.SetAsLastSibling();
            while (true)
            {
                count -= Time.deltaTime;
                CountDownText.text = count.ToString("F0");
                // This exit step does the same work as ActiveGame, after the music has been turned
                // back on.
                if (count < 0.5f)
                {
                    GetComponent<Image>().enabled = false;
                    CountDownText.enabled = false;
                    Audio(true);
                    if (OptionManager.DwellImage_num == 3)
                    {
                        ScanMode.ScanStart_flag = true;
                    }
                    MovePanel.GameStart_flag = true;
                    PanelSkip.GameStart_flag = true;
                    GazeView.SetActive(true);
                    ConcentrationGameCreater.timecount_flag = true;
                    if (KC.DataInput == 2)
                    {
                        KC.DataInput = 3;
                    }
                    break;
                }
                yield return null;
            }
        }
        else
        {
            // The backdrop is shown without countdown text or sound, and the game is not started.
            GetComponent<Image>().enabled = true;
            CountDownText.enabled = false;
            gameObject.transform.SetAsLastSibling();
            if (!WaitPanelRejectButton.activeSelf)
            {
                WaitPanelRejectButton.SetActive(true);
            }
            yield return null;
        }
    }

    public void ActiveGame()
    {
        GetComponent<Image>().enabled = false;
        CountDownText.enabled = false;
        if (WaitPanelRejectButton.activeSelf)
        {
            WaitPanelRejectButton.SetActive(false);
        }
        if (OptionManager.DwellImage_num == 3)
        {
            ScanMode.ScanStart_flag = true;
        }
        MovePanel.GameStart_flag = true;
        PanelSkip.GameStart_flag = true;
        GazeView.SetActive(true);
        ConcentrationGameCreater.timecount_flag = true;
        if (KC.DataInput == 2)
        {
            KC.DataInput = 3;
        }
    }

    public void ActiveGameButton()
    {
        if (WaitPanelRejectButton.activeSelf)
        {
            WaitPanelRejectButton.SetActive(false);
        }
        StartCoroutine(CountDownStart(true));
        
    }
    /// <summary>
    /// Runs ActiveGame, then stops the timer so it does not fire again.
    /// </summary>
    void time_up(object sender, System.Timers.ElapsedEventArgs e)
    {
        Debug.Log("timer_end");
        ActiveGame();
        timer.Stop();

    }
    void Update()
    {
    }  
    
    void Audio(bool which)
    {
        // true hands music back to GameBGM; false pauses the title music and stops the game music.
        if (which) {
            game_BGM.Change_GameBGM();
        }
        else{
            TitleBGM.Pause();
            gameBGM.GetComponent<AudioSource>().Stop();
        }
        
    }
}
