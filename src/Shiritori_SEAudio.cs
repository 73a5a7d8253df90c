/*
 * Copies the inspector clips into static fields at Start, so static calls from anywhere can play
 * sound effects through this object's AudioSource; Start must have run first. shiritori_SE plays
 * clip 0 for true and clip 1 for false.
 */
using UnityEngine;

public class Shiritori_SEAudio : MonoBehaviour
{
    public AudioClip[] se;

    private static AudioClip[] se_;

    private static AudioSource se_source_;
    // Start is called before the first frame update
    void Start()
    {
        se_ = new AudioClip[se.Length];
        for (int i = 0; i < se.Length; i++)
        {
            se_[i] = se[i];
        }
        se_source_ = GetComponent<AudioSource>();



    }

    public static void shiritori_SE(bool which)
    {
        if (which)
        {
            se_source_.PlayOneShot(se_[0]);

        }
        else
        {
            se_source_.PlayOneShot(se_[1]);

        }
    }

    public static void Shinkei_SE(int n)
    {
        // An n of 0, 1 or 2 plays clip n + 2 (clips 2 to 4); any other value plays nothing.
        int num = n + 2;
        switch (n)
        {
            case 0:
                se_source_.PlayOneShot(se_[num]);
                break;
            case 1:
                se_source_.PlayOneShot(se_[num]);
                break;
            case 2:
                se_source_.PlayOneShot(se_[num]);
                break;
            default:
                break;
        }
    }

}
