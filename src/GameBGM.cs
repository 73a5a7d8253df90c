/*
 * Plays background music through the AudioSource on this object. The instance methods stop it,
 * swap in a clip and restart it: the title clip at index 0, the clip for the current level, or the
 * clear clip. The static BGM_ON and BGM_OFF let other code switch playback on or off without a
 * reference to this component. Awake copies both sources into static fields, so the static calls
 * work only after some instance has run Awake, and the latest Awake replaces the earlier ones.
 */
using UnityEngine;
using HeatMap_Calc;

public class GameBGM : MonoBehaviour
{
    public AudioClip ClearBGM;
    static AudioSource audiosource_BGM;
    public GameObject OptionBytton;

    public static int changeBGM=0;
    static int bgm_num;
    public static int Number;
    int i=0;

    public static bool GameStart_flag;
    bool once = false;

    [SerializeField] AudioSource TitleBGM;
    static AudioSource titlebgm;
    static bool titlebgm_pause;
    static bool gamebgm_pause;

    void Awake()
    {
        // Kept static so that BGM_ON and BGM_OFF, which have no instance, can reach the source.
        audiosource_BGM = GetComponent<AudioSource>();
        titlebgm = TitleBGM;
        GameStart_flag = false;
        once = false;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (OptionBytton.activeSelf)
            once = true;

    }

    public void Change_GameBGM()
    {
        // Silences the separate title source so that only the level clip is heard.
        TitleBGM.Pause();
        audiosource_BGM.Stop();
        // Index 0 is taken by the title clip in Title_BGM_Call, so levels are shifted by one:
        // GAMELEVEL 0 asks for clip 1.
        int level = TitleManager.GAMELEVEL + 1;
        audiosource_BGM.clip = GetPlayerBGM.SetAudioClip(level);
        audiosource_BGM.Play();
    }

    public void Title_BGM_Call()
    {
        audiosource_BGM.Stop();
        audiosource_BGM.clip = GetPlayerBGM.SetAudioClip(0);
        audiosource_BGM.Play();
    }

    public void Game_BGM_Call()
    {
        audiosource_BGM.Stop();
        int level = TitleManager.GAMELEVEL + 1;
        audiosource_BGM.clip = GetPlayerBGM.SetAudioClip(level);
        audiosource_BGM.Play();
    }

    public void Clear_BGM_Call()
    {
        audiosource_BGM.Stop();
        audiosource_BGM.clip = ClearBGM;
        audiosource_BGM.Play();
    }
    public static void BGM_ON()
    {
        // A process value of 0 selects the separate title source, and any other value selects the
        // main source.
        if (KeyManager.process == 0)
        {
            titlebgm.Play();
        }
        else
        {
            audiosource_BGM.Play();
        }
    }

    public static void BGM_OFF()
    {
        if (KeyManager.process == 0)
        {
            titlebgm.Stop();
        }
        else
        {
            audiosource_BGM.Stop();
        }
    }


}
