/*
 * Runs a memory card game with word cards, played alone or against a computer player. Once the
 * word download, Concentration_flag and first_flag allow it, Update starts setup. CountPairs sizes
 * the board, and Serch draws distinct words, adds each twice and gives each copy a random board
 * slot. Cards then get their word through YourNumber and YourWord. A press goes to the static
 * Enter, followed by Check_C or Check_N. In computer mode a miss flips PanelEnable_Change, which
 * Update turns into the turn overlay and, on the computer's turn, CPU_. Awake and Game_RePlay
 * reset the shared static state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using TMPro;

public class ConcentrationGameCreater : MonoBehaviour
{
    /// <summary>
    /// Set once setup has begun, so Update starts SerchWaits only once per game; Game_RePlay clears
    /// it.
    /// </summary>
    bool first_flag = false;

    /// <summary>
    /// Number of pairs on the board, set by CountPairs.
    /// </summary>
    int serch_num;

    static List<WordInputer.WordProfile> WordList;  // 単語リスト。検索時に作る

    /// <summary>
    /// Distinct random numbers below the card count, one appended after each WordList entry;
    /// YourWord uses RandNumber[num] as the WordList index of card num, so the two copies of a pair
    /// land on random cards.
    /// </summary>
    static List<int> RandNumber;

    public static int DownLoadNext = -1;

    public static bool Concentration_flag;

    public static bool DataInput_flag;      // Downloadが終了した後WordListに対するデータをランダムで格納する。そのためのフラグ
    /// <summary>
    /// How many presses of the current turn Enter has seen; 0 or 1 between calls.
    /// </summary>
    private static int process;

    /// <summary>
    /// Words of the first and second card pressed in the current turn.
    /// </summary>
    static WordInputer.WordProfile[] word_enter = new WordInputer.WordProfile[2];

    /// <summary>
    /// Card index of the first press of the turn, used later by Check_C and Check_N.
    /// </summary>
    static int num_enter;

    /// <summary>
    /// Last index handed out by YourNumber; starting at -1 makes the first one 0.
    /// </summary>
    static int YourNum = -1;
    /// <summary>
    /// Result of CheckImageDataList_Coroutine: initials split by whether they have image data, plus
    /// the total word count of those that do.
    /// </summary>
    private class CheckImageDataList
    {
        public List<string> existImageDataList { get; set; }
        public List<string> notExistImageDataList { get; set; }
        /// <summary>
        /// A sum of word counts, not of initials; Serch keeps drawing from existImageDataList while
        /// the pairs chosen so far are fewer than this.
        /// </summary>
        public int existImageDataList_Length { get; set; }
        public CheckImageDataList()
        {
            existImageDataList = new List<string>();
            notExistImageDataList = new List<string>();
            existImageDataList_Length = 0;
        }
    }

    /// <summary>
    /// Words of pairs the player matched; the computer's matches are left out, so correct_count
    /// minus its count is the computer score.
    /// </summary>
    static List<WordInputer.WordProfile> CorrectWord;
    [SerializeField]
    TextMeshProUGUI score_text;    // 正解数
    /// <summary>
    /// Last score shown; compared with CorrectWord.Count so the text is rewritten only on a change.
    /// </summary>
    int correct_num;
    [SerializeField]
    GameObject ConcentrationUI_Canvas;
    /// <summary>
    /// Last Concentration_flag value applied to the game canvas.
    /// </summary>
    bool save;
    /// <summary>
    /// Board size, written to the CSV at clear.
    /// </summary>
    int card_count;
    bool change;

    [SerializeField]
    _GazeView gazeview;


    /// <summary>
    /// Keeps the clear sequence from starting twice.
    /// </summary>
    bool once = false;

    public GameObject CLEARPanel;
    public static bool timecount_flag=false;

    /// <summary>
    /// Seconds spent on the player's turns.
    /// </summary>
    float time;
    [SerializeField]
    TextMeshProUGUI time_text;

    /// <summary>
    /// Turn state for which the overlay was last played, so a save_enable reset after a computer
    /// match does not replay it.
    /// </summary>
    public bool turn_change { get; set; }
    /// <summary>
    /// Pairs matched by either side; raised in Check_C.
    /// </summary>
    static int correct_count = 0;

    public GameObject ClickBlock_Panel;

    /// <summary>
    /// Resets every static field, since statics outlive this object, and records the hand's size
    /// and start position.
    /// </summary>
    void Awake()
    {
        timecount_flag = false;
        time = 0;
        once = false;
        // Board size from the option grid, e.g. 4 x 4 gives 16.
        card_count = (OptionManager.Shinkei_x * OptionManager.Shinkei_y);
        Concentration_flag = false;
        first_flag = false;
        DataInput_flag = false;
        YourNum = -1;
        DownLoadNext = -1;
        CorrectWord = new List<WordInputer.WordProfile>();
        // Any value other than the starting CorrectWord.Count of 0 makes the first Update write
        // "SCORE : 0".
        correct_num = 10;
        PanelEnable_Change = false;
        save_enable = false;
        correct_count = 0;
        process = 0;
        handmove_flag = false;
        cpu_check = new Dictionary<WordInputer.WordProfile, List<int>>();
        // ボタンオブジェクトのサイズ取得
        Hands_Size = CPU_Hands.GetComponent<RectTransform>().sizeDelta;
        turn_change = false;

        defalt_ = CPU_Hands.transform.localPosition;
        answers = false;
    }
    [SerializeField]
    ParticleSystem[] Correct_Particle;    // 正解した時のパーティクル
    /// <summary>
    /// Static copy so the static Enter can play the particles.
    /// </summary>
    static ParticleSystem[] correct_particle;
    void Start()
    {
        correct_particle = Correct_Particle;
        OP = FindObjectOfType<OptionManager>();
    }
    /// <summary>
    /// Resets state for a new round in the same scene; Concentration_flag is kept and first_flag
    /// cleared, so Update reruns setup once the download flag holds.
    /// </summary>
    public void Game_RePlay()
    {
        timecount_flag = false;
        time = 0;
        once = false;
        card_count = (OptionManager.Shinkei_x * OptionManager.Shinkei_y);
        first_flag = false;
        DataInput_flag = false;
        YourNum = -1;
        DownLoadNext = -1;
        CorrectWord = new List<WordInputer.WordProfile>();
        correct_num = 10;
        PanelEnable_Change = false;
        save_enable = false;
        correct_count = 0;
        process = 0;
        handmove_flag = false;
        // The answer peek collects the new game's cards afresh.
        answers = false;
        gameObjects = null;
        cpu_check = new Dictionary<WordInputer.WordProfile, List<int>>();
        // ボタンオブジェクトのサイズ取得
        Hands_Size = CPU_Hands.GetComponent<RectTransform>().sizeDelta;
        turn_change = false;
        // The turn overlay blocks the board until a turn change gives it back, which never comes
        // when the computer took the last pair.
        PanelImage.GetComponent<Image>().raycastTarget = false;

        defalt_ = CPU_Hands.transform.localPosition;
    }

    void Update()
    {
        // Setup starts on the first frame when the download is done and the game is shown.
        if (!first_flag && WordInputer.Download_flag && Concentration_flag)
        {
            first_flag = true;
            card_count = (OptionManager.Shinkei_x * OptionManager.Shinkei_y);
            StartCoroutine(SerchWaits());
        }

        // 正解した枚数をスコア表示
        if(correct_num!= CorrectWord.Count)
        {
            correct_num = CorrectWord.Count;
            score_text.text = "SCORE : " + correct_num.ToString();
        }
        if(save!= Concentration_flag)
        {
            save = Concentration_flag;
            ConcentrationUI_Canvas.SetActive(save);
        }
        // All pairs are taken, e.g. a 4 x 6 board ends at correct_count 12.
        if(correct_count== (OptionManager.Shinkei_x * OptionManager.Shinkei_y /2)&&!once)
        {
            once = true;
            timecount_flag = false;
            StartCoroutine(ClearCorutine());
        }
        if (timecount_flag)
        {
            
            // The clock runs only during the player's turns.
            if (!save_enable)
            {
                time += Time.deltaTime;
            }
            // Shows whole seconds, e.g. 12.7 becomes "12".
            time_text.text = ((int)time).ToString("F0");
        }


        // Reached when Check_N passes the turn, or when Check_C clears save_enable after a
        // computer match, which sets it back and starts another computer turn.
        if(save_enable!= PanelEnable_Change)
        {
            save_enable = PanelEnable_Change;

            // Computer score is total pairs minus the player's pairs, shown as 0 if negative.
            if (correct_count - CorrectWord.Count < 0)
            {
                comscore_text.text = "COM SCORE : 0";
            }
            else
            {
                comscore_text.text = "COM SCORE : " + (correct_count - CorrectWord.Count).ToString();
            }

            PC.mat_color(save_enable);
            // The overlay plays only on a real turn switch; after a computer match turn_change
            // already equals save_enable, so the computer just plays again.
            if(turn_change!= save_enable)
            {
                turn_change = save_enable;

                // The overlay goes up half transparent and catches clicks, blocking the board.
                PanelImage.GetComponent<Image>().color = new Color(115/255f, 115/255f, 115/255f, 115/255f);
                PanelImage.GetComponent<Image>().raycastTarget = true;
                PanelImage.SetActive(true);

                Debug.Log("PanelEnable_Change--------------------");
                StartCoroutine(PanelChange());
            }

            // The computer plays only on its turn and while pairs remain.
            if (save_enable&& correct_count != OptionManager.Shinkei_x * OptionManager.Shinkei_y / 2)
            {

                StartCoroutine(CPU_());
            }
        }

    }

    /// <summary>
    /// Works out the number of pairs and fills cards_left with every card index. With an odd card count
    /// serch_num stays unchanged, so no pairing is set up.
    /// </summary>
    private IEnumerator CountPairs()
    {
        if ((OptionManager.Shinkei_x * OptionManager.Shinkei_y) % 2 == 0)
        {
            serch_num = OptionManager.Shinkei_x * OptionManager.Shinkei_y / 2;
        }
        else
        {
            Debug.Log("奇数は作れない");
        }

        // Positions the computer may still pick; matched cards are removed in Enter and Check_C.
        cards_left = new List<int>();
        for (int i = 0; i < serch_num * 2; i++)
        {
            cards_left.Add(i);
        }
        yield return null;
    }

    /// <summary>
    /// Builds the board data in order, raises DataInput_flag once words are ready, and shows the
    /// computer score and hand only in computer mode.
    /// </summary>
    private IEnumerator SerchWaits()
    {
        yield return StartCoroutine(CountPairs());

        yield return StartCoroutine(Serch());

        DataInput_flag = true;
        change = false;

        if (!TitleManager.VS_CPU_Shinkei)
        {
            comscore_text.enabled = false;
            CPU_Hands.SetActive(false);
        }
        else
        {
            comscore_text.enabled = true;
            CPU_Hands.SetActive(true);
        }

    }

    /// <summary>
    /// Draws serch_num distinct words and adds each twice, each copy followed by a fresh random
    /// slot in RandNumber.
    /// </summary>
    private IEnumerator Serch()
    {
        WordList = new List<WordInputer.WordProfile>();
        RandNumber = new List<int>();
        // Only the first 46 initials are considered.
        var coroutine = CheckImageDataList_Coroutine(46);
        yield return StartCoroutine(coroutine);
        // The result is read from the enumerator's Current, which still holds the last yielded
        // value after the coroutine has finished.
        CheckImageDataList checkList = (CheckImageDataList)coroutine.Current;
        for (int i = 0; i < serch_num; i++)
        {
            string temp_initial;
            // E.g. if the initials with images hold 5 words in total, the first 5 pairs are drawn
            // from them and the later ones from the other initials.
            if (WordList.Count / 2 < checkList.existImageDataList_Length)
            {
                temp_initial = checkList.existImageDataList[UnityEngine.Random.Range(0, checkList.existImageDataList.Count)];
            }
            else
            {
                temp_initial = checkList.notExistImageDataList[UnityEngine.Random.Range(0, checkList.notExistImageDataList.Count)];
            }

            // With PanelWord_flag, ん and を are skipped as well as e; that is the only difference
            // between the two branches.
            if (OptionManager.PanelWord_flag)
            {
                // e,を,んの文字は省く
                if (temp_initial == "e" || temp_initial == "ん" || temp_initial == "を")
                {
                    // i-- repeats this pair slot with a new draw.
                    i--;
                    continue;
                }

                // temp_initialから単語選択
                int dic_count = WordInputer.Dic[temp_initial].Count;
                WordInputer.WordProfile temp_Initial;
                if (dic_count != 0)
                {
                    temp_Initial = WordInputer.Dic[temp_initial][UnityEngine.Random.Range(0, dic_count)];
                }
                else//dic_countがゼロなら、文字をそのまま入れる
                {
                    // An initial with no words becomes a card showing the initial itself.
                    temp_Initial = new WordInputer.WordProfile(temp_initial);
                }

                

                // リストに存在するかどうか確認 (なければ格納、あればやりなおし)
                if (WordList.Contains(temp_Initial))
                {
                    i--;
                    continue;
                }
                // The same object goes in twice, so both cards of a pair hold an identical word;
                // each add is followed by RandomNumber to keep RandNumber as long as WordList.
                WordList.Add(temp_Initial);
                yield return StartCoroutine(RandomNumber());
                WordList.Add(temp_Initial);
                yield return StartCoroutine(RandomNumber());
            }
            else
            {
                if (temp_initial == "e")    // eの文字は省く
                {
                    i--;
                    continue;
                }

                // temp_initialから単語選択
                int dic_count = WordInputer.Dic[temp_initial].Count;
                WordInputer.WordProfile temp_Initial;
                if (dic_count != 0)
                {
                    temp_Initial = WordInputer.Dic[temp_initial][UnityEngine.Random.Range(0, dic_count)];
                }
                else//dic_countがゼロなら、文字をそのまま入れる
                {
                    temp_Initial = new WordInputer.WordProfile(temp_initial);
                }

                // リストに存在するかどうか確認 (なければ格納、あればやりなおし)
                if (WordList.Contains(temp_Initial))
                {
                    i--;
                    continue;
                }
                WordList.Add(temp_Initial);
                yield return StartCoroutine(RandomNumber());
                WordList.Add(temp_Initial);
                yield return StartCoroutine(RandomNumber());
            }
        }

    }

    /// <summary>
    /// Sorts the first use_num initials into those with and without image data and yields that as
    /// its only value.
    /// </summary>
    private IEnumerator CheckImageDataList_Coroutine(int use_num)
    {
        CheckImageDataList checkList = new CheckImageDataList();

        for (int i = 0; i < use_num; i++)
        {
            string temp_initial = WordInputer.Initial[i];
            List<WordInputer.WordProfile> temp_Initial_Name_List = WordInputer.Dic[temp_initial];

            // Initials with more than one word, or with a single word that has a directory_name,
            // count as having image data. An initial with an empty word list counts as without.
            if (temp_Initial_Name_List.Count > 1)
            {
                checkList.existImageDataList.Add(temp_initial);
                checkList.existImageDataList_Length += temp_Initial_Name_List.Count;
            }
            else if (temp_Initial_Name_List.Count == 1 && temp_Initial_Name_List[0].directory_name != null)
            {
                checkList.existImageDataList.Add(temp_initial);
                checkList.existImageDataList_Length += temp_Initial_Name_List.Count;
            }
            else
            {
                checkList.notExistImageDataList.Add(temp_initial);
            }

        }

       yield return checkList;

    }

    /// <summary>
    /// Redraws until it finds a board slot not yet in RandNumber and appends it, so the values stay
    /// distinct.
    /// </summary>
    private IEnumerator RandomNumber()
    {
        int number;
        do
        {
            number = UnityEngine.Random.Range(0, OptionManager.Shinkei_x * OptionManager.Shinkei_y);
        } while (RandNumber.Contains(number));

        RandNumber.Add(number);

        yield return null;
    }

    /// <summary>
    /// Hands out 0, 1, 2 and so on, one per call.
    /// </summary>
    public static int YourNumber()
    {
        YourNum++;
        return YourNum;
    }

    /// <summary>
    /// The word for card num, taken through its shuffled slot in RandNumber.
    /// </summary>
    public static WordInputer.WordProfile YourWord(int num)
    {
        return WordList[RandNumber[num]];
    }

    [SerializeField]
    GameObject TurnChange;
    [SerializeField]
    TextMeshProUGUI TurnChangeText;

    /// <summary>
    /// Plays the turn banner after the flipped cards have had time to show. The overlay stays
    /// see-through for wait_times plus waittime_concent, then shows the text with a scale curve and
    /// hides again. Clicks are given back only on the player's turn.
    /// </summary>
    IEnumerator PanelChange()
    {
        TurnChangeText.text = "";
        PanelImage.GetComponent<Image>().color = new Color(115 / 255f, 115 / 255f, 115 / 255f, 0 / 255f);
        yield return new WaitForSeconds(wait_times + OptionManager.waittime_concent);
        PanelImage.GetComponent<Image>().color = new Color(115 / 255f, 115 / 255f, 115 / 255f, 115 / 255f);
        TurnChange.SetActive(true);
        if(!save_enable)
        {
            TurnChangeText.text = "あなたの番です。";
            TurnChangeText.color = OptionManager.Color[0];
            
        }
        else
        {
            TurnChangeText.text = "相手の番です。";
            TurnChangeText.color = new Color(255/255f, 167/255f, 0, 255 / 255f);
        }
        // Scale grows from 0 to 0.8 over 2 s and holds until 3.5 s, when the banner is hidden.
        Keyframe key_0 = new Keyframe(0.0f, 0.0f);
        Keyframe key_1 = new Keyframe(2f, 0.8f);
        Keyframe key_2 = new Keyframe(3.5f, 0.8f);
        AnimationCurve curves = new AnimationCurve(key_0, key_1, key_2);
        var timer = 0.0f;
        while (true)
        {
            if (timer < 3.5f)
            {
                timer += Time.deltaTime;
                TurnChange.transform.localScale = new Vector3(curves.Evaluate(timer),curves.Evaluate(timer),1);

            }
            else
            {
                TurnChange.SetActive(false);
                break;
            }
            yield return null;
        }
        PanelImage.GetComponent<Image>().color = new Color(115 / 255f, 115 / 255f, 115 / 255f, 0 / 255f);
        if (!save_enable)
        {
            PanelImage.GetComponent<Image>().raycastTarget = false;
        }

        yield return new WaitForSeconds(1.5f);
    }  

    /// <summary>
    /// Handles one press and records the card's position under its word in cpu_check for the
    /// computer. Returns 3 for the first press of a turn, then 1 if the second word equals the
    /// first and 2 otherwise; process goes back to 0 after each second press.
    /// </summary>
    public static int Enter(int num,WordInputer.WordProfile word)    //２つのパネル押した時の判定
    {
        word_enter[process] = word;
        process++;
        

        // A position is stored only once per word.
        if (!cpu_check.ContainsKey(word))
        {
            var a = new List<int>();
            a.Add(num);
            cpu_check.Add(word, a);
            Debug.Log("word,num" + word + " , " + num);

        }
        else
        {
            if (!cpu_check[word].Contains(num))
            {
                cpu_check[word].Add(num);
            }

            Debug.Log("word,num" + word + " , " + num);

            Debug.Log("cpu_check.count::"+ cpu_check[word].Count);

        }
        

        

        if (process == 2)
        {
            process = 0;
            // Both cards of a pair hold the same object, so matching cards compare equal here.
            if (word_enter[0] == word_enter[1])
            {
                Debug.Log("一致");
                // Both matched cards leave cards_left: this one here, the first one in Check_C through
                // num_enter. Their word is dropped from memory because they can no longer be
                // picked.
                cards_left.Remove(num);
                cpu_check.Remove(word_enter[0]);
                FindObjectOfType<KarutaAudio>().PlayAudio(0);
                foreach (ParticleSystem item in correct_particle)//正解パーティクル
                {
                    item.Play();
                }
                Shiritori_SEAudio.shiritori_SE(true);
                return 1;
            }
            else
            {
                Debug.Log("不一致");
                Shiritori_SEAudio.shiritori_SE(false);
                return 2;
            }
        }
        else
        {
            num_enter = num;
            Debug.Log("num[" + process + "]" + num);
            return 3;
        }
    }

    /// <summary>
    /// After a match, records the word for the score and results on the player's turn only. In both
    /// turns it removes the first card from cards_left and its word from memory, then counts the
    /// pair. On the computer's turn clearing save_enable makes Update start the computer again.
    /// </summary>
    public static void Check_C()
    {
        if (!PanelEnable_Change)
        {
            CorrectWord.Add(word_enter[0]);
            shiritori_ClearManager.list.Add(word_enter[0]);
            shiritori_ClearManager.ex_list.Add(word_enter[0]);
            shiritori_ClearManager.ex_list.Add(word_enter[1]);
            shiritori_ClearManager.Dic_memory("せいかい!");
        }
        ConcentrationButton.def_c = num_enter;

        if (!save_enable)
        {
            cards_left.Remove(num_enter);
            // Enter has normally already removed this word on a match.
            if (cpu_check.ContainsKey(word_enter[1]))
            {
                cpu_check.Remove(word_enter[1]);
            }
        }
        else
        {
            cards_left.Remove(num_enter);
            if (cpu_check.ContainsKey(word_enter[1]))
            {
                cpu_check.Remove(word_enter[1]);
            }
            save_enable = false;
        }
        correct_count++;


    }

    /// <summary>
    /// After a miss, logs both words as misses on the player's turn. In computer mode it flips
    /// PanelEnable_Change to pass the turn; Update turns that into the overlay and, on the
    /// computer's turn, CPU_.
    /// </summary>
    public static void Check_N()
    {
        ConcentrationButton.def_n = num_enter;

        if (!PanelEnable_Change)
        {
            shiritori_ClearManager.Miss_list.Add(word_enter[0]);
            shiritori_ClearManager.Miss_list.Add(word_enter[1]);

            shiritori_ClearManager.ex_list.Add(word_enter[0]);
            shiritori_ClearManager.ex_list.Add(word_enter[1]);


            shiritori_ClearManager.Dic_memory("まちがい...");

        }

        if (TitleManager.VS_CPU_Shinkei)
        {
            if (!PanelEnable_Change)
            {
                PanelEnable_Change = true;
            }
            else
            {
                PanelEnable_Change = false;
            }
        }

        return;
    }

    /// <summary>
    /// Writes the board size, the player's time with two decimals and the miss count 4 s after the
    /// last pair; Miss_list holds two words per miss, so 6 entries count as 3.
    /// </summary>
    private IEnumerator ClearCorutine()
    {
        yield return new WaitForSeconds(4);
        string[] write_word = { card_count.ToString("F0"), time.ToString("F2")+"s", (shiritori_ClearManager.Miss_list.Count / 2).ToString("F0") };
        OP.Write_CSV(write_word);
        StartCoroutine(Delay());
    }

    [SerializeField]
    PanelColor PC;

    [SerializeField]
    OptionManager OP;
    [SerializeField]
    GameObject PanelImage;




    /// <summary>
    /// True while it is the computer's turn; flipped only by Check_N.
    /// </summary>
    static bool PanelEnable_Change = false;
    /// <summary>
    /// PanelEnable_Change value last handled by Update; Check_C clears it so the change is seen
    /// again.
    /// </summary>
    static bool save_enable = false;

    [SerializeField]
    TextMeshProUGUI comscore_text;


    /// <summary>
    /// After a pause, shows the panel, closes the gaze view and builds the heat map.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(OptionManager.waittime_concent+0.5f+ 2f);
        FindObjectOfType<ButtonCreate>().PanelActive();
        gazeview.GazeViewOpen_Close(false);
        gazeview.HeatMapCrateing();
    }

    bool answers = false;

    List<GameObject> gameObjects;
    /// <summary>
    /// Sets the fourth Image under each card to the current answers flag, then flips the flag. The
    /// images are collected on the first call, so that call turns them off and the next turns them
    /// back on.
    /// </summary>
    public void AnswerOpen()
    {
        if(!answers)
        {
            if (gameObjects == null)
            {
                gameObjects = new List<GameObject>();
                foreach (var item in ButtonCreate.ConcentrationPanel)
                {
                    // Index 3 is the fourth Image found in the card's hierarchy.
                    var image = item.GetComponentsInChildren<Image>()[3].gameObject;
                    gameObjects.Add(image);

                    image.SetActive(answers);

                }
            }
            else
            {
                foreach (var item in gameObjects)
                {
                    item.SetActive(answers);
                }
            }
        }
        else
        {
            foreach (var item in gameObjects)
            {
                item.SetActive(answers);
            }
        }

        answers = !answers;
    }


    #region CPU対応
    [SerializeField]
    GameObject CPU_Hands;

    /// <summary>
    /// Keeps the hand's target inside a card.
    /// </summary>
    Vector2 Hands_Size;

    static List<int> cards_left;
    /// <summary>
    /// Indices into cards_left while choosing; second_hit later becomes a card index.
    /// </summary>
    static int first_hit = 0;
    static int second_hit = 0;
    bool handmove_flag = false;
    Vector3 defalt_;
    static Dictionary<WordInputer.WordProfile, List<int>> cpu_check;  //一度めくった単語をキーとした、めくった場所のリスト
    /// <summary>
    /// Pause before the computer acts and before the turn banner, with waittime_concent added each
    /// time.
    /// </summary>
    const float wait_times = 5.5f;
    /// <summary>
    /// One computer turn: picks a random first card, moves the hand there and clicks it. The second
    /// card comes from memory, with a chance set by COM_Strong, or at random; that card is clicked
    /// and the hand goes home. Clicks go through each card's Button onClick, as a player's click
    /// would.
    /// </summary>
    public IEnumerator CPU_()
    {
        for (int i = 0; i < cards_left.Count; i++)
        {
            Debug.Log("d[" + i + "] : " + cards_left[i]);
        }
        int input_sum = cards_left.Count;
        Debug.Log("sum::"+input_sum);
        Vector3 position = defalt_;

        // Picks two different positions in cards_left. This needs at least two cards left, or the loop
        // never ends.
        first_hit = Random.Range(0,input_sum);
            second_hit = first_hit;
            while (first_hit == second_hit)
            {
                second_hit = Random.Range(0, input_sum);
            }
        
        yield return new WaitForSeconds(wait_times+ OptionManager.waittime_concent);
        yield return StartCoroutine(CPU_HandMoving(cards_left[first_hit], position));

        ButtonCreate.ConcentrationPanel[cards_left[first_hit]].GetComponent<Button>().onClick.Invoke();
        Debug.Log("first:"+cards_left[first_hit]);

        
        // cheice is 0 to 3, so memory is used with chance (COM_Strong + 1) / 4; e.g. COM_Strong 1
        // gives 2 in 4, and 3 or more always uses it.
        var cheice = Random.Range(0, 4);
        Debug.Log("cheice:::::::::::::--"+cheice + " <  " + OP.COM_Strong);
        if (cpu_check.ContainsKey(WordList[RandNumber[cards_left[first_hit]]]))
        {
            if (cheice < OP.COM_Strong + 1)
            {
                // If this card's own position is not stored, the first stored position is taken as
                // its partner.
                if (!cpu_check[WordList[RandNumber[cards_left[first_hit]]]].Contains(cards_left[first_hit]))
                {
                    second_hit = cpu_check[WordList[RandNumber[cards_left[first_hit]]]][0];
                    Debug.Log("Got it! :" + WordList[RandNumber[cards_left[first_hit]]] + " -- " + cpu_check[WordList[RandNumber[cards_left[first_hit]]]]);
                }
                else if (cpu_check[WordList[RandNumber[cards_left[first_hit]]]].Count > 1)
                {
                    if (cards_left[first_hit] == cpu_check[WordList[RandNumber[cards_left[first_hit]]]][0])
                    {
                        second_hit = cpu_check[WordList[RandNumber[cards_left[first_hit]]]][1];

                    }
                    else
                    {
                        second_hit = cpu_check[WordList[RandNumber[cards_left[first_hit]]]][0];
                    }
                    
                }
                else
                {
                    // Otherwise falls back to the random pick, turning the cards_left index into a
                    // card index.
                    second_hit = cards_left[second_hit];
                }
                
            }
            else
            {
                second_hit = cards_left[second_hit];
            }
        }
        else
        {
            second_hit = cards_left[second_hit];
        }
        Debug.Log("second:" + second_hit);
        

        // The hand starts its next move from where it stopped.
        position = CPU_Hands.transform.localPosition;

        yield return StartCoroutine(CPU_HandMoving(second_hit, position));

        ButtonCreate.ConcentrationPanel[second_hit].GetComponent<Button>().onClick.Invoke();

        yield return new WaitForSeconds(1);

        position = CPU_Hands.transform.localPosition;

        yield return StartCoroutine(HandMove(position, defalt_));

        yield return new WaitForSeconds(1);

    }

    public bool CheckHandMoveFlag()
    {
        return handmove_flag;
    }

    /// <summary>
    /// After 3 s, moves the hand to a random point on card hit, kept inside the card by the hand's
    /// size on each side, then highlights the card and draws it on top.
    /// </summary>
    private IEnumerator CPU_HandMoving(int hit,Vector3 pos_cpu_hands)
    {
        yield return new WaitForSeconds(3);
        Debug.Log("hits_CPU_HandMoving" + hit);
        // パネルの高さと横幅の中央を取得
        Vector3 pos = ButtonCreate.ConcentrationPanel[hit].transform.localPosition;

        // パネルサイズを計算
        Vector2 pan_Size = ButtonCreate.ConcentrationPanel[hit].GetComponent<RectTransform>().sizeDelta;
        // 左右の移動範囲を計算
        float leftSide = pos.x - pan_Size.x / 2 + Hands_Size.x;
        // E.g. a card at x 100 with width 200 and a hand 40 wide gives x between 40 and 160.
        float rightSide = pos.x + pan_Size.x / 2 - Hands_Size.x;
        // 上下の移動範囲を計算
        float topSide = pos.y - pan_Size.y / 2 + Hands_Size.y;
        float botSide = pos.y + pan_Size.y / 2 - Hands_Size.y;

        float x = Random.Range(leftSide, rightSide);
        float y = Random.Range(topSide, botSide);
        Vector3 target = new Vector3(x, y, pos_cpu_hands.z);

        yield return StartCoroutine(HandMove(pos_cpu_hands, target));
        ButtonCreate.ConcentrationPanel[hit].GetComponent<Animator>().SetBool("OverMouse", true);
        ButtonCreate.ConcentrationPanel[hit].GetComponent<Animator>().SetTrigger("Highlighted");
        ButtonCreate.ConcentrationPanel[hit].transform.SetAsLastSibling();// パネル描画を一番上にします
        yield return new WaitForSeconds(1.5f); 
    }

    /// <summary>
    /// Moves the hand from A to B over a random 1 to 3 s along two-key curves with flat tangents,
    /// so it eases in and out. The last frame evaluates past move_time, and the curve clamps that
    /// to B.
    /// </summary>
    private IEnumerator HandMove(Vector3 A,Vector3 B)
    {
        float move_time = Random.Range(1f, 3f);

        Keyframe key_0 = new Keyframe(0, A.x);
        Keyframe key_1 = new Keyframe(move_time, B.x);
        AnimationCurve curve_x = new AnimationCurve(key_0, key_1);

        key_0 = new Keyframe(0, A.y);
        key_1 = new Keyframe(move_time, B.y);
        AnimationCurve curve_y = new AnimationCurve(key_0, key_1);

        var timer = 0.0f;

        while (true)
        {
            timer += Time.deltaTime;

            CPU_Hands.transform.localPosition = new Vector3(curve_x.Evaluate(timer), curve_y.Evaluate(timer), A.z);

            if (timer >= move_time)
            {
                break;
            }
            yield return null;
        }
        yield return null;
    }
    #endregion



}
