/*
 * Drives one on-screen syllable button. Ordinary buttons stand for one initial (key), keep a list
 * of dictionary words starting with it, draw one at random, load its picture, and show and speak
 * it when ButtonMove selects their number; buttons tagged ISDN act instead as fixed sokuon,
 * chouon, backspace and clear-all keys. Awake runs Wait up to its first yield to learn the button
 * number, Update builds the list when ButtonCreate reaches that number, and once wait is set
 * WordExpand runs every frame. Word checks go through WordMemory on pool threads under
 * memory_lock, while pictures are read off the main thread and turned into textures back on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

public class ButtonWords : MonoBehaviour
{
    public TextMeshProUGUI ButtonText;
    public Image ButtonImage;
    public Image Button;
    /// <summary>
    /// Candidate words for this button's initial; shown or rejected words are removed, and an empty
    /// list is refilled from WordInputer.Dic.
    /// </summary>
    private List<WordInputer.WordProfile> words = new List<WordInputer.WordProfile>();
    private List<int> memory_num = new List<int>();
    private List<string> list = new List<string>();
    /// <summary>
    /// Initial taken from WordInputer.Initial by button number; never set on ISDN buttons or in
    /// random shiritori.
    /// </summary>
    private string key;
    /// <summary>
    /// Index into WordInputer.Initial for word buttons, or 1001 to 1004 for ISDN keys; compared
    /// with ButtonMove.change_num to tell whether this button is selected.
    /// </summary>
    private int mynum;
    private AudioClip charactor;
    private string path;
    /// <summary>
    /// Candidate count at the last draw in Serch_Async; WordExpand stays silent for word buttons
    /// while it is 0.
    /// </summary>
    private int Lengh;
    private WordInputer.WordProfile HitWord;
    private int Rand;
    private Sprite HitImage;
    private int t = 0;//登録ワード数
    private bool once_flag = false;
    private IEnumerator Stop;
    /// <summary>
    /// Serch_Async outcome: 0 keeps drawing, 1 accepted a listed word, 2 fell back to the key
    /// itself.
    /// </summary>
    private int check = 0;
    private bool making_flag = false;
    /// <summary>
    /// Used instead of mynum for ShiritoriManager.Mix_you and for selection in random shiritori.
    /// </summary>
    private int mynum_shiritori;
    private FreeTTS ftts;
    private bool wait=false;
    public Sprite[] Button_image;
    /// <summary>
    /// Owned together with HitImage: each new picture destroys the previous pair, and OnDestroy
    /// frees the last.
    /// </summary>
    private Texture2D texture;
    private string path_word;
    [SerializeField] Animator ani;
    private string isdn_voice;
    /// <summary>
    /// Held while a key's pool thread changes WordMemory's shared lists, since several keys search at once.
    /// </summary>
    private static readonly object memory_lock = new object();
    void Awake()
    {
        // Wait runs synchronously up to its yield, so mynum, key and the ISDN labels are set
        // before Start reads mynum.
        StartCoroutine(Wait());
        ButtonText.color = OptionManager.Color[1];
        if (tag != "ISDN")
        {
            Button.color = OptionManager.Color[2];
        }
        //Buttonのサイズによって使う画像を変える。
        if (OptionManager.Canvas_size_width == 800.0f)
        {
            Button.sprite = Button_image[0];
        }
        else
        {
            Button.sprite = Button_image[1];
        }

        ftts = GameObject.Find("OpenJtalk").GetComponent<FreeTTS>();
        ani = GetComponent<Animator>();
    }
    void Start()
    {
        // With PanelWord_flag the label is hidden on word buttons and on the two kana keys 1001
        // and 1003; backspace and clear-all keep theirs.
        if (OptionManager.PanelWord_flag)
        {
            if (tag != "ISDN")
            {
                ButtonText.enabled = false;
            }
            else
            {
                if (mynum == 1001 || mynum == 1003)
                {
                    ButtonText.enabled = false;
                }
            }
        }
    }
    IEnumerator Wait()
    {
        if (tag != "ISDN")
        {
            mynum = ButtonCreate.WhatNum();
            // Random shiritori takes its words from ShiritoriManager, so no key is needed.
            if (!ShiritoriManager.Shiritori_flag || !OptionManager.Random_S_flag)
            {
                key = WordInputer.Initial[mynum];
            }
            mynum_shiritori = ShiritoriManager.YourNumber();
        }
        else
        {
            mynum = ButtonCreate.ISDN();
            // 1001 and 1003 swap with Create_Left: by default 1001 is sokuon (っ) and 1003 chouon
            // (ー), and the reverse when it is set.
            if(mynum == 1001)
            {
                if (OptionManager.Create_Left == false)
                {
                    ButtonText.text = "そくおん";
                    isdn_voice = "そくおん";
                    HitWord = new WordInputer.WordProfile("っ");
                    ButtonImage.sprite = FindObjectOfType<TextMaking>().sokuon_sp;
                }
                else
                {
                    ButtonText.text = "ちょうおん";
                    isdn_voice = "ちょうおん";
                    HitWord = new WordInputer.WordProfile("ー");
                    ButtonImage.sprite = FindObjectOfType<TextMaking>().tyouon_sp;
                }
            }
            else if(mynum == 1002)
            {
                ButtonText.text = "<mspace=1.1em>バック</mspace><nobr><mspace=0.8em>スペース</mspace></nobr>";
                HitWord = new WordInputer.WordProfile("バックスペース");
                ButtonImage.color = new Color(1f, 1f, 1f, 0f);
            }
            else if(mynum == 1003)
            {
                if (OptionManager.Create_Left == false)
                {
                    ButtonText.text = "ちょうおん";
                    isdn_voice = "ちょうおん";
                    HitWord = new WordInputer.WordProfile("ー");
                    ButtonImage.sprite = FindObjectOfType<TextMaking>().tyouon_sp;
                }
                else
                {
                    ButtonText.text = "そくおん";
                    isdn_voice = "そくおん";
                    HitWord = new WordInputer.WordProfile("っ");
                    ButtonImage.sprite = FindObjectOfType<TextMaking>().sokuon_sp;
                }
            }
            else
            {
                ButtonText.text = "<mspace=0.9em>すべて</mspace><nobr><mspace=1.6em>消す</mspace></nobr>";
                HitWord = new WordInputer.WordProfile("すべて消す");
                ButtonImage.color = new Color(1f, 1f, 1f, 0f);
            }
            // ISDN keys need no word list, so they are marked ready here and Update starts
            // WordExpand on the next frame.
            making_flag = true;
            wait = true;            
        }
        yield return null;
    }

    void Update()
    {
        // Only the button whose number equals ButtonCreate.Button_num starts its list; List_Make
        // calls ButtonCreate.ButtonNum once its search has begun.
        if (ButtonCreate.create_flag && !making_flag && ButtonCreate.Button_num == mynum && tag != "ISDN")//生成不能なボタンはList_Makeしない
        {
            ButtonText.text = key; 
            making_flag = true;
            StartCoroutine(List_Make());
        }
        if (making_flag && wait)
        {
            // A new WordExpand starts every frame; the selected button clears
            // ButtonMove.change_word when it acts, so output happens once per selection while
            // other buttons keep resetting their labels.
            StartCoroutine(WordExpand(ButtonMove.change_word, ButtonMove.change_num));
        }
        // ShiritoriManager.Mix_You is called right after the new random-shiritori draw starts.
        if (mynum_shiritori == ShiritoriManager.Mix_you && ShiritoriManager.Shiritori_flag && OptionManager.Random_S_flag)//単語をランダム生成
        {
            S_ListMake_Async();
            ShiritoriManager.Mix_You();
        }
    }
    IEnumerator List_Make()
    {
        if (ShiritoriManager.Shiritori_flag == false)
        {
            yield return StartCoroutine(Word_Add(0));
            t = 0;
            // Serch_Async is async void and not awaited, so it runs on by itself while this
            // coroutine continues.
            Serch_Async();
        }
        else if (OptionManager.Random_S_flag)//しりとり生成
        {
            S_ListMake_Async();
        }
        else//通常モード生成
        {
            yield return StartCoroutine(Word_Add(0));
            t = 0;
            Serch_Async();
        }
        ButtonCreate.ButtonNum();
        yield return null;
        LoadingSlider.Progress();
        wait = true;
    }
    /// <summary>
    /// Fills words from WordInputer.Dic[key]; with R equal to 1 each word is first removed from
    /// WordMemory.WordMemorys and WordMemory.list. In shiritori a word ending in ん is never kept,
    /// and others must pass AddIfTailUsable, e.g. りんご stays only if ご is an initial whose index is
    /// not in OptionManager.Layout. An empty result gets the key itself, which Serch_Async shows
    /// with None.png.
    /// </summary>
    IEnumerator Word_Add(int R)
    {
        int length = WordInputer.Dic[key].Count;//キーに関連した単語の数
        bool shiritori = ShiritoriManager.Shiritori_flag;
        int lengh = WordInputer.Initial.Count;//ボタン数
        for (int i = 0; i < length; i++)
        {
            WordInputer.WordProfile word = WordInputer.Dic[key][i];
            if (R == 1)//消去したかどうか
            {
                WordMemory.WordMemorys.Remove(word);
                WordMemory.list.Remove(word);
            }
            if (shiritori == false)
            {
                words.Add(word);
            }
            else//ほんとに生成できるか確認
            {
                int lengh_word = word.word.Length;
                string wordtail = word.word.Substring(lengh_word - 1, 1);
                if (wordtail != "ん")
                {
                    yield return StartCoroutine(AddIfTailUsable(lengh, wordtail, i));
                }
            }
        }
        if(words.Count == 0)
        {
            words.Add(new WordInputer.WordProfile(key));
        }
        yield return null;
    }
    /// <summary>
    /// The first WordInputer.Initial entry equal to the tail decides: kept unless its index is in
    /// OptionManager.Layout. A tail matching no initial is rejected; only an empty Initial list
    /// leaves checks true.
    /// </summary>
    IEnumerator AddIfTailUsable(int lengh, string wordtail, int g)
    {
        bool checks = true;
        for (int j = 0; j < lengh; j++)
        {
            if (wordtail == WordInputer.Initial[j])
            {
                if (OptionManager.Layout.Contains(j))
                {
                    checks = false;
                    break;
                }
                checks = true;
                break;
            }
            checks = false;
        }
        if (checks)
        {
            words.Add(WordInputer.Dic[key][g]);
        }
        yield return null;
    }
    /// <summary>
    /// Shows the first character of the word ShiritoriManager gives this shiritori number, then
    /// loads its picture from its YOUR_RESOURCES folder, or None.png from StreamingAssets when it
    /// has no folder name or no matching file.
    /// </summary>
    async void S_ListMake_Async()
    {
        // Captured on the main thread so texture creation in ImageSerch_Async can be sent back
        // to it.
        var main_thread = SynchronizationContext.Current;
        HitWord = ShiritoriManager.Use_Word(mynum_shiritori);
        Debug.Log("mynum_S:" + mynum_shiritori);
        ButtonText.text = HitWord.word.Substring(0, 1);
        if (HitWord.directory_name == null)
        {
            string str = Application.streamingAssetsPath + "\\None.png";
            await Task.Run(() => ImageSerch_Async(str, main_thread));
            ButtonImage.sprite = HitImage;
            Debug.Log("画像がありません");
            return;
        }
        path_word = @".\YOUR_RESOURCES\" + HitWord.directory_name + "\\";
        path = await Task.Run(() => S_Async(path_word));
        if (File.Exists(path))
        {
            await Task.Run(() => ImageSerch_Async(path, main_thread));
            ButtonImage.sprite = HitImage;
        }
        else
        {
            path = Application.streamingAssetsPath + "\\None.png";
            await Task.Run(() => ImageSerch_Async(path, main_thread));
            ButtonImage.sprite = HitImage;
            Debug.Log("画像がありません");
        }
        
    }
    /// <summary>
    /// Draws random candidates until WordMemory accepts one (check 1) or the key itself comes up
    /// (check 2). A word after whose check WordMemory.list_num contains this button's number is
    /// dropped, and WordMemory.Remove_Async runs before the next draw. An empty list is refilled by
    /// Word_Add_Async(1), which also clears those words from WordMemory. With PanelImage_flag set,
    /// the key itself is used and the picture hidden.
    /// </summary>
    async void Serch_Async()
    {
        check = 0;
        while (check < 1)
        {
            Lengh = words.Count;
            if(Lengh != 0)
            {
                Rand = UnityEngine.Random.Range(0, Lengh);
                if (OptionManager.PanelImage_flag == false)
                {
                    HitWord = words[Rand];
                }
                else
                {
                    HitWord = new WordInputer.WordProfile(key);
                }
                
                if (HitWord.word == key)
                {
                    check = 2;
                }
                else
                {
                    await Task.Run(() => { lock (memory_lock) WordMemory.Serch_Async(HitWord, mynum); });
                    if (WordMemory.list_num.Contains(mynum))
                    {
                        words.Remove(HitWord);
                        await Task.Run(() => { lock (memory_lock) WordMemory.Remove_Async(mynum); });
                        check = 0;
                    }
                    else
                    {
                        check = 1;
                    }
                }
            }
            else
            {
                Debug.Log("要素がなくなりました[" + key + "]");
                await Task.Run(() => { lock (memory_lock) Word_Add_Async(1); });
            }
        }
        if (OptionManager.PanelImage_flag == false)
        {
            // Execution after each await has come back to Unity's main thread, so this is the
            // context the texture work is sent to.
            var main_thread = SynchronizationContext.Current;
            if (check == 1)
            {
                path_word = @".\YOUR_RESOURCES\" + HitWord.directory_name + "\\";
                string str = Application.streamingAssetsPath + "\\None.png";
                if (HitWord.directory_name == null)
                {
                    WWW www = new WWW(str);
                    await Task.Run(() => ImageSerch_Async(str, main_thread));
                    ButtonImage.sprite = HitImage;
                    Debug.Log("画像がありません");
                    return;
                }
                path = await Task.Run(() => S_Async(path_word));
                Debug.Log("path" + path);
                Debug.Log("HitWord" + HitWord);
                if (File.Exists(path))
                {
                    await Task.Run(() => ImageSerch_Async(path, main_thread));
                    ButtonImage.sprite = HitImage;
                }
                else
                {
                    await Task.Run(() => ImageSerch_Async(str, main_thread));
                    ButtonImage.sprite = HitImage;
                    // Resets alpha to 1, undoing the transparent colour used when PanelImage_flag
                    // is on.
                    ButtonImage.color = new Color(1f, 1f, 1f, 1f);
                    Debug.Log("画像がありません");
                }
            }
            else if (check == 2)
            {
                path = Application.streamingAssetsPath + "\\None.png";
                await Task.Run(() => ImageSerch_Async(path, main_thread));
                ButtonImage.sprite = HitImage;
                ButtonImage.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            ButtonImage.color = new Color(1f, 1f, 1f, 0f);
        }
    }
    /// <summary>
    /// Synchronous form of Word_Add with the tail test inlined, so it can run inside Task.Run under
    /// memory_lock; it changes words and WordMemory's lists off the main thread.
    /// </summary>
    void Word_Add_Async(int R)
    {
        int length = WordInputer.Dic[key].Count;
        bool shiritori = ShiritoriManager.Shiritori_flag;
        int lengh = WordInputer.Initial.Count;
        for (int i = 0; i < length; i++)
        {
            WordInputer.WordProfile word = WordInputer.Dic[key][i];
            if (R == 1)
            {
                WordMemory.WordMemorys.Remove(word);
                WordMemory.list.Remove(word);
            }
            if (shiritori == false)
            {
                words.Add(word);
            }
            else
            {
                int lengh_word = word.word.Length;
                string wordtail = word.word.Substring(lengh_word - 1, 1);
                if (wordtail != "ん")
                {
                    bool check = true;
                    for (int j = 0; j < lengh; j++)
                    {
                        if (wordtail == WordInputer.Initial[j])
                        {
                            if (OptionManager.Layout.Contains(j))
                            {
                                check = false;
                                break;
                            }
                            check = true;
                            break;
                        }
                        check = false;
                    }
                    if (check)
                    {
                        words.Add(WordInputer.Dic[key][i]);
                    }
                }
            }
        }
        if (words.Count == 0)
        {
            words.Add(new WordInputer.WordProfile(key));
        }
    }
    /// <summary>
    /// Returns the folder plus the first file whose name before the first dot equals the word, for
    /// example "いぬ.png" for "いぬ"; with no match, or no such folder, the folder path itself is
    /// returned, which File.Exists then rejects.
    /// </summary>
    string S_Async(string pa)
    {
        if (!Directory.Exists(pa))
        {
            return pa;
        }
        DirectoryInfo path_file = new DirectoryInfo(pa);
        // The wildcard lists names containing the word; the exact check below then skips e.g.
        // こいぬ.png or いぬ2.png for いぬ.
        FileInfo[] imgPath = path_file.GetFiles("*" + HitWord.word + "*");
        foreach (FileInfo img in imgPath)
        {
            if (img.Name.Split('.')[0] == HitWord.word)
            {
                pa += img.Name;
                break;
            }
        }
        return pa;
    }
    /// <summary>
    /// File bytes are read off the main thread; Texture2D and Sprite must be created on Unity's
    /// main thread, hence the Send, which returns once they are made. The pair made for the
    /// previous picture is destroyed there first.
    /// </summary>
    void ImageSerch_Async(string pa , SynchronizationContext main_thread)//非同期で視 被らないように
    {
        BinaryReader bin = new BinaryReader(new FileStream(pa, FileMode.Open, FileAccess.Read));
        byte[] bytes = bin.ReadBytes((int)bin.BaseStream.Length);
        bin.Close();
        main_thread.Send(_ =>
        {
            Destroy(HitImage);
            Destroy(texture);
            // A 1x1 placeholder; LoadImage replaces its size and pixels with those decoded from
            // the PNG or JPG bytes.
            texture = new Texture2D(1, 1);
            texture.LoadImage(bytes);
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            HitImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        }, null);
    }
    /// <summary>
    /// Textures and sprites made at run time are not freed with this component, so the last pair is
    /// destroyed here.
    /// </summary>
    void OnDestroy()
    {
        Destroy(HitImage);
        Destroy(texture);
    }
    /// <summary>
    /// Word buttons only; ISDN keys act through WordExpand. Outside shiritori the shown word is
    /// dropped and another drawn. In shiritori ShiritoriManager.NextWord judges it: a hit goes to
    /// shiritori_ClearManager's list and ex_list with Correct!, a miss to Miss_list and ex_list
    /// with Miss...; only ordinary shiritori then draws a new word.
    /// </summary>
    public void Push()
    {
        Debug.Log("Push[" + HitWord + "]");
        if (tag != "ISDN")
        {
            if (ShiritoriManager.Shiritori_flag == false)
            {
                words.Remove(HitWord);
                Serch_Async();
            }
            else
            {
                if (ShiritoriManager.NextWord(HitWord))
                {
                    shiritori_ClearManager.list.Add(HitWord);
                    shiritori_ClearManager.ex_list.Add(HitWord);
                    shiritori_ClearManager.Dic_memory("Correct!");
                    if (!OptionManager.Random_S_flag)
                    {
                        words.Remove(HitWord);
                        Serch_Async();
                    }
                    Debug.Log("正解");
                }
                else
                {
                    shiritori_ClearManager.Miss_list.Add(HitWord);
                    shiritori_ClearManager.ex_list.Add(HitWord);
                    shiritori_ClearManager.Dic_memory("Miss...");
                    Debug.Log("間違い");
                }
            }
        }
    }
    IEnumerator end()
    {
        yield return new WaitForSeconds(0.2f);
    }
    /// <summary>
    /// The selected button (mynum, or mynum_shiritori in random shiritori, equal to num) shows,
    /// speaks and passes on its word when which is true; every other button returns to its idle
    /// label.
    /// </summary>
    IEnumerator WordExpand(bool which, int num)//文字と音を出力
    {
        if (ShiritoriManager.Shiritori_flag == false)
        {
            if (mynum == num)
            {
                if(tag != "ISDN")
                {
                    // Lengh is 0 when the last draw found the list empty, and then nothing is
                    // output.
                    if (which && Lengh != 0)
                    {
                        ButtonText.text = HitWord.word;
                        ButtonMove.change_word = false;
                        ftts.Talk(HitWord.word);
                        // TextMaking gets the part matching the key: a one-character word whole,
                        // otherwise the first character for a one-character key and the first two
                        // otherwise, e.g. key きゃ and word きゃべつ give きゃ.
                        if (HitWord.word.Length == 1)
                        {
                            TextMaking.TextMakingMethod(HitWord.word);
                        }
                        else if(key.Length == 1)
                        {
                            TextMaking.TextMakingMethod(HitWord.word.Substring(0, 1));
                        }
                        else
                        {
                            TextMaking.TextMakingMethod(HitWord.word.Substring(0, 2));
                        }
                        yield return null;
                    }
                }
                else
                {
                    if (which)
                    {
                        ButtonMove.change_word = false;
                        if (mynum == 1002)
                        {
                            string[] conf = {"一つ消したぜ！", "一つ消したでござる","一つ消したゾイ", "バックスペース"};//確定ワード
                            // Integer Random.Range excludes its upper bound, so one of the four
                            // lines is picked.
                            ftts.Talk(conf[Random.Range(0, conf.Length)]);
                        }
                        else if(mynum == 1004)
                        {
                            string[] conf = { "全部消したぜ！", "皆消したでござる", "全て消したゾイ", "皆殺しにしてやったぜ！"};
                            ftts.Talk(conf[Random.Range(0, conf.Length)]);
                        }
                        else
                        {
                            ftts.Talk(isdn_voice);
                            TextMaking.TextMakingMethod(HitWord.word);
                        }
                        // Every ISDN key, including backspace and clear-all, reports its number
                        // here.
                        TextMaking.ButtonPUSH(mynum);
                        yield return null;
                    }
                }
            }
            else
            {
                // key is never set on ISDN buttons, so their labels are rewritten from the same
                // table as in Wait.
                ButtonText.text = key;
                if (tag == "ISDN")
                {
                    if(mynum == 1001)
                    {
                        if (OptionManager.Create_Left == false)
                        {
                            ButtonText.text = "そくおん";
                            isdn_voice = "そくおん";
                            HitWord = new WordInputer.WordProfile("っ");
                        }
                        else
                        {
                            ButtonText.text = "ちょうおん";
                            isdn_voice = "ちょうおん";
                            HitWord = new WordInputer.WordProfile("ー");
                        }
                    }
                    else if(mynum == 1002)
                    {
                        ButtonText.text = "<mspace=1.1em>バック</mspace><nobr><mspace=0.8em>スペース</mspace></nobr>";
                        HitWord = new WordInputer.WordProfile("バックスペース");
                    }
                    else if(mynum == 1003)
                    {
                        if (OptionManager.Create_Left == false)
                        {
                            ButtonText.text = "ちょうおん";
                            isdn_voice = "ちょうおん";
                            HitWord = new WordInputer.WordProfile("ー");
                        }
                        else
                        {
                            ButtonText.text = "そくおん";
                            isdn_voice = "そくおん";
                            HitWord = new WordInputer.WordProfile("っ");
                        }
                    }
                    else
                    {
                        ButtonText.text = "<mspace=0.9em>すべて</mspace><nobr><mspace=1.6em>消す</mspace></nobr>";
                        HitWord = new WordInputer.WordProfile("すべて消す");
                    }
                }
            }
        }
        else if (OptionManager.Random_S_flag)//ランダム生成かつしりとりモード
        {
            if (mynum_shiritori == num)
            {
                if(which)
                {
                    FreeTTS.Which_flag = ShiritoriManager.SE_Flag(HitWord.word);
                    ButtonText.text = HitWord.word;
                    ButtonMove.change_word = false;
                    ftts.Talk(HitWord.word);
                }
                yield return null;
            }
            else
            {
                // Unselected shiritori buttons show only the first character of their word.
                ButtonText.text = HitWord.word.Substring(0, 1);
            }
        }
        else//通常生成かつしりとりモード
        {
            if (mynum == num)
            {
                if (which && Lengh != 0)
                {
                    FreeTTS.Which_flag = ShiritoriManager.SE_Flag(HitWord.word);
                    ButtonText.text = HitWord.word;
                    ButtonMove.change_word = false;
                    ftts.Talk(HitWord.word);
                    yield return null;
                }
            }
            else
            {
                ButtonText.text = HitWord.word.Substring(0, 1);
            }
        }
    }
}
