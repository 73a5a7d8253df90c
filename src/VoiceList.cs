/*
 * Builds a voice dropdown from the folders under the OpenJTalk voice directory and passes on the
 * chosen folder name. The scan runs only on the first Start. Static lists keep the labels and
 * folder names in the same order for later instances.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using TMPro;
using System.Security.Principal;

public class VoiceList : MonoBehaviour
{
    AudioSource audio_;
    [SerializeField] private TMP_Dropdown Voice_dropdown;
    string path;
    /// <summary>
    /// Folder names, index-aligned with names and with the dropdown options.
    /// </summary>
    private static List<string> files;
    public static List<string> names; 
    /// <summary>
    /// Defaults to index 1, so Start needs at least two voice folders.
    /// </summary>
    private static int select_num = 1;
    public static string select_voice;
    public static bool Once = false;

    public FreeTTS tts;
    
    void Start()
    {
        //これで初回起動時のみ全リスト生成
        path = Application.dataPath+"/../VoiceEngine/OpenJTalk/voice/";
        audio_ = GetComponent<AudioSource>();
        if (!Once)
        {
            Voice_dropdown.ClearOptions();
            files = new List<string>();
            names = new List<string>();
            VoiceListLoading();
            Once = true;
        }
        else
        {
            Voice_dropdown.ClearOptions();
            Voice_dropdown.AddOptions(names);
        }

        Voice_dropdown.value = select_num;
        select_voice = files[select_num];
    }


    private void VoiceListLoading()
    {
        Debug.Log(path);

        // Searches at every depth, so nested folders are listed too. A name containing "mei" is
        // labelled 女性 (female), and any other 男性 (male).
        var dirs = new DirectoryInfo(path).GetDirectories("*", SearchOption.AllDirectories);
        for (int i = 0; i < dirs.Length; i++)
        {
            if (dirs[i].Name.Contains("mei"))
            {
                names.Add("女性");
            }
            else
            {
                names.Add("男性");
            }
            
            files.Add(dirs[i].Name);
        }

        Voice_dropdown.AddOptions(names);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            for (int i = 0; i < Voice_dropdown.options.Count; i++)
            {
                Debug.Log("Voice" + Voice_dropdown.options[i]);
            }
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            TestPlay();
        }
    }

    /// <summary>
    /// Called when the dropdown changes. The chosen index selects a folder name, which is passed to
    /// OpenJTalkHandler.
    /// </summary>
    public void VoiceChange()
    {
        select_num = Voice_dropdown.value;
        select_voice = files[select_num];
        OpenJTalkHandler.VoiceChange(select_voice);
    }

    public void TestPlay()
    {
        tts.Talk("視線入力訓練ソフト、アイモット");
    }
}
