/*
 * Drives an Animator on the same GameObject from pointer hover: entering sets OverMouse true and
 * fires Highlighted, and leaving only clears OverMouse, so the trigger fires once per entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAnimation : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    Animator anim;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        anim.SetBool("OverMouse", true);
        anim.SetTrigger("Highlighted");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        anim.SetBool("OverMouse", false);
    }
}
