/*
 * Builds the list of selectable background tracks and lets each scene pick one through a dropdown,
 * saving each choice by track name. On the first Awake of a program run it converts every MP3 in
 * the BGM folder to WAV, deletes the MP3s and loads every WAV as a clip. Index 0 of both static
 * lists is a placeholder meaning "use this scene's default clip". Later Awakes reuse the static
 * lists and only rebuild the dropdowns. SetAudioClip maps a scene's stored dropdown index to a
 * clip, and the preview methods use it to play choices.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using System;
using System.IO;

using NAudio.Wave;

using TMPro;

using BayatGames.SaveGameFree;

public class GetPlayerBGM : MonoBehaviour
{
    //PlayerPrefs Names
    private const string bgm_name_data = "bgm_name_data";

    //シーンごとのBGMの項目
    [SerializeField]
    private string[] sceneBGMEntry;

    //各シーンのデフォルトのBGM
    [SerializeField]
    private AudioClip[] bgmDefaltClip;

    //デフォルトbgmオーディオソース
    [SerializeField]
    private AudioSource defaltbgm_audiosource = null; 

    //BGMファイルのパス
    private const string BGM_PATH = "\\..\\YOUR_RESOURCES\\BGM\\";

    //検出したbgm名の配列
    private static List<string> bgmname_list;

    //各シーンのbgmドロップダウン
    [SerializeField]
    private List<GameObject> bgmDropdownObj_List;

    //各シーンのbgmドロップダウンの値
    private static List<int> bgmDropdownValue_List;

    //各シーンのデフォルトbgmオブジェクト
    private static List<AudioClip> bgmDefaltClip_List;

    //検出したbgmの配列
    private static List<AudioClip> bgm_clip_list;

    //一度のみ
    private static bool OnlyAwakeLoadBGM;

    //タイトルシーンのbgm
    [SerializeField]
    private AudioSource titlebgm_audiosource;

    void Awake()
    {
        // The lists are static, so scanned tracks stay loaded across scene loads and this branch
        // runs only once per program run.
        if(!OnlyAwakeLoadBGM){

            //初期化
            bgmname_list = new List<string>();
            bgm_clip_list = new List<AudioClip>();
            bgmDropdownValue_List = new List<int>();
            bgmDefaltClip_List = new List<AudioClip>(bgmDefaltClip);
            
            //先頭の要素にデフォルトのbgmを格納
            bgmname_list.Add("Defalt_BGM");
            bgm_clip_list.Add(defaltbgm_audiosource.clip);
            
            //BGMの検出
            StartCoroutine(GetBGM());
            
            //Unity起動後、一度のみ起動
            OnlyAwakeLoadBGM = true;

        }else{
            StartCoroutine(CreateBGMEntry());
        }
    }

    //mp3をwavに変換
    private IEnumerator Convert_mp3_to_wav(string name){
        // 44.1 kHz, 16-bit, mono; every converted track is resampled to this format.
        WaveFormat outFormat = new WaveFormat(44100, 16, 1); //sample rate, bits per sample, channel
        using (Mp3FileReader reader = new Mp3FileReader(Application.dataPath + BGM_PATH + name + ".mp3"))
        using (WaveFormatConversionStream stream = new WaveFormatConversionStream(outFormat, reader))
        {
            // Written beside the MP3 with the same base name, so the WAV scan below picks it up.
            WaveFileWriter.CreateWaveFile(Application.dataPath + BGM_PATH + name + ".wav", stream);
        }

        yield return null;
    }

    //Resourceから.wavを取得し、Clipに格納
    private IEnumerator GetBGM()
    {
        //Dataを指定して、DirectoryInfoインスタンスを作る
        DirectoryInfo di = new DirectoryInfo(Application.dataPath + BGM_PATH);

        /*
         * まずmp3をwavに変換
         */
        List<FileInfo> fileinfo = new List<FileInfo>();

        //格納
        fileinfo.AddRange(di.GetFiles("*.mp3"));

        foreach (FileInfo f in fileinfo)
        {
            // Conversion runs synchronously; the wait only yields one frame between files.
            yield return StartCoroutine(Convert_mp3_to_wav(Path.GetFileNameWithoutExtension(f.Name)));
        }

        foreach(FileInfo f in fileinfo){
            // FileInfo.Delete throws on a read-only file, so that attribute is cleared first.
            if((f.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly){
                f.Attributes = FileAttributes.Normal;
            }

            f.Delete();
        }

        
        /*
         * BGMを取得するメソッド
         */
        List<FileInfo> foundWaveFiles = new List<FileInfo>();
        
        foundWaveFiles.AddRange(di.GetFiles("*.wav"));

        //Sort
        foundWaveFiles.Sort((FileInfo x, FileInfo y) => x.Name.CompareTo(y.Name));

        foreach (FileInfo f in foundWaveFiles) {

            //Webで取りに行く
            string path = "File://" + f;

            WWW www = new WWW(path);
            yield return www;

            //Wavから、AudioClipに変換
            bgm_clip_list.Add(www.GetAudioClip(true, true));
            
            //bgm名を格納
            bgmname_list.Add(Path.GetFileNameWithoutExtension(path).Replace(",", ""));
        }

        StartCoroutine(CreateBGMEntry());
    }

    //ドロップダウンリストの作成
    private IEnumerator CreateBGMEntry(){

        // Dropdown i is labelled with sceneBGMEntry[i], which also suffixes its save key, so that
        // array needs at least as many entries as there are dropdown objects.
        List<string> sceneEntry_list = sceneBGMEntry.ToList();

        for(int i = 0; i < bgmDropdownObj_List.Count; i++){

            GameObject obj = bgmDropdownObj_List[i];

            //シーン名を格納
            string name = sceneBGMEntry[i];
            obj.GetComponentInChildren<TextMeshProUGUI>().text = " " + name;

            //ドロップダウンに、検出したbgmのリストを格納する
            TMP_Dropdown drp = obj.GetComponentInChildren<TMP_Dropdown>();
            drp.ClearOptions();
            drp.AddOptions(bgmname_list);

            yield return null;

            //前加工で終了していた場合呼び出す。
            string saved_bgmname = SaveGame.Load<string>(bgm_name_data + name, "Defalt_BGM");

            //bgmを探索して、あればその値に。
            if(bgmname_list.Contains(saved_bgmname)){
                // The saved value is a track name, so it finds the track's current index even
                // after other files shift the order; a missing name falls back to the default and
                // is saved as such.
                drp.value = bgmname_list.IndexOf(saved_bgmname);
            }else{
                drp.value = 0;
                SaveGame.Save<string>(bgm_name_data + name, "Defalt_BGM");
            }

            //ドロップダウンが変更された場合の処理
            drp.onValueChanged.AddListener((int a) =>
            {
                //保存
                SaveGame.Save<string>(bgm_name_data + name, drp.captionText.text);
                Debug.Log("bgm_name_data-> " + drp.captionText.text + ":" + sceneEntry_list.IndexOf(name));

                // Plays the pick at once; e.g. option 2 on the second scene entry plays
                // bgm_clip_list[2], the second detected WAV.
                StartCoroutine(TestBGM_Play(sceneEntry_list.IndexOf(name), drp.value));
            });

            bgmDropdownValue_List.Add(drp.value);
            
            yield return null;

            
        }

        yield return null;

        //停止
        TestBGM_Stop();
        
    }

    //BGMを再生する
    private IEnumerator TestBGM_Play(int i, int drp_value){
        // Keeps SetAudioClip in step with the dropdown for later scene loads.
        bgmDropdownValue_List[i] = drp_value;
        
        if (titlebgm_audiosource!=null){
            titlebgm_audiosource.Stop();
        }

        if (defaltbgm_audiosource.isPlaying)
        {
            defaltbgm_audiosource.Stop();
        }

        yield return null;
        
        if (drp_value == 0)
        {

            defaltbgm_audiosource.clip = SetAudioClip(i);

            
        }
        else
        {
            defaltbgm_audiosource.clip = bgm_clip_list[drp_value];
            
        }

        defaltbgm_audiosource.Play();
        
    }

    //TitleBGMの値を、defaltbgmに一時的にいれる
    public void TestBGM_Stop(){
        defaltbgm_audiosource.Stop();

        //Titleを0にする
        AudioClip tmpbgm = SetAudioClip(0);

        if (titlebgm_audiosource!=null){
            titlebgm_audiosource.Stop();
            titlebgm_audiosource.clip = tmpbgm;
            titlebgm_audiosource.Play();
        }
    }

    //使用するStageのBGMをセットする
    public static AudioClip SetAudioClip(int scene_num){
        Debug.Log("scene_num:" + scene_num);

        // Value 0 means the scene's own default from bgmDefaltClip; any other value indexes the
        // shared detected list, where 0 is the placeholder.
        if(bgmDropdownValue_List[scene_num] == 0){
            return bgmDefaltClip_List[scene_num];
        }else{
            return bgm_clip_list[bgmDropdownValue_List[scene_num]];
        }
    }
}
