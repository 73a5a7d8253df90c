/*
 * Loads one speech clip per initial in WordInputer.Initial from YOUR_RESOURCES/50on once the word
 * data has downloaded, then plays them by index through SoundOn or in order with the A key.
 * Loading starts once in Update, guarded by the static AudioDownload_flag, and the clips load one
 * after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharactorSoundCreater : MonoBehaviour
{
    public static AudioSource CharactorSound;
    public static AudioClip[] charactor;
    private string key;
    public static bool AudioDownload_flag = false;
    private int nextClip = 0;

    void Start()
    {
        CharactorSound = GetComponent<AudioSource>();
    }

    void Update()
    {
        if(WordInputer.Download_flag && AudioDownload_flag == false)
        {
            charactor = new AudioClip[WordInputer.Initial.Count];
            StartCoroutine(LoadClips());
            Debug.Log("Audio_End");
            AudioDownload_flag = true;
        }
        // Plays nothing before the clips are set up or once every syllable has played.
        if (Input.GetKeyDown(KeyCode.A) && charactor != null && nextClip < charactor.Length)
        {
            CharactorSound.PlayOneShot(charactor[nextClip]);
            Debug.Log(nextClip);
            nextClip++;
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            Debug.Log("sound" + charactor.Length);
        }
    }
    IEnumerator LoadClips()
    {
        for (int i = 0; i < WordInputer.Initial.Count; i++)
        {
            // LoadClip reads key from this field, which works because the clips load strictly in
            // sequence.
            key = WordInputer.Initial[i];
            yield return StartCoroutine(LoadClip(i));
        }
    }
    IEnumerator LoadClip(int i)
    {
        WWW www = new WWW("file://" + Application.dataPath + "\\..\\YOUR_RESOURCES\\50on\\" + key + ".wav");
        yield return www;
        // Keys 1 to 4 get no clip, and を reuses index 4, which is only set if that index comes
        // before を in Initial.
        if (key == "1" || key == "2" || key == "3" || key == "4")
        {
            charactor[i] = null;
        }
        else if(key == "を")
        {
            charactor[i] = charactor[4];
        }
        else {
            charactor[i] = www.GetAudioClip();
        }
        yield return null;
    }
    public static void SoundOn(int num)
    {
        CharactorSound.PlayOneShot(charactor[num]);
    }
}
