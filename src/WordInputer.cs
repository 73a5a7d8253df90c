/*
 * Builds the static word dictionaries the games read, from text files and from the names of image
 * files. Start launches Manager_Async once. It reads Table.txt into Table and Initial.txt into
 * Initial, creating an empty Dic list for each entry. It then scans every enabled image folder and
 * files each word under its first one or two characters, and gives every list still empty a
 * placeholder profile. Each step runs on a thread-pool task that is awaited before the next
 * begins. Download_flag is set only at the end, so readers must treat the statics as incomplete
 * until it is true; ReLoadImageData repeats the image part without reading Table again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.Threading.Tasks;

public class WordInputer : MonoBehaviour
{
    /// <summary>
    /// One dictionary word together with the name of the folder its image file sat in;
    /// directory_name is null only for the placeholder entries SerchNullDictionary_Async creates,
    /// and WordListPanelButton shows None.png for those.
    /// </summary>
    public class WordProfile
    {
        public string word { get; private set; }
        public string directory_name { get; private set; }
        public WordProfile (string word) 
        { 
            this.word = word; 
            directory_name = null; 
        }
        public WordProfile(string word,string directory_name)
        {
            this.word = word;
            this.directory_name = directory_name;
        }
    }
    /// <summary>
    /// Keys are exactly the Initial entries; each list holds the words whose first character, or
    /// first two characters, equal the key, and after loading none of the lists is empty.
    /// </summary>
    public static Dictionary<string, List<WordProfile>> Dic = new Dictionary<string, List<WordProfile>>(); //辞書データ
    public static List<string> Initial = new List<string>();//読み込み文字リスト
    /// <summary>
    /// Includes the placeholder profiles of initials that had no words, and a word stored under
    /// both a one- and a two-character key is counted once for each key that falls among the first
    /// 44.
    /// </summary>
    public static int a_to_wa_word_count = 0; //a から waまでの総単語数
    /// <summary>
    /// Stays false while loading is in progress.
    /// </summary>
    public static bool Download_flag = false;
    /// <summary>
    /// Set when the first load starts. Start checks it so that a second WordInputer, even one made
    /// while that load runs, does not add the same keys again, which would make Dictionary.Add
    /// throw.
    /// </summary>
    static bool load_started = false;
    /// <summary>
    /// Filled only by SpecialTableSerch, keyed by the header fields of its two-line groups.
    /// </summary>
    public static Dictionary<string, string> SpecialTable = new Dictionary<string, string>();
    /// <summary>
    /// Built from the data row of a group whose header has more than three fields; every other kind
    /// of group indexes into it, so such a group must come earlier in SpecialTable.txt.
    /// </summary>
    public static List<string> aiueo = new List<string>();
    /// <summary>
    /// Keyed by the second colon-separated field of each Table.txt line with the first as value; a
    /// character that is a key here survives the filtering in ImageWordSerch_Async.
    /// </summary>
    public static Dictionary<string, string> Table = new Dictionary<string, string>();
    
    private string Data;
    private int Min_string = 100;
    private int Max_string;
    private string b = "";
    private int d = 0;
    string[] filepath = new string[2];

    /// <summary>
    /// Main-thread coroutine form of TableSerch_Async: reads the whole file in one frame and then
    /// yields once. A line without ':' throws IndexOutOfRangeException, and a repeated second field
    /// throws from Dictionary.Add.
    /// </summary>
    IEnumerator TableSerch()
    {
        StreamReader sr = new StreamReader(Application.streamingAssetsPath + @"\Iwasaki\Table.txt");
        while (!sr.EndOfStream)
        {
            string[] a = sr.ReadLine().Split(':');//変換データ読み込み
            string Ro = a[0];
            string Hi = a[1];
            Table.Add(Hi, Ro);

        }
        sr.Close();
        yield return null;
    }

    /// <summary>
    /// Reads SpecialTable.txt as alternating header and data lines, and the number of header fields
    /// chooses how the data row is turned into values. For example, a two-field header followed by
    /// the row "k" maps the first key to "k" + aiueo[0] and the second to "k" + aiueo[4].
    /// </summary>
    IEnumerator SpecialTableSerch()
    {
        StreamReader sr = new StreamReader(Application.dataPath + @"\Iwasaki\SpecialTable.txt");
        int i = 0;
        List<string> a = new List<string>();
        while (!sr.EndOfStream)
        {
            string datastr = sr.ReadLine();//変換データ読み込み
            // i marks whether the current line is a header (0) or the data row of the header just
            // read.
            if (i == 0)
            {
                a = datastr.Split(',').ToList();
                i = 1;
            }
            else
            {
                if (a.Count > 3)
                {
                    string[] b = datastr.Split(',');
                    if (b.Length > 2)
                    {
                        // A long data row is copied field by field: each field goes into aiueo and
                        // also becomes the value of the header key at the same position.
                        for (int num = 0; num < a.Count; num++)
                        {
                            aiueo.Add(b[num]);
                            SpecialTable.Add(a[num], b[num]);
                        }
                    }
                    else
                    {
                        // A short row after a long header joins the row's first field with
                        // aiueo[j], so aiueo must already hold at least as many entries as the
                        // header has fields.
                        for (int j = 0; j < a.Count; j++)
                        {
                            string searchword = b[0] + aiueo[j];

                            SpecialTable.Add(a[j], searchword);
                        }
                    }
                }
                else if (a.Count > 2)
                {
                    string[] b = datastr.Split(',');

                    for (int j = 0; j < a.Count; j++)
                    {
                        // Three header fields take every second aiueo entry: aiueo[0], aiueo[2],
                        // aiueo[4].
                        string searchword = b[0] + aiueo[2 * j];

                        SpecialTable.Add(a[j], searchword);
                    }

                }
                else if (a.Count > 1)
                {
                    string[] b = datastr.Split(',');
                    for (int j = 0; j < a.Count; j++)
                    {
                        // Two header fields take aiueo[0] and aiueo[4].
                        string searchword = b[0] + aiueo[4 * j];

                        SpecialTable.Add(a[j], searchword);
                    }
                }
                else
                {
                    string[] b = datastr.Split(',');
                    // A single header field gets "nn" when the row is "n"; otherwise the row's
                    // first field is joined with aiueo[2].
                    if (b[0] == "n")
                    {
                        string searchword = b[0] + b[0];

                        SpecialTable.Add(a[0], searchword);
                    }
                    else
                    {
                        string searchword = b[0] + aiueo[2];

                        SpecialTable.Add(a[0], searchword);
                    }
                }
                // Back to header mode, so the next line starts a new group.
                i = 0;
            }
        }
        yield return null;
    }

    private void Start()
    {
        // Download_flag covers a finished load, and load_started covers a load still running.
        if (!Download_flag && !load_started)
        {
            load_started = true;
            Manager_Async();
        }
        
    }

    async void Manager_Async()
    {
        string tablefile_Path = Application.streamingAssetsPath + @"\Iwasaki\Table.txt";
        string initialfile_Path = Application.streamingAssetsPath + @"\Iwasaki\Initial.txt";
        string resourcepath = Application.dataPath + @"\..\" + "YOUR_RESOURCES" + @"\" + "Tes"+@"\";

        // Table must be complete before the image scan filters characters with it, and Initial and
        // Dic must exist before words are filed under them; awaiting each task in turn keeps that
        // order.
        await Task.Run(new System.Action(() => { TableSerch_Async(tablefile_Path); })); //イロハ呼び出し
        await Task.Run(new System.Action(() => { InitialSerch_Async(initialfile_Path); })); //最初の文字

        // Only profiles with use_flag are scanned, in list order, and words from several folders
        // accumulate into the same Dic lists.
        foreach (OptionManager.ImageProfile profile in OptionManager.ImageFile_Profile_List)
        {
            if (profile.use_flag)
            {
                Debug.Log("profile_path::" + profile.path);
                await Task.Run(new System.Action(() => { ImageWordSerch_Async(profile.path); })); //画像から単語取得


            }
        }


        // Runs after every folder has been scanned, so only initials that no folder supplied a
        // word for get a placeholder.
        await Task.Run(new System.Action(() => { SerchNullDictionary_Async(); })); //(リストの中身が)空の辞書を検索

        // Counts the first 44 initials, あ to わ, that shiritori's filler words are drawn from.
        // Initial.txt must list at least 44 entries, or Initial[i] throws.
        a_to_wa_word_count = 0;
        for (int i = 0; i < 44; i++)
        {
            a_to_wa_word_count += Dic[Initial[i]].Count;
        }
       
        Debug.Log("Dic.Values.Count" + a_to_wa_word_count.ToString());
        // Set last, so a reader that sees true also sees the finished counts and lists.
        Download_flag = true;
    }

    /// <summary>
    /// Reloads only the image words. Table is kept, and Initial and Dic are replaced so that the
    /// keys can be added again without a duplicate-key error.
    /// </summary>
    async void OnlyImageLoad_Async()
    {
        
        string initialfile_Path = Application.streamingAssetsPath + @"\Iwasaki\Initial.txt";
        Initial = new List<string>();
        Dic = new Dictionary<string, List<WordProfile>>();
        await Task.Run(new System.Action(() => { InitialSerch_Async(initialfile_Path); })); //最初の文字

        foreach (OptionManager.ImageProfile profile in OptionManager.ImageFile_Profile_List)
        {
            
            if (profile.use_flag)
            {
                Debug.Log("profile_path::" + profile.path);
                await Task.Run(new System.Action(() => { ImageWordSerch_Async(profile.path); })); //画像から単語取得
            }
        }

        await Task.Run(new System.Action(() => { SerchNullDictionary_Async(); })); //(リストの中身が)空の辞書を検索

        a_to_wa_word_count = 0;
        // The same 44 initials as Manager_Async counts.
        for (int i = 0; i < 44; i++)
        {
            a_to_wa_word_count += Dic[Initial[i]].Count;
        }

        Debug.Log("Dic.Values.Count" + a_to_wa_word_count.ToString());
        Download_flag = true;
    }

    /// <summary>
    /// OnlyImageLoad_Async is async void, so this coroutine ends after one frame while loading goes
    /// on; only Download_flag tells when the reload is done.
    /// </summary>
    IEnumerator OnlyImageLoad_Coroutine()
    {
        OnlyImageLoad_Async();
        yield return null;
    }

    /// <summary>
    /// Same parsing as TableSerch but without a yield, so it can run inside Task.Run.
    /// </summary>
    private void TableSerch_Async(string path)
    {
        StreamReader sr = new StreamReader(path);
        while (!sr.EndOfStream)
        {
            string[] a = sr.ReadLine().Split(':');//変換データ読み込み
            string Ro = a[0];
            string Hi = a[1];
            Table.Add(Hi, Ro);

        }
        sr.Close();
    }

    /// <summary>
    /// Every comma-separated field on every line becomes both an Initial entry and a Dic key, so a
    /// field repeated anywhere in the file throws from Dic.Add; this is why OnlyImageLoad_Async
    /// replaces Dic before calling it.
    /// </summary>
    private void InitialSerch_Async(string path)
    {
        StreamReader sr = new StreamReader(path);
        while (!sr.EndOfStream)
        {
            string[] a = sr.ReadLine().Split(',');//最初の文字宣言
            for (int i = 0; i < a.Length; i++)
            {
                Initial.Add(a[i]);
                Dic.Add(a[i], new List<WordProfile>());
                Debug.Log("Iniial" + Initial[i]);
            }

        }
        sr.Close();
    }

    /// <summary>
    /// Walks the folder and all of its subfolders. Each image file yields one word taken from its
    /// name, filed with the name of the folder that directly contains the file, not the profile
    /// path.
    /// </summary>
    private void ImageWordSerch_Async(string path)
    {
        bool a = ShiritoriManager.Shiritori_flag;//しりとりゲームかどうか
        string file_name;
        //フォルダー情報取得
        var info = new DirectoryInfo(path);

        //取得するファイルの拡張子を宣言
        string[] extensions = new string[] { "png", "jpg", "jpeg", "gif", "bmp" };

        foreach (var item in info.EnumerateFiles("*", SearchOption.AllDirectories))
        {
            string[] p = item.DirectoryName.Split('\\', '/');
            string folder_name = p[p.Length-1];
            file_name = item.Name;
            //出力する文字列から拡張子を除く
            string[] file = item.Name.Split('.');
            // Split on '.', so file[0] is the part before the first dot, and the extension test
            // that follows accepts only names with exactly one dot.
            file_name = file[0];
            string word;
            //画像のみを検索
            if (file.Length == 2 && extensions.Contains(file[1].ToLowerInvariant()))
            {
                int kazu = file_name.Length; //文字数
                word = file_name;
                // Removes every occurrence of any character that is neither an Initial entry nor a
                // Table key. For example, if '1' is in neither, "りんご1" becomes "りんご". The loop
                // indexes file_name rather than word, so removals do not shift the positions still
                // to be checked.
                for (int i = 0; i < kazu; i++)
                {
                    if (!Initial.Contains(file_name.Substring(i, 1)) && !Table.ContainsKey(file_name.Substring(i, 1)))
                    {//読み込み文字・変換データファイルに含まががれていない場合
                        word = word.Replace(file_name.Substring(i, 1), "");//文中から削除
                    }
                }

                if (word.Length > 0 && Dic.ContainsKey(word.Substring(0, 1)))
                {//呼び込みファイル中の文字が1字以上の場合
                    // The first character must be a Dic key, so a word starting with a Table-only
                    // character is left out.
                    Dic[word.Substring(0, 1)].Add(new WordProfile(word, folder_name));//始めの1文字で辞書を検索し、格納
                    if (word.Length > 1) { //呼び込みファイル中の文字が2文字以上の場合
                        // A word whose first two characters are also an Initial entry is stored
                        // twice: "きゃべつ" goes into both Dic["き"] and Dic["きゃ"] when "きゃ" is listed.
                        if (Initial.Contains(word.Substring(0, 2)))
                        {//始めの2文字が読み込み文字リストに含まれる場合
                            Dic[word.Substring(0, 2)].Add(new WordProfile(word,folder_name));//始めの2文字で辞書検索、格納
                        }
                    }
                }
                // Logs every image file, including those whose word was not stored.
                Debug.Log("Load" + word+":"+folder_name);
            }
        }
    }

    /// <summary>
    /// The placeholder's word is the key itself and its folder is null, so every initial offers at
    /// least one candidate.
    /// </summary>
    private void SerchNullDictionary_Async()
    {
        foreach (string entry in Initial)
        {
            if (Dic[entry].Count == 0)
            {
                Dic[entry].Add(new WordProfile(entry));
            }
        }
    }

   

    /// <summary>
    /// Coroutine form of InitialSerch_Async, with the same duplicate-key behaviour.
    /// </summary>
    IEnumerator InitialSerch()
    {
        StreamReader sr = new StreamReader(Application.streamingAssetsPath + @"\Iwasaki\Initial.txt");
        while (!sr.EndOfStream)
        {
            string[] a = sr.ReadLine().Split(',');//最初の文字宣言
            for (int i = 0; i < a.Length; i++)
            {
                Initial.Add(a[i]);
                Dic.Add(a[i], new List<WordProfile>());
                Debug.Log("Iniial" + Initial[i]);
            }

        }
        sr.Close();
        yield return null;
    }
    private void Update()
    {
        // The P key writes every SpecialTable pair to the log.
        if (Input.GetKeyDown(KeyCode.P))
        {
            foreach (string number in SpecialTable.Keys)
            {
                Debug.Log("Key[" + number + "]" + " Value[" + SpecialTable[number] + "]");
            }
        }
    }

    /// <summary>
    /// Clears Download_flag first so readers wait for the reload. first_flag is reset after one
    /// frame's end, which can be before the asynchronous reload has finished.
    /// </summary>
    public IEnumerator ReLoadImageData()
    {
        Download_flag = false;
        yield return StartCoroutine(OnlyImageLoad_Coroutine());
        yield return new WaitForEndOfFrame();
        ShiritoriManager.first_flag = false;
    }
}
