/*
 * Sets a TextMeshPro UI label's text, then grows the object's scale from nothing along a curve,
 * holding the final size until expand_time seconds have passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TextMeshPro_Expand : MonoBehaviour
{
    [SerializeField]
    private float expand_time;

    public void Expand_TMP(string word)
    {      
        //テキストを代入
        GetComponent<TextMeshProUGUI>().text = word;

        //文字拡大コルーチンを呼ぶ
        StartCoroutine(expanding());
    }

    private IEnumerator expanding()
    {
            //２秒後に30％まで膨らませ、最終的に拡大した状態を維持する
            Keyframe start_key = new Keyframe(0f, 0f);
            Keyframe scale_key = new Keyframe(2f, 1.3f);
            Keyframe final_key = new Keyframe(expand_time, 1.3f);

            AnimationCurve curves = new AnimationCurve(start_key, scale_key, final_key);

            float timer = 0.0f;


            //指定時間まで拡大し続ける
            while (timer < expand_time)
            {
                timer += Time.deltaTime;

                // Both x and y follow the curve and z stays 1. The timer can pass expand_time on
                // the last frame, where the curve holds at 1.3.
                transform.localScale = new Vector3(curves.Evaluate(timer), curves.Evaluate(timer), 1);

                yield return null;
            }
    }
}
