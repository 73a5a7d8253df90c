/*
 * Keeps a gaze-mouse smoothing value in step among an input field, a saved string and Exe_Awake.
 * The text path strips non-digits and falls back to the saved value when no number is left. It
 * then hands the value to Exe_Awake and starts SmoothingValue_Check. That coroutine resends the
 * value every frame until Exe_Awake.Smoothing_Data matches it, then saves and shows the confirmed
 * value. The step buttons change the saved number by one and send, save and show it at once
 * without waiting for a match.
 */
using BayatGames.SaveGameFree;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GazeMouse_SmoothingValue : MonoBehaviour
{
    private string SAVE_NAME = "SMOOTHINGVALUE";

    private Exe_Awake exe_awake;
    [SerializeField] private TextMeshProUGUI Text;
    [SerializeField] private TMP_InputField ip;
    [SerializeField] private GameObject EyeMoT_Mouse_settingPanel;

    // Start is called before the first frame update
    private void Start()
    {
        exe_awake = FindObjectOfType<Exe_Awake>();

        ip.text = SaveGame.Load<string>(SAVE_NAME);

        SmoothingValue_Change_Text();
    }

    /// <summary>
    /// Unlike the text path, stepping down can produce a negative value. For example, 0 stepped
    /// down is sent as "-1".
    /// </summary>
    public void SmoothingValue_Change_Button(bool up)
    {
        // Steps from 0 if nothing numeric has been saved yet.
        int val;
        int.TryParse(SaveGame.Load<string>(SAVE_NAME), out val);

        if (up)
        {
            val += 1;
        }
        else
        {
            val -= 1;
        }

        string result = val.ToString();

        exe_awake.Answer_GazeMouse_SmoothingValue(result);
        SaveGame.Save(SAVE_NAME, result);
        Text.text = result;
    }

    public void SmoothingValue_Change_Text()
    {
        // Every non-digit is dropped, so "-3" becomes "3" and "1.5" becomes "15".
        string result = Regex.Replace(ip.text, @"[^0-9]", "");
        int int_result;
        // When no digits remain, the saved string is sent instead.
        if (!int.TryParse(result, out int_result))
        {
            result = SaveGame.Load<string>(SAVE_NAME);
        }

        exe_awake.Answer_GazeMouse_SmoothingValue(result);
        // The value is not assumed to have been applied: the coroutine polls Smoothing_Data until
        // it matches.
        StartCoroutine(SmoothingValue_Check());
    }

    public IEnumerator SmoothingValue_Check()
    {
        while (true)
        {
            // Compares the value that is sent below: the cleaned field text, or the saved value
            // (empty if none) when the field holds no number.
            string v = Regex.Replace(ip.text, @"[^0-9]", "");
            int int_v;
            if (!int.TryParse(v, out int_v))
            {
                v = SaveGame.Load<string>(SAVE_NAME, "");
            }

            if (v == exe_awake.Smoothing_Data)
            {
                break;
            }
            Debug.Log("まだ、変更されてない: " + exe_awake.Smoothing_Data);
            string result = Regex.Replace(ip.text, @"[^0-9]", "");
            int int_result;
            if (!int.TryParse(result, out int_result))
            {
                result = SaveGame.Load<string>(SAVE_NAME);
            }

            // The value is resent each frame, and the loop has no exit other than a match.
            exe_awake.Answer_GazeMouse_SmoothingValue(result);
            yield return null;
        }

        // The value saved here is the one Exe_Awake reports, not the field text.
        SaveGame.Save(SAVE_NAME, exe_awake.Smoothing_Data);
        Text.text = "現在値 : " + exe_awake.Smoothing_Data;
    }

    public void Open_or_Close_Metod(bool Open_true)
    {
        EyeMoT_Mouse_settingPanel.SetActive(Open_true);
    }
}
