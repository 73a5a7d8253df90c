/*
 * Turns a button into a dwell control: while the pointer is over it, the slider's value climbs by
 * elapsed seconds, and at maxValue the button's click fires and resets the slider. When the
 * pointer leaves, the value drains back to minValue at the same rate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ButtonSlider : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Slider slider;//ドウェルタイム設定　slider

    private float time;

    private bool enter;
    private Button this_Button;
    //クリック処理
    // Start is called before the first frame update
    void Start()
    {
        time = 0;

        //元のスライダーの位置情報に戻すために取得する
        this_Button = GetComponent<Button>();

        //戻る処理
        this_Button.onClick.AddListener(() =>
        {
            //戻ると同時にスライダーの位置をリセットして、元の状態に戻す
            DwellTime_Reset();
        });
    }
    //滞在時間
    // Update is called once per frame
    void Update()
    {
        if (enter)
        {
            // With maxValue 3 and minValue 0, two seconds of hovering show 2, and leaving then
            // takes two seconds to return to 0.
            if (time < slider.maxValue)
            {
                time += Time.deltaTime;
                slider.value = time;
            }
            else
            {

                // The click runs DwellTime_Reset, which clears enter and time, so a full dwell
                // fires the click once.
                this_Button.onClick.Invoke();

            }

        }
        else
        {
            if (time > slider.minValue)
            {
                time -= Time.deltaTime;
                slider.value = time;
            }
            else
            {
                time = slider.minValue;
                slider.value = slider.minValue;
            }
        }
    }
    //ドウェルタイム　リセット
    //滞在時間を元の状態に戻す
    void DwellTime_Reset()
    {


        slider.value = slider.minValue;
        time = 0;
        enter = false;


    }

    //ボタンにマウスが触れた時
    public void OnPointerEnter(PointerEventData eventData)
    {
        enter = true;
    }

    //ボタンからマウスが離れた時
    public void OnPointerExit(PointerEventData eventData)
    {

        enter = false;
    }
}
