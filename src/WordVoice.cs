/*
 * Speaks text through the VoiceText web API. SayVoiceText posts the text and speaker as a form
 * with a Basic authorization header, waits for the reply, and plays it as WAV. It plays through
 * the AudioSource that Awake stores in a static field, so the static coroutine needs an awakened
 * instance. The D key plays a test phrase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

public class WordVoice : MonoBehaviour
{
    
    static AudioSource source;
    static string apiKey = "YOUR_VOICETEXT_API_KEY"; 

    static string ed;

    /// <summary>
    /// Counts up every frame and is reset to 0 at each request.
    /// </summary>
    static float time;
    // Start is called before the first frame update
    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            StartCoroutine(SayVoiceText("こんにちは、なぞさんです", 0));
        }
        time += Time.deltaTime;
        
    }
    
    public static IEnumerator SayVoiceText(string text,int which)
    {
        if (text != ed)
        {
            time = 0;
            string url = "https://api.voicetext.jp/v1/tts";

            var form = new WWWForm();
            form.AddField("speaker", "haruka");
            
            form.AddField("text",text );

            var header = new Hashtable();
            // Basic authentication built from the key followed by ':', which is a user name with
            // an empty password, encoded as Base64.
            header["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(apiKey + ":"));

            var www = new WWW(url, form.data, header);

            while (!www.isDone) yield return www;

            // On an error the message is printed and nothing plays.
            if (www.error != null)
            {
                //エラーを排出してリターン
                print(www.error);
            }
            else
            {
                source.clip = www.GetAudioClip(false, false, AudioType.WAV);
                source.Play();
            }
            Debug.Log("Voice");
        }
    }
}
