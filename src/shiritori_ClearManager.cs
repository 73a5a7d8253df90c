/*
 * Shows end-of-round results for three game modes, chosen by ShiritoriManager.Shiritori_flag,
 * ConcentrationGameCreater.Concentration_flag or KarutaCreater.DataInput being 6. Other code fills
 * the static lists list, Miss_list and ex_list during play. The first Update after ClearPanel
 * becomes active writes the score and miss texts from these lists and spawns one entry per counted
 * ex_list word. WhatMe hands out sequential numbers, and WhatText returns the ex_list word for a
 * number. Game_RePlay destroys the entries, clears the static state and calls the replay methods
 * for the active mode.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class shiritori_ClearManager : MonoBehaviour
{
    public GameObject Content;
    public GameObject Content_child;
    public GameObject Content_M;
    public GameObject ClearPanel;
    public TextMeshProUGUI Score_Text;
    public TextMeshProUGUI Miss_Text;
    bool once;
    public static List<WordInputer.WordProfile> list;
    public static List<WordInputer.WordProfile> Miss_list;
    public static List<WordInputer.WordProfile> ex_list;
    public static Dictionary<int, string> ex_dic;
    private static int number;
    GameObject[] Wordpanel;
    public static int YouAre;

    [SerializeField] private GameObject MoveCanvasUI;
    [SerializeField] private GameObject Content_ex;
    [SerializeField] private GameObject Content_ex_child;

    private KarutaCreater KC;
    private ButtonCreate BC;
    private int b;
    private int c;
    private float delta;
    private float p;

    void Start()
    {
        list = new List<WordInputer.WordProfile>();
        Miss_list = new List<WordInputer.WordProfile>();
        ex_list = new List<WordInputer.WordProfile>();
        ex_dic = new Dictionary<int, string>();
        number = 0;
        once = false;
        YouAre = -1;
        // KC is looked up once here, and the DataInput checks in Update and Game_RePlay depend on
        // it.
        KC = FindObjectOfType<KarutaCreater>();
    }

    void Update()
    {
        if (ClearPanel.activeSelf)
        {
            // once limits this block to one run per round; Game_RePlay clears it.
            if (!once)
            {
                once = true;

                if (MoveCanvasUI.activeSelf)
                {
                    MoveCanvasUI.SetActive(false);

                }

                FindObjectOfType<GameBGM>().Clear_BGM_Call();
                int c = list.Count;
                // Modes are checked in the order shiritori, concentration, then DataInput 6, and
                // only the first match runs.
                if (ShiritoriManager.Shiritori_flag)
                {
                    // Wordpanel is sized for hits plus misses, and ExstreamMemory stores its
                    // spawned entries from index 0 so that Game_RePlay can destroy them.
                    Wordpanel = new GameObject[c + Miss_list.Count];
                    Score_Text.text = "とくてん : " + c.ToString();
                    Miss_Text.text = "まちがい :" + Miss_list.Count.ToString();
                    StartCoroutine(ExstreamMemory(ex_list.Count));
                }
                else if (ConcentrationGameCreater.Concentration_flag)
                {
                    Wordpanel = new GameObject[c + Miss_list.Count];
                    Score_Text.text = "とくてん : " + c.ToString();
                    // Miss_list and ex_list counts are halved for display and spawning. For
                    // example, 6 stored entries show as 3 and spawn 3 panels.
                    Miss_Text.text = "まちがい :" + (Miss_list.Count/2).ToString();
                    StartCoroutine(ExstreamMemory(ex_list.Count/2));
                }
                else if (KC.DataInput == 6)
                {
                    Wordpanel = new GameObject[c + Miss_list.Count];
                    Score_Text.text = "とくてん : " + c.ToString();
                    Miss_Text.text = "お手つき :" + (Miss_list.Count/2).ToString();
                    StartCoroutine(ExstreamMemory(ex_list.Count/2));
                }
            }
        }
    }

    public void ClearPanel_Open()
    {
        ClearPanel.SetActive(true);
    }

    IEnumerator Memory(int num)
    {
        // Spawns num entries under Content, then MissMemory continues at index num under
        // Content_M, so Wordpanel needs num + Miss_list.Count slots.
        for (int i = 0; i < num; i++)
        {
            Wordpanel[i] = Instantiate(Content_child, transform.position, transform.rotation);
            Wordpanel[i].transform.SetParent(Content.transform, false);
            // After parenting, z is forced to 0 while x and y are kept.
            Wordpanel[i].transform.position = new Vector3(Wordpanel[i].transform.position.x, Wordpanel[i].transform.position.y, 0);
        }
        yield return null;
        StartCoroutine(MissMemory(num));
    }

    IEnumerator MissMemory(int num)
    {
        for (int i = num; i < num + Miss_list.Count; i++)
        {
            Wordpanel[i] = Instantiate(Content_child, transform.position, transform.rotation);
            Wordpanel[i].transform.SetParent(Content_M.transform, false);
            Wordpanel[i].transform.position = new Vector3(Wordpanel[i].transform.position.x, Wordpanel[i].transform.position.y, 0);
        }
        yield return null;
    }

    IEnumerator ExstreamMemory(int num)
    {
        if (ConcentrationGameCreater.Concentration_flag||KC.DataInput == 6)
        {

            // The panel is widened to 690 for the concentration and DataInput 6 modes, each
            // spawning Content_ex_child entries.
            GameObject.Find("Canvas_4/CLEARPanel/WordPanel_Extream").GetComponent<RectTransform>().sizeDelta = new Vector2(690f, 300f);
            for (int i = 0; i < num; i++)
            {
                Wordpanel[i] = Instantiate(Content_ex_child, transform.position, transform.rotation);
                Wordpanel[i].transform.SetParent(Content_ex.transform, false);
                Wordpanel[i].transform.position = new Vector3(Wordpanel[i].transform.position.x, Wordpanel[i].transform.position.y, 0);
            }

        }

        if (ShiritoriManager.Shiritori_flag)
        {
            // For shiritori the panel is set to 570 wide and filled with Content_child entries
            // instead.
            GameObject.Find("Canvas_4/CLEARPanel/WordPanel_Extream").GetComponent<RectTransform>().sizeDelta = new Vector2(570f, 300f);
            for (int i = 0; i < num; i++)
            {
                Wordpanel[i] = Instantiate(Content_child, transform.position, transform.rotation);
                Wordpanel[i].transform.SetParent(Content_ex.transform, false);
                Wordpanel[i].transform.position = new Vector3(Wordpanel[i].transform.position.x, Wordpanel[i].transform.position.y, 0);
            }
        }
        yield return null;
    }
    public static void Dic_memory(string flag)
    {
        // Keys are 0, 1, 2 and so on in call order, restarting only when Start or Game_RePlay
        // resets number and creates a new dictionary.
        ex_dic.Add(number, flag);
        number++;
    }

    public static int WhatMe()
    {
        // Starts at -1, so the first call returns 0.
        YouAre++;
        return YouAre;
    }

    public static WordInputer.WordProfile WhatText(int num)
    {
        // num indexes ex_list directly, so it must be below ex_list.Count.
        return ex_list[num];
    }

    //=== ButtonFunction ===
    public void Game_RePlay()
    {
        if (Wordpanel != null)
        {
            // Destroys the entries from the last clear screen before the static lists are
            // recreated.
            foreach (GameObject r in Wordpanel)
            {
                Destroy(r);

            }
        }


            list = new List<WordInputer.WordProfile>();
        Miss_list = new List<WordInputer.WordProfile>();
        ex_list = new List<WordInputer.WordProfile>();
        ex_dic = new Dictionary<int, string>();
        number = 0;
        once = false;
        YouAre = -1;

        ClearPanel.SetActive(false);
        // Each mode resets the gaze view, the loading slider, its own game and ButtonCreate. The
        // concentration and DataInput 6 modes also call PanelDestroy first.
        if (ConcentrationGameCreater.Concentration_flag)
        {
            FindObjectOfType<_GazeView>().Game_RePlay();
            FindObjectOfType<LoadingSlider>().Game_RePlay();
            FindObjectOfType<ConcentrationGameCreater>().Game_RePlay();
            BC = FindObjectOfType<ButtonCreate>();
            BC.PanelDestroy();
            BC.Game_RePlay();
        }
        else if (ShiritoriManager.Shiritori_flag)
        {
            FindObjectOfType<_GazeView>().Game_RePlay();
            FindObjectOfType<LoadingSlider>().Game_RePlay();
            FindObjectOfType<ShiritoriManager>().Game_RePlay();
            BC = FindObjectOfType<ButtonCreate>();
            BC.Game_RePlay();
        }
        else if (KC.DataInput == 6)
        {
            FindObjectOfType<_GazeView>().Game_RePlay();
            FindObjectOfType<LoadingSlider>().Game_RePlay();
            KC.Game_RePlay();
            BC = FindObjectOfType<ButtonCreate>();
            BC.PanelDestroy();
            BC.Game_RePlay();
        }
        Debug.Log("ResetStart");
    }


}
