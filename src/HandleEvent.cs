/*
 * Logs each pointer release, then calls OptionSE.Click_SE.
 */
using UnityEngine;

public class HandleEvent : MonoBehaviour
{
    public void OnPointUp()
    {
        Debug.Log("OnPointUp called.");
        OptionSE.Click_SE();
    }
}
