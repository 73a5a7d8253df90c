using UnityEngine;

/// <summary>
/// スイッチを押したときのフィードバック音。static なので Awake 済みの AudioSource で鳴らす。
/// </summary>
public class FeedBack_SEManager : MonoBehaviour
{
    private static AudioSource feedBack_se;

    void Awake()
    {
        feedBack_se = GetComponent<AudioSource>();
    }

    static public void FeedBackSE_PlayOneShot()
    {
        feedBack_se.PlayOneShot(feedBack_se.clip);
    }
}
