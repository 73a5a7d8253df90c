/*
 * Makes a UI element slide sideways forever: a coroutine shifts its x from +20 to -20 linearly
 * over one second, then jumps back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class HoppingArrow : MonoBehaviour
{
    RectTransform rt;
    void Start()
    {
        rt = GetComponent<RectTransform>();
        StartCoroutine(Hopping_Coroutine());
    }

    IEnumerator Hopping_Coroutine()
    {
        // Read once, so outside changes to localPosition are overwritten every frame.
        Vector3 pos = rt.transform.localPosition;
        AnimationCurve anim = new AnimationCurve(new Keyframe(0f, 20f), new Keyframe(1f, -20f));
        float time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            rt.transform.localPosition = new Vector3(pos.x + anim.Evaluate(time), pos.y, pos.z);
            if(time > 1f)
            {
                time = 0;
            }
            yield return null;
        }
    }

}
