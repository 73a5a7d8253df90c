using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class WordPanel : MonoBehaviour
{
    public TextMeshProUGUI WordText;
    public static bool exist_flag;
    public static string word;
    Image Images;
    // Start is called before the first frame update
    void Awake()
    { 
        exist_flag = false;
        Images = GetComponent<Image>();
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The static word and flag are set elsewhere. With the flag off, the panel is hidden and
        // its text cleared every frame.
        if (!exist_flag) {
            Images.enabled = false;
            WordText.text ="";
            return;
        }
        Images.enabled = true;
        WordText.text = word ?? "";
    }
    
}
