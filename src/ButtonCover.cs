/// <summary>
/// Sizes a panel to one cell of a ten-by-five grid on the canvas. On hover it fills a gauge image,
/// then enlarges the panel together with its text and image children, and shrinks them back when
/// the pointer leaves. The children's layout depends on OptionManager.PanelImage_flag: Size sets
/// their sizes, and Start and MoveSet record the baseline sizes and positions that every later
/// scaling multiplies and that First restores. Update polls for a change of that flag and for arrow
/// keys, then drives the grow and shrink animation frame by frame from the Enter flag that the
/// pointer handlers set.
/// </summary>
public class ButtonCover : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerExitHandler {
    /// <summary>
    /// Shared by every instance; each Awake writes the same computed cell size here before applying
    /// it.
    /// </summary>
    public static UnityEngine.Vector2 scale;
    private float width;
    private float height;
    private float canvas_width = 800f;
    private float canvas_height = 450f;
    private float space = 5f;
    private float sp_y = 50f;
    private UnityEngine.RectTransform tra;
    /// <summary>
    /// Baseline sizes of this panel, Tmp_tra and Image_tra, in that order; first_pos holds the
    /// panel and Tmp_tra positions. All hover scaling multiplies these, so they must be captured
    /// after Size runs.
    /// </summary>
    private UnityEngine.Vector2[] first_size = new UnityEngine.Vector2[3];
    private UnityEngine.Vector3[] first_pos = new UnityEngine.Vector3[2];
    /// <summary>
    /// The scale during growth is pow + s - dec, so it starts at 1.1 and rises with s.
    /// </summary>
    private float pow = 1.5f;
    private float dec = 0.4f;
    private float s;
    private bool Enter;
    public UnityEngine.RectTransform Tmp_tra;
    private float sp_tmps;
    private float sp_tmp;
    public UnityEngine.UI.Image site;
    private float free_height = 400f;
    private float site_time = 0.05f;
    public UnityEngine.UI.Slider CharactorSlider;
    public UnityEngine.RectTransform Image_tra;
    public UnityEngine.UI.Slider ImageSlider;
    private bool check_panelimage_flag;
    public UnityEngine.UI.Image image;
    private float value_change;
    private void Awake() {
        Scaler();
        base.GetComponent<UnityEngine.RectTransform>().sizeDelta = scale;
    }
    private void Start() {
        // Size runs before the baselines are read, so they hold the flag-dependent child sizes.
        Size();
        if (!OptionManager.PanelImage_flag) {
            tra = base.GetComponent<UnityEngine.RectTransform>();
            first_size[0] = tra.sizeDelta;
            first_pos[0] = tra.localPosition;
            Tmp_tra.localPosition = new UnityEngine.Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y, Tmp_tra.localPosition.z);
            first_size[1] = Tmp_tra.sizeDelta;
            first_pos[1] = Tmp_tra.localPosition;
            first_size[2] = Image_tra.sizeDelta;
        }
        else {
            tra = base.GetComponent<UnityEngine.RectTransform>();
            first_size[0] = tra.sizeDelta;
            first_pos[0] = tra.localPosition;
            Tmp_tra.localPosition = new UnityEngine.Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y, Tmp_tra.localPosition.z);
            first_size[1] = Tmp_tra.sizeDelta;
            first_pos[1] = Tmp_tra.localPosition;
            first_size[2] = Image_tra.sizeDelta;
        }
    }
    private void Scaler() {
        // With the defaults, width = (800 - 55) / 10 = 74.5 and height = (450 - 50 - 25) / 5 = 75:
        // ten columns and five rows with gaps, leaving sp_y free at the top.
        width = (canvas_width - 11f * space) / 10f;
        height = (canvas_height - sp_y - 5f * space) / 5f;
        scale = new UnityEngine.Vector2(width, height);
    }
    private void Size() {
        if (!OptionManager.PanelImage_flag) {
            // Sizes scale from a 450 reference to free_height; at value_change 0 the image side is
            // 400 * 40 / 450 ≈ 35.6 and the text box is 64 by about 19.6.
            Image_tra.sizeDelta = new UnityEngine.Vector2(free_height * ((40f + value_change) / 450f), free_height * ((40f + value_change) / 450f));
            Tmp_tra.sizeDelta = new UnityEngine.Vector2(free_height * ((72f - value_change) / 450f), free_height * ((22f - value_change) / 450f));
            // About 4.44 units, which Moving uses to nudge the text box down on hover.
            sp_tmps = free_height * 0.011111111f;
            image.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
            ImageSlider.enabled = true;
        }
        else {
            Image_tra.sizeDelta = new UnityEngine.Vector2(free_height * ((40f + value_change) / 450f), free_height * ((40f + value_change) / 450f));
            Tmp_tra.sizeDelta = new UnityEngine.Vector2(free_height * ((70f - value_change) / 450f), free_height * ((60f - value_change) / 450f));
            // Zero in the panel-image layout, so the hover shift in Moving does nothing there.
            sp_tmps = free_height * 0f;
            image.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
            ImageSlider.enabled = false;
        }
        // Stored inverted to match the comparison in Update, which reruns Size and MoveSet when
        // the option flips.
        check_panelimage_flag = !OptionManager.PanelImage_flag;
    }
    private void MoveSet() {
        if (!OptionManager.PanelImage_flag) {
            first_size[0] = tra.sizeDelta;
            first_pos[0] = tra.localPosition;
            Tmp_tra.anchorMax = new UnityEngine.Vector2(0.5f, 1f);
            Tmp_tra.anchorMin = new UnityEngine.Vector2(0.5f, 1f);
            Tmp_tra.pivot = new UnityEngine.Vector2(0.5f, 1f);
            // Returns the text box to the position captured in Start, undoing any hover shift,
            // with top-center anchoring.
            Tmp_tra.localPosition = new UnityEngine.Vector3(first_pos[1].x, first_pos[1].y, first_pos[1].z);
            first_size[1] = Tmp_tra.sizeDelta;
            first_size[2] = Image_tra.sizeDelta;
        }
        else {
            first_size[0] = tra.sizeDelta;
            first_pos[0] = tra.localPosition;
            Tmp_tra.anchorMax = new UnityEngine.Vector2(0.5f, 1f);
            Tmp_tra.anchorMin = new UnityEngine.Vector2(0.5f, 1f);
            Tmp_tra.pivot = new UnityEngine.Vector2(0.5f, 1f);
            Tmp_tra.localPosition = new UnityEngine.Vector3(first_pos[1].x, first_pos[1].y, first_pos[1].z);
            first_size[1] = Tmp_tra.sizeDelta;
            first_size[2] = Image_tra.sizeDelta;
        }
    }
    private void Update() {
        if (!OptionManager.PanelImage_flag != check_panelimage_flag) {
            Size();
            MoveSet();
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.DownArrow)) {
            // Down grows the image and shrinks the text box by one unit of the 450 reference per
            // press; Up does the opposite.
            value_change += 1f;
            UnityEngine.Debug.Log("valuechange" + value_change.ToString());
            Size();
            MoveSet();
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.UpArrow)) {
            value_change -= 1f;
            UnityEngine.Debug.Log("valuechange" + value_change.ToString());
            Size();
            MoveSet();
        }
        if (Enter) {
            // The gauge fills 0.05 per frame, so about 20 frames from empty pass before growth
            // begins.
            if (site.fillAmount < 1f) {
                site.fillAmount += site_time;
                return;
            }
            site.enabled = false;
            tra.sizeDelta = first_size[0] * (pow + s - dec);
            Tmp_tra.sizeDelta = first_size[1] * (pow + s - dec);
            Image_tra.sizeDelta = first_size[2] * (pow + s - dec);
            // s doubles each frame from 0.004 until it reaches 0.512, so the scale goes 1.104,
            // 1.108, ... 1.356, then holds at 1.612.
            if (s < dec) {
                s += s;
                return;
            }
        }
        else if (tra.sizeDelta.x > first_size[0].x || tra.sizeDelta.y > first_size[0].y) {
            // Shrinking runs while the panel is larger than its baseline, including when the
            // pointer leaves during the gauge fill after Moving has already enlarged it to 1.1.
            tra.sizeDelta = first_size[0] * (pow + s - dec);
            Tmp_tra.sizeDelta = first_size[1] * (pow + s - dec);
            Image_tra.sizeDelta = first_size[2] * (pow + s - dec);
            if (s > 0f) {
                // Sets s to zero in one step, so the next frame scales to 1.1 and the frame after
                // that restores the baseline through First.
                s -= s;
                return;
            }
            First();
        }
    }
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData) {
        if (!Enter) {
            site.enabled = true;
            Moving();
            Enter = true;
        }
    }
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData) {
        if (Enter) {
            // Resetting the fill means the next hover waits for the full fill again.
            site.fillAmount = 0f;
            Enter = false;
        }
    }
    private void Moving() {
        // Immediate jump to 1.1 times the baseline before the gauge starts.
        tra.sizeDelta = first_size[0] * (pow - dec);
        Tmp_tra.sizeDelta = first_size[1] * (pow - dec);
        Image_tra.sizeDelta = first_size[2] * (pow - dec);
        s = dec / 100f;
        // The shift is scaled by 1.1 / 1.5, about 3.26 units with the default sizes; it applies to
        // the current position and is undone only by First or MoveSet.
        sp_tmp = sp_tmps * (Tmp_tra.sizeDelta.x / (first_size[1].x * pow));
        if (!OptionManager.PanelImage_flag) {
            Tmp_tra.localPosition = new UnityEngine.Vector3(Tmp_tra.localPosition.x, Tmp_tra.localPosition.y - sp_tmp, Tmp_tra.localPosition.z);
        }
        else {
            Tmp_tra.localPosition = new UnityEngine.Vector3(Tmp_tra.localPosition.x - sp_tmp, Tmp_tra.localPosition.y - sp_tmp, Tmp_tra.localPosition.z);
        }
    }
    /// <summary>
    /// Restores every recorded size and position, ending the shrink animation.
    /// </summary>
    private void First() {
        tra.sizeDelta = first_size[0];
        Tmp_tra.sizeDelta = first_size[1];
        Tmp_tra.localPosition = first_pos[1];
        Image_tra.sizeDelta = first_size[2];
        tra.localPosition = first_pos[0];
    }
}
