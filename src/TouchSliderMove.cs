/*
 * Turns a dwelling pointer into page steps through the results list, in the direction set by
 * right. Pointer enter and exit events set a flag. While it holds, FixedUpdate fills dir[1] over
 * the DwellTime option and then calls Scale, which moves process by one, updates the label and
 * builds a curve that FixedUpdate plays on the scrollbar. dir[1].enabled acts as a lock: Scale
 * works only while it is true, and it is turned back on when the pointer leaves or the slide ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class TouchSliderMove : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Scrollbar scrollbar;
    
    private bool enter;

    public bool right;

    float time;

    int num;

    bool tech;

    bool lest;

    int change = 20;//スライダーを変えるタイミング

    float movetime = 0.5f;

    float da;

    float k;

    /// <summary>
    /// Current page index, from 0 to last_page; it is static, so every instance shares it.
    /// </summary>
    public static int process;//現在の単語の進んだ率 分母はlist.Count

    [SerializeField]
    Image[] dir;

    float dwelltime;

    float delta;

    int last_page;

    Keyframe keyframe1;

    Keyframe keyframe2;

    AnimationCurve curve;

    [SerializeField]
    TextMeshProUGUI text;

    bool go;

    float times;

    // Runs each time the results panel is shown, so a replay's results start again at the first page.
    void OnEnable()
    {
        process = 0;
        scrollbar.value = 0;

        dwelltime = OptionManager.DwellTime;

        // last_page is the last page index: pairs halve the list for memory games, shiritori uses every
        // entry; e.g. 10 entries gives last_page 4, delta 0.25. With one page or none the bar stays at 0.
        if(ConcentrationGameCreater.Concentration_flag == true || FindObjectOfType<KarutaCreater>().DataInput == 6)//神経衰弱
        {
            //割り算は右端に行くタイミングが1手多い
            last_page = shiritori_ClearManager.ex_list.Count / 2 - 1;
        }
        if (ShiritoriManager.Shiritori_flag == true)
        {
            last_page = shiritori_ClearManager.ex_list.Count - 1;
        }

        delta = last_page > 0 ? 1f / last_page : 0;

        text.text = "単語 一覧( " + (process + 1).ToString() + " / " + (last_page + 1) + " ) >> " + shiritori_ClearManager.ex_dic[process];

        go = false;

    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step. After dwelltime, Scale runs every
        // step, but only the first call moves, because it disables dir[1] until the slide ends.
        if (enter)
        {
            time += Time.deltaTime;

            if (time <= dwelltime)
            {
                dir[1].fillAmount = time / dwelltime;
            }
            else
            {
                Scale(right);
            }
        }
        else
        {
            // Leaving resets the dwell timer and re-enables dir[1], so the next hover starts from
            // empty.
            time = 0;

            dir[1].fillAmount = 0;
            dir[1].enabled = true;
        }

        if (go)
        {
            times += Time.deltaTime;

            if (times <= movetime)
            {
                // Slides from the old position to delta*process over movetime. For example, with
                // delta 0.25 and process going from 1 to 2, the bar moves from 0.25 to 0.5.
                scrollbar.value = 1 * curve.Evaluate(times);
            }
            else
            {
                // Ending the slide resets both timers and re-enables dir[1], so staying hovered
                // moves another page after a further dwelltime.
                go = false;

                time = 0;
                times = 0;

                dir[1].enabled = true;

                dir[1].fillAmount = 0;
            }
            

        }
    }

    public void Scale(bool right)
    {
         if (dir[1].enabled == true)
         {
             dir[1].fillAmount = 0;

             dir[1].enabled = false;

                float from = delta * process;

                // At either end process stays put, but the text update and a slide from and to the
                // same value still run.
                if (right)
                {
                    if (process < last_page)
                    {
                        process++;
                    }
                }
                else
                {

                    if (process > 0)
                    { process--; }

                }

                //exlistのDictionaryを参照

                text.text = "単語 一覧( " + (process + 1).ToString() + " / " + (last_page + 1) + " ) >> " + shiritori_ClearManager.ex_dic[process];

                keyframe1 = new Keyframe(0, from, 0, 0);
                keyframe2 = new Keyframe(0.5f, delta * process, 0, 0);
                curve = new AnimationCurve(keyframe1, keyframe2);


                go = true;

            
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        enter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        enter = false;
    }
}
