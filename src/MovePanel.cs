/*
 * Turns a UI panel into a camera control: while the pointer is over it, the main camera moves
 * toward this panel's side, horizontally or, with cross set, vertically. FixedUpdate first copies
 * the current options. In glide mode it then moves the camera a fixed amount each step while the
 * pointer sits in the screen-edge zone. In step mode it moves the camera between fixed stops
 * indexed by the static process or process_c, easing along a half-second AnimationCurve. A step is
 * triggered by hovering for the dwell time or by a switch press that Update latches into pressed,
 * and both need the static GameStart_flag, which is set elsewhere and cleared by Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class MovePanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Set and cleared by the pointer handlers at the end; every hover, dwell and press path below
    /// requires it.
    /// </summary>
    bool enter;

    public GameObject MainCamera;
    Vector3 camera_pos;
    Camera camera;
    /// <summary>
    /// Each glide step moves speed = 5 / dec = 0.025 units, under the max_speed cap of 0.5; at 50
    /// FixedUpdate calls per second that is 1.25 units per second.
    /// </summary>
    float max_speed = 0.5f;
    float dec = 200f;

    /// <summary>
    /// Horizontal camera limit, replaced in FixedUpdate by the canvas width option divided by 100;
    /// max_y stays 3 for the vertical axis.
    /// </summary>
    float max_x = 16;
    float max_y = 3;

    /// <summary>
    /// Width in pixels of the edge zone where glide mode moves the camera, for example 1920 / 6 =
    /// 320.
    /// </summary>
    float move_num_w;

    float move_lengh = 6f;

    /// <summary>
    /// True selects glide movement and false selects stepping between fixed stops; FixedUpdate
    /// overwrites it from OptionManager.MoveWayBool.
    /// </summary>
    [SerializeField] bool move_flag;

    /// <summary>
    /// Static, so all panels share one value; each Awake, including the reruns from FixedUpdate
    /// after a panel length change, sets it back to false.
    /// </summary>
    public static bool GameStart_flag;

    [SerializeField] RectTransform Panel_rect;
    [SerializeField] Image[] Panel_image;

    /// <summary>
    /// right picks the direction, with true moving toward positive x or y; cross switches this
    /// panel to the vertical axis.
    /// </summary>
    [SerializeField] bool right;
    [SerializeField] bool cross;

    //ドウェル時間
    float dwell_time;
    /// <summary>
    /// dwell_time counts hover time in step mode against enter_time, the threshold copied from
    /// OptionManager.DwellTime; fill_dwell shows their ratio.
    /// </summary>
    float enter_time;
    [SerializeField] Image fill_dwell;

    /// <summary>
    /// Static step indexes shared by all panels: process is clamped to -2..2 and process_c to
    /// -1..1, so left and right (or up and down) panels step from the same stop.
    /// </summary>
    public static int process;  //位置判定フラグ（左右）
    public static int process_c;  //位置判定フラグ（上下）

    /// <summary>
    /// curve holds the current step's ease from the old stop to the new one; once blocks a second
    /// step in the same dwell or press, go runs the half-second animation, and times is its clock.
    /// </summary>
    AnimationCurve curve;

    bool once;

    float pos_x;

    float pos_y;

    [SerializeField] GameObject position_image;
    [SerializeField] GameObject PositionPanel;

    bool go;
    float times;
    bool pressed;

    void Awake()
    {
        GameStart_flag = false;
        camera = MainCamera.GetComponent<Camera>();

        // The edge zone and the panel both shrink as move_lengh grows; with the default 6 the
        // panel is 800 / 6 ≈ 133 wide, or 450 / 6 = 75 tall when cross is set.
        move_num_w = Screen.width / move_lengh;

        if (!cross)
            Panel_rect.sizeDelta = new Vector2(800f / move_lengh, Panel_rect.sizeDelta.y);
        else
            Panel_rect.sizeDelta = new Vector2(Panel_rect.sizeDelta.x, 450f / move_lengh);

        // Awake rebuilds on option changes and each call returns the horizontal step, and the
        // camera with it, to centre.
        process = 0;
        MainCamera.transform.position = new Vector3(0f, MainCamera.transform.position.y, MainCamera.transform.position.z);
    }

    /// <summary>
    /// Instantiates position_image five times as children of PositionPanel; SetParent with false
    /// keeps the given vector as a local position, so pos becomes an offset inside the panel.
    /// </summary>
    private void PositionImageCreate()
    {
        int positions = 5;
        Vector2 panel_size = PositionPanel.GetComponent<RectTransform>().sizeDelta;

        float m = panel_size.x / positions;

        for (int i = 0; i < positions; i++)
        {
            Vector3 pos = new Vector3(m - panel_size.x / 2, 0, 0);

            //1
            GameObject position = Instantiate(position_image, pos, this.transform.rotation);

            //2
            position.transform.SetParent(PositionPanel.transform, false);
        }
    }

    // A press is seen in the frame it happens, so a press over the panel is caught here for the
    // next FixedUpdate.
    void Update()
    {
        if (enter && (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Oneswich") || Input.GetMouseButtonDown(0)))
            pressed = true;
    }

    void FixedUpdate()
    {

        // Options are polled every step rather than pushed; a new panel length reruns Awake, which
        // resizes the panel and the edge zone.
        if (move_lengh != OptionManager.value_panellength)
        {
            move_lengh = OptionManager.value_panellength;
            Awake();
        }

        if (enter_time!=OptionManager.DwellTime)
        {
            enter_time = OptionManager.DwellTime;
        }
        if (fill_dwell.color!=OptionManager.DwellColor)
        {
            fill_dwell.color = OptionManager.DwellColor;
        }
        if (move_flag != OptionManager.MoveWayBool)
        {
            move_flag = OptionManager.MoveWayBool;
        }

        // The cast applies before the division, so this is integer division: a width of 1999 gives
        // 19, not 19.99.
        if (max_x != (int)OptionManager.Canvas_size_width/100)
        {
            max_x = (int)OptionManager.Canvas_size_width/100;
        }
       

        // While hovering with dwell enabled, glide mode moves the camera at once, while step mode
        // waits for the dwell time.
        if (enter && !OptionManager.Dwell_NotUse)
        {
            if (GameStart_flag)
            {
                if (move_flag)
                {
                    Vector3 pos = Input.mousePosition;
                    pos.z = 0;

                    pos.x = Mathf.Clamp(pos.x, 0, Screen.width);
                    //------------------------
                    if (!right)
                    {
                        // Left panels act only while the pointer is within move_num_w pixels of
                        // the left screen edge; right panels use the same width at the right edge.
                        if (pos.x < move_num_w)
                        {
                            camera_pos = MainCamera.transform.position;

                            float speed = 5f / dec;

                            speed = Mathf.Clamp(speed, 0f, max_speed);

                            MainCamera.transform.position = new Vector3(camera_pos.x - speed, camera_pos.y, camera_pos.z);

                            // Past the limit the camera is pinned to -max_x and the panel images
                            // are hidden.
                            if (MainCamera.transform.position.x < -max_x)
                            {
                                MainCamera.transform.position = new Vector3(-max_x, camera_pos.y, camera_pos.z);
                                if (Panel_image[0].enabled)
                                {
                                    for (int i = 0; i < Panel_image.Length; i++)
                                    {
                                        Panel_image[i].enabled = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (pos.x > Screen.width - move_num_w)
                        {
                            camera_pos = MainCamera.transform.position;

                            float speed = 5f / dec;

                            speed = Mathf.Clamp(speed, 0f, max_speed);

                            MainCamera.transform.position = new Vector3(camera_pos.x + speed, camera_pos.y, camera_pos.z);

                            if (MainCamera.transform.position.x > max_x)
                            {
                                MainCamera.transform.position = new Vector3(max_x, camera_pos.y, camera_pos.z);
                                if (Panel_image[0].enabled)
                                {
                                    for (int i = 0; i < Panel_image.Length; i++)
                                    {
                                        Panel_image[i].enabled = false;
                                    }
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Time.deltaTime inside FixedUpdate returns the fixed step, so dwell_time
                    // grows by one fixed interval per call.
                    dwell_time += Time.deltaTime;

                    fill_dwell.fillAmount = dwell_time / enter_time;

                    // A step fires when dwell_time first passes enter_time, and one second later
                    // the timer and once reset. Continuous hovering therefore repeats a step about
                    // every enter_time + 1 s; with a 2 s dwell that is at 2 s, then at about 5 s.
                    if (dwell_time > enter_time)
                    {
                        if (dwell_time - enter_time < 1f)
                        {
                            if (!once)
                            {
                                if (!cross)
                                {
                                    // m = 5 - 5 / 2 - 1 = 2 gives five stops at index -2..2, each
                                    // n = max_x / 2 apart; with max_x 16 the camera x goes to -16,
                                    // -8, 0, 8 or 16.
                                    int positions = 5;
                                    int m = positions - positions / 2 - 1;
                                    float n = max_x / m;
                                    // The ease starts from the stop for the index before the
                                    // change, not from the camera's actual x, so a camera moved by
                                    // glide begins the animation at that stop.
                                    float p = n * process;

                                    // The captured position fixes the axis that is not animated
                                    // for the whole step.
                                    camera_pos = MainCamera.transform.position;

                                    if (!right)
                                    {
                                        process -= 1;

                                        if (process <= -m)
                                        {
                                            process = -m;
                                        }
                                    }
                                    else
                                    {
                                        process += 1;

                                        if (process >= m)
                                        {
                                            process = m;
                                        }
                                    }

                                    Debug.Log("process-------------" + process);

                                    pos_x = n * process;

                                    // Zero tangents give an ease-in, ease-out curve from p at time
                                    // 0 to the new stop at 0.5 s; at the clamp limit both ends are
                                    // equal and the camera stays put.
                                    Keyframe start = new Keyframe(0f, p, 0f, 0f);
                                    Keyframe end = new Keyframe(0.5f, pos_x, 0f, 0f);
                                    curve = new AnimationCurve(start, end);

                                    once = true;
                                    go = true;
                                    times = 0f;
                                }
                                else
                                {
                                    // Vertical panels use three stops: m = 3 - 1 - 1 = 1 and n =
                                    // max_y = 3, so camera y goes to -3, 0 or 3.
                                    int positions = 3;
                                    int m = positions - positions / 2 - 1;
                                    float n = max_y / m;
                                    float p = n * process_c;

                                    camera_pos = MainCamera.transform.position;

                                    if (!right)
                                    {
                                        process_c -= 1;

                                        if (process_c <= -m)
                                        {
                                            process_c = -m;
                                        }
                                    }
                                    else
                                    {
                                        process_c += 1;

                                        if (process_c >= m)
                                        {
                                            process_c = m;
                                        }
                                    }

                                    Debug.Log("process-------------" + process_c);

                                    pos_y = n * process_c;

                                    Keyframe start = new Keyframe(0f, p, 0f, 0f);
                                    Keyframe end = new Keyframe(0.5f, pos_y, 0f, 0f);
                                    curve = new AnimationCurve(start, end);

                                    once = true;
                                    go = true;
                                    times = 0f;
                                }                                
                            }
                        }
                        else
                        {
                            dwell_time = 0f;
                            once = false;
                        }
                    }
                }
            }
        }
        else
        {
            // Reached when the pointer is off this panel or dwell is disabled; the step-mode reset
            // here is what lets each press step again while dwell is disabled.
            if (GameStart_flag)
            {
                if (move_flag)
                {
                    if (!right)
                    {
                        // Hidden images come back once the camera is off this side's limit, for
                        // example after the opposite panel has moved it away.
                        if (!Panel_image[0].enabled && MainCamera.transform.position.x != -max_x)
                        {
                            for (int i = 0; i < Panel_image.Length; i++)
                            {
                                Panel_image[i].enabled = true;
                            }
                        }
                    }
                    else
                    {
                        if (!Panel_image[0].enabled && MainCamera.transform.position.x != max_x)
                        {
                            for (int i = 0; i < Panel_image.Length; i++)
                            {
                                Panel_image[i].enabled = true;
                            }
                        }
                    }
                }
                else
                {
                    dwell_time = 0f;
                    fill_dwell.fillAmount = 0f;
                    once = false;
                }
            }
        }

        // Runs regardless of hover, so a step started by dwell or by a press finishes even after
        // the pointer leaves; it stops once times passes 0.5 s.
        if (go)
        {
            times += Time.deltaTime;
            if (times <= 0.5f)
            {
                if (!cross)
                {
                    MainCamera.transform.position = new Vector3(1f * curve.Evaluate(times), camera_pos.y, camera_pos.z);
                }
                else
                {
                    MainCamera.transform.position = new Vector3(camera_pos.x, 1f * curve.Evaluate(times), camera_pos.z);
                }

                if (OptionManager.Dwell_NotUse)
                {
                    fill_dwell.fillAmount = 1f;
                }
            }
            else
            {
                go = false;
            }
        }

        if (OptionManager.Dwell_NotUse)
        {
            fill_dwell.fillAmount = 1f;
        }

        // Switch input once the game has started: in glide mode it moves while held, and in step
        // mode each press, caught in Update, steps once.
        bool press = pressed;
        // pressed is consumed every step, so a press made while the switch block below is skipped
        // is dropped rather than kept for later.
        pressed = false;
        if (enter && GameStart_flag)
        {
            if (move_flag)
            {
                // Glide reads the held state on every step rather than the latched press, still
                // needs the pointer in the edge zone, and shows the fill as full while held.
                if (Input.GetKey(KeyCode.Space) || Input.GetButton("Oneswich") || Input.GetMouseButton(0))
                {

                    fill_dwell.fillAmount = 1f;

                    Vector3 pos = Input.mousePosition;
                    pos.z = 0;

                    pos.x = Mathf.Clamp(pos.x, 0, Screen.width);
                    //------------------------
                    if (!right)
                    {
                        if (pos.x < move_num_w)
                        {
                            camera_pos = MainCamera.transform.position;

                            float speed = 5f / dec;

                            speed = Mathf.Clamp(speed, 0f, max_speed);

                            MainCamera.transform.position = new Vector3(camera_pos.x - speed, camera_pos.y, camera_pos.z);

                            if (MainCamera.transform.position.x < -max_x)
                            {
                                MainCamera.transform.position = new Vector3(-max_x, camera_pos.y, camera_pos.z);
                                if (Panel_image[0].enabled)
                                {
                                    for (int i = 0; i < Panel_image.Length; i++)
                                    {
                                        Panel_image[i].enabled = false;
                                    }
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (pos.x > Screen.width - move_num_w)
                        {
                            camera_pos = MainCamera.transform.position;

                            float speed = 5f / dec;

                            speed = Mathf.Clamp(speed, 0f, max_speed);

                            MainCamera.transform.position = new Vector3(camera_pos.x + speed, camera_pos.y, camera_pos.z);

                            if (MainCamera.transform.position.x > max_x)
                            {
                                MainCamera.transform.position = new Vector3(max_x, camera_pos.y, camera_pos.z);
                                if (Panel_image[0].enabled)
                                {
                                    for (int i = 0; i < Panel_image.Length; i++)
                                    {
                                        Panel_image[i].enabled = false;
                                    }
                                    return;
                                }
                            }
                        }
                    }

                }
            }
            else
            {
                if (press)
                {
                    // once is cleared only by the dwell timer reset or by the off-panel and
                    // dwell-disabled branch above. With dwell enabled, one press therefore blocks
                    // further presses and the next dwell step until the pointer leaves or the
                    // dwell timer resets.
                    if (!once)
                    {
                        if (!cross)
                        {
                            int positions = 5;
                            int m = positions - positions / 2 - 1;
                            float n = max_x / m;
                            float p = n * process;

                            camera_pos = MainCamera.transform.position;

                            if (!right)
                            {
                                process -= 1;

                                if (process <= -m)
                                {
                                    process = -m;
                                }
                            }
                            else
                            {
                                process += 1;

                                if (process >= m)
                                {
                                    process = m;
                                }
                            }

                            Debug.Log("process-------------" + process);

                            pos_x = n * process;

                            Keyframe start = new Keyframe(0f, p, 0f, 0f);
                            Keyframe end = new Keyframe(0.5f, pos_x, 0f, 0f);
                            curve = new AnimationCurve(start, end);

                            once = true;
                            go = true;
                            times = 0f;
                        }
                        else
                        {
                            int positions = 3;
                            int m = positions - positions / 2 - 1;
                            float n = max_y / m;
                            float p = n * process_c;

                            camera_pos = MainCamera.transform.position;

                            if (!right)
                            {
                                process_c -= 1;

                                if (process_c <= -m)
                                {
                                    process_c = -m;
                                }
                            }
                            else
                            {
                                process_c += 1;

                                if (process_c >= m)
                                {
                                    process_c = m;
                                }
                            }

                            Debug.Log("process-------------" + process_c);

                            pos_y = n * process_c;

                            Keyframe start = new Keyframe(0f, p, 0f, 0f);
                            Keyframe end = new Keyframe(0.5f, pos_y, 0f, 0f);
                            curve = new AnimationCurve(start, end);

                            once = true;
                            go = true;
                            times = 0f;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Coroutine that advances process with the same clamping, then sets the camera to the new
    /// stop's x with the captured y and z, multiplied by a 0-to-1 curve evaluated at the time since
    /// the level loaded. The curve holds 1 from one second on, and the local pos_x hides the field,
    /// which is left unchanged.
    /// </summary>
    IEnumerator FrickMove()
    {
        int positions = 5;
        int m = positions - positions / 2 - 1;
        float n = max_x / m;

        camera_pos = MainCamera.transform.position;

        if (!right)
        {
            process -= 1;

            if (process <= -m)
            {
                process = -m;
            }
        }
        else
        {
            process += 1;

            if (process >= m)
            {
                process = m;
            }
        }

        float pos_x = n * process;

        Keyframe start = new Keyframe(0f, 0f, 0f, 0f);
        Keyframe end = new Keyframe(1f, 1f, 0f, 0f);
        yield return curve = new AnimationCurve(start, end);

        MainCamera.transform.position = new Vector3(pos_x, camera_pos.y, camera_pos.z) * curve.Evaluate(Time.timeSinceLevelLoad);
    }

    /// <summary>
    /// Pointer enter and exit come from the EventSystem for this object's raycast target and only
    /// toggle enter; all movement work happens in FixedUpdate.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!enter)
            enter = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (enter)
            enter = false;
    }
}
