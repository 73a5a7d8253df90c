/*
 * Draws a fading trail of UI line images between successive gaze points. GazeLinkLineManager takes
 * each new screen point and joins it to the previous one through CreateGazeLinkLine. That method
 * stretches and rotates one copy of the line prefab and files it in a dictionary under an age
 * bucket, which is the running timer divided into 0.5-second steps. FixedUpdate advances the timer
 * and, once the timer passes the interval, destroys the bucket that is one interval old, so each
 * segment stays on screen for about that long. The settings are static and are read from
 * OptionManager in Start; StateReset_Method reruns Start to reload them and clear the lines, and
 * switching the flag off also clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BayatGames.SaveGameFree;
using UnityEngine.UI;

public class GazeLinkLine_Create : MonoBehaviour
{
    private static float gazeLinkLineInterval = 3.0f;
    private static bool gazeLinkLineFlag = false;
    private static Color gazeLinkLineColor = new Color(1f, 0f, 0f, 1f);
    private static float gazeLinkLineSize = 5f;
    /// <summary>
    /// (-1,-1) marks that no previous point exists yet. Only x is tested, so a real point with x =
    /// -1 would look the same.
    /// </summary>
    private Vector2 _oldGazePoint = new Vector2(-1.0f, -1.0f);

    [SerializeField] Transform gazeLinkLineCanvas_Transform;
    [SerializeField] GameObject gazeLinkLine_Obj;
    [SerializeField] GameObject gazePointer_Obj;
    [SerializeField] Toggle gazeTrace_Toggle;
    [SerializeField] GameObject gazeTraceValueChangeCover_Obj;
    private Dictionary<float, List<GameObject>>
        gazeLinkLineObj_Dic;

    List<List<GameObject>> gazeLinkLineObj_List_List;
    private float gazeLinkLineTimer;
    /// <summary>
    /// Width of one age bucket in seconds. Segments created within the same half second are
    /// destroyed together.
    /// </summary>
    private const float gazeLinkLineRejectTime = 0.50f;
    /// <summary>
    /// Index of the bucket purged most recently, or -1 before any purge, so each bucket is
    /// destroyed only once.
    /// </summary>
    private int lastRejectBucket;

    private GameObject gazePointer_Instance;

    /// <summary>
    /// Non-null while a segment is being built. Points that arrive during that time are dropped.
    /// </summary>
    IEnumerator traceCreateCoroutine;

    IEnumerator Start()
    {

        if (gazeTraceValueChangeCover_Obj != null)
        {
            if (gazeLinkLineFlag == true)
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            }
            else if (!gazeTraceValueChangeCover_Obj.activeSelf)
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
            }

            gazeTraceValueChangeCover_Obj.SetActive(true);
        }

        if (gazeTraceValueChangeCover_Obj != null)
        {
            gazeTraceValueChangeCover_Obj.SetActive(true);
        }

        // The flag stays off during the waits below, so neither FixedUpdate nor
        // GazeLinkLineManager acts on settings that have not been loaded yet.
        gazeLinkLineFlag = false;

        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(0.50f);


        gazeLinkLineInterval = OptionManager.GazeTrace_Time;
        gazeLinkLineFlag = OptionManager.GazeTrace_Flag;
        // The line colour is set on the prefab, so only segments created after this point take it.
        // The alpha is forced to 1, which keeps the chosen colour opaque.
        gazeLinkLine_Obj.GetComponent<Image>().color = new Color(OptionManager.GazeTrace_Color.r, OptionManager.GazeTrace_Color.g, OptionManager.GazeTrace_Color.b, 1f);
        gazeLinkLineSize = OptionManager.GazeTrace_Width;

        if (gazePointer_Instance == null)
        {
            gazePointer_Instance = Instantiate(gazePointer_Obj);
        }
        gazePointer_Instance.GetComponent<SpriteRenderer>().enabled = false;

        // Resetting the bucket index lets bucket 0 be purged again once the timer restarts.
        lastRejectBucket = -1;

        if (gazeLinkLineObj_Dic == null)
        {
            gazeLinkLineObj_Dic = new Dictionary<float, List<GameObject>>();
        }
        else
        {
            // リセットする場合の処理
            gazeLinkLineTimer = 0;
            _oldGazePoint = new Vector2(-1.0f, -1.0f);

            // On a rerun through StateReset_Method, this destroys every line left over from
            // before.
            foreach (KeyValuePair<float, List<GameObject>> obj_list in gazeLinkLineObj_Dic)
            {
                foreach (GameObject lineObj in obj_list.Value)
                {
                    Destroy(lineObj);
                }
            }
        }

        if (gazeTrace_Toggle != null)
        {
            gazeTrace_Toggle.isOn = true;
            gazeTrace_Toggle.onValueChanged.AddListener(a =>
            {
                gazeLinkLineFlag = gazeTrace_Toggle.isOn;
            });
        }

        yield return new WaitForEndOfFrame();

        // Reapplied after the setup steps so that the saved option decides whether the trace
        // starts on.
        gazeLinkLineFlag = OptionManager.GazeTrace_Flag;

        if (gazeTraceValueChangeCover_Obj != null)
        {
            if (gazeLinkLineFlag == true)
            {
                gazeTraceValueChangeCover_Obj.SetActive(false);
            }
            else
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
            }
        }
    }

    public IEnumerator GazeLinkLineManager(Vector2 point)
    {
        // Points are ignored completely while tracing is off, and even the previous point is not
        // updated.
        if (gazeLinkLineFlag == false) { yield break; }

        // The bucket comes from the current timer. For example, a timer of 1.3 gives 1.3 / 0.5 =
        // 2.6, which is truncated to bucket 2.
        int nowTime_INT = (int)(gazeLinkLineTimer / gazeLinkLineRejectTime);

        // The first point only becomes the anchor, because a line needs two ends.
        if (_oldGazePoint.x == -1)
        {
            _oldGazePoint = point;
        }
        else if (traceCreateCoroutine == null)
        {
            traceCreateCoroutine = CreateGazeLinkLine(_oldGazePoint, point, nowTime_INT);
            yield return StartCoroutine(traceCreateCoroutine);
            // The anchor moves only after a segment has been drawn. A point dropped while creation
            // was pending never becomes an end.
            _oldGazePoint = point;
            traceCreateCoroutine = null;
        }
    }

    public void StateReset_Method()
    {
        StartCoroutine(Start());
    }

    public void gazeLinkLineBoolReset()
    {
        gazeLinkLineFlag = !gazeLinkLineFlag;
        if (gazeLinkLineFlag == false)
        {
            SaveGame.Save<int>("gazeTraceEnable_Key", 0);
        }
        else
        {
            SaveGame.Save<int>("gazeTraceEnable_Key", 1);
        }
    }

    private void FixedUpdate()
    {
        if (gazeLinkLineFlag == true)
        {
            if (_oldGazePoint.x == -1)
            {
                return;
            }

            // The timer starts only after the first point is stored. Inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            gazeLinkLineTimer += Time.deltaTime;

            if (gazeLinkLineTimer >= gazeLinkLineInterval)
            {
                // The purge index trails the creation index by one interval. With an interval of 3
                // and a timer of 4.2, (4.2 - 3) / 0.5 = 2.4, which gives bucket 2. That bucket
                // holds the segments made while the timer ran from 1.0 to just under 1.5.
                int nowTime_INT = (int)((gazeLinkLineTimer - gazeLinkLineInterval) / gazeLinkLineRejectTime);

                if (lastRejectBucket != nowTime_INT)
                {
                    lastRejectBucket = nowTime_INT;

                    if (gazeLinkLineObj_Dic.ContainsKey(lastRejectBucket))
                    {
                        foreach (GameObject deletObj in gazeLinkLineObj_Dic[lastRejectBucket])
                        {
                            Destroy(deletObj);
                        }
                        gazeLinkLineObj_Dic.Remove(lastRejectBucket);
                    }
                }
            }
        }
        else
        {// 表示フラグがfalseとなったら
            // The check on the sentinel makes this clean-up run once after tracing is switched
            // off, not on every step.
            if (_oldGazePoint.x != -1)
            {
                // リセットする場合の処理
                gazeLinkLineTimer = 0;
                lastRejectBucket = -1;
                _oldGazePoint = new Vector2(-1.0f, -1.0f);

                foreach (KeyValuePair<float, List<GameObject>> obj_list in gazeLinkLineObj_Dic)
                {
                    foreach (GameObject lineObj in obj_list.Value)
                    {
                        Destroy(lineObj);
                    }
                }
            }
        }

    }

    private IEnumerator CreateGazeLinkLine(Vector2 vec_1, Vector2 vec_2, int time)
    {
        float sa_x = vec_1.x - vec_2.x;
        float sa_y = vec_1.y - vec_2.y;
        // The segment length from point 1 to point 2. For (0,0) and (3,4) the difference is
        // (-3,-4) and the length is 5.
        float hypotenuse = Mathf.Sqrt(Mathf.Pow(sa_x, 2) + Mathf.Pow(sa_y, 2));

        GameObject lineObj = Instantiate(gazeLinkLine_Obj);

        // Named after its age bucket, the same key under which it is filed below.
        lineObj.name = time.ToString();

        lineObj.transform.SetParent(gazeLinkLineCanvas_Transform, false);
        // As the first sibling it is drawn behind the canvas's other children.
        lineObj.transform.SetAsFirstSibling();
        lineObj.GetComponent<RectTransform>().sizeDelta = new Vector2(hypotenuse, gazeLinkLineSize);

        Debug.Log("Size:" + hypotenuse.ToString() + ":" + gazeLinkLineSize.ToString());

        // Subtracting half the difference from point 1 gives the midpoint. For (0,0) and (3,4)
        // that is (1.5, 2).
        lineObj.transform.position = new Vector3(vec_1.x - sa_x / 2, vec_1.y - sa_y / 2, 0);

        // Atan2 of the difference, turned from radians into degrees, lays the image's long side
        // along the segment. For (-3,-4) this gives about -126.9°.
        lineObj.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(sa_y, sa_x) * 360 / (Mathf.PI * 2));

        // A bucket's list is created on first use. Segments that fall in the same bucket share it.
        if (!gazeLinkLineObj_Dic.ContainsKey(time))
        {
            gazeLinkLineObj_Dic.Add(time, new List<GameObject>());
        }

        gazeLinkLineObj_Dic[time].Add(lineObj);

        yield return null;
    }
}
