/*
 * Once WordInputer reports its download is done, this builds a layout editor with two grids. The
 * main grid of key buttons takes its shape from OptionManager.Create_Left and gets ten
 * column-header buttons and five row buttons. A second, full 10×5 grid gets its own header and row
 * buttons. The Image of each cell in both grids is stored in a static array in creation order, and
 * the static counters (Num, Number_H, Number_W and their _S forms) hand out indices that start at
 * 0 after each reset. When Create_Left changes after the first build, Update destroys the main
 * grid's objects, resets the arrays and counters, and rebuilds it in the new order, while the
 * second grid is built only once. Start also places five panel copies in a cross pattern.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class LayoutButtonCreater : MonoBehaviour
{
    /// <summary>
    /// Reference canvas size; Scaler divides it into 10 columns and 5 rows of cells.
    /// </summary>
    private float canvas_width = 600f;
    private float canvas_height = 300f;
    /// <summary>
    /// Gap between neighbouring cells and edges; sp_y is extra headroom left above the top row.
    /// </summary>
    private float space = 3f;
    private float sp_y = 20;
    private float sp_c_y = 20;

    /// <summary>
    /// Cell size shared by every grid button, set once in Scaler; with the defaults it is (56.7,
    /// 53).
    /// </summary>
    public static Vector2 scale;

    private float width;
    private float height;

    public GameObject Button;
    /// <summary>
    /// Only parent[0] is ever used, because make indexes this with i / 10 and i stays between 0 and
    /// 9.
    /// </summary>
    public GameObject[] parent;

    /// <summary>
    /// Anchor and pivot for the next cell; the grid builders set them just before each make call
    /// and make reads them, so they must be set first.
    /// </summary>
    private Vector2 AnchorMin;
    private Vector2 AnchorMAX;
    private Vector2 Pivot;
    
    private bool create_flag;

    public static int Button_num;

    /// <summary>
    /// Every object built for the main layout (grid cells, header and row buttons); DestroyButton
    /// destroys exactly these on a rebuild, while the second grid's objects are never added.
    /// </summary>
    private List<GameObject> layout_component = new List<GameObject>();
    /// <summary>
    /// Images of main-grid cells by creation index; the header and row button scripts tint cells
    /// through this array by computed index, so the index order has to match the order
    /// ButtonInstance creates cells.
    /// </summary>
    public static Image[] LayoutBtn_image = new Image[111];

    /// <summary>
    /// Latches the first build so it happens only once for this component.
    /// </summary>
    private bool flag;

    public GameObject parent_H;
    public GameObject button_H;
    public static int num_H;
    public GameObject parent_W;
    /// <summary>
    /// Row-button prefabs; n picks which one is used and also the side: n == 0 puts them at x = 27,
    /// anything else at x = -27.
    /// </summary>
    public GameObject[] button_W;
    public int n;
    public static int num_W;
    /// <summary>
    /// Next free slot in LayoutBtn_image; advanced by make and reset to 0 by Awake and
    /// DestroyButton.
    /// </summary>
    private int making;

    [SerializeField]
    private GameObject parent_group;
    [SerializeField]
    private GameObject panel_group;

    /// <summary>
    /// Nine slots indexed 3*i + j over a 3×3 grid; only slots 1, 3, 4, 5 and 7 get filled, the
    /// corner slots stay null.
    /// </summary>
    private GameObject[] parent_pnaels;


    private static string[] box;


    /// <summary>
    /// Static fields are shared by all instances and outlive a scene reload, so they are reset here
    /// before any button's Start asks for an index; -1 makes the first pre-increment return 0.
    /// </summary>
    void Awake()
    {
        Button_num = -1;

        num_H = -1;
        num_W = -1; 
        
        making = 0;

        Button_num_S = -1;

        num_H_S = -1;
        num_W_S = -1;

        making_S = 0;
    }


    // Start is called before the first frame update
    void Start()
    {
        // The cell size must exist before any grid cell is built, since make copies it into each
        // cell's sizeDelta.
        Scaler();

        PanelGroupLayout();
    }

     void Update()
    {
        // Runs only on the first frame where the download flag is set; flag keeps it from running
        // again.
        if (WordInputer.Download_flag == true&&flag==false)
        {
            flag = true;

            // Recording the current mode before building keeps the rebuild check below from firing
            // on this same frame.
            which_flag = OptionManager.Create_Left;

            ButtonInstance();
            Button_H_Instance();
            Button_W_Instance();

            ButtonInstance_S();
            Button_H_Instance_S();
            Button_W_Instance_S();

            // Marks that the layouts exist, so a later mode change may trigger a rebuild.
            create_end = true;
        }

        // A changed Create_Left after the first build rebuilds only the main grid, header and row
        // buttons. DestroyButton updates which_flag, so this runs once per change. StartCoroutine
        // runs the coroutine body up to its first yield at once, so the list, array and counters
        // are reset before the new objects are made, and Destroy removes the old objects at the
        // end of the frame.
        if(which_flag != OptionManager.Create_Left&&create_end==true)
        {
           StartCoroutine(DestroyButton());
           ButtonInstance();
           Button_H_Instance();
           Button_W_Instance();
        }

        
    }


    /// <summary>
    /// Hands out consecutive indices: each call pre-increments the shared counter, so after a reset
    /// the calls return 0, 1, 2 and so on.
    /// </summary>
    public static int Num()
    {
        Button_num++;
        return Button_num;
    }
    /// <summary>
    /// Returns the WordInputer.Initial entry at the given index; an index past its end throws.
    /// </summary>
    public static string Text(int num)
    {
        return WordInputer.Initial[num];
    }
   
    /// <summary>
    /// Splits the canvas into 10 columns with 11 gaps, and into 5 rows with 5 gaps below the sp_y
    /// headroom. With the defaults, width = (600 - 33) / 10 = 56.7 and height = (300 - 20 - 15) / 5
    /// = 53.
    /// </summary>
    void Scaler()
    {
        width = (canvas_width - 11f * space) / 10f;
        height = (canvas_height - sp_y - 5f * space) / 5f;

        scale = new Vector2(width, height);
    }

    /// <summary>
    /// Builds the main grid as 10 columns (i) by 5 rows (j). Column 0 is anchored to the parent's
    /// right edge, column 9 to the left edge and the rest to the centre, so i grows from right to
    /// left. Row 0 hangs from the top edge, row 4 sits on the bottom edge and rows 1 to 3 are
    /// offset from the centre. Some cells are left out, giving 46 cells in either mode, and the
    /// creation order decides each cell's LayoutBtn_image index.
    /// </summary>
    void ButtonInstance()
    {
        // With Create_Left false, columns are made from 0 to 9, and columns 7 and 9 keep only rows
        // 0, 2 and 4. Index order: columns 0 to 6 take 0 to 34, column 7 takes 35 to 37, column 8
        // takes 38 to 42 and column 9 takes 43 to 45.
        if (OptionManager.Create_Left == false)
        { 
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                float dis_wid;
                float dis_hei;

                if (i == 0)
                {
                    dis_wid = -space;
                    if (j == 0)
                    {
                        dis_hei = -sp_y;
                        AnchorMin = new Vector2(1, 1);
                        AnchorMAX = new Vector2(1, 1);
                        Pivot = new Vector2(1, 1);

                        make(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 4)
                    {
                        dis_hei = space;
                        AnchorMin = new Vector2(1, 0);
                        AnchorMAX = new Vector2(1, 0);
                        Pivot = new Vector2(1, 0);

                        make(i, j, dis_wid, dis_hei);
                    }
                    else
                    {
                        // Middle rows are offset from the vertical centre by 2*(space + scale.y) -
                        // j*(space + scale.y) - sp_y/2, which is 102 - 56j with the defaults, so
                        // rows 1, 2 and 3 land at 46, -10 and -66.
                        dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                        AnchorMin = new Vector2(1, 0.5f);
                        AnchorMAX = new Vector2(1, 0.5f);
                        Pivot = new Vector2(1, 0.5f);

                        make(i, j, dis_wid, dis_hei);
                    }
                }
                else if (i == 9)
                {
                    dis_wid = 0;
                    if (j == 0)
                    {
                        dis_hei = -sp_y;
                        AnchorMin = new Vector2(0, 1);
                        AnchorMAX = new Vector2(0, 1);
                        Pivot = new Vector2(0, 1);

                        make(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 4)
                    {
                        dis_hei = space;
                        AnchorMin = new Vector2(0, 0);
                        AnchorMAX = new Vector2(0, 0);
                        Pivot = new Vector2(0, 0);

                        make(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 2)
                    {
                        dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                        AnchorMin = new Vector2(0, 0.5f);
                        AnchorMAX = new Vector2(0, 0.5f);
                        Pivot = new Vector2(0, 0.5f);

                        make(i, j, dis_wid, dis_hei);
                    }
                }
                else
                {
                    // Centre-anchored columns step by one cell plus one gap: (space + scale.x) *
                    // (4.5 - i). With the defaults, column 1 sits at 208.95 and column 8 at
                    // -208.95, so the pattern stays symmetric about the centre.
                    dis_wid = (space + scale.x) * 5 - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                    if (j == 0)
                    {
                        dis_hei = -sp_y;
                        AnchorMin = new Vector2(0.5f, 1);
                        AnchorMAX = new Vector2(0.5f, 1);
                        Pivot = new Vector2(0.5f, 1);

                        make(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 4)
                    {
                        dis_hei = space;
                        AnchorMin = new Vector2(0.5f, 0);
                        AnchorMAX = new Vector2(0.5f, 0);
                        Pivot = new Vector2(0.5f, 0);

                        make(i, j, dis_wid, dis_hei);
                    }
                    else if (i != 7)
                    {
                        dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j)- sp_y/2;
                        AnchorMin = new Vector2(0.5f, 0.5f);
                        AnchorMAX = new Vector2(0.5f, 0.5f);
                        Pivot = new Vector2(0.5f, 0.5f);

                        make(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 2)
                    {
                        dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                        AnchorMin = new Vector2(0.5f, 0.5f);
                        AnchorMAX = new Vector2(0.5f, 0.5f);
                        Pivot = new Vector2(0.5f, 0.5f);

                        make(i, j, dis_wid, dis_hei);
                    }
                }
            }
        }
        }
        /*右手モード*/
        else
        {
            // With Create_Left true, columns are made from 9 down to 0, so column 9 takes indices
            // 0 to 4. Here columns 0 and 2 keep only rows 0, 2 and 4, and the total is again 46
            // cells.
            for (int i = 9; i > -1; i--)
            {
                for (int j = 0; j < 5; j++)
                {
                    float dis_wid;
                    float dis_hei;

                   

                    if (i == 0)
                    {
                        dis_wid = -space;
                        if (j == 0)
                        {
                            dis_hei = -sp_y;
                            AnchorMin = new Vector2(1, 1);
                            AnchorMAX = new Vector2(1, 1);
                            Pivot = new Vector2(1, 1);

                            make(i, j, dis_wid, dis_hei);
                        }
                        else if (j == 4)
                        {
                            dis_hei = space;
                            AnchorMin = new Vector2(1, 0);
                            AnchorMAX = new Vector2(1, 0);
                            Pivot = new Vector2(1, 0);

                            make(i, j, dis_wid, dis_hei);
                        }
                        else if (j == 2)
                        {
                            dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                            AnchorMin = new Vector2(1, 0.5f);
                            AnchorMAX = new Vector2(1, 0.5f);
                            Pivot = new Vector2(1, 0.5f);

                            make(i, j, dis_wid, dis_hei);
                        }
                    }
                    else if (i == 9)
                    {
                        dis_wid = 0;
                        if (j == 0)
                        {
                            dis_hei = -sp_y;
                            AnchorMin = new Vector2(0, 1);
                            AnchorMAX = new Vector2(0, 1);
                            Pivot = new Vector2(0, 1);

                            make(i, j, dis_wid, dis_hei);
                        }
                        else if (j == 4)
                        {
                            dis_hei = space;
                            AnchorMin = new Vector2(0, 0);
                            AnchorMAX = new Vector2(0, 0);
                            Pivot = new Vector2(0, 0);

                            make(i, j, dis_wid, dis_hei);
                        }
                        else
                        {
                            dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                            AnchorMin = new Vector2(0, 0.5f);
                            AnchorMAX = new Vector2(0, 0.5f);
                            Pivot = new Vector2(0, 0.5f);

                            make(i, j, dis_wid, dis_hei);
                        }
                    }
                    else
                    {
                        dis_wid = (space + scale.x) * 5 - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                        if (j == 0)
                        {
                            dis_hei = -sp_y;
                            AnchorMin = new Vector2(0.5f, 1);
                            AnchorMAX = new Vector2(0.5f, 1);
                            Pivot = new Vector2(0.5f, 1);

                            make(i, j, dis_wid, dis_hei);
                        }
                        else if (j == 4)
                        {
                            dis_hei = space;
                            AnchorMin = new Vector2(0.5f, 0);
                            AnchorMAX = new Vector2(0.5f, 0);
                            Pivot = new Vector2(0.5f, 0);

                            make(i, j, dis_wid, dis_hei);
                        }
                        else if (i != 2)
                        {
                            dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                            AnchorMin = new Vector2(0.5f, 0.5f);
                            AnchorMAX = new Vector2(0.5f, 0.5f);
                            Pivot = new Vector2(0.5f, 0.5f);

                            make(i, j, dis_wid, dis_hei);
                        }
                        else if (j == 2)
                        {
                            dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j)- sp_y / 2;
                            AnchorMin = new Vector2(0.5f, 0.5f);
                            AnchorMAX = new Vector2(0.5f, 0.5f);
                            Pivot = new Vector2(0.5f, 0.5f);

                            make(i, j, dis_wid, dis_hei);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Instantiates one grid cell, parents it, records its Image at slot making, then applies the
    /// shared size, anchors and pivot. i / 10 is 0 for every column from 0 to 9, so all cells go
    /// under parent[0], and j is not used.
    /// </summary>
    void make(int i, int j, float x, float y)
    {
        Vector3 createPos = new Vector3(x, y, 0);
        GameObject button_clone;
        button_clone = Instantiate(Button, createPos, transform.rotation);
        // SetParent with worldPositionStays false keeps the clone's local values, so the x and y
        // passed in act as offsets inside the parent.
        button_clone.transform.SetParent(parent[i / 10].transform, false);
        // The slot must stay below the array length; this creation order is what the index
        // arithmetic in the header and row buttons depends on.
        LayoutBtn_image[making] = button_clone.GetComponent<Image>();
        button_clone.GetComponent<RectTransform>().sizeDelta = scale;

        button_clone.GetComponent<RectTransform>().anchorMin = AnchorMin;
        button_clone.GetComponent<RectTransform>().anchorMax = AnchorMAX;

        button_clone.GetComponent<RectTransform>().pivot = Pivot;

        // Kept so that DestroyButton can remove it on a mode change.
        layout_component.Add(button_clone);
        making++;
    }

    /// <summary>
    /// Places ten header buttons in a line at x = 270 - 60i (270 down to -270) and y = -8. Both
    /// branches give the same positions; only the creation order differs, with Create_Left true
    /// making the x = -270 button first.
    /// </summary>
    void Button_H_Instance()
    {
         

        if (OptionManager.Create_Left == false)//左手モードの時
        {
                
            for (int i = 0; i < 10; i++)
            {
                float wid;
                float hei = -8;

                wid = 270 - 60 * i;
               

                Vector3 heri_Pos = new Vector3(wid, hei, 0);

                GameObject heri_clone = Instantiate(button_H, heri_Pos, transform.rotation);
                heri_clone.transform.SetParent(parent_H.transform, false);
                layout_component.Add(heri_clone);
            }
            
        }
        else
        {
            for (int i = 9; i > -1; i--)
            {
                float wid;
                float hei = -8;

                wid = 270 - 60 * i;


                Vector3 heri_Pos = new Vector3(wid, hei, 0);

                GameObject heri_clone = Instantiate(button_H, heri_Pos, transform.rotation);
                heri_clone.transform.SetParent(parent_H.transform, false);
                layout_component.Add(heri_clone);
            }
        }

    }

    /// <summary>
    /// Same pre-increment counter scheme as Num, for the header buttons.
    /// </summary>
    public static int Number_H()
    {
        num_H++;
        return num_H;
    }

    /// <summary>
    /// Places five row buttons from the chosen button_W[n] prefab at y = 104 - 56.5i, giving 104,
    /// 47.5, -9, -65.5 and -122; both branches do the same.
    /// </summary>
    void Button_W_Instance()
    {

        if (OptionManager.Create_Left == false)
        {
            for (int i = 0; i < 5; i++)
            {
                float wid;
                float hei;

                if (n == 0) { wid = 27; }
                else { wid = -27; }


                hei = 104 - 56.5f * i;

                Vector3 vart_Pos = new Vector3(wid, hei, 0);

                GameObject vart_clone = Instantiate(button_W[n], vart_Pos, transform.rotation);
                vart_clone.transform.SetParent(parent_W.transform, false);
                layout_component.Add(vart_clone);
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                float wid;
                float hei;

                if (n == 0) { wid = 27; }
                else { wid = -27; }


                hei = 104 - 56.5f * i;

                Vector3 vart_Pos = new Vector3(wid, hei, 0);

                GameObject vart_clone = Instantiate(button_W[n], vart_Pos, transform.rotation);
                vart_clone.transform.SetParent(parent_W.transform, false);
                layout_component.Add(vart_clone);
            }
        }
       
       
    }
    
    public static int Number_W()
    {
        num_W++;
        return num_W;
    }

    /// <summary>
    /// Resets the first 46 main-grid images, the full cell count of either mode, to opaque white; a
    /// null slot in that range would throw.
    /// </summary>
    public void FullButtonChange()
    {
        for (int i = 0; i < 46; i++)
        {
            LayoutBtn_image[i].color = new Color(1f, 1f, 1f, 1f);

        }
    }

    /// <summary>
    /// The Create_Left value the current main layout was built for; Update rebuilds when the two
    /// differ.
    /// </summary>
    bool which_flag;

    bool create_end;

    /// <summary>
    /// Tears down the main layout. It destroys every object in layout_component, then replaces the
    /// list and the image array and resets the counters and making, so the next build and the
    /// buttons' Start calls number from 0 again.
    /// </summary>
    IEnumerator DestroyButton()
    {
        which_flag = OptionManager.Create_Left;

            
            // i holds the starting count, and j walks every index below it.
            for (int i = layout_component.Count, j = 0; i > j; j++)
            {
                Destroy(layout_component[j]);
            }

            layout_component = new List<GameObject>();

            LayoutBtn_image = new Image[50];

            Button_num = -1;

            num_H = -1;
            num_W = -1;

            making = 0;

        yield return null;
    }

    /// <summary>
    /// Walks a 3×3 grid by slot 3*i + j, skips the four corners (0, 2, 6 and 8) and instantiates
    /// panel_group under parent_group for the other five slots. Each copy is anchored and pivoted
    /// at one point of the parent, with position zero, so it sits flush against that point: slot 1
    /// at the right middle, 3 at the top centre, 4 at the centre, 5 at the bottom centre and 7 at
    /// the left middle.
    /// </summary>
    void PanelGroupLayout()
    {
        parent_pnaels = new GameObject[9];
        Vector2 panel_scale = parent_group.GetComponent<RectTransform>().sizeDelta*0.95f;
        float p_width = panel_scale.x / 5f;
        float p_height = panel_scale.y / 5f;

        Vector3 panel = panel_group.GetComponent<RectTransform>().sizeDelta / 2f;

        for(int i = 0; i < 3; i++)
        {
            for(int j = 0; j < 3; j++)
            {
                if(i*3+j !=0 && i * 3 + j != 2 && i * 3 + j != 6 && i * 3 + j != 8)
                {
                    Vector3 createpoint = new Vector3();
                    parent_pnaels[3 * i + j] = Instantiate(panel_group, Vector3.zero, transform.rotation);
                    parent_pnaels[3 * i + j].transform.SetParent(parent_group.transform, false);
                    if (3 * i + j == 1)
                    {
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMin = new Vector2(1, 0.5f);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.5f);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
                    }
                    else if(3 * i + j == 3)
                    {
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
                    }
                    else if(3 * i + j == 4)
                    {
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                    }
                    else if (3 * i + j == 5)
                    {
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
                    }
                    else if (3 * i + j == 7)
                    {
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
                        parent_pnaels[3 * i + j].GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
                    }
                    
                }

            }
        }
    }

    /// <summary>
    /// Fields for the second grid, which has the same geometry as the main one but always has all
    /// 50 cells and is built only once.
    /// </summary>
    public GameObject Button_S;
    public GameObject parent_S;
    public static int Button_num_S;


    public GameObject parent_H_S;
    public GameObject button_H_S;
    public static int num_H_S;
    public GameObject parent_W_S;
    public GameObject[] button_W_S;
    public int n_S;
    public static int num_W_S;
    /// <summary>
    /// Next slot in LayoutBtn_image_S, advanced by make_S.
    /// </summary>
    private int making_S;


    /// <summary>
    /// Counter for the second grid, following the same scheme as Num.
    /// </summary>
    public static int Num_S()
    {
        Button_num_S++;
        return Button_num_S;
    }

    /// <summary>
    /// Same geometry as ButtonInstance, but no cells are skipped and columns are always made from 0
    /// to 9, so cell (i, j) gets index 5*i + j in LayoutBtn_image_S; LayoutButton_H_and_W_S relies
    /// on that.
    /// </summary>
    void ButtonInstance_S()
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                float dis_wid;
                float dis_hei;

                if (i == 0)
                {
                    dis_wid = -space;
                    if (j == 0)
                    {
                        dis_hei = -sp_y;
                        AnchorMin = new Vector2(1, 1);
                        AnchorMAX = new Vector2(1, 1);
                        Pivot = new Vector2(1, 1);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 4)
                    {
                        dis_hei = space;
                        AnchorMin = new Vector2(1, 0);
                        AnchorMAX = new Vector2(1, 0);
                        Pivot = new Vector2(1, 0);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                    else
                    {
                        dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                        AnchorMin = new Vector2(1, 0.5f);
                        AnchorMAX = new Vector2(1, 0.5f);
                        Pivot = new Vector2(1, 0.5f);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                }
                else if (i == 9)
                {
                    dis_wid = 0;
                    if (j == 0)
                    {
                        dis_hei = -sp_y;
                        AnchorMin = new Vector2(0, 1);
                        AnchorMAX = new Vector2(0, 1);
                        Pivot = new Vector2(0, 1);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 4)
                    {
                        dis_hei = space;
                        AnchorMin = new Vector2(0, 0);
                        AnchorMAX = new Vector2(0, 0);
                        Pivot = new Vector2(0, 0);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                    else 
                    {
                        dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                        AnchorMin = new Vector2(0, 0.5f);
                        AnchorMAX = new Vector2(0, 0.5f);
                        Pivot = new Vector2(0, 0.5f);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                }
                else
                {
                    dis_wid = (space + scale.x) * 5 - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                    if (j == 0)
                    {
                        dis_hei = -sp_y;
                        AnchorMin = new Vector2(0.5f, 1);
                        AnchorMAX = new Vector2(0.5f, 1);
                        Pivot = new Vector2(0.5f, 1);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                    else if (j == 4)
                    {
                        dis_hei = space;
                        AnchorMin = new Vector2(0.5f, 0);
                        AnchorMAX = new Vector2(0.5f, 0);
                        Pivot = new Vector2(0.5f, 0);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                    else
                    {
                        dis_hei = (space + scale.y) * 2 - (space * j + scale.y * j) - sp_y / 2;
                        AnchorMin = new Vector2(0.5f, 0.5f);
                        AnchorMAX = new Vector2(0.5f, 0.5f);
                        Pivot = new Vector2(0.5f, 0.5f);

                        make_S(i, j, dis_wid, dis_hei);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Like make, but parents the cell to parent_S, stores it in LayoutBtn_image_S and does not add
    /// it to layout_component, so DestroyButton never removes these cells.
    /// </summary>
    void make_S(int i, int j, float x, float y)
    {
        Vector3 createPos = new Vector3(x, y, 0);
        GameObject button_clone;
        button_clone = Instantiate(Button_S, createPos, transform.rotation);
        button_clone.transform.SetParent(parent_S.transform, false);
        LayoutBtn_image_S[making_S] = button_clone.GetComponent<Image>();
        button_clone.GetComponent<RectTransform>().sizeDelta = scale;

        button_clone.GetComponent<RectTransform>().anchorMin = AnchorMin;
        button_clone.GetComponent<RectTransform>().anchorMax = AnchorMAX;

        button_clone.GetComponent<RectTransform>().pivot = Pivot;

        making_S++;
    }

    /// <summary>
    /// Ten header buttons for the second grid at the same x = 270 - 60i, y = -8 positions as the
    /// main ones, always made from column 0 onward.
    /// </summary>
    void Button_H_Instance_S()
    {
        {


            for (int i = 0; i < 10; i++)
            {
                float wid;
                float hei = -8;

                wid = 270 - 60 * i;


                Vector3 heri_Pos = new Vector3(wid, hei, 0);

                GameObject heri_clone = Instantiate(button_H_S, heri_Pos, transform.rotation);
                heri_clone.transform.SetParent(parent_H_S.transform, false);
            }

        }
    }

    /// <summary>
    /// Header counter for the second grid, following the same scheme as Number_H.
    /// </summary>
    public static int Number_H_S()
    {
        num_H_S++;
        return num_H_S;
    }

    /// <summary>
    /// Five row buttons for the second grid at y = 104 - 56.5i; n_S picks the prefab and the side,
    /// as n does for the main grid.
    /// </summary>
    void Button_W_Instance_S()
    {
        {
           
            for (int i = 0; i < 5; i++)
            {
                float wid;
                float hei;

                if (n_S == 0) { wid = 27; }
                else { wid = -27; }

                hei = 104 - 56.5f * i;

                Vector3 vart_Pos = new Vector3(wid, hei, 0);

                GameObject vart_clone = Instantiate(button_W_S[n_S], vart_Pos, transform.rotation);
                vart_clone.transform.SetParent(parent_W_S.transform, false);
            }
        }
    }

    /// <summary>
    /// Row counter for the second grid, following the same scheme as Number_W.
    /// </summary>
    public static int Number_W_S()
    {
        num_W_S++;
        return num_W_S;
    }

    /// <summary>
    /// Holds 50 slots, one for each cell of the full 10×5 second grid.
    /// </summary>
    public static Image[] LayoutBtn_image_S = new Image[50];


    /// <summary>
    /// Resets all 50 second-grid images to opaque white.
    /// </summary>
    public void FullButtonChange_S()
    {
        for (int i = 0; i < 50; i++)
        {
            LayoutBtn_image_S[i].color = new Color(1f, 1f, 1f, 1f);

        }
    }
}
