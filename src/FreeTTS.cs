using UnityEngine;

/// <summary>
/// Speaks text on this object's AudioSource in the voice chosen in VoiceList, at
/// OptionManager.VoiceSpeed. Sits on the object "OpenJtalk".
/// </summary>
public class FreeTTS : MonoBehaviour
{
    private AudioSource audiosource;
    private static bool which_flag;
    private static bool se_flag;

    /// <summary>
    /// Set just before a shiritori answer is spoken: that Talk also plays the correct (true) or
    /// miss (false) sound. Other Talk calls play none.
    /// </summary>
    public static bool Which_flag
    {
        get { return which_flag; }
        set
        {
            which_flag = value;
            se_flag = true;
        }
    }

    void Awake()
    {
        audiosource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The clip is made before this returns, and it replaces the one that is playing.
    /// </summary>
    public void Talk(string text)
    {
        AudioClip clip = OpenJTalkHandler.Synthesize(text, OptionManager.VoiceSpeed);
        audiosource.Stop();
        audiosource.clip = clip;
        if (clip != null)
        {
            audiosource.Play();
        }

        if (se_flag)
        {
            se_flag = false;
            Shiritori_SEAudio.shiritori_SE(which_flag);
        }
    }

    /// <summary>
    /// Length in seconds of the clip that the last Talk made, 0 when it made none.
    /// </summary>
    public float Clip_length()
    {
        if (audiosource.clip == null)
        {
            return 0f;
        }
        return audiosource.clip.length;
    }
}
