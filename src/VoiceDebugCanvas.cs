/*
 * Speaks the input field's text through FreeTTS when the button is pressed, with every ■ removed
 * first.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class VoiceDebugCanvas : MonoBehaviour
{
    [SerializeField] private TMP_InputField input;
    [SerializeField] private Button btn;
    [SerializeField] private FreeTTS ftts;

    private static string par="■";

    // Use this for initialization
    void Start ()
    {
        btn.onClick.AddListener (() =>
        {
            ftts.Talk (input.text.Replace (par, ""));
        });
    }    
}
