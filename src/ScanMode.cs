/*
 * Runs a two-stage switch scan over a grid of key images. Rows light up in turn, and a press of
 * Space or the Oneswich button picks a row. The keys of that row then light one at a time, and a
 * further press picks a key. Update waits for static flags from WordInputer, ButtonCreate and
 * ScanStart_flag. DataInputer then counts the keys in each row from the OptionManager layout, and
 * Inputer gathers the Image components. Test drives the scan each frame, exposes the lit key
 * through ScanButton, sets This on a pick, and restarts while Reset is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ScanMode : MonoBehaviour
{
    int i;
    int j;
    int k;

    private int line_i;
    private int line_j;
    private int line_k;

    /// <summary>
    /// Row r covers the images from InitialData[r] up to InitialData[r] + Data[r] - 1, so each
    /// row's keys sit next to each other.
    /// </summary>
    private Image[] hiragana_image = new Image[147];

    private bool scanmode_flag;
    /// <summary>
    /// next times the row stage and line_next times the key stage; each adds Time.deltaTime and
    /// goes back to 0 after a step.
    /// </summary>
    private float next;
    /// <summary>
    /// Seconds between scan steps, shared by the row stage and the key stage.
    /// </summary>
    private float interbal = 0.75f;

    private float line_next;
    /// <summary>
    /// False while rows are scanned, and true while the keys inside the picked row are scanned.
    /// </summary>
    private bool line_flag;
    private bool disition_flag;

    /// <summary>
    /// Counts how often the key stage has wrapped back to the row's first key; after two wraps the
    /// scan returns to rows.
    /// </summary>
    private int counter;

    /// <summary>
    /// True once the key images and row data are ready. Update calls Test only while it holds, and
    /// a pick clears it.
    /// </summary>
    private bool scanmodeData_flag;

    /// <summary>
    /// Set when a key is picked; Test does nothing further while it stays true.
    /// </summary>
    public static bool This;

    public static bool Reset;

    /// <summary>
    /// Number of keys in each of the ten rows.
    /// </summary>
    int[] Data;

    /// <summary>
    /// Index of each row's first key image, which is the running sum of Data over the earlier rows.
    /// </summary>
    int[] InitialData;

    bool sy;

    int row;
    int rowLength;
    int key;
    int keyInRow;
    /// <summary>
    /// litKey is the key image lit now. pickedKey keeps the image that was lit at the pick, so a
    /// reset can turn it white again.
    /// </summary>
    int pickedKey;
    int litKey;



    
    /// <summary>
    /// Index of the key image lit in the key stage, or -1 when none is lit.
    /// </summary>
    public static int ScanButton = -1;

    public static int ButtonNumber_scan;

    public static bool ScanStart_flag;

    /// <summary>
    /// Resets the shared static flags, so a new instance starts with no pick and no reset, and
    /// scanning waits for ScanStart_flag.
    /// </summary>
    private void Awake()
    {
        scanmode_flag = OptionManager.ScanMode_flag;
        ScanStart_flag = false;

        This = false;
        Reset = false;

        Data = new int[10];
        InitialData = new int[10];
        row = -1;
        rowLength = 0;
        key = 0;
        keyInRow = 0;
        pickedKey = 0;
        litKey = 0;

        ButtonNumber_scan = -1;
    }

    /// <summary>
    /// The static counter is raised before it is returned, so after Awake the calls give 0, 1, 2
    /// and so on.
    /// </summary>
    public static int ButtonNumber_Scan()
    {
        ButtonNumber_scan++;
        return ButtonNumber_scan;
    }

    // Start is called before the first frame update
    void Start()
    {
        first();
    }

    /// <summary>
    /// row starts at -1 so that the first row step moves it to row 0.
    /// </summary>
    void first()
    {
        row = -1;
        rowLength = 0;
        key = 0;
        keyInRow = 0;
        pickedKey = 0;
        litKey = 0;
        counter = 0;
        next = 0.0f;
        line_next = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Both coroutines run to their first yield inside StartCoroutine. By the end of this frame
        // DataInputer has filled Data and InitialData, and Inputer has set scanmodeData_flag. The
        // block therefore runs once, and runs again only after a pick clears scanmodeData_flag
        // while the other flags still hold.
        if(WordInputer.Download_flag  == true && ButtonCreate.create_flag == true && scanmodeData_flag == false && ScanStart_flag)
        {
            StartCoroutine(DataInputer());
            StartCoroutine(Inputer());
        }

        // Debug dump of the row sizes and the start indices.
        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            for(int i = 0; i < 10; i++)
                {
                    Debug.Log(i.ToString() + "r: " + Data[i]);
                    Debug.Log(i.ToString() + "Initial: " + InitialData[i]);
                }
        }

        if(scanmodeData_flag == true)
        {
            Test();
        }

        // Runs every frame while Reset stays true, roughly half a second, so the restart repeats;
        // only the key that was last picked, pickedKey, is turned back to white.
        if(Reset == true)
        {
            hiragana_image[pickedKey].color = new Color(1.0f,1.0f,1.0f);
            first();
            line_flag = false;
            // Test runs again from here, but it stays idle until WaitReset clears Reset.
            scanmodeData_flag = true;
            StartCoroutine(WaitReset());
            ScanButton = -1;
        }
    }

    IEnumerator WaitReset()
    {
        yield return new WaitForSeconds(0.5f);
        Reset = false;
    }

    /// <summary>
    /// Highlights the given row and turns the row before it back to white; for row 0 the row before is row
    /// 9, which closes the loop over ten rows.
    /// </summary>
    void TestScan(int row)
    {
        if(row > 0)
        {
            int Ini_1 = InitialData[row];
            int Data_1 = Data[row];
            for(int i = Ini_1; i < Ini_1 + Data_1; i++)
            {
                // Yellow marks lit keys and white clears them throughout this class.
                hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
            }

            int Ini_2 = InitialData[row-1];
            int Data_2 = Data[row-1];
            for(int i = Ini_2; i < Ini_2 + Data_2; i++)
            {
                hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
            }
        }

        if(row == 0)
        {
            int Ini_1 = InitialData[row];
            int Data_1 = Data[row];

            for(int i = Ini_1; i < Ini_1 + Data_1; i++)
            {
                hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
            }

            int Ini_2 = InitialData[9];
            int Data_2 = Data[9];
            for(int i = Ini_2; i < Ini_2 + Data_2; i++)
            {
                hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
            }
        }
    }

    /// <summary>
    /// Called every frame while scanmodeData_flag is true. The row stage and the key stage each
    /// step once per interbal seconds.
    /// </summary>
    void Test()
    {
        if(scanmodeData_flag == true && This == false && Reset == false)
        {
            
            if(line_flag == false)
            {
                next += Time.deltaTime;
                if(next > interbal)
                {
                    if(row < 9)
                    {
                        row++;
                    }else{
                        row = 0;
                    }
                    TestScan(row);
                    // Setting the timer to 0 drops any overshoot, so each step waits at least a
                    // full interval.
                    next = 0;
                }

                // The row >= 0 check ignores a press during the first interval, before any row is
                // lit, which would otherwise read InitialData[-1].
                if(row >= 0 && (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Oneswich")))
                {
                    line_flag = true;
                    int Ini_1 = InitialData[row];
                    rowLength = Data[row];
                    key = Ini_1;
                    // Turns the whole row white and then lights only its first key. keyInRow is 0
                    // here because first and TestInter leave it at 0, which matches litKey.
                    while(key < Ini_1 + rowLength)
                    {
                        hiragana_image[key].color = new Color(1.0f,1.0f,1.0f);
                        key++;
                    }
                    Ini_1 = InitialData[row];
                    hiragana_image[Ini_1].color = new Color(1.0f,247.0f/255.0f,0.0f);
                    ScanButton = Ini_1;
                    litKey = Ini_1;
                }
            }
            
            else
            {
                line_next += Time.deltaTime;
                if(line_next > interbal)
                {
                    // Example: a three-key row starts at image 10. The steps light 11, then 12,
                    // then wrap to 10 with counter 1. They then light 11 and 12 and wrap again
                    // with counter 2, which ends the key stage.
                    if(keyInRow < Data[row] - 1)
                    {
                        keyInRow++;
                        litKey = InitialData[row] + keyInRow;
                        hiragana_image[litKey].color = new Color(1.0f,247.0f/255.0f,0.0f);
                        hiragana_image[litKey - 1].color = new Color(1.0f,1.0f,1.0f);
                    }else{
                        keyInRow = 0;
                        litKey = InitialData[row] + keyInRow;
                        // The last key is cleared before the first is lit, so a row of one key stays lit.
                        hiragana_image[litKey - keyInRow + (Data[row] - 1)].color = new Color(1.0f,1.0f,1.0f); 
                        hiragana_image[litKey].color = new Color(1.0f,247.0f/255.0f,0.0f);
                        counter++;       
                    }
                    ScanButton = litKey;
                    Debug.Log("q " + row);
                    Debug.Log("InitialData" + InitialData[row]);
                    Debug.Log("Data" + Data[row]);
                    Debug.Log("e_line" + litKey);

                    // counter reaches 2 on the second wrap, so each key is offered twice.
                    // ScanButton is then cleared, and TestInter hands control back to the row
                    // stage on the same row.
                    if(counter > 1)
                    {
                        ScanButton = -1;
                        Invoke("TestInter",0.0f);
                        counter = 0;
                    }
                    line_next = 0;
                }

                // The key stage also accepts a left mouse click, which the row stage does not.
                if(Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Oneswich") || Input.GetMouseButtonDown(0))
                {
                    // Clearing scanmodeData_flag stops Update from calling Test. While the start
                    // flags hold, Update runs DataInputer and Inputer again on the next frame, and
                    // Test then stays idle while This is true.
                    pickedKey = litKey;
                    This = true;
                    scanmodeData_flag = false;

                    Debug.Log("process1");

                }
            }
        }
    }

    /// <summary>
    /// TestScan repaints the whole row yellow, including the lit key. Setting next to 0 makes the
    /// row stage wait a full interval before it moves on to the following row.
    /// </summary>
    void TestInter()
    {
        if(line_flag == true)
        {
            TestScan(row);
            keyInRow = 0;
            next = 0;
            line_flag = false;
        }
    }

    IEnumerator DataInputer()
    {
        // The fixed layout has 46 key slots: rows 0 to 6 hold five each (0 to 34), row 7 holds
        // three (35 to 37), row 8 holds five (38 to 42) and row 9 holds three (43 to 45). A slot
        // listed in OptionManager.Layout is left out of its row's count.
        if(OptionManager.Random_S_flag == false)
        {
            for(int i = 0; i < 10; i++)
            {
                Data[i] = 0;
                if(i < 7)
                {
                    for(int j = 0; j < 5; j++)
                    {
                        if(OptionManager.Layout.Contains(i*5 + j) == false)
                        {
                            Data[i] += 1;
                        }
                        
                    }

                }else if(i == 7){
                    for(int j = 0; j < 3; j++)
                    {
                        if(OptionManager.Layout.Contains(i*5 + j) == false)
                        {
                            Data[i] += 1;
                        }
                    }
                }else if(i == 8){
                    for(int j = 0; j < 5; j++)
                    {
                        // The -2 shifts rows 8 and 9 back by the two slots that row 7 lacks, so
                        // the slot numbers run on without a gap.
                        if(OptionManager.Layout.Contains(i*5 + j - 2) == false)
                        {
                            Data[i] += 1;
                        }
                    }
                }else if(i == 9){
                    for(int j = 0; j < 3; j++)
                    {
                        if(OptionManager.Layout.Contains(i*5 + j - 2) == false)
                        {
                            Data[i] += 1;
                        }
                    }
                }

                // This sums Data over the earlier rows, which the loop has already filled. For
                // example, Data of 5, 4 and 5 gives starts of 0, 5 and 9.
                InitialData[i] = 0;
                for(int j = 0; j < i; j++)
                {
                    InitialData[i] += Data[j];
                }
            }
        }else{
            // The shuffled layout uses ten rows of five slots, 0 to 49, and checks them against
            // OptionManager.Layout_S.
            for(int i = 0; i < 10; i++)
            {
                Data[i] = 0;
                for(int j = 0; j < 5; j++)
                {
                    if(OptionManager.Layout_S.Contains(i*5 + j) == false)
                    {
                        Data[i] += 1;
                    }   
                }
                InitialData[i] = 0;
                for(int j = 0; j < i; j++)
                {
                    InitialData[i] += Data[j];
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Copies each key's Image into hiragana_image at the same index; a null key leaves its slot
    /// null and is only logged. Setting scanmodeData_flag afterwards is what lets Update start
    /// calling Test.
    /// </summary>
    IEnumerator Inputer()
    {
        for(i = 0; i < ButtonCreate.hiragana.Length; i++)
        {
            if(ButtonCreate.hiragana[i] != null)
            {
                hiragana_image[i] = ButtonCreate.hiragana[i].gameObject.GetComponent<Image>();
            }else{
                Debug.Log("null" + i);
            }
        }
        scanmodeData_flag = true;
        yield return null;
    }

    void inter()
    {
        if(line_flag == true)
        {
            hiragana_image[line_k].color = new Color(1.0f,1.0f,1.0f);
            line_j = 0;
            line_next = 0;
            TestScan(row);
            line_flag = false;
        }
    }

    void scan()
    {
        if(j > 1)
        {
            Debug.Log("j" + j);
            if(j == 8 || j == 10)
            {
                for(i = k - 10; i < k - 5; i++)
                {
                    hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
                }
                for(i = k - 5; i < k; i+=2)
                {
                    hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
                }
            }else if(j == 9){
                for(i = k - 10; i < k - 5; i+=2)
                {
                    hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
                }
                for(i = k - 5; i < k; i++)
                {
                    hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
                }
            }else{
                for(i = k - 10; i < k - 5; i++)
                {
                    hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
                }
                for(i = k - 5; i < k; i++)
                {
                    hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
                }
            }
        }

        if(j == 1)
        {
            for(i = hiragana_image.Length - 5; i < hiragana_image.Length; i+=2)
            {
                if(hiragana_image[i] != null)
                {
                    hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
                }
            }
            for(i = k - 5; i < k; i++)
            {
                hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
            }
        }
    }

    void linescan()
    {
        if(j == 10 || j == 8)
        {
            if(line_j > 2)
            {
                hiragana_image[line_k - 2].color = new Color(1.0f,1.0f,1.0f);
            }
            if(line_j == 2)
            {
                hiragana_image[line_k + 4].color = new Color(1.0f,1.0f,1.0f);
            }
            
            if(hiragana_image[line_k] != null)
            {
                hiragana_image[line_k].color = new Color(1.0f,247.0f/255.0f,0.0f);
            }
            Debug.Log("line_k" + line_k);
            return; 
        }
        
        if(line_j > 1 && line_k > 0 && hiragana_image[line_k - 1] != null)
        {
            hiragana_image[line_k - 1].color = new Color(1.0f,1.0f,1.0f);
        }
        if(line_j == 1)
        {
            hiragana_image[line_k + 4].color = new Color(1.0f,1.0f,1.0f);
        }
        
        if(hiragana_image[line_k] != null)
        {
            hiragana_image[line_k].color = new Color(1.0f,247.0f/255.0f,0.0f);
        }
    }

    void scan_S()
    {
        if(j > 1)
        {
            for(i = k - 10; i < k - 5; i++)
            {
                hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
            }

            for(i = k - 5; i < k; i++)
            {
                hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
            }
        }

        if(j == 1)
        {
            for(i = hiragana_image.Length - 5; i < hiragana_image.Length; i+=2)
            {
                if(hiragana_image[i] != null)
                {
                    hiragana_image[i].color = new Color(1.0f,1.0f,1.0f);
                }
            }
            for(i = k - 5; i < k; i++)
            {
                hiragana_image[i].color = new Color(1.0f,247.0f/255.0f,0.0f);
            }
        }
    }

    void linescan_S()
    {        
        if(line_j > 1 && line_k > 0 && hiragana_image[line_k - 1] != null)
        {
            hiragana_image[line_k - 1].color = new Color(1.0f,1.0f,1.0f);
        }
        if(line_j == 1)
        {
            hiragana_image[line_k + 4].color = new Color(1.0f,1.0f,1.0f);
        }
        
        if(hiragana_image[line_k] != null)
        {
            hiragana_image[line_k].color = new Color(1.0f,247.0f/255.0f,0.0f);
        }
    }
}
