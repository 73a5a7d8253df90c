/*
 * Each frame moves a target to the mouse position projected 10 units in front of the main camera.
 * It then passes that point's screen position to the trace drawer as a new gaze point.
 */
using UnityEngine;

public class GazePointObjControler : MonoBehaviour
{
    [SerializeField] GameObject controlTarget_Obj;
    [SerializeField] Camera _cam;

    GazeLinkLine_Create _GLLC;

     private float pos_z = 10.0f;

    void Start()
    {
        if (_GLLC == null)
        {
            _GLLC = FindObjectOfType<GazeLinkLine_Create>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 fix_pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos_z));

        controlTarget_Obj.transform.position = fix_pos;

        Vector3 screenPos = Camera.main.WorldToScreenPoint(fix_pos);
        
        // A new coroutine starts every frame, and points that arrive while a segment is being
        // built are dropped.
        StartCoroutine(_GLLC.GazeLinkLineManager(new Vector2(screenPos.x, screenPos.y)));
    }
}
