/*
 * Drives a group of option buttons that each select one panel and can toggle a free-move setting.
 * Each instance takes the next slot from a shared counter that wraps after 4. It registers its
 * image and its ButtonPanel_<slot> object in static arrays, then tints itself to full or 40%
 * opacity from OptionManager.FreeMoveBar_F. Push_Select brightens and shows the pressed slot while
 * dimming and hiding every other registered one.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class BasePositionButton : MonoBehaviour
{
    private static int next_num = 0;
    private int mynum;
    [SerializeField] private TextMeshProUGUI text;
    private static Image[] select_image = new Image[9];
    private static GameObject[] group_panel = new GameObject[9];
    [SerializeField] private Image fillcenter;
    private string mystring;
    private OptionManager OpMa;

    private void Awake()
    {
        OpMa = GameObject.Find("OptionManager").GetComponent<OptionManager>();
    }
    void Start()
    {
        mynum = next_num;
        next_num++;
        // Slots run from 0 to 4 in the order Start runs, so a sixth button would reuse slot 0.
        if(next_num > 4){
            next_num =0;
        }
        text.text = OptionManager.Box(mynum);
        select_image[mynum] = GetComponent<Image>();
        string panel = "ButtonPanel_"+ mynum.ToString();
        Debug.Log(panel);
        group_panel[mynum] = GameObject.Find(panel);
        if(mynum == 4 && group_panel[mynum] != null){
            group_panel[mynum].SetActive(true);
        }
        // Slot 2 ignores raycasts, so it cannot be clicked, and shows its fill image.
        if(mynum == 2){
            this.GetComponent<Image>().raycastTarget = false;
            fillcenter.enabled = true;
        }
        if(OpMa.FreeMoveBar_F(mynum) == "1"){

          select_image[mynum].color = new Color(1f,1f,1f,1f);

        }else{
            select_image[mynum].color = new Color(1f,1f,1f,0.4f);
        }
    }
    public void Push_Select(){
        OptionSE.Click_SE();
        for(int i=0;i<select_image.Length;i++){
            if(select_image[i] == null){
                continue;
            }
            if(i == mynum){
                select_image[i].color = new Color(1f,1f,1f,1f);
                group_panel[i].SetActive(true);
            }else{
                select_image[i].color = new Color(1f,1f,1f,0.4f);
                group_panel[i].SetActive(false);
            }
        }

        
        
    }
    public void FreeMovePanelChanger(){
        OptionSE.Click_SE();
        OpMa.FreeMoveBar(mynum);
        // Toggles between full and 40% opacity after OptionManager.FreeMoveBar flips the setting.
        if(this.GetComponent<Image>().color == new Color(1f,1f,1f,1f)){
                this.GetComponent<Image>().color = new Color(1f,1f,1f,0.4f);
        }else{
            this.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
        }
    }
}
