/*
 * Runs a karuta round on UI panels. Once the word download is done, it builds a board of distinct
 * words. It then repeatedly picks an unasked word, shows and speaks it, and waits for the player
 * or a computer hand to touch the matching panel. Control is a state machine on DataInput that
 * Update polls, and coroutines move it along: 2 when the words are ready, 5 while a question is
 * spoken or settled, 4 while answers are open, and 6 when every word has been asked. CheckAnser
 * scores a touch, GetPanel moves a won panel into that side's pile and then starts the next
 * question, and COM with HandMove drives the computer hand. Board panels come from
 * ButtonCreate.ConcentrationPanel and use the same indices as wordlist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KarutaCreater: MonoBehaviour
{

    //メインの読み込み等
    [SerializeField]
    private GameObject KarutaUI_Canvas;//Canvas全体//初期値Deffalt


    [SerializeField]
    private GameObject ClearPanel;//テキストリンク用のパネル// 初期値Deffalt

    [SerializeField]
    private _GazeView gazeview;//ビューを見るために// 初期値Deffalt

    [SerializeField]
    private TextMeshProUGUI SelectedWord;
    [SerializeField]
    private TextMeshPro_Expand TMP_E;


    [SerializeField]
    private Image BadHand_COM;
    [SerializeField]
    private Image BadHand_Me;

    [SerializeField]
    private ParticleSystem[] Correct_Particle;

    [SerializeField]
    private GameObject Speaking_Panel;
    [SerializeField]
    private GameObject ClickBlock_Panel;
    [SerializeField]
    private KarutaAudio KA;

    /// <summary>
    /// Resting local position of COM_Hand, taken in Start; COM_DefaltPosition returns the hand here
    /// after each won panel.
    /// </summary>
    private Vector3 defalt_position;

    [SerializeField]
    private GameObject[] COM_UI;


    private RejectTimePanelManager RTP;


    /// <summary>
    /// Game phase read by Update: 1 waits for the download and builds the board, 3 starts a
    /// question, 4 lets the computer try while COM_flag is set, 5 blocks further answers, 6 means
    /// all words were asked.
    /// </summary>
    private int KarutaData_Input;//どうするか　1：はじめ 2:ゲー夢
    public int DataInput { get { return KarutaData_Input; } set { KarutaData_Input = value; } }

    private bool vs_cpu_flag;
    public bool CPU_Flag { get { return vs_cpu_flag; }set { vs_cpu_flag = value; } }

    /// <summary>
    /// Guards the setup block in Update so it runs once per game; Game_RePlay clears it.
    /// </summary>
    private bool dealt_flag;

    [SerializeField]
    private GameObject WordTextLinkPanel_Karuta;

    [SerializeField]
    private GameObject[] getpanel;

    /// <summary>
    /// Rectangle the computer hand must reach to take the current answer, as [min, max] on x and y
    /// in the panels' local space; QuestSpeaking sets it.
    /// </summary>
    private float[] hit_num_x = new float[2];
    private float[] hit_num_y = new float[2];


    public int CreatedNumber { get; private set; }//出題もじ数

    /// <summary>
    /// Copies of won panels, indexed like wordlist; Game_RePlay destroys them.
    /// </summary>
    private GameObject[] Panels;

    /// <summary>
    /// Serialises PanelString so the PanelNum count and the list read happen together.
    /// </summary>
    private readonly object locks = new object();

    /// <summary>
    /// Board words; index i matches ButtonCreate.ConcentrationPanel[i].
    /// </summary>
    private List<WordInputer.WordProfile> wordlist;

    /// <summary>
    /// Anchors, pivot, position and scale saved by GetAnimation and put back by SetBasePosition;
    /// only one panel's values are held at a time.
    /// </summary>
    Vector2 rt_amin;
    Vector2 rt_amax;
    Vector2 rt_piv;
    Vector2 rt_pos;
    Vector3 rt_sca;

    int CreateNumber;
    int num;

    /// <summary>
    /// Camera height step per PanelMove page: page 0 sits at y 0 and page 1 at y 10.4.
    /// </summary>
    float delta = 10.4f;

    int panel_num;

    /// <summary>
    /// Current page index for PanelMove, kept in 0..1.
    /// </summary>
    private int process;

    public int PanelNum { get { return panel_num; } private set { panel_num = value; } }

    [SerializeField]
    private Camera MainCamera;

    [SerializeField]
    private Image[] SkipPanel;
    [SerializeField]
    private TextMeshProUGUI[] text;

    [SerializeField]
    private GameObject COM_Hand;

    /// <summary>
    /// Index into wordlist of the word being asked now.
    /// </summary>
    int hit_num;

    /// <summary>
    /// Indices already asked this game; QuestSpeaking ends the game once it holds every index.
    /// </summary>
    List<int> quest_list;

    FreeTTS ftts;


    /// <summary>
    /// Largest sideways factor used by Curve for the computer hand's weave.
    /// </summary>
    float sway = 1.2f;


    /// <summary>
    /// Panel the player last chose, with -1 meaning none; HandMove will not take the answer while
    /// it equals this.
    /// </summary>
    public int PlayerSelect_Num { private get; set; }
    public int COMSelect_Num { get; private set; }
    /// <summary>
    /// Panels won per side: index 0 for the player and 1 for the computer, matching how GetPanel is
    /// called.
    /// </summary>
    int[] score;

    bool cpu_flag;
    /// <summary>
    /// Asks Update to start one computer attempt while DataInput is 4; it is cleared when the
    /// attempt starts.
    /// </summary>
    bool COM_flag;
    /// <summary>
    /// Puts everything in the pre-game state; DataInput 0 leaves Update idle until something sets
    /// it to 1.
    /// </summary>
    private void Awake()
    {
        PanelNum = 0;
        DataInput = 0;
        score = new int[2];
        hit_num_x = new float[2];
        hit_num_y = new float[2];
        PlayerSelect_Num = -1;
        COMSelect_Num = -1;
        dealt_flag = false;
        panel_num = 0;
    }



    // Start is called before the first frame update
    void Start()
    {
        // Looked up once here; the later speech and reject-panel calls rely on these being found.
        ftts = FindObjectOfType<FreeTTS>();
        RTP = FindObjectOfType<RejectTimePanelManager>();
        // Recorded before the hand ever moves, so COM_DefaltPosition has a fixed home.
        defalt_position = COM_Hand.transform.localPosition;

    }

    /// <summary>
    /// Restarts by destroying the won-panel copies and resetting state, then sets DataInput to 1 so
    /// Update builds a fresh board once WordInputer.Download_flag holds. Panels is assigned in
    /// WordListMaking, so a board must have been built before this is called.
    /// </summary>
    public void Game_RePlay()
    {
        //Panelがあるならばそれら全てを削除したのちの再生成
        foreach (GameObject go in Panels)
        {
            Destroy(go);
        }
        PanelNum = 0;
        DataInput = 1;
        score = new int[2];
        hit_num_x = new float[2];
        hit_num_y = new float[2];
        PlayerSelect_Num = -1;
        COMSelect_Num = -1;
        dealt_flag = false;
        panel_num = 0;

    }

    // Update is called once per frame
    void Update()
    {

        // DataInput 1: one-time setup after the download has finished.
        if (DataInput == 1)
        {
            if (WordInputer.Download_flag && !dealt_flag)//WordInputのダウンロードが終了してから
            {
                dealt_flag = true;
                //quest_list
                quest_list = new List<int>();

                //必要な工程只の生成したのち　キューに入れていく
                StartCoroutine(KarutaDataInput());
                KarutaUI_Canvas.SetActive(true);

                if (!WordTextLinkPanel_Karuta.activeSelf)
                {
                    WordTextLinkPanel_Karuta.SetActive(true);
                }

                // The computer hand and its UI are shown only in a versus-computer game.
                if (vs_cpu_flag)
                {
                    //COM_Hand
                    COM_Hand.SetActive(true);
                    foreach (GameObject go in COM_UI)
                    {
                        go.SetActive(true);
                    }

                }
                else
                {
                    foreach (GameObject go in COM_UI)
                    {
                        go.SetActive(false);
                    }
                }
            }
        }
        else if (DataInput == 3)
        {
            // Moved to 5 before starting, so this branch fires only once per question.
            DataInput = 5;
            StartCoroutine(QuestSpeaking());

        }
        else if (DataInput == 4&& COM_flag)
        {
            COM_flag = false;
            StartCoroutine(COM());
        }

    }

    /// <summary>
    /// Builds the word list, waits one frame, then marks the board ready with DataInput 2.
    /// </summary>
    IEnumerator KarutaDataInput()
    {
        yield return StartCoroutine(WordListMaking());
        yield return null;
        DataInput = 2;
    }


    /// <summary>
    /// Fills wordlist with CreateNumber distinct profiles. It draws from initials with images until
    /// the list reaches the image-backed profile count, then from initials without. Example: with 5
    /// image-backed profiles and a 3 by 4 board, the first 5 words come from image initials and the
    /// other 7 from the rest. A profile already in the list is drawn again, so the loop ends only
    /// when CreateNumber different profiles exist.
    /// </summary>
    IEnumerator WordListMaking()
    {
        wordlist = new List<WordInputer.WordProfile>();
        CreateNumber = OptionManager.Shinkei_x * OptionManager.Shinkei_y;
        CreatedNumber = CreateNumber;

        // 46 is how many entries of WordInputer.Initial are checked.
        IEnumerator coroutine = CheckImageDataList_Coroutine(46);
        yield return StartCoroutine(coroutine);
        // After the nested coroutine finishes, Current still holds its last yielded value, the
        // filled CheckImageDataList.
        CheckImageDataList checkList = (CheckImageDataList)coroutine.Current;
        Debug.Log("checkList:" + checkList.existImageDataList.Count);

        int created = 0;
        while (CreateNumber != created)
        {
            string str;
            if (wordlist.Count < checkList.existImageDataList_Length)
            {
                str = checkList.existImageDataList[UnityEngine.Random.Range(0, checkList.existImageDataList.Count)];
            }
            else
            {
                str = checkList.notExistImageDataList[UnityEngine.Random.Range(0, checkList.notExistImageDataList.Count)];
            }

            WordInputer.WordProfile wp;
            // An initial with no profiles still yields a word, built from the initial alone.
            if (WordInputer.Dic[str].Count != 0)
            {
                wp = WordInputer.Dic[str][UnityEngine.Random.Range(0, WordInputer.Dic[str].Count)];
            }
            else
            {
                wp = new WordInputer.WordProfile(str);
            }

            if (!wordlist.Contains(wp))
            {
                wordlist.Add(wp);
                created++;
            }

        }

        // Sized here so GetPanel can store one copy per board index.
        Panels = new GameObject[CreateNumber];
        yield return null;
    }
    /// <summary>
    /// Splits initials by whether they have image-backed profiles; existImageDataList_Length counts
    /// profiles, not initials.
    /// </summary>
    private class CheckImageDataList
    {
        public List<string> existImageDataList { get; set; } 
        public List<string> notExistImageDataList { get; set; } 
        public int existImageDataList_Length { get; set; } 

        public CheckImageDataList()
        {
            existImageDataList = new List<string>();
            notExistImageDataList = new List<string>();
            existImageDataList_Length = 0;

        }
    }
    /// <summary>
    /// Checks the first use_num initials in WordInputer.Initial and yields one CheckImageDataList
    /// holding the split.
    /// </summary>
    IEnumerator CheckImageDataList_Coroutine(int use_num)
    {
        CheckImageDataList CIDL = new CheckImageDataList();
        for (int i=0; i< use_num; i++)
        {
            string CheckString = WordInputer.Initial[i];
            List<WordInputer.WordProfile> work_word = WordInputer.Dic[CheckString];

            // An initial with more than one profile counts as having images without any check; a
            // single profile counts only if its directory_name is set, and an empty list counts as
            // without images.
            if (work_word.Count > 1)
            {
                CIDL.existImageDataList.Add(CheckString);
                CIDL.existImageDataList_Length += work_word.Count;
            }
            else
            {
                if (work_word.Count == 1 && work_word[0].directory_name != null)
                {
                    CIDL.existImageDataList.Add(CheckString);
                    CIDL.existImageDataList_Length += work_word.Count;
                }
                else
                {
                    CIDL.notExistImageDataList.Add(CheckString);
                }
            }
        }

        yield return CIDL;
    }

    /// <summary>
    /// Returns the board word for index num and, under the lock, adds one handed-out panel to
    /// PanelNum.
    /// </summary>
    public WordInputer.WordProfile PanelString(int num)
    {
        lock (locks)
        {
            PanelNum++;
            return wordlist[num];
        }

    }

    /// <summary>
    /// Asks one question. It picks an unasked index, hides the panel faces, shows or blanks the
    /// text, and speaks the word callingroop times. It then reopens answers with DataInput 4. When
    /// no index is left, it sets DataInput 6 and shows the end views instead.
    /// </summary>
    IEnumerator QuestSpeaking()
    {
        yield return new WaitForSeconds(0.2f);

        //文章を読み上げる処理
        //問題再初期化

        bool found = false;
        // Loops until an unasked index is drawn; if quest_list is already full, the first draw is
        // found, the while test fails, and found stays false.
        do
        {
            hit_num = UnityEngine.Random.Range(0, wordlist.Count);
            if (!quest_list.Contains(hit_num))
            {
                quest_list.Add(hit_num);
                found = true;
                break;
            }
        } while (quest_list.Count != wordlist.Count);

        if (!found) DataInput = 6;
        yield return null;

        if (DataInput != 6)
        {
            Speaking_Panel.SetActive(true);

            foreach (GameObject gb in ButtonCreate.ConcentrationPanel)
            {
                gb.GetComponent<KarutaButton>().ButtonHide.SetActive(true);
            }
            // The hit box is the answer panel shrunk by a quarter of the hand size on each side.
            // Example: a panel at x 100 with width 200 and a hand width of 80 gives x from 20 to
            // 180.
            Vector2 cupsize = COM_Hand.GetComponent<RectTransform>().sizeDelta;
            Vector3 position = ButtonCreate.ConcentrationPanel[hit_num].transform.localPosition;
            Vector2 size = ButtonCreate.ConcentrationPanel[hit_num].GetComponent<RectTransform>().sizeDelta;

            hit_num_x[0] = position.x - size.x / 2 + cupsize.x / 4;
            hit_num_x[1] = position.x + size.x / 2 - cupsize.x / 4;
            hit_num_y[0] = position.y - size.y / 2 + cupsize.y / 4;
            hit_num_y[1] = position.y + size.y / 2 - cupsize.y / 4;

            // With callingtext_flag set, the word is only spoken, not shown.
            if (!OptionManager.callingtext_flag)
            {
                SelectedWord.text = wordlist[hit_num].word;

                TMP_E.Expand_TMP(wordlist[hit_num].word);
            }
            else
            {
                SelectedWord.text = "";
                TMP_E.Expand_TMP("");
            }
            Debug.Log("QuestWord---------" + wordlist[hit_num] + "----------------------");

            // Each repeat waits for the spoken clip plus 3 seconds.
            for (int i = 0; i < OptionManager.callingroop; i++)
            {
                ftts.Talk(wordlist[hit_num].word);
                yield return new WaitForSeconds(ftts.Clip_length());
                yield return new WaitForSeconds(3.0f);
            }
            Speaking_Panel.SetActive(false);

            foreach (GameObject gb in ButtonCreate.ConcentrationPanel)
            {
                gb.GetComponent<KarutaButton>().ButtonHide.SetActive(false);
            }


            // In a versus-computer game the first attempt is armed here; quest_list holds the new
            // index at this point, so the check passes.
            if (vs_cpu_flag)
            {
                if (!COM_Hand.activeSelf)
                {
                    COM_Hand.SetActive(true);
                }


                //COM_Move
                DataInput = 4;
                if (quest_list.Count >= 1)
                {
                    COM_flag = true;
                }


            }
            else
            {
                if (COM_Hand.activeSelf)
                {
                    COM_Hand.SetActive(false);
                }
                DataInput = 4;
            }
        }
        else
        {
            // End of game: the board panels are shown, the gaze view is closed and the heat map is
            // built.
            FindObjectOfType<ButtonCreate>().PanelActive();
            gazeview.GazeViewOpen_Close(false);

            gazeview.HeatMapCrateing();
        }

    }

    /// <summary>
    /// Speaks the current question word again without changing any state.
    /// </summary>
    public void RePeatSpeaking()
    {
        ftts.Talk(wordlist[hit_num].word);

        Debug.Log("QuestWord---------" + wordlist[hit_num] + "----------------------");

    }

    /// <summary>
    /// Scores a touch on panel num by who ("player", or any other value for the computer) and
    /// returns 1 for the answer or 2 for a miss. A correct touch starts GetPanel with side 0 for
    /// the player and 1 otherwise. A player's miss is logged and shaken but leaves answers open,
    /// while any other miss sets DataInput 5.
    /// </summary>
    public int CheckAnser(int num,string who)
    {

        Debug.Log("--ResetHere---");
        // Blocks input for 2.5 seconds after every touch, right or wrong.
        RejectPanelMetod(2.5f);
        if (hit_num==num)
        {
            if (who == "player")
            {
                // Also stops the computer hand, since HandMove exits when DataInput is 5.
                DataInput = 5;
                foreach (ParticleSystem p in Correct_Particle)
                {
                    p.Play();
                }
                // The touched and asked words go to the shiritori_ClearManager lists, with a label
                // passed to Dic_memory.
                shiritori_ClearManager.list.Add(wordlist[num]);
                shiritori_ClearManager.ex_list.Add(wordlist[hit_num]);
                shiritori_ClearManager.ex_list.Add(wordlist[num]);
                shiritori_ClearManager.Dic_memory("せいかい!");
                StartCoroutine(GetPanel(num,0));
            }
            else
            {
                StartCoroutine(GetPanel(num, 1));
            }


            return 1;
        }
        else
        {
            if (who == "player")
            {
                shiritori_ClearManager.Miss_list.Add(wordlist[hit_num]);
                shiritori_ClearManager.Miss_list.Add(wordlist[num]);
                shiritori_ClearManager.ex_list.Add(wordlist[hit_num]);
                shiritori_ClearManager.ex_list.Add(wordlist[num]);
                shiritori_ClearManager.Dic_memory("まちがい...");
                StartCoroutine(MissSE(num));
            }
            else
            {
                DataInput = 5;
            }

            return 2;
        }


    }

    /// <summary>
    /// Runs RTP's reject-panel coroutine for t seconds on this object.
    /// </summary>
    public void RejectPanelMetod(float t)
    {
        StartCoroutine(RTP.RejectPanel_Active(t));
    }

    /// <summary>
    /// Miss feedback: a shake animation, then sound 2, then a spoken call; the trailing waits only
    /// lengthen the coroutine.
    /// </summary>
    IEnumerator MissSE(int num)
    {

        ButtonCreate.ConcentrationPanel[num].GetComponent<Animator>().SetTrigger("Shake");



        yield return new WaitForSeconds(0.5f);
        KA.PlayAudio(2);

        yield return new WaitForSeconds(0.5f);
        ftts.Talk("おてつき!");

        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// Takes panel num for side who (0 player, 1 computer). It plays that side's effect, animates
    /// the panel to the centre and back, and hides it. It puts a non-interactive copy into
    /// getpanel[who], then starts the next question.
    /// </summary>
    IEnumerator GetPanel(int num, int who)
    {
        //全画面立ち止めさせる-G
        ClickBlock_Panel.SetActive(true);
        if (who == 1)
        {
            ButtonCreate.ConcentrationPanel[num].GetComponent<Animator>().SetBool("OverMouse", true);
            ButtonCreate.ConcentrationPanel[num].GetComponent<Animator>().SetTrigger("Highlighted");
            ButtonCreate.ConcentrationPanel[num].transform.SetAsLastSibling();

            yield return new WaitForSeconds(OptionManager.DwellTime);
            ButtonCreate.ConcentrationPanel[num].GetComponent<Animator>().SetTrigger("Rotation");
            yield return new WaitForSeconds(0.5f);
            ftts.Talk(wordlist[num].word);
            yield return new WaitForSeconds(1.0f);


            // Started without waiting, so the hand returns while the panel animation runs.
            StartCoroutine(COM_DefaltPosition(1.0f));
        }
        else
        {
            KA.PlayAudio(0);
            yield return new WaitForSeconds(0.5f);

            KA.PlayAudio(1);
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(COM_DefaltPosition(1.0f));
        }

        yield return StartCoroutine(GetAnimation(0, 0, ButtonCreate.ConcentrationPanel[num].GetComponent<RectTransform>()));
        yield return new WaitForSeconds(OptionManager.waittime_karuta);
        Debug.Log("HERE---2----");
        // Must follow GetAnimation on the same panel, since it restores the rt_ fields that call
        // saved.
        SetBasePosition(ButtonCreate.ConcentrationPanel[num].GetComponent<RectTransform>());

        ButtonCreate.ConcentrationPanel[num].SetActive(false);
        // The original stays hidden and unclickable, so HandMove's raycastTarget check treats it
        // as taken.
        ButtonCreate.ConcentrationPanel[num].GetComponent<Image>().raycastTarget = false;
        // The copy has its Animator and KarutaButton turned off, so it only displays.
        Panels[num] = Instantiate(ButtonCreate.ConcentrationPanel[num], this.transform.position, this.transform.rotation);
        Panels[num].GetComponent<Animator>().enabled = false;
        Panels[num].SetActive(true);
        Panels[num].GetComponent<KarutaButton>().enabled = false;
        // Copies stack downward by one CreateNumber-th of the pile height per panel already won,
        // starting 15 units below the top. Example: pile height 600, 12 panels and score 2 give y
        // = 600 - 100 - 15 = 485.
        float y = getpanel[who].GetComponent<RectTransform>().sizeDelta.y - score[who] * (getpanel[who].GetComponent<RectTransform>().sizeDelta.y / CreateNumber) - 15;
        Panels[num].transform.SetParent(getpanel[who].transform, false);
        Panels[num].transform.localPosition = new Vector3(0, y, 0);
        // Scales the copy to the pile width minus 2. Example: a pile width of 102 and a panel
        // width of 200 give 0.5.
        float size = (getpanel[who].GetComponent<RectTransform>().sizeDelta.x - 2)/ButtonCreate.ConcentrationPanel[num].GetComponent<RectTransform>().sizeDelta.x;
        Panels[num].transform.localScale = new Vector3(size, size, size);
        score[who]++;
        ClickBlock_Panel.SetActive(false);

        // Awaited, so the next question starts only after the panel is stored.
        yield return StartCoroutine(QuestSpeaking());


    }

    /// <summary>
    /// Highlights the panel. Over 1.5 seconds it slides the anchors and pivot to 0.5 and the local
    /// position to (dx, dy). Over another 1.5 seconds it scales the panel to
    /// ButtonCreate.Expand_Scale of its size. The starting layout is saved in the rt_ fields for
    /// SetBasePosition.
    /// </summary>
    IEnumerator GetAnimation(float dx, float dy, RectTransform rt)
    {
        // Index 1 skips the panel's own Image, which GetComponentsInChildren returns first.
        rt.GetComponentsInChildren<Image>()[1].color = new UnityEngine.Color(238.0f / 255.0f, 236.0f / 255.0f, 150.0f / 255.0f, 255.0f / 255.0f);
        yield return new WaitForSeconds(1.0f);
        rt.transform.SetAsLastSibling();

        // The Animator is off during the move so it cannot overwrite the values set here;
        // SetBasePosition turns it back on.
        rt.GetComponent<Animator>().enabled = false;
        float move_time = 1.5f;
        rt_amin = rt.anchorMin;
        rt_amax = rt.anchorMax;
        rt_piv = rt.pivot;
        rt_pos = new Vector2(rt.transform.localPosition.x, rt.transform.localPosition.y);
        Vector2 m_sca = ButtonCreate.Expand_Scale(rt.sizeDelta);


        AnimationCurve c_1 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.anchorMin.x), new Keyframe(move_time, 0.5f) });
        AnimationCurve c_2 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.anchorMin.y), new Keyframe(move_time, 0.5f) });
        AnimationCurve c_3 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.anchorMax.x), new Keyframe(move_time, 0.5f) });
        AnimationCurve c_4 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.anchorMax.y), new Keyframe(move_time, 0.5f) });
        AnimationCurve c_5 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.pivot.x), new Keyframe(move_time, 0.5f) });
        AnimationCurve c_6 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.pivot.y), new Keyframe(move_time, 0.5f) });

        AnimationCurve c_7 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.transform.localPosition.x), new Keyframe(move_time, 0 + dx) });
        AnimationCurve c_8 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.transform.localPosition.y), new Keyframe(move_time, 0 + dy) });


        float times = 0;
        while (true)
        {
            times += Time.deltaTime;

            rt.anchorMin = new Vector2(c_1.Evaluate(times), c_2.Evaluate(times));
            rt.anchorMax = new Vector2(c_3.Evaluate(times), c_4.Evaluate(times));
            rt.pivot = new Vector2(c_5.Evaluate(times), c_6.Evaluate(times));
            rt.transform.localPosition = new Vector2(c_7.Evaluate(times), c_8.Evaluate(times));

            // The check follows the assignment, so the last frame lands on the curves' end values.
            if (times >= move_time) break;
            yield return null;
        }
        // Read after the move phase, which leaves scale unchanged, so this is the original scale.
        rt_sca = rt.transform.localScale;
        AnimationCurve c_9 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.transform.localScale.x), new Keyframe(move_time, m_sca.x) });
        AnimationCurve c_10 = new AnimationCurve(new Keyframe[2] { new Keyframe(0, rt.transform.localScale.y), new Keyframe(move_time, m_sca.y) });
        times = 0;
        while (true)
        {
            times += Time.deltaTime;

            rt.transform.localScale = new Vector3(c_9.Evaluate(times), c_10.Evaluate(times), c_10.Evaluate(times));

            if (times >= move_time) break;
            Debug.Log("scales :" + rt.transform.localScale);
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Puts back the layout GetAnimation saved, re-enables the Animator and resets the tint to
    /// white.
    /// </summary>
    void SetBasePosition(RectTransform rt)
    {
        rt.anchorMin = rt_amin;
        rt.anchorMax = rt_amax;
        rt.pivot = rt_piv;
        rt.transform.localPosition = rt_pos;
        rt.transform.localScale = rt_sca;

        rt.GetComponent<Animator>().enabled = true;

        rt.GetComponentsInChildren<Image>()[1].color = new UnityEngine.Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
    }

    /// <summary>
    /// Steps the page by one, up or down, clamped to 0..1, and slides the camera's y from the old
    /// page height to the new one over 0.5 seconds. Example: up from page 0 moves y from 0 to 10.4.
    /// The skip panel and text of the page left are shown, and those of the page reached are
    /// hidden.
    /// </summary>
    public IEnumerator PanelMove(bool up)
    {
        float from = process * delta;

        SkipPanel[process].enabled = true;
        text[process].enabled=true;

        if (up)
        {
            process++;
            if (process > 1) process = 1;
        }
        else
        {
            process--;
            if (process < 0) process = 0;

        }
        SkipPanel[process].enabled = false;
        text[process].enabled = false;
        float to = process * delta;

        Keyframe k_1 = new Keyframe(0, from);
        Keyframe k_2 = new Keyframe(0.5f, to);

        AnimationCurve curve = new AnimationCurve(k_1, k_2);
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            MainCamera.transform.position = new Vector3(MainCamera.transform.position.x, curve.Evaluate(timer), MainCamera.transform.position.z);
            if (timer > 0.5f) break;
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// One computer attempt: picks a random board panel, right or wrong, a random point in it inset
    /// by half the hand size, and a travel time of 4 to 7 seconds. It then runs HandMove from where
    /// the hand is now.
    /// </summary>
    IEnumerator COM()
    {

        /*Chargeの設定*/
        float t = UnityEngine.Random.Range(4.0f, 7.0f);

        Vector3 default_position = COM_Hand.transform.localPosition;

        //当たり判定
        Vector2 cup_size = COM_Hand.GetComponent<RectTransform>().sizeDelta;
        // The hand may head for a wrong panel; it scores only if its path crosses the answer's hit
        // box.
        int num = UnityEngine.Random.Range(0, CreateNumber);
        Vector3 position = ButtonCreate.ConcentrationPanel[num].transform.localPosition;
        Vector2 size = ButtonCreate.ConcentrationPanel[num].GetComponent<RectTransform>().sizeDelta;

        float x = position.x - size.x / 2 + cup_size.x / 2;
        float X = position.x + size.x / 2 - cup_size.x / 2;
        float y = position.y - size.y / 2 + cup_size.y / 2;
        float Y = position.y + size.y / 2 - cup_size.y / 2;

        float rand_x = UnityEngine.Random.Range(x, X);
        float rand_y = UnityEngine.Random.Range(y, Y);
        Vector3 _to_position = new Vector3(rand_x, rand_y, default_position.z);

        AnimationCurve AcX = new AnimationCurve(new Keyframe[2] { new Keyframe(0, default_position.x), new Keyframe(t, _to_position.x) });
        AnimationCurve AcY = new AnimationCurve(new Keyframe[2] { new Keyframe(0, default_position.y), new Keyframe(t, _to_position.y) });

        yield return StartCoroutine(HandMove(t, AcX, AcY, default_position.z, x, X, y, Y));
        Debug.Log("------------NexTCharenge---------------");
    }

    /// <summary>
    /// Five keys spread evenly over time, with 1 at both ends and random values in [-sway, sway]
    /// between. HandMove multiplies the x position by this curve, so the hand weaves and can cross
    /// to negative x mid-flight. Example: time 6 puts keys at 0, 1.5, 3, 4.5 and 6.
    /// </summary>
    AnimationCurve Curve(float time)
    {
        int n = 5;

        Keyframe[] frame = new Keyframe[n];

        int tmp = UnityEngine.Random.Range(1,3) % 2;
        frame[0] = (new Keyframe(time * 0 / (frame.Length - 1), 1));
        frame[1] = (new Keyframe(time * 1 / (frame.Length - 1), UnityEngine.Random.Range(-sway,sway)));
        frame[2] = (new Keyframe(time * 2 / (frame.Length - 1), UnityEngine.Random.Range(-sway, sway)));
        frame[3] = (new Keyframe(time * 3 / (frame.Length - 1), UnityEngine.Random.Range(-sway, sway)));
        frame[4] = (new Keyframe(time * 4 / (frame.Length - 1), 1));

        return new AnimationCurve(frame);
    }

    /// <summary>
    /// Moves the hand each frame along c_x (times the sway curve) and c_y. It stops when the time
    /// is up, when DataInput becomes 5, or when the hand enters the answer's hit box while the
    /// player has not chosen that panel.
    /// </summary>
    IEnumerator HandMove(float time, AnimationCurve c_x, AnimationCurve c_y, float z, float x_0, float x_1, float y_0, float y_1)
    {

        AnimationCurve curve_s=Curve(time);

        Debug.Log("PlayerSelectNum"+PlayerSelect_Num);
        Debug.Log("Cpu_Move_Times : : " + time);
        bool get_flag = false;
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            COM_Hand.transform.localPosition = new Vector3(c_x.Evaluate(timer) * curve_s.Evaluate(timer), c_y.Evaluate(timer), z);


            if (timer >= time)
            {
                get_flag = false;
                break;
            }
            else if (DataInput == 5)
            {
                get_flag = false;
                break;
            }
            else if (COM_Hand.transform.localPosition.x >= hit_num_x[0] && COM_Hand.transform.localPosition.x <= hit_num_x[1]
                && COM_Hand.transform.localPosition.y >= hit_num_y[0] && COM_Hand.transform.localPosition.y <= hit_num_y[1] && hit_num != PlayerSelect_Num)
            {
                get_flag = true;
                break;
            }
            yield return null;

        }
        yield return null;


        // DataInput 5 means the question is already settled, so the computer does nothing more.
        if (DataInput != 5)
        {
            if (get_flag)
            {
                Debug.Log("Push");
                // A panel whose raycastTarget is off is already taken, so the hand retries
                // instead.
                if (ButtonCreate.ConcentrationPanel[hit_num].GetComponent<Image>().raycastTarget)
                {
                    ButtonCreate.ConcentrationPanel[hit_num].GetComponent<Image>().raycastTarget = false;
                    COMSelect_Num = hit_num;
                    // Set before CheckAnser, so the player can no longer answer and other HandMove
                    // loops stop.
                    DataInput = 5;
                    CheckAnser(hit_num, "COM");
                }
                else
                {
                    COMSelect_Num = -1;
                    yield return new WaitForSeconds(0.3f);
                    // Re-arming COM_flag makes Update start a fresh attempt while DataInput is
                    // still 4.
                    COM_flag = true;
                }
                
            }
            else//1:次に入る
            {
                COMSelect_Num = -1;
                yield return new WaitForSeconds(0.3f);
                COM_flag = true;
            }
        }
    }
    /// <summary>
    /// Slides the hand from where it is back to the position saved in Start over time seconds.
    /// </summary>
    IEnumerator COM_DefaltPosition(float time)
    {
        Vector3 from = COM_Hand.transform.localPosition;
        AnimationCurve c_x = new AnimationCurve(new Keyframe[2] { new Keyframe(0, from.x), new Keyframe(time, defalt_position.x) });
        AnimationCurve c_y = new AnimationCurve(new Keyframe[2] { new Keyframe(0, from.y), new Keyframe(time, defalt_position.y) });
        float timer = 0;

        while (true)
        {
            timer += Time.deltaTime;
            COM_Hand.transform.localPosition = new Vector3(c_x.Evaluate(timer), c_y.Evaluate(timer), defalt_position.z);

            if (timer >= time)
            {
                break;
            }
            yield return null;
        }

    }



}
