/*
 * Shows one word as a list button with its image and speaks the word through FreeTTS when chosen.
 * Awake takes the word by index from shiritori_ClearManager, and Start loads the picture: None.png
 * when the profile has no folder, otherwise a file found by S from the folder and the word. While
 * the pointer is over the button, Update fills the site image over DwellTime seconds and then
 * calls Push once. Space or "Oneswich" presses the Button instead. After Push speaks, Delay waits
 * two seconds and re-arms the gauge for another dwell.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class WordListPanelButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    int whatme;
    WordInputer.WordProfile myword;
    public TextMeshProUGUI TMP;
    public Image image;
    private int num;
    private bool enter;
    private float time;
    private float dwelltime;
    /// <summary>
    /// Stops Push from repeating during one hover; it is cleared by Delay and on pointer enter.
    /// </summary>
    private bool once = false;
    [SerializeField]
    Image site;
    FreeTTS tts;
    [SerializeField]
    GameObject wordlistpanel;
    GameObject wordpanel;
    KarutaCreater KC;
    string path;

    /// <summary>
    /// Takes its word from shiritori_ClearManager. If neither branch runs, myword stays null and the
    /// TMP.text line throws.
    /// </summary>
    void Awake()
    {
        wordpanel = GameObject.Find("Canvas_4/CLEARPanel/WordPanel_Correct/Scroll View");

        // Only the shiritori layout is resized, through scaler(0).
        if (ShiritoriManager.Shiritori_flag) {
            whatme = shiritori_ClearManager.WhatMe();
            myword = shiritori_ClearManager.WhatText(whatme);
            scaler(0);
        }else if(ConcentrationGameCreater.Concentration_flag||FindObjectOfType<KarutaCreater>().DataInput==6)
        {
            whatme = shiritori_ClearManager.WhatMe();
            myword = shiritori_ClearManager.WhatText(whatme);
        }

        tts = GameObject.Find("OpenJtalk").GetComponent<FreeTTS>();
        TMP.text = myword.word;
        
        dwelltime = OptionManager.DwellTime;
        
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Image());
    }
    /// <summary>
    /// With w 0 the list panel takes the scroll view's size; any other value halves the width and
    /// scales this button to half. For example, 800×600 becomes 400×600.
    /// </summary>
    void scaler(int w)
    {
       
        Vector2 size = wordpanel.GetComponent<RectTransform>().sizeDelta;
        //しりとり用
        if (w == 0)
        {
            float x = size.x;
            float y = size.y;
            wordlistpanel.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        }
        else
        {
            float x = size.x / 2;
            float y = size.y;
            wordlistpanel.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
            GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
      
        if (enter)
        {
            if (!OptionManager.Dwell_NotUse)
            {
                time += Time.deltaTime;
                // The gauge fills in proportion to the dwell time: with dwelltime 2, after 1
                // second fillAmount is 0.5.
                site.fillAmount = time / dwelltime;
                // once allows a single Push per dwell; the gauge stays hidden until Delay enables
                // it again.
                if (time > dwelltime && !once)
                {
                    site.enabled = false;
                    Push();
                    once = true;
                }
            }
        }

        if (enter)
        {
            // Both keys go through the Button's onClick listeners, just as a click would.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Oneswich"))
            {
                GetComponent<Button>().onClick.Invoke();
            }
        }
    }
    IEnumerator Image()
    {
        if (myword.directory_name == null)
        {
            WWW loadImage = new WWW(Application.streamingAssetsPath + @"\None.png");
            yield return loadImage;

            Texture2D no_image = loadImage.textureNonReadable;
            Rect rect = new Rect(0f, 0f, no_image.width, no_image.height);
            image.sprite = Sprite.Create(no_image, rect, Vector3.zero);
            Debug.Log("画像がありません");
            yield break;
        }

        // S must finish first, because it sets path.
        yield return StartCoroutine(S());
        WWW www = new WWW(path);
        yield return www;
        // Any error, such as the folder path left when no file matched, falls back to None.png.
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.textureNonReadable;
            Rect rect = new Rect(0f, 0f, texture.width, texture.height);
            image.sprite = Sprite.Create(texture, rect, Vector3.zero);
            image.color = new Color(1, 1, 1, 1);
        }
        else
        {
           
            string pa = Application.streamingAssetsPath + @"\None.png";
            www = new WWW(pa);
            yield return www;
            Texture2D texture = www.textureNonReadable;
            Rect rect = new Rect(0f, 0f, texture.width, texture.height);
            image.sprite = Sprite.Create(texture, rect, Vector3.zero);
            Debug.Log("画像がありません");
        }
    }
    /// <summary>
    /// Looks for a file in the word's folder whose name without the extension equals the word. If
    /// none matches, or the folder does not exist, path stays the folder path.
    /// </summary>
    IEnumerator S()
    {

        // A relative path, so it resolves against the process's working directory. When no file
        // matches, it stays the folder path.
        path = @".\" + "YOUR_RESOURCES" + @"\" + myword.directory_name +@"\";

        var info = new DirectoryInfo(path);
        if (info.Exists)
            foreach (var item in info.EnumerateFiles("*" + myword.word + "*"))
            {
            string[] p = item.Name.Split('.');
            // The search pattern "*word*" also matches longer names, so the part before the first
            // dot must equal the word: for "いぬ", "いぬ.png" is used and "こいぬ.png" is not.
            if (p[0] == myword.word)
            {
                path += item.Name;
                Debug.Log("p[0]" + p[0]);
                break;
            }
            }
        yield return null;
        
    }
    /// <summary>
    /// Two seconds after Push, resets the gauge and once so the same button can be dwelt on again.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(2);
        site.fillAmount = 0.0f;
        site.enabled = true;
        once = false;
        time = 0.0f;

    }

    public void Push()
    {
        tts.Talk(myword.word);
        StartCoroutine(Delay());
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        once = false;
        enter = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Resets the timer and fill but not once, which OnPointerEnter clears.
        time = 0;
        site.fillAmount=0.0f;
        enter = false;
    }
}
