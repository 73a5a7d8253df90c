/*
 * Settings panel that shows and changes the gaze display's on/off state and icon choice, keeping
 * its slider, label and button tints in step with what Gaze_Display saves. OnEnable sets the
 * slider from the saved flag. Unity calls OnEnable before Start, so that first set happens before
 * Start attaches the slider listener and triggers no ChangeEnable. Later slider changes go through
 * ChangeEnable, which writes Gaze_Display.Is_Enable.
 */
using UnityEngine;
using UnityEngine.UI;

using BayatGames.SaveGameFree;

public class GazeViewPropaty : MonoBehaviour
{
    [SerializeField]
    public Slider Enable_Swich;
    [SerializeField]
    private Text enable_Text;

    [SerializeField]
    private Image backGround;

    [SerializeField]
    private Button[] IconButton = new Button[2];

    private Gaze_Display gaze_Display;

    void Start()
    {
        gaze_Display = FindObjectOfType<Gaze_Display>();

        if(SaveGame.Load<bool>("GazeView", false)){
            backGround.color = Color.green;
            enable_Text.text = "ON";
        }else{
            backGround.color = Color.red;
            enable_Text.text = "OFF";
        }

        int icon_num = SaveGame.Load<int>("GazeView_Sprite_Num", 0);

        for(int i = 0; i < IconButton.Length; i++){
            Color icon_color;
            // The saved icon index is drawn at full brightness and every other button is dimmed to
            // 30% grey.
            if(i == icon_num){
                icon_color = new Color(1f, 1f, 1f, 1f);
            }else{
                icon_color = new Color(0.3f, 0.3f, 0.3f, 1f);
            }
            IconButton[i].GetComponent<Image>().color = icon_color;
        }


        for(int i = 0; i < IconButton.Length; i++){
            // Copied per iteration so each listener keeps its own button index, not the loop
            // counter's final value.
            int num = i;
            IconButton[i].onClick.AddListener(() => {
                gaze_Display.Set_Icon(num);
                for(int j = 0; j < IconButton.Length; j++){
                    Color icon_color;
                    if(num == j){
                        icon_color = new Color(1f, 1f, 1f, 1f);
                    }else{
                        icon_color = new Color(0.3f, 0.3f, 0.3f, 1f);
                    }
                    IconButton[j].GetComponent<Image>().color = icon_color;
                }
            });
        }

        Enable_Swich.onValueChanged.AddListener((float num) => {
            // The float value is cast down, e.g. 0.7 becomes 0, and ChangeEnable treats only 1 as
            // on.
            ChangeEnable((int)Enable_Swich.value); 
        });

    }

    private void OnEnable() {
        if(SaveGame.Load<bool>("GazeView", false)){
            Enable_Swich.value = 1;
        }else{
            Enable_Swich.value = 0;

        }
    }

    void Update()
    {
        
    }

    public void ChangeEnable(int num){
        if(num == 1){
            gaze_Display.Is_Enable = true;
            backGround.color = Color.green;
            enable_Text.text = "ON";
        }else{
            gaze_Display.Is_Enable = false;
            backGround.color = Color.red;
            enable_Text.text = "OFF";
        }
    }
}
