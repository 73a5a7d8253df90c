/*
 * Switches between layout tabs. It highlights the pressed button, moves Partition_Layout and the
 * BasePanel entries to offsets from their starting positions, changes sibling order, and shows or
 * hides the kana and extension panels. Start caches the starting local positions and selects tab
 * 0. Tab 1 hands off to S_Push, which overrides some of the positions Push has just set, depending
 * on OptionManager.Random_S_flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartitionLayout : MonoBehaviour
{
    public GameObject Partition_Layout;
    public GameObject[] BasePanel;
    public Image[] PartitionButton;
    Vector3 vec;
    Vector3 vec_p;
   [SerializeField] GameObject Kana_Panel;              //aiueo,aiueoEtx,tate,zentaiのどれか
   [SerializeField] GameObject FourMoveBasePanel;       //英数と拗音の切り替えが可能かどうか
   [SerializeField] GameObject aiueo_BasePanel;         //英数が出てくるパネル
   [SerializeField] GameObject aiueoExtendPartaition_BasePanel; //濁音と拗音の切り替えが可能かどうか
   [SerializeField] GameObject aiueoExtend_BasePanel; //濁音と拗音を表示するパネル
 
    Vector3 vec_a;
    // Start is called before the first frame update
    void Start()
    {
        // Starting positions are cached once, so every offset below is measured from them and
        // repeated presses do not add up.
        vec = BasePanel[0].GetComponent<RectTransform>().localPosition;
        vec_p = Partition_Layout.GetComponent<RectTransform>().localPosition;
        vec_a = aiueo_BasePanel.GetComponent<RectTransform>().localPosition;
        Push(0);

    }
    /// <summary>
    ///ボタンにAddEventTriggerで追加するメソット 
    /// </summary>
    /// <param name="num">押された番号</param>
    public void Push(int num)
    {
        // All buttons are reset before the highlight is applied, so only the pressed button keeps
        // the highlight colour. num must be a valid index into PartitionButton.
        for (int i = 0; i < PartitionButton.Length; i++)
        {
            PartitionButton[i].color = new Color(1, 1, 1);
        }
        PartitionButton[num].color = new Color(0.94509803921f, 0.725490196078f, 0.0784313725490f);
        // SetAsLastSibling moves an object to the end of its parent's children, which draws it on
        // top of its UI siblings.
        Partition_Layout.transform.SetAsLastSibling();
        if (num == 0)
        {
            Partition_Layout.GetComponent<RectTransform>().localPosition = new Vector3(vec_p.x, vec_p.y + 15, vec_p.z);
            BasePanel[0].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + 0, vec.z);
            // Example: if vec.y is 0, tabs 0, 1 and 4 put BasePanel 2 and 3 at -70. Tab 2 raises
            // BasePanel 2 to -10, and tab 3 raises BasePanel 3 to 50.
            BasePanel[2].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 0, vec.z);
            BasePanel[3].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 0, vec.z);

            BasePanel[num].transform.SetAsLastSibling();
            Kana_Panel.SetActive(true);
            FourMoveBasePanel.SetActive(true);
            aiueoExtendPartaition_BasePanel.SetActive(false);
            aiueoExtend_BasePanel.SetActive(false);
            aiueo_BasePanel.GetComponent<RectTransform>().localPosition = new Vector3(vec_a.x, vec_a.y + 0, vec_a.z);

        }
        if (num == 1)
        {
                FourMoveBasePanel.SetActive(false);
                aiueoExtendPartaition_BasePanel.SetActive(false);
                aiueoExtend_BasePanel.SetActive(false);
            //タブ変えたら、4way組み変える
            Partition_Layout.GetComponent<RectTransform>().localPosition = new Vector3(vec_p.x, vec_p.y + 15, vec_p.z);
            aiueo_BasePanel.GetComponent<RectTransform>().localPosition = new Vector3(vec_a.x, vec_a.y, vec_a.z);
            BasePanel[2].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 0, vec.z);
            BasePanel[3].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 0, vec.z);

            // S_Push runs after the positions above and overrides some of them, so it has to come
            // after every position change in this tab.
            if (!OptionManager.Random_S_flag)
            {
                S_Push(0);
            }else if (OptionManager.Random_S_flag)
            {
                S_Push(1);
            }
          
            Kana_Panel.SetActive(true);
        }

        // Tabs 2 and 3 lift the layout by 85 instead of 15 and hide Kana_Panel.
        if (num == 2)
        {
            Partition_Layout.GetComponent<RectTransform>().localPosition = new Vector3(vec_p.x, vec_p.y + 85, vec_p.z);
            BasePanel[2].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 60, vec.z);
            BasePanel[num].transform.SetAsLastSibling();
            Kana_Panel.SetActive(false);
        }

        if (num == 3)
        {
            Partition_Layout.GetComponent<RectTransform>().localPosition = new Vector3(vec_p.x, vec_p.y + 85, vec_p.z);
            BasePanel[3].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 120, vec.z);
            BasePanel[num].transform.SetAsLastSibling();
            Kana_Panel.SetActive(false);
        }
        else if (num == 4)
        {
            // Tab 4 matches tab 0 but also shows both extension panels.
            Partition_Layout.GetComponent<RectTransform>().localPosition = new Vector3(vec_p.x, vec_p.y + 15, vec_p.z);
            BasePanel[0].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + 0, vec.z);
            BasePanel[2].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 0, vec.z);
            BasePanel[3].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-70) + 0, vec.z);
            BasePanel[0].transform.SetAsLastSibling();
            Kana_Panel.SetActive(true);
            FourMoveBasePanel.SetActive(true);
            aiueoExtendPartaition_BasePanel.SetActive(true);
            aiueoExtend_BasePanel.SetActive(true);
            aiueo_BasePanel.GetComponent<RectTransform>().localPosition = new Vector3(vec_a.x, vec_a.y + 0, vec_a.z);

        }

        Debug.Log("num::" + num);

    }
    /// <summary>
    /// Argument 0 moves the layout 85 below its start and BasePanel 0 to 70 below. Either argument
    /// puts BasePanel 2 at 150 below, then brings Partition_Layout and then BasePanel[num] to the
    /// front, so BasePanel[num] is drawn over the layout.
    /// </summary>
    public void S_Push(int num) {

        if (num == 0)
        {

            Partition_Layout.GetComponent<RectTransform>().localPosition = new Vector3(vec_p.x, vec_p.y - 85, vec_p.z);
            BasePanel[0].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y - 70, vec.z);

        }
        BasePanel[2].GetComponent<RectTransform>().localPosition = new Vector3(vec.x, vec.y + (-150), vec.z);
        Partition_Layout.transform.SetAsLastSibling();
        BasePanel[num].transform.SetAsLastSibling();


    }

}
