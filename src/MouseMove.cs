/*
 * Keeps two title panels sized to the panel length option. Awake activates MoveCanvasUI if it is
 * inactive and sets both panels' widths to 350 divided by move_lengh. FixedUpdate reruns Awake
 * whenever OptionManager.value_panellength differs from the cached length.
 */
using UnityEngine;

public class MouseMove : MonoBehaviour
{
    public GameObject MainCamera;
    Vector3 camera_pos;
    Camera camera;
    float max_speed = 0.5f;
    float dec = 200f;

    float max_x = 16;

    float move_num_w;

    float move_lengh = 6f;

    [SerializeField] bool move_flag;

    public static bool GameStart_flag;

    [SerializeField] RectTransform[] Panel_rect;
    [SerializeField] GameObject[] Panel_image;

    [SerializeField] GameObject MoveCanvasUI;

    [SerializeField] RectTransform[] TitlePanel_rect;

    private void TitlePanel()
    {
        // With the default length of 6 each width is 350 / 6 ≈ 58.3.
        TitlePanel_rect[0].sizeDelta = new Vector2( 350f / move_lengh , TitlePanel_rect[0].sizeDelta.y);
        TitlePanel_rect[1].sizeDelta = new Vector2( 350f / move_lengh , TitlePanel_rect[1].sizeDelta.y);
    }

    void Awake()
    {
        if (!MoveCanvasUI.activeSelf)
        {
            MoveCanvasUI.SetActive(true);
        }

        TitlePanel();
    }

    void FixedUpdate()
    {
        if (move_lengh != OptionManager.value_panellength)
        {
            move_lengh = OptionManager.value_panellength;
            Awake();
        }
    }
}
