/*
 * Keeps an editable line of kana in a static list, where the marker ■ sits at index process and
 * serves as the cursor. TextMakingMethod inserts characters at the cursor, and ButtonPUSH deletes
 * the character before it or clears the line. The two move buttons shift the marker and speak a
 * prompt through FreeTTS. Update rebuilds the displayed text whenever the cursor position or the
 * list length changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextMaking : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI Text;
    private static string par = "■";
    private static List<string> text_list;
    private static int length;
    private string text;
    private static float time;
    private static int process;
    int save;
    private int s;
    float change = 1f;
    private int c;

    [SerializeField] private FreeTTS ftts;

    public Sprite tyouon_sp;
    public Sprite sokuon_sp;

    private void Awake()
    {
        text_list = new List<string>();
        text_list.Add(par);
        process = 0;
        // The static length may still hold the last scene's line; 0 makes the first Update draw this one.
        length = 0;
        time = 0;
        c = 1;
    }
    void Update()
    {
        // save and length hold the values last drawn, so the text is rebuilt only after an insert,
        // a delete or a cursor move.
        if (save != process || length != text_list.Count)
        {
            save = process;
            length = text_list.Count;

            //リストに含まれているならそれを文字に変換

            text = string.Join("", text_list);
            // At 21 entries (20 characters plus the marker) the line is full and is shown without
            // the marker.
            if (text_list.Count == 21)
            {
                Text.text = text.Replace(par, "");
            }
            else
            {
                Text.text = text;
            }
            Debug.Log("lenght" + text_list.Count.ToString());
        }
    }


    private void create_text()
    {

    }

    public void VoiceButton()
    {
        // The marker is stripped so that only the typed characters are spoken.
        ftts.Talk(text.Replace(par, ""));
    }

    public void TextReset()
    {
        ButtonPUSH(1004);
    }

    /// <summary>
    /// 文字を作成するメソッド
    /// </summary>
    /// <param name="word"></param>
    public static void TextMakingMethod(string word)
    {
        if (text_list.Count < 21)
        {
            // At 20 entries, a two-character input is cut to its first character so that it fills
            // the last slot.
            if (text_list.Count == 20 && word.Length == 2)
            {
                word = word.Substring(0, 1);
            }

            for (int i = 0; i < word.Length; i++)
            {
                // Each character goes in just before the marker, and process moves with it, so the
                // cursor stays after the inserted text.
                text_list.Insert(process, word.Substring(i, 1));
                process++;
            }
            Debug.Log("process" + word.Length.ToString());
        }
    }
    /// <summary>
    /// ２つのボタンを可視化するメソッド
    /// </summary>
    /// <param name="mynum"></param>
    public static void ButtonPUSH(int mynum)
    {
        // Code 1002 removes the character before the cursor, and 1001 and 1003 change nothing but
        // time. Any other value, such as 1004 from TextReset, empties the line back to the lone
        // marker.
        time = 0;
        switch (mynum)
        {
            case 1001:
                break;
            case 1002:
                if (length != 0 && process != 0)
                {
                    text_list.RemoveAt(process - 1);
                    //そういう仕様
                    process--;
                }
                break;
            case 1003:
                break;
            default:
                text_list = new List<string>();
                text_list.Add(par);
                process = 0;
                break;
        }
    }

    public void TextMove_Left_Button()
    {
        if (process > 0)
        {
            text_list.Remove(par);
            process--;
            text_list.Insert(process, par);
        }
        ftts.Talk("一つ左へ");
    }
    public void TextMove_Right_Button()
    {
        // length is the count last drawn, so the marker stops at the end. For example, with あ, ■,
        // い (length 3, process 1), one right move gives あ, い, ■ and the next is refused.
        if (process < length - 1)
        {
            text_list.Remove(par);
            process++;
            text_list.Insert(process, par);
        }
        ftts.Talk("一つ右へ");
    }

}
