/*
 * Draws an icon at the gaze position taken from Exe_Awake, on a canvas that survives scene loads,
 * and keeps the on/off state and icon choice in SaveGame. Only the first instance is kept; later
 * ones destroy themselves in Awake. Is_Enable both shows or hides the canvas and saves the flag,
 * so every toggle path, including the Z key, is persisted.
 */
using UnityEngine;
using UnityEngine.UI;

using BayatGames.SaveGameFree;

public class Gaze_Display : MonoBehaviour
{
    [SerializeField]
    private GameObject move_Icon;
    [SerializeField]
    private Sprite[] circle_Icon = new Sprite[2];
    [SerializeField]
    private Canvas canvas;

    public bool Is_Enable{
        get{ return is_Enable; }
        set{ 
            is_Enable = value; 
            canvas.enabled = value;
            SaveGame.Save<bool>("GazeView", is_Enable);
        }
    }

    /// <summary>
    /// Static, so every instance shares the same state.
    /// </summary>
    private static bool is_Enable;

    private RectTransform icon_Transform;
    GazeViewPropaty viewPropaty;

    private static bool is_Exist;

    private void Awake() {
        if(!is_Exist){
            is_Exist = true;
            DontDestroyOnLoad(this.gameObject);
        }else{
            Destroy(this.gameObject);
        }
        canvas.enabled = false;
    }

    private void Start()
    {
        icon_Transform = move_Icon.GetComponent<RectTransform>();

        Is_Enable = SaveGame.Load<bool>("GazeView", false);
        canvas.enabled = Is_Enable;

        int icon_num = SaveGame.Load<int>("GazeView_Sprite_Num", 0);

        // Index 0 gets a 50 by 50 icon and any other index 130 by 130, matching Set_Icon.
        move_Icon.GetComponent<Image>().sprite = circle_Icon[icon_num];

        if(icon_num == 0){
            icon_Transform.sizeDelta = new Vector2(50, 50);
        }else{
            icon_Transform.sizeDelta = new Vector2(130, 130);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z)){

            viewPropaty = FindObjectOfType<GazeViewPropaty>();
            Debug.Log(viewPropaty);
            if(viewPropaty != null){
                // With the settings panel present, flipping its slider lets the panel's listener
                // update both this display and its label; otherwise the flag is flipped directly.
                viewPropaty.Enable_Swich.value = 1 - viewPropaty.Enable_Swich.value;
            }else{
                Is_Enable = !Is_Enable;
                Debug.Log(Is_Enable);
            }
        }
        Vector2 eye_pos = new Vector2(Exe_Awake.Eyes_X, Exe_Awake.Eyes_Y);
        icon_Transform.position = eye_pos;
    }

    public void Set_Icon(int num){
        move_Icon.GetComponent<Image>().sprite = circle_Icon[num];

        icon_Transform = move_Icon.GetComponent<RectTransform>();

        if(num == 0){
            icon_Transform.sizeDelta = new Vector2(50, 50);
        }else{
            icon_Transform.sizeDelta = new Vector2(130, 130);
        }

        SaveGame.Save<int>("GazeView_Sprite_Num", num);
    }
}
