using UnityEngine;
using UnityEngine.UI;

using BayatGames.SaveGameFree;

/// <summary>
/// ON/OFFのスライダー(0/1)。保存した状態を戻し、見た目と保存値をスライダーに合わせる。
/// </summary>
public class EnableSlider_Management : MonoBehaviour
{
    [SerializeField]
    private Text enable_Text;

    [SerializeField]
    private Image backGround;

    private Slider slider;
    private string save_Key;

    /// <summary>
    /// Setting the saved value notifies every listener on the slider (the owner's too) when it
    /// differs from the slider's value.
    /// </summary>
    public void Slider_Init(string key)
    {
        save_Key = key;
        slider = GetComponent<Slider>();

        slider.onValueChanged.AddListener((float num) => {
            ChangeEnable((int)slider.value);
        });

        slider.value = SaveGame.Load<int>(save_Key, 0);
        // A listener fires only on a change, so the look is also set here.
        ChangeEnable((int)slider.value);
    }

    private void ChangeEnable(int num){
        if(num == 1){
            backGround.color = Color.green;
            enable_Text.text = "ON";
        }else{
            backGround.color = Color.red;
            enable_Text.text = "OFF";
        }
        SaveGame.Save<int>(save_Key, num);
    }
}
