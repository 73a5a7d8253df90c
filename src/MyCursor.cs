/*
 * Replaces the cursor with the assigned texture at start, clicking at hotSpot, and shows it.
 */
using UnityEngine;

public class MyCursor : MonoBehaviour
{
    public Vector2 hotSpot = Vector2.zero;

    public Texture2D myCursor;

    void Start()
    {
        Cursor.SetCursor(myCursor, hotSpot, CursorMode.Auto);
        Cursor.visible = true;
    }

 
    void Update()
    {
        
    }
}
