/*
 * Runs a shiritori word-chain round. Once WordInputer reports that its dictionary is loaded,
 * Update draws a starting kana into the static Key. Each time Key changes, or NextWord reports a
 * correct answer, Update raises the score and builds a new word list for that kana. MakingWordList
 * fills WordList with up to two words that continue the chain, plus one word ending in ん when the
 * dictionary has one for the kana, and pads it with filler words from other kana. It then builds
 * Use_Num as a shuffled order, so Use_Word hands out words in random panel positions and advances
 * the loading counter. When the score reaches clearscore, the texts are hidden and the gaze view
 * is closed after one second; Game_RePlay resets the shared statics for another round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShiritoriManager : MonoBehaviour
{
    //参照
    public GameObject Shiritori_Canvas;
    public TextMeshProUGUI NextWord_text;//次の文字をテキストに表示
    public TextMeshProUGUI Combo_text;//上がった数をテキストに表示
    public GameObject CLEARPanel;
    public Image Shiritori_panel;

    //静的変数
    public static string Key;
    /// <summary>
    /// Read each frame to show or hide the word, score and panel, and read by
    /// shiritori_ClearManager to pick the shiritori scoring.
    /// </summary>
    public static bool Shiritori_flag = true;//しりとりゲームの是非
    /// <summary>
    /// False until Update has drawn a starting Key. Clearing it in Start or Game_RePlay makes the
    /// next Update draw a new Key and reset the score.
    /// </summary>
    public static bool first_flag = false;
    /// <summary>
    /// The last Key that Update handled. Comparing it with the static Key is how Update notices
    /// that NextWord has moved the chain on.
    /// </summary>
    private string key;
    /// <summary>
    /// Set by NextWord on each correct answer, so one whose last kana leads back to the same Key
    /// still counts.
    /// </summary>
    private static bool answered;
    /// <summary>
    /// Starts at -1, so the increment for the first Key shows a score of 0.
    /// </summary>
    private int combo;
    /// <summary>
    /// Candidate words for the current Key. MakingWordList fills it, and Use_Word reads it by
    /// index.
    /// </summary>
    private static List<WordInputer.WordProfile> WordList;
    private string filler_key;
    private WordInputer.WordProfile filler_word;
    /// <summary>
    /// A permutation of 0 to panel_num-1. Use_Word maps a panel's number through it into WordList.
    /// </summary>
    public static List<int> Use_Num;
    /// <summary>
    /// Counters handed out by YourNumber and S_Num. Because they start from -1, the first call of
    /// each returns 0.
    /// </summary>
    public static int Your_Num;
    public static int Your_Num_M;
    /// <summary>
    /// False until the first word list has been built. Every later build sets Mix_flag, which
    /// Update turns into Mix_you = 0.
    /// </summary>
    public static bool S_dow_flag = false;
    public static bool Mix_flag;
    public static int Mix_you;//普通に使う用の値
    public Image Image_Mix_Loading;
    public Image Panel_Mix_Loading;
    /// <summary>
    /// Counts Use_Word calls and drives the loading bar. It starts at -1, so the bar stays hidden
    /// until the count passes 0.
    /// </summary>
    private static int process_mix_load;
    public static int chara_hit;
    public static int chara_miss;
    /// <summary>
    /// The number of panels subtracted from the board, set from Layout_S each time a new Key is
    /// handled.
    /// </summary>
    private int Lengh;

    [SerializeField] private _GazeView gazeview;

    private bool once;
    /// <summary>
    /// The score at which the round ends; combo counts up to it from 0.
    /// </summary>
    private int clearscore = 20;


    void Awake()
    {
        CLEARPanel.SetActive(false);

        // Static fields keep their values across scene loads, so the shared statics are reset
        // here.
        Your_Num = -1;
        Your_Num_M = -1;
        Mix_flag = false;
        Mix_you = 100;
        process_mix_load = -1;
        Image_Mix_Loading.fillAmount = 0;
        Panel_Mix_Loading.enabled = false;
        once = false;
    }
    void Start()
    {
        first_flag = false;
    }
    public void Game_RePlay()
    {
        CLEARPanel.SetActive(false);

        // Repeats the Awake reset and also clears first_flag. The next Update then draws a new Key
        // and resets combo, key and Lengh, so those fields need no reset here.
        Your_Num = -1;
        Your_Num_M = -1;
        Mix_flag = false;
        Mix_you = 100;
        process_mix_load = -1;
        Image_Mix_Loading.fillAmount = 0;
        Panel_Mix_Loading.enabled = false;
        once = false;
        first_flag = false;
    }
    void Update()
    {
        // Nothing below runs until WordInputer has finished loading and a starting Key has been
        // drawn.
        if (!first_flag && WordInputer.Download_flag == true)
        {
            // Random.Range with ints excludes its upper bound, so this picks one of the first 46
            // Initial entries (0 to 45).
            Key = WordInputer.Initial[UnityEngine.Random.Range(0, 46)];
            int drawn = 0;
            while (drawn < 1)
            {
                // With Random_S_flag, any kana except を and ん is accepted, and the draw repeats
                // until one is.
                if (OptionManager.Random_S_flag)
                {
                    if (Key == "を" || Key == "ん")
                    {
                        Key = WordInputer.Initial[UnityEngine.Random.Range(0, 46)];
                        continue;
                    }
                    else
                    {
                        drawn = 1;
                        first_flag = true;
                    }
                }
                else
                {
                    // Otherwise each pass draws an index, and the current Key is checked only when
                    // Layout lacks that index. A Key of を or ん is replaced by the entry at that
                    // index, and the loop tries again.
                    int index = UnityEngine.Random.Range(0, 46);
                    if (!OptionManager.Layout.Contains(index))
                    {

                        if (Key == "を" || Key == "ん")
                        {
                            Key = WordInputer.Initial[index];
                            continue;
                        }
                        else
                        {
                            drawn = 1;
                            first_flag = true;

                        }
                    }
                }
            }
            // combo -1 and key null make the block below fire in this same frame, bringing the
            // score to 0 and building the first word list.
            combo = -1;
            key = null;
            Lengh = 0;
            Debug.Log("Here" + Key);
        }
        if (first_flag)
        {
            //キー
            if (NextWord_text.color != OptionManager.Color[3])
            {
                NextWord_text.color = OptionManager.Color[3];
                Combo_text.color = OptionManager.Color[3];
            }

            if (combo < clearscore)
            {
                if (Shiritori_flag == false)
                {
                    NextWord_text.enabled = false;
                    Combo_text.enabled = false;
                    Shiritori_panel.enabled = false;
                }
                else
                {
                    NextWord_text.enabled = true;
                    Combo_text.enabled = true;
                    Shiritori_panel.enabled = true;
                }

                // A new Key, or a correct answer from NextWord, is the one place the score goes up
                // and the panels are rebuilt.
                if (key != Key || answered)
                {
                    answered = false;
                    NextWord_text.text = "つぎ : " + Key;
                    key = Key;
                    combo++;
                    Combo_text.text = "SCORE : " + combo.ToString() + " /" + clearscore.ToString();
                    // An empty Layout_S leaves Lengh as it was; a first entry of 607 sets it to 0,
                    // and any other list sets it to the list's count.
                    if (OptionManager.Layout_S.Count != 0)
                    {
                        if (OptionManager.Layout_S[0] == 607)
                        {
                            Lengh = 0;
                        }
                        else
                        {
                            Lengh = OptionManager.Layout_S.Count;
                        }
                    }


                    // MakingWordList runs up to its only yield inside this call, so WordList and
                    // Use_Num are complete when StartCoroutine returns. Only its Mix_flag step
                    // waits a frame.
                    StartCoroutine(MakingWordList(key));
                    Debug.Log("ChangeKey" + key);
                }

                // A Mix_flag raised by a rebuild after the first resets Mix_you to 0, and Mix_You
                // counts up from there.
                if (Mix_flag == true)
                {
                    Mix_you = 0;
                    Mix_flag = false;

                }

                if (process_mix_load > 0)
                {
                    if (Panel_Mix_Loading.enabled == false)
                    {
                        Panel_Mix_Loading.enabled = true;
                    }
                    // The bar shows process_mix_load / (49 - Lengh). For example, with Lengh 0 and
                    // a count of 24 it shows 24/49; at 49 the count returns to 0 and the bar
                    // hides.
                    Image_Mix_Loading.fillAmount = (float)process_mix_load / (float)(49 - Lengh);
                    if (process_mix_load >= (49 - Lengh))
                    {
                        process_mix_load = 0;
                        Image_Mix_Loading.fillAmount = 0;
                        Panel_Mix_Loading.enabled = false;
                    }

                }
            }

            else
            {
                // once keeps the end-of-round step to a single run; Awake and Game_RePlay clear
                // it.
                if (!once)
                {
                    once = true;
                    NextWord_text.enabled = false;
                    Combo_text.enabled = false;
                    StartCoroutine(Delay());
                }
            }
        }
    }

    private IEnumerator Delay()
    {
        // Waits one second after the score is hidden, then calls GazeViewOpen_Close(false) and
        // HeatMapCrateing on the gaze view.
        yield return new WaitForSeconds(1.0f);
        gazeview.GazeViewOpen_Close(false);
        gazeview.HeatMapCrateing();
    }

    public static bool NextWord(WordInputer.WordProfile prof)
    {
        // A word is accepted only if its first character equals Key and it does not end in ん.
        if (Key == prof.word.Substring(0, 1))
        {
            if (prof.word.Substring(prof.word.Length - 1, 1) == "ん")
            {
                return false;
            }
            else
            {
                // The last character becomes the next Key. A Table entry is translated first;
                // otherwise the character is used as is if Initial lists it. Any other ending
                // rejects the word and leaves Key unchanged. Example: with Key り, りす sets Key to
                // Table's value for す if Table has one, or else to す.
                int i = prof.word.Length;
                string s = prof.word.Substring(i - 1, 1);
                if (WordInputer.Table.ContainsKey(s))
                {
                    Key = WordInputer.Table[s];//Keyが大文字なら小文字の表現に変更する
                }
                //特殊変形なし
                else if (WordInputer.Initial.Contains(s))
                {
                    Key = s;
                }
                else
                {
                    return false;

                }
                answered = true;
                return true;
            }
        }
        return false;
    }

    public static bool SE_Flag(string word)
    {
        // Uses the same first- and last-character checks as NextWord, but never changes Key or
        // answered. An ending missing from both Table and Initial still returns true here.
        if (Key == word.Substring(0, 1))
        {
            if (word.Substring(word.Length - 1, 1) == "ん")
            {
                return false;
            }
            return true;
        }
        return false;

    }

    IEnumerator ObjectDestroy()
    {
        yield return StartCoroutine(ButtonCreate.Destroy());
    }

    IEnumerator MakingWordList(string Key)
    {
        WordList = new List<WordInputer.WordProfile>();
        Use_Num = new List<int>();
        int panel_num;
        // With KeyManager.process at 0 the board has 50 - Lengh panels; otherwise it has one more.
        if (KeyManager.process == 0)
        {
            panel_num = 50 - Lengh;
        }
        else
        {
            panel_num = 50 - Lengh + 1;   
        }

        Debug.Log("Layout.count:" + Lengh.ToString());
        Debug.Log("panel_num" + panel_num.ToString());
        // Words for Key are split by their last character: w_list continues the chain, and l_list
        // ends in ん, which NextWord rejects.
        int count = WordInputer.Dic[Key].Count;
        List<WordInputer.WordProfile> w_list = new List<WordInputer.WordProfile>();
        List<WordInputer.WordProfile> l_list = new List<WordInputer.WordProfile>();

        for (int i = 0; i < count; i++)
        {

            if (WordInputer.Dic[Key][i].word.Substring(WordInputer.Dic[Key][i].word.Length-1,1) == "ん")
            {
                l_list.Add(WordInputer.Dic[Key][i]);

            }
            else
            {
                w_list.Add(WordInputer.Dic[Key][i]);
            }

        }
        Debug.Log("Win.count" + w_list.Count);
        Debug.Log("Lose.count" + l_list.Count);


        // The target is two continuing words and one ん word. Examples: 5 continuing and 3 ん words
        // give 2 and 1; 1 and 0 give 1 and 0; 4 and 0 give 2 and 1, and the branch below then adds
        // only the 2 continuing words.
        int correct_num = 2;
        int miss_num = 1;

       
        if (w_list.Count<2)
        {
            correct_num = w_list.Count;
        }

        if ( l_list.Count== 0)
        {

            if (w_list.Count > 2)
            {
                miss_num = 1;
            }
            else
            {
                miss_num = 0;
            }



        }
        int selectCount = correct_num + miss_num;






        // With no words at all for Key, selectCount is 0, selection is skipped and every panel
        // gets a filler.
        if (selectCount != 0)
        {
            Debug.Log("correct_num + miss_num;" + selectCount);

            // When both kinds are available, distinct continuing words are drawn by rejecting
            // repeated indices (i -= 1 retries the slot), then ん words are drawn with repeats
            // allowed.
            if (w_list.Count >= correct_num && l_list.Count >= miss_num)
            {
                List<int> num = new List<int>();
                for (int i = 0; i < correct_num + miss_num; i++)
                {
                    //文句なしパターン
                    if (i < correct_num)
                    {
                        int j = UnityEngine.Random.Range(0, w_list.Count);
                        if (!num.Contains(j))
                        {
                            WordList.Add(w_list[j]);
                            num.Add(j);
                            Debug.Log("Data[" + i + "]: " + WordList[i]);
                        }
                        else
                        {
                            i -= 1;
                            Debug.Log("WordMaching::" + i);
                        }
                    }

                    //「ん」パターン
                    else
                    {
                        if (l_list.Count != 0)
                        {
                            int j = UnityEngine.Random.Range(0, l_list.Count);
                            WordList.Add(l_list[j]);
                            Debug.Log("Data[" + i + "]: " + WordList[i]);

                        }
                        else
                        {
                            int j = UnityEngine.Random.Range(0, w_list.Count);
                            if (!num.Contains(j))
                            {
                                WordList.Add(w_list[j]);
                                num.Add(j);
                                Debug.Log("Data[" + i + "]: " + WordList[i]);
                            }
                            else
                            {
                                i -= 1;
                                Debug.Log("WordMaching::" + i);
                            }

                        }

                    }
                }

            }

            else if (l_list.Count < miss_num)
            {
                List<int> num = new List<int>();
                if (w_list.Count < correct_num)
                {
                    for (int i = 0; i < w_list.Count; i++)
                    {
                        int j = UnityEngine.Random.Range(0, w_list.Count);
                        if (!num.Contains(j))
                        {
                            WordList.Add(w_list[j]);
                            num.Add(j);
                            Debug.Log("Data[" + i + "]: " + WordList[i]);
                        }
                        else
                        {
                            i -= 1;
                            Debug.Log("WordMaching::" + i);
                        }
                    }
                    selectCount = w_list.Count;
                }
                else
                {
                    for (int i = 0; i < correct_num; i++)
                    {
                        int j = UnityEngine.Random.Range(0, w_list.Count);
                        if (!num.Contains(j))
                        {
                            WordList.Add(w_list[j]);
                            num.Add(j);
                            Debug.Log("Data[" + i + "]: " + WordList[i]);
                        }
                        else
                        {
                            i -= 1;
                            Debug.Log("WordMaching::" + i);
                        }

                    }

                    selectCount = correct_num;
                }
            }
            else if (w_list.Count < correct_num)
            {

                List<int> num = new List<int>();
                if (l_list.Count < miss_num)
                {

                    for (int i = 0; i < w_list.Count; i++)
                    {
                        if (i < w_list.Count)
                        {
                            int j = UnityEngine.Random.Range(0, w_list.Count);
                            if (!num.Contains(j))
                            {
                                WordList.Add(w_list[j]);
                                num.Add(j);
                                Debug.Log("Data[" + i + "]: " + WordList[i]);
                            }
                            else
                            {
                                i -= 1;
                                Debug.Log("WordMaching::" + i);
                            }

                        }
                    }
                    selectCount = w_list.Count;
                }
                else
                {
                    for (int i = 0; i < w_list.Count + miss_num; i++)
                    {
                        if (i < w_list.Count)
                        {
                            int j = UnityEngine.Random.Range(0, w_list.Count);
                            if (!num.Contains(j))
                            {
                                WordList.Add(w_list[j]);
                                num.Add(j);
                                Debug.Log("Data[" + i + "]: " + WordList[i]);
                            }
                            else
                            {
                                i -= 1;
                                Debug.Log("WordMaching::" + i);
                            }

                        }
                        else
                        {
                            if (l_list.Count != 0)
                            {
                                int j = UnityEngine.Random.Range(0, l_list.Count);
                                WordList.Add(l_list[j]);
                                Debug.Log("Data[" + i + "]: " + WordList[i]);

                            }
                            else
                            {
                                int j = UnityEngine.Random.Range(0, w_list.Count);
                                if (!num.Contains(j))
                                {
                                    WordList.Add(w_list[j]);
                                    num.Add(j);
                                    Debug.Log("Data[" + i + "]: " + WordList[i]);
                                }
                                else
                                {
                                    i -= 1;
                                    Debug.Log("WordMaching::" + i);
                                }

                            }
                        }

                    }
                    selectCount = w_list.Count + miss_num;
                }

            }
        }


        // Each remaining panel gets a filler, so WordList ends with panel_num entries. If
        // a_to_wa_word_count minus the words for Key is smaller than the fillers needed,
        // uniqueness is dropped and only the first 44 Initial entries are drawn from.
        int miss_count = panel_num - selectCount;
        int Choice = 46;
        bool unique_flag = true;
        if (WordInputer.a_to_wa_word_count - WordInputer.Dic[Key].Count()  < miss_count)
        {
            Choice = 44;
            unique_flag = false;
        }

        for (int i = 0; i < miss_count; i++)
        {
            var filled = false;
            while (true)
            {
                // Filler kana exclude Key, を and ん. Each kana gets up to x random draws for a word
                // not already in WordList; if every draw collides, or the kana has no words,
                // another kana is drawn.
                filler_key = WordInputer.Initial[UnityEngine.Random.Range(0, Choice)];
                if (filler_key != Key)
                {
                    if (filler_key != "を" && filler_key != "ん")
                    {
                        int x = WordInputer.Dic[filler_key].Count;
                        for (int k = 0; k < x; k++)
                        {
                            int j = UnityEngine.Random.Range(0, x);
                            filler_word = WordInputer.Dic[filler_key][j];
                            if (unique_flag)
                            {
                                if (!WordList.Contains(filler_word))
                                {
                                    WordList.Add(filler_word);
                                    Debug.Log("Data[" + (i + (correct_num + miss_num)) + "]: " + WordInputer.Dic[filler_key][k]);
                                    filled = true;
                                    break;

                                }
                            }
                            else
                            {
                                WordList.Add(filler_word);
                                Debug.Log("Data[" + (i + (correct_num + miss_num)) + "]: " + WordInputer.Dic[filler_key][k]);
                                filled = true;
                                break;
                            }
                        }
                    }

                }
                if (filled)
                    break;
            }
        }

        // Rejection sampling builds a random permutation of 0 to panel_num-1. For example, with 3
        // panels Use_Num might become 2, 0, 1.
        for (int i = 0; i < panel_num; i++)
        {
            while (true)
            {
                var rad = UnityEngine.Random.Range(0, panel_num);
                if (!Use_Num.Contains(rad))
                {
                    Use_Num.Add(rad);
                    break;
                }
            }
        }

        yield return null;

        // The first build only sets S_dow_flag; each later build also raises Mix_flag for Update.
        if (S_dow_flag)
            Mix_flag = true;
        S_dow_flag = true;

    }

    public static WordInputer.WordProfile Use_Word(int num)
    {
        // Maps panel number num through Use_Num, so panel 0 may show WordList[37]. Each call also
        // advances the counter that the loading bar reads.
        int num_conv = Use_Num[num];
        process_mix_load += 1;
        Debug.Log("processing" + process_mix_load);
        Debug.Log("Use_Num:" + Use_Num.Count);
        return WordList[num_conv];
    }
    public static int YourNumber()
    {
        // Returns 0, 1, 2 and so on in call order until Awake or Game_RePlay resets the counter to
        // -1; S_Num works the same way on its own counter.
        Your_Num++;
        return Your_Num;
    }
    public static int S_Num()
    {
        Your_Num_M++;
        return Your_Num_M;
    }

    public static void Mix_You()
    {
        // Update sets Mix_you to 0 after each rebuild beyond the first, so this counts calls since
        // then.
        Mix_you++;
    }
}
