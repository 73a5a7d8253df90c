/*
 * Shows RejectTimePanel, waits rejecttime seconds of scaled time, then hides it; callers must run
 * it with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RejectTimePanelManager : MonoBehaviour
{
    [SerializeField]GameObject RejectTimePanel;

    public IEnumerator RejectPanel_Active(float rejecttime) {
        RejectTimePanel.SetActive(true);
            
        yield return new WaitForSeconds(rejecttime);

        RejectTimePanel.SetActive(false);
    }
}
