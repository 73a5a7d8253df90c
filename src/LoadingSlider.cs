/*
 * Shows loading progress: other code calls the static Progress to raise a shared counter, and
 * Update shows that count on the slider and text as a percentage of all_key while WordInputer is
 * active. all_key, the expected number of steps, depends on the mode flags. It is Shinkei_x times
 * Shinkei_y minus changekey when ConcentrationGameCreater.Concentration_flag is set or
 * KC.DataInput is nonzero, 50 minus the Layout_S count when Shiritori_flag and Random_S_flag are
 * both set, and 46 minus the Layout count otherwise. Once the count reaches all_key, the loading
 * canvas is hidden and the CountDownPanel coroutine starts with Do_CountDown as its argument;
 * Game_RePlay reruns Awake to reset the counter and flags.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;            // StreamWriter

public class LoadingSlider : OptionManager
{
    Slider slider;

    float time;
    float progress_rate;

    /// <summary>
    /// Static, so Progress and every instance share one count; Awake sets it back to 0.
    /// </summary>
    public static int progress;//進捗

    int all_key;
    int changekey;

    /// <summary>
    /// stop latches after completion, so hiding the canvas and starting the countdown happen only
    /// once; Game_RePlay clears it through Awake.
    /// </summary>
    bool stop;
    bool max;

    //--------
    bool do_countdown;

    public bool Do_CountDown
    {
        set{ do_countdown = value;}
        get {return do_countdown;}
        
    }

    public GameObject WordInputer;

    public TextMeshProUGUI ProgressTime_text;
    //-----

    KarutaCreater KC;
    CountDownPanel CD;

    //--------//

    void Awake()
    {
        time = 0f;
        progress_rate = 0f;

        progress = 0;

        stop = false;
        max = false;
    }

    void Start()
    {
        //--------
        slider = GetComponent<Slider>();

        KC = FindObjectOfType<KarutaCreater>();
        CD = FindObjectOfType<CountDownPanel>();        

        //-----
        if (!ShiritoriManager.Shiritori_flag)
                {
                    if (ConcentrationGameCreater.Concentration_flag)
                    {
                        // changekey is assigned only in the layout branches, so here it keeps its
                        // last value, 0 at first; for example a 4 by 5 grid gives 20.
                        all_key = OptionManager.Shinkei_x * OptionManager.Shinkei_y - changekey;
                    }
                    else
                    {
                        if (KC.DataInput!=0)
                        {
                        all_key = OptionManager.Shinkei_x * OptionManager.Shinkei_y - changekey;                
                        }
                        else
                        {
                            changekey = OptionManager.Layout.Count;

                            // Example: 6 entries in Layout give 46 - 6 = 40 expected steps.
                            all_key = 46 - changekey;
                        }
                        
                    }
                    
                }
                else 
                {
                    if (OptionManager.Random_S_flag)
                    {
                        changekey = OptionManager.Layout_S.Count;

                        all_key = 50 - changekey;
                    }
                    else
                    {
                        changekey = OptionManager.Layout.Count;

                        all_key = 46 - changekey;
                    }
                }
    }

    public void Game_RePlay()
    {
        Awake();
    }

    private void Update()
    {
        //-----
        if (progress < 1)
        {
            // all_key is recomputed every frame only until the first Progress call, so flag or
            // layout changes made before loading starts are still picked up.
            if (!ShiritoriManager.Shiritori_flag)
                {
                    if (ConcentrationGameCreater.Concentration_flag)
                    {
                        all_key = OptionManager.Shinkei_x * OptionManager.Shinkei_y - changekey;
                    }
                    else
                    {
                        if (KC.DataInput!=0)
                        {
                        all_key = OptionManager.Shinkei_x * OptionManager.Shinkei_y - changekey;                
                        }
                        else
                        {
                            changekey = OptionManager.Layout.Count;

                            all_key = 46 - changekey;
                        }
                        
                    }
                }
                else 
                {
                    if (OptionManager.Random_S_flag)
                    {
                        changekey = OptionManager.Layout_S.Count;

                        all_key = 50 - changekey;
                    }
                    else
                    {
                        changekey = OptionManager.Layout.Count;

                        all_key = 46 - changekey;
                    }
                }
        }
        //------
        if (!stop && WordInputer.activeSelf)
        {
            // With 23 of 46 done, progress_rate is 0.5, giving a value of 50 and the text "50 %".
            if (progress < all_key)
            {
                time += Time.deltaTime;

                // The check above means all_key is positive here, so this division never sees a
                // zero total; an all_key of 0 or less goes straight to max.
                progress_rate = (float)progress / (float)all_key;

                //---------

                slider.maxValue = 100f;

                slider.value = progress_rate * 100f;

                ProgressTime_text.text = ((int)(progress_rate * 100f)).ToString() + " %";

                //---------
            }
            else max = true;

            if (max)
            {
                stop = true;

                // Both the raycaster and the canvas are turned off, and GameObject.Find only
                // returns an active object named Loading_Canvas.
                GameObject.Find("Loading_Canvas").GetComponent<GraphicRaycaster>().enabled = false;

                GameObject.Find("Loading_Canvas").GetComponent<Canvas>().enabled = false;

                StartCoroutine(CD.CountDownStart(do_countdown));
            }
        }
    }

    public static void Progress()
    {
        progress++;
    }
}
