using UnityEngine;

/// <summary>
/// Plays indexed card-game sound effects through one shared AudioSource.
/// </summary>
public class KarutaAudio : MonoBehaviour
{
    [SerializeField]
    AudioClip[] ac;
    AudioSource AS;

    // Start is called before the first frame update
    void Start()
    {
        AS = GetComponent<AudioSource>();
    }

    public  void PlayAudio(int num){
        // PlayOneShot lets effects overlap; num must be within ac.
        AS.PlayOneShot(ac[num]);
    }
}
