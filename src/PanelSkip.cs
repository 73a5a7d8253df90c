/*
 * Moves the main camera one step along x or y when the pointer rests on this zone for the dwell
 * time, or when a press is made while the pointer is over it. Each axis is limited to positions
 * -1, 0 and 1. OnPointerEnter and OnPointerExit set enter, and Update latches presses. FixedUpdate
 * times the dwell, drives the fill image, steps the shared static counters process (x) and
 * process_c (y), and plays a half-second AnimationCurve on the camera. When the curve ends, Text_C
 * rewrites the direction labels and shows or hides panels for the new position. Because the
 * counters and GameStart_flag are static, all zones share them, and each zone's right and cross
 * fields pick the counter it steps and in which direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
public class PanelSkip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] float max_speed = 0.5f;
    [SerializeField] float dec = 200;
    /// <summary>
    /// World distance of one horizontal step. Because max_step works out to 1, the camera x targets
    /// are -18.5, 0 and 18.5 for process -1, 0 and 1.
    /// </summary>
    [SerializeField] float max_x = 18.5f;
    /// <summary>
    /// Vertical counterpart of max_x, giving camera y targets -10.4, 0 and 10.4 for process_c -1, 0
    /// and 1.
    /// </summary>
    [SerializeField] float max_y = 10.4f;
    [SerializeField] float move_lengh =6;
    bool enter;
    public GameObject MainCamera;
    Vector3 camera_pos;
    [SerializeField] Camera camera;
    float move_num_w;
    [SerializeField] bool move_flag;
    [SerializeField] RectTransform Panel_rect;
    /// <summary>
    /// Direction of this zone's step: true increments the chosen counter, false decrements it.
    /// </summary>
    [SerializeField]  bool right;
    /// <summary>
    /// Selects the axis: false steps process and animates x, true steps process_c and animates y.
    /// </summary>
    [SerializeField] bool cross;
    /// <summary>
    /// Seconds the pointer has rested in the current dwell cycle. It is summed in FixedUpdate and
    /// reset on exit, when dwell is disabled, or one second after a move fires.
    /// </summary>
    float dwell_time;
    /// <summary>
    /// Dwell threshold in seconds, copied from OptionManager.DwellTime on every fixed step.
    /// </summary>
    float enter_time;

   [SerializeField] Image fill_dwell;
    /// <summary>
    /// Horizontal position index shared by every PanelSkip. Each instance's Awake resets it to 0,
    /// together with process_c and GameStart_flag.
    /// </summary>
    public static int process = 0;
    public static int process_c = 0;
    /// <summary>
    /// Axis coordinate over time for the current move: the key at time 0 holds the start coordinate
    /// and the key at 0.5 holds the target.
    /// </summary>
    AnimationCurve curve;
    /// <summary>
    /// Stops the dwell branch from firing more than one move per dwell cycle.
    /// </summary>
    bool once;
    float pos_x;
    float pos_y;
    /// <summary>
    /// True while the camera animation plays; press-triggered moves wait until it is false.
    /// </summary>
    bool go;
    float times;
    /// <summary>
    /// Press latched by Update and cleared at the end of every FixedUpdate, so it only counts for
    /// the next fixed step.
    /// </summary>
    bool pressed;
    /// <summary>
    /// While this is false, no dwell is counted and no move starts; Awake clears it.
    /// </summary>
    public static bool GameStart_flag;
    [SerializeField] TextMeshProUGUI[] text;//切り替え可能方向を示すテキスト
    [SerializeField] Image[] Panel_image;　//時行-迷路切り替え可能方向を示す画像
    [SerializeField] GameObject[] Panel; //splitalignb中の子の列＿直接動かす

    [SerializeField] OptionManager OpMa;

  
    private void Awake()
    {
        GameStart_flag = false;
        process = 0;
        process_c = 0;
    }
    void PositionImageCreate()
    {
      
      
    }
    /// <summary>
    /// Rewrites the four labels and toggles images and panels for the current process and
    /// process_c. text indices 0 to 3 hold the →, ←, ↑ and ↓ labels. process_c is only examined
    /// when process is 0.
    /// </summary>
    void Text_C()
    {
        if (process == 0)
        {
            text[0].text = "→\n　英数\n　→";
            text[1].text = "←\n　拗音\n　←";

            if (process_c == 0)
            {
                text[2].text = "↑　濁音　↑";
                text[3].text = "↓　濁音+拗音　↓";

                for (int i = 0; i < Panel_image.Length; i++)
                {
                    Panel_image[i].enabled = true;
                    // Setting index skips 2: images 0, 1, 2 and 3 read settings 0, 1, 3 and 4, the
                    // same mapping the single-image branches below use.
                    int setting;
                    if (i < 2) { setting = i; }
                    else { setting = i + 1; }
                    // At the centre, every panel whose setting reads "0" is deactivated.
                    if (OpMa.FreeMoveBar_F(setting) == "0")
                    {
                        Panel[i].SetActive(false);
                    }
                }

            }
            else if (process_c == 1)
            {
                text[0].text = "";
                text[1].text = "";
                text[2].text = "";
                text[3].text = "↓　50音　↓";
           
                // Off centre, only one image stays enabled, and its panel is reactivated under the
                // same "0" condition that hid it at the centre.
                for (int i = 0; i < Panel_image.Length; i++)
                {
                    if (i == 2)
                    {
                        if (OpMa.FreeMoveBar_F(i + 1) == "0") {
                            Panel[i].SetActive(true);
                        }
                        
                        Panel_image[i].enabled = true;

                    }
                    else
                    {
                        Panel_image[i].enabled = false;

                    }
                }

            }
            else if (process_c == -1)
            {
                text[0].text = "";
                text[1].text = "";
                text[2].text = "↑　50音　↑";
                text[3].text = "";

                for (int i = 0; i < Panel_image.Length; i++)
                {
                    if (i == 1)
                    {
                        if (OpMa.FreeMoveBar_F(i) == "0") {
                            Panel[i].SetActive(true);
                        }
                        
                        Panel_image[i].enabled = true;
                    }
                    else
                    {
                        Panel_image[i].enabled = false;
                    }
                }

            }
            
        }else if (process == 1) {
            text[0].text = "";
            text[1].text = "←\n　50音\n　←";
            text[2].text = "";
            text[3].text = "";

            for (int i = 0; i < Panel_image.Length; i++)
            {
                if (i == 3)
                {
                    if (OpMa.FreeMoveBar_F(i + 1) == "0") {
                        Panel[i].SetActive(true);
                    }
                  
                    Panel_image[i].enabled = true;

                }
                else
                {
                    Panel_image[i].enabled = false;

                }
            }

        }else if (process == -1) {

            text[0].text = "→\n　50音\n　→";
            text[1].text = "";
            text[2].text = "";
            text[3].text = "";

            for (int i = 0; i < Panel_image.Length; i++)
            {
                if (i == 0)
                {
                    if (OpMa.FreeMoveBar_F(i) == "0") {
                        Panel[i].SetActive(true);
                    }
                   
                    Panel_image[i].enabled = true;

                }
                else
                {
                    Panel_image[i].enabled = false;

                }
            }
        }

    }
    /// <summary>
    /// A press is seen in the frame it happens, so a press over the zone is caught here for the
    /// next FixedUpdate.
    /// </summary>
    private void Update()
    {
        if (enter && (Input.GetKeyDown(KeyCode.Space) || (Input.GetButtonDown("Oneswich")) || Input.GetMouseButtonDown(0)))
        {
            pressed = true;
        }
    }
    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so dwell_time and times
    /// advance by that amount on each call.
    /// </summary>
    private void FixedUpdate()
    {

        // Option values are copied on every step, so changes made to them take effect while the
        // scene runs.
        if (enter_time != OptionManager.DwellTime)
        {
            enter_time = OptionManager.DwellTime;
        }
        if (fill_dwell.color != OptionManager.DwellColor)
        {
            fill_dwell.color = OptionManager.DwellColor;
        }
        if (move_flag != OptionManager.MoveWayBool)
        {
            move_flag = OptionManager.MoveWayBool;
        }
        // Dwell counts only while the pointer is inside and dwell is enabled; otherwise the else
        // branch clears the timer, the fill and once.
        if (enter && OptionManager.Dwell_NotUse == false)
        {
            if (GameStart_flag)
            {
                dwell_time += Time.deltaTime;
                // Example: with DwellTime 2 and a fixed step of 0.02, the fill reaches 0.5 after
                // 50 steps.
                fill_dwell.fillAmount = dwell_time / enter_time;

                // Past the threshold there is a one-second window in which the move fires once.
                // After that, dwell_time resets, so staying inside repeats the move. Example:
                // DwellTime 2 gives moves at about 2 s, 5 s and 8 s.
                if (dwell_time > enter_time)
                {
                    if (dwell_time - enter_time < 1)
                    {
                        if (!once)
                        {
                           // Integer division makes this 3 - 1 - 1 = 1, so each step spans the
                           // full max_x or max_y.
                           int max_step = 3 - 3 / 2 - 1;
                            if (!cross)
                            {
                               
                                float step_x = max_x / max_step;
                               
                                // The start coordinate comes from the counter before it changes.
                                float start_x = step_x * process;
                         
                                // Captures the camera position so the axes that are not animated
                                // keep their values during the move.
                                camera_pos = MainCamera.transform.position;
                                if (!right)
                                {
                                    // The counter is clamped to -1..1. Stepping past an end leaves
                                    // it in place, and the animation then runs from that spot to
                                    // the same spot.
                                    process--;
                                    if (process < -1)
                                    {
                                        process = -1;
                                    }
                                }
                                else
                                {
                                    process++;
                                    if (process > 1)
                                    {
                                        process = 1;
                                        
                                    }
                                }
                                Debug.Log("process-------------" + process);
                                // Example: process 0 stepping right gives start_x 0 and pos_x
                                // 18.5, so the curve runs from 0 to 18.5 over half a second.
                                pos_x = step_x * process;
                             
                          
                                //x=step_x*数字
                                Keyframe k = new Keyframe(0, start_x);
                                Keyframe key = new Keyframe(0.5f, pos_x);

                                // A two-key curve; go starts playback below, and times restarts it
                                // at 0.
                                curve = new AnimationCurve(k, key);
                                once = true;
                                go = true;
                                times = 0;

                            }
                            else
                            {
                              
                                float step_y = max_y / max_step;
                               
                                float start_y = step_y * process_c;
                          
                                camera_pos = MainCamera.transform.position;
                                if (!right)
                                {
                                    process_c--;
                                    if (process_c < -1)
                                    {
                                        process_c = -1;
                                    }
                                }
                                else
                                {
                                    process_c++;
                                    if (process_c > 1)
                                    {
                                        process_c = 1;
                                    }
                                }
                                Debug.Log("process-------------" + process_c);
                                pos_y = step_y * process_c;
                           
                             
                                Keyframe k = new Keyframe(0, start_y);
                                Keyframe key = new Keyframe(0.5f, pos_y);

                                curve = new AnimationCurve(k, key);
                                once = true;
                                go = true;
                                times = 0;

                            }


                        }
                    }
                    else
                    {
                        // Once the one-second window has passed, the dwell cycle restarts and
                        // another dwell-triggered move becomes possible.
                        dwell_time = 0;
                        once = false;
                    }
                }
            }
        }
        else
        {
            if (GameStart_flag)
            {
                dwell_time = 0;
                fill_dwell.fillAmount = 0;
                once = false;
            }
        }

        if (enter && GameStart_flag)
        {
            // Space, the "Oneswich" input button or a left click, caught in Update, moves
            // immediately, independently of the dwell timer.
            if (!go && pressed)
            {
                // Runs only when no animation is playing and takes the same step as the dwell
                // branch. Setting once here also stops the dwell branch from adding a second move
                // in its current cycle.
                if (!cross)
                {
                    int max_step = 3 - 3 / 2 - 1;                
                    float step_x = max_x / max_step;
                   
                    float start_x = step_x * process;
                  
                    camera_pos = MainCamera.transform.position;
                    if (!right)
                    {
                        process--;
                        if (process < -1)
                        {
                            process = -1;
                        }
                        Debug.Log("Here");
                    }
                    else
                    {
                        process++;
                        if (process > 1)
                        {
                            process = 1;
                        }
                        Debug.Log("Here");
                    }
                    Debug.Log("process-------------" + process);
                    pos_x = step_x * process;
                      Keyframe k = new Keyframe(0, start_x);
                        Keyframe key = new Keyframe(0.5f, pos_x);
                    curve = new AnimationCurve(k, key);
                    once = true;
                    go = true;
                    times = 0;
                }
                else
                {
                    

                    int max_step = 3 - 3 / 2 - 1;
                
                    float step_y = max_y / max_step;
                   
                    float start_y = step_y * process_c;
                   
                    camera_pos = MainCamera.transform.position;
                    if (!right)
                    {
                        process_c--;
                        if (process_c < -1)
                        {
                            process_c = -1;
                        }

                    }
                    else
                    {
                        process_c++;
                        if (process_c > 1)
                        {
                            process_c = 1;
                        }
                    }

                    Debug.Log("process-------------" + process_c);

                  
                    pos_y = step_y * process_c;
                
               
                        Keyframe k = new Keyframe(0, start_y);
                        Keyframe key = new Keyframe(0.5f, pos_y);
                    curve = new AnimationCurve(k, key);
                    once = true;
                    go = true;
                    times = 0;



                }
            }
        }
        // Clearing here drops a press that arrives during an animation rather than holding it for
        // later.
        pressed = false;
        if (go)
        {
            // The curve is sampled until times passes 0.5 seconds.
            times += Time.deltaTime;
            if (times <= 0.5f)
            {
                if (!cross)
                {
                    // Only the animated axis comes from the curve; the other two keep the values
                    // captured when the move began.
                    MainCamera.transform.position = new Vector3(1 * curve.Evaluate(times), camera_pos.y, camera_pos.z);
                }
                else
                {
                    MainCamera.transform.position = new Vector3(camera_pos.x, 1 * curve.Evaluate(times), camera_pos.z);
                }

                if (OptionManager.Dwell_NotUse)
                {
                    fill_dwell.fillAmount = 1;
                }
                
            }
            else
            {
              
                // Time 1 lies past the last key at 0.5, so with the curve's default clamping this
                // puts the camera exactly on the target coordinate.
                if (!cross)
                {
                    MainCamera.transform.position = new Vector3(1 * curve.Evaluate(1), camera_pos.y, camera_pos.z);
                }
                else
                {
                    MainCamera.transform.position = new Vector3(camera_pos.x,1*curve.Evaluate(1), camera_pos.z);
                }
                // Labels and panels are refreshed only after the camera has arrived.
                Text_C();
                go = false;
            }
        }
        // With dwell disabled, the fill is set to full on every step, overriding the reset to 0 in
        // the dwell else branch.
        if (OptionManager.Dwell_NotUse)
        {
            fill_dwell.fillAmount = 1;//カーソルオンしてるだけで動くやつ
        }

     }
    IEnumerator FrickMove()
    {
        int max_step = 3 - 3 / 2 - 1;
     
        float step_x = max_x / max_step;


        camera_pos = MainCamera.transform.position;
        if (!right)
        {
            process--;
            if (process < -max_step)
            {
                process = max_step;
            }
        }
        else
        {
            process++;
            if (process > max_step)
            {
                process = -max_step;
            }
        }
        float pos_x = step_x * process;
        //x=step_x*数字
        Keyframe k = new Keyframe(0, 0,0,0);
        Keyframe key = new Keyframe(1,1, 0,0);


        yield return curve = new AnimationCurve(k, key);
        MainCamera.transform.position = new Vector3(pos_x, camera_pos.y, camera_pos.z) * curve.Evaluate(Time.timeSinceLevelLoad);
    }
    /// <summary>
    /// Needs an EventSystem and a raycast-target graphic on this object. enter gates both dwell
    /// counting and press latching.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!enter)
        {
            enter = true;
        }
        Debug.Log("Onmouse");
    }
    /// <summary>
    /// Clearing enter makes the next FixedUpdate reset dwell_time and the fill, provided
    /// GameStart_flag is true.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (enter)
        {
            enter = false;
        }
        Debug.Log("Exitmouse");
    }
  
}
