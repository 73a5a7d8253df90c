/*
 * Dwell-to-press page button: while the pointer rests on it, the image fills over
 * OptionManager.DwellTime. A full fill calls KarutaCreater.PanelMove with this button's direction
 * and starts the fill over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class KarutaMovePanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    KarutaCreater KC;
    bool enter;

    [SerializeField]
    private bool up;



    private float timer;
    private float dwell_time;
    [SerializeField]
    private Image image;


    private void Awake()
    {
        enter = false;
        KC = FindObjectOfType<KarutaCreater>();
        timer = 0;
        dwell_time = OptionManager.DwellTime;
    }

    private void FixedUpdate()
    {
        if (enter)
        {
            // In FixedUpdate, Time.deltaTime returns the fixed step, so the fill advances per
            // physics tick.
            timer += Time.deltaTime;
            image.fillAmount = timer / dwell_time;

            if (timer > dwell_time)
            {
                timer = 0;
                image.fillAmount=0;
                StartCoroutine(KC.PanelMove(up));
            }
        }
        else
        {
            timer = 0;
            image.fillAmount = 0;
        }


    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!enter)
        {
            enter = true;
        }
        // Read again on each entry, so a changed dwell setting applies from the next hover.
        dwell_time = OptionManager.DwellTime;
        Debug.Log("Onmouse");
    }

    //マウスカーソルが外れた時
    public void OnPointerExit(PointerEventData eventData)
    {
        if (enter)
        {
            enter = false;
        }
        Debug.Log("Exitmouse");
    }

}
