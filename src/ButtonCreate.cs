using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Layout, Layout_S, Create_Left, Random_S_flag, Shinkei_x and Shinkei_y are used unqualified, so
/// they come in through OptionManager. They decide which board is built and which slots stay blank.
/// </summary>
public class ButtonCreate : OptionManager
{
    /// <summary>
    /// Size of one cell, shared by every button and panel this class creates. Scaler sets it for
    /// the letter board, ConcentrationScaler and KarutaScaler overwrite it for card grids, and
    /// every x and y position below is derived from it.
    /// </summary>
    public static Vector2 scale;
    /// <summary>
    /// Scratch values for the scalers; only scale keeps the result.
    /// </summary>
    float width, height;

    /// <summary>
    /// Gap in pixels between neighbouring cells and along the edges. Scaler counts eleven gaps
    /// across ten columns and six gaps down five rows.
    /// </summary>
    private float space = 5;
    private float sp_c_y = 20;
    private float sp_c_x = 40;
    /// <summary>
    /// Static fields are initialised before instance fields, so sp_y is already 50 here and this
    /// evaluates to (450 - 50) / 2 = 200.
    /// </summary>
    private float conbine_y= (450-sp_y) / 2;
    private float[] p_x=new float[10];

    //文字の大きさを変える
    [SerializeField] RectTransform canvas;
    /// <summary>
    /// Copied from the canvas RectTransform in Awake. The static Expand_Scale reads them, so its
    /// result depends on an Awake having already run.
    /// </summary>
    public static float canvas_width, canvas_height;
    /// <summary>
    /// Letter buttons in the order make creates them, indexed by making. With no blanked slots,
    /// either direction of ButtonInstance calls make at most 143 times (46 main slots, 61 page
    /// slots and 36 row buttons), which fits in the 147 entries.
    /// </summary>
    public static GameObject[] hiragana = new GameObject[147];
    /// <summary>
    /// Starting at -1 makes the first WhatNum or Num call return 0 when slot 0 is not blanked.
    /// test() moves both to start - 1, and Destroy puts them back to -1.
    /// </summary>
    public static int yournum = -1, yournum_num = -1;
    /// <summary>
    /// Set at the end of ButtonInstance and ButtonInstance_S; while it is true, Update does not
    /// start another letter board.
    /// </summary>
    public static bool create_flag = false;
    /// <summary>
    /// Height of the band kept clear of the grid. Scaler subtracts it from the grid height, and
    /// each row position subtracts half of it, which shifts the whole board down by 25.
    /// </summary>
    public static float sp_y = 50;
    public GameObject Button;　//文字ボタン元
    public GameObject parent;　//親オブジェクト(Canvas)の指定

    /// <summary>
    /// Also the index for ConcentrationPanel in ConcentrationMaking; Awake and Game_RePlay reset it
    /// to 0.
    /// </summary>
    int making = 0;     //実際に作成したボタンの数
    /// <summary>
    /// Anchor and pivot handed to make and make_I. Every build step sets all three to the centre
    /// (0.5, 0.5) first, so x and y place the centre of each button within the parent.
    /// </summary>
    Vector2 AnchorMin;
    Vector2 AnchorMAX;
    Vector2 Pivot;
    IEnumerator CoroutineMethod;
    /// <summary>
    /// Button_num is the slot counter stepped by ButtonNum; test() sets it to start and Destroy
    /// resets it to 0.
    /// </summary>
    public static int now = 0, Button_num = 0;

    /// <summary>
    /// Set when any build coroutine starts, so Update starts at most one of the letter,
    /// concentration or karuta builds until Game_RePlay clears it.
    /// </summary>
    private bool flag = false;
    /// <summary>
    /// Static handle on this component's GameObject, so the static Destroy() can deactivate it.
    /// </summary>
    public static GameObject Creater;

    /// <summary>
    /// build_skips lists the slots to skip while building the grid. number_skips lists the slots that WhatNum, Num and
    /// ButtonNum step over. Both must be ascending, because each is walked with a single forward
    /// pointer.
    /// </summary>
    private static List<int> build_skips;
    private static List<int> number_skips;
    /// <summary>
    /// Forward pointers into number_skips for WhatNum, Num and ButtonNum. They only ever move
    /// forward, so they are reset in test() or create() before a new board is built.
    /// </summary>
    private static int whatnum_index, num_index, buttonnum_index;
    /// <summary>
    /// Index of the first slot that is not blanked, counted in create(). The right-hand build
    /// starts at column start / 5, the left-hand one at column 9 - start / 5, both at row start %
    /// 5, and all pointers and counters start from it.
    /// </summary>
    private int start;
    /// <summary>
    /// Forward index into build_skips, shared by every build loop. test() sets it to start, and
    /// during a build it is only ever increased.
    /// </summary>
    private int k;
    private bool s_flag;
    /// <summary>
    /// Set in every Awake branch once the skip lists exist; Update needs it before it builds the
    /// letter board.
    /// </summary>
    private bool wait;
    /// <summary>
    /// Column and row counts for a card grid, copied from Shinkei_x and Shinkei_y before each card
    /// build.
    /// </summary>
    private float C_x, C_y;
    /// <summary>
    /// Card panels in creation order, with the column as the outer loop. When making starts at 0,
    /// panel (i, j) sits at index i * C_y + j. A new list replaces this one at the start of each
    /// card build.
    /// </summary>
    public static List<GameObject> ConcentrationPanel;
    /// <summary>
    /// Receives the make_I buttons. The right-hand layout calls make_I for rows 1 and 3 of columns
    /// 7 and 9, and the left-hand layout for rows 1 and 3 of columns 2 and 0, so a full build
    /// outside Shiritori makes four.
    /// </summary>
    private GameObject[] Ishiden;
    /// <summary>
    /// Counters behind ISDN and ISDN_Move, set to 1000 by every Awake.
    /// </summary>
    private static int ISDN_num, ISDNMove_num;

    private void Awake()
    {
        // Awake runs before Start, so the canvas size recorded here is in place when Start calls
        // Scaler.
        canvas_width = canvas.sizeDelta.x;
        canvas_height = canvas.sizeDelta.y;
        Creater = base.gameObject;

        KeyManager.process = 1; //ゲームの進行度(ゲーム画面)

        // Shiritori mode chooses between Layout_S and Layout; the else branch at the bottom
        // handles the other modes and repeats the Layout handling.
        if (ShiritoriManager.Shiritori_flag)
        {
            // In random Shiritori mode the layout is used in its stored order for both the build
            // list and the walk list. build_skips and number_skips are the same list object here.
            if (Random_S_flag)
            {
                // No end marker is added here. create() appends 607 to build_skips, and because
                // number_skips is this same list, the marker reaches the numbering walk too, but
                // only once create() has run.
                build_skips = Layout_S;
                for (int i = 0; i < build_skips.Count; i++)
                    Debug.Log("A[" + i + "]: " + build_skips[i]);

                number_skips = build_skips;
                wait = true;
            }
            else
            {
                // Create_Left converts each slot from right-hand to left-hand numbering.
                // Right-hand: columns 0-6 hold slots 0-34 (5 * column + row), column 7 holds
                // 35-37, column 8 holds 38-42 and column 9 holds 43-45. Left-hand: columns 9 down
                // to 3 hold 5 * column + row (49 down to 15), column 2 holds 8-10, column 1 holds
                // 3-7 and column 0 holds 0-2.
                if (Create_Left)
                {
                    build_skips = new List<int>();
                    for (int i = 0; i < Layout.Count; i++)
                    {
                        // For slots below 35, k_ is the row and j_ the column. For 35 and above
                        // they are only a starting point that the branches below correct.
                        int k_ = Layout[i] % 5;
                        int j_ = Layout[i] / 5;

                        // Slots 35-39: the first three are column 7, and the last two are the top
                        // of column 8.
                        if (j_ == 7)
                        {
                            if (k_ < 3)
                            {
                                // 35, 36 and 37 become column 8, rows 3-5, and then 5 * (9 - 8) +
                                // 3..5 = 8, 9, 10, the three-slot column 2 on the left.
                                j_ = j_ + 1;
                                k_ = Layout[i] % 5 + 3;
                            }
                            else
                            {
                                // 38 and 39 become column 9, rows 3 and 4, giving 3 and 4, the top
                                // of column 1 on the left.
                                j_ = j_ + 2;
                                k_ = Layout[i] % 5;
                            }
                        }
                        else if (j_ == 8)
                        {
                            // Slots 40-44: 40, 41 and 42 are the rest of column 8 and map to rows
                            // 5-7 of column 9, that is 5, 6 and 7; 43 and 44 start column 9 and
                            // map to 0 and 1.
                            if (k_ < 3)
                            {
                                j_ = j_ + 1;
                                k_ = Layout[i] % 5;
                                k_ += 5;
                            }
                            else
                            {
                                j_ = j_ + 1;
                                k_ = Layout[i] % 5 - 3;
                            }
                        }
                        else if (j_ == 9)
                        {
                            // Only slot 45 reaches column 9 here; row 2 with offset 0 gives 2, the
                            // last slot of column 0 on the left.
                            k_ = 2;
                        }
                        // Ordinary slots have their column mirrored: slot 0 (column 0, row 0)
                        // becomes 5 * 9 + 0 = 45, and slot 34 (column 6, row 4) becomes 5 * 3 + 4
                        // = 19.
                        int j = 5 * (9 - j_);
                        int mirrored = k_ + j;

                        // For slots 0 to 45, Layout entries taken in increasing order come out
                        // here in the order the left-hand build visits them: column 9 rows 0-4
                        // first, then column 8, and so on down to column 0. This is the order the
                        // forward index k needs.
                        build_skips.Add(mirrored);
                        Debug.Log("-------------------------------");
                        Debug.Log("A.Add(k_)::" + mirrored);
                    }
                    wait = true;
                }
                else
                {
                    // Here build_skips, number_skips and Layout are one list. The 607 added below
                    // and the one create() adds both land in build_skips, so it ends in two
                    // markers.
                    build_skips = Layout;
                    wait = true;
                }
                // number_skips refers to the same list as Layout, so the 607 appended here is added to Layout
                // itself. The 607 acts as an end marker larger than any slot index, so number_skips[whatnum_index] exists
                // whenever a real slot has been passed.
                number_skips = Layout;
                number_skips.Add(607);
            }
        }
        else
        {
            // Outside Shiritori, Layout is handled exactly as in the non-random Shiritori branch:
            // the same Create_Left conversion, and number_skips shares Layout and receives the 607
            // marker.
            if (Create_Left)
            {
                build_skips = new List<int>();
                for (int i = 0; i < Layout.Count; i++)
                {
                    int k_ = Layout[i] % 5;
                    int j_ = Layout[i] / 5;

                    if (j_ == 7)
                    {
                        if (k_ < 3)
                        {
                            j_ = j_ + 1;
                            k_ = Layout[i] % 5 + 3;
                        }
                        else
                        {
                            j_ = j_ + 2;
                            k_ = Layout[i] % 5;
                        }
                    }
                    else if (j_ == 8)
                    {
                        if (k_ < 3)
                        {
                            j_ = j_ + 1;
                            k_ = Layout[i] % 5;
                            k_ += 5;
                        }
                        else
                        {
                            j_ = j_ + 1;
                            k_ = Layout[i] % 5 - 3;
                        }
                    }
                    else if (j_ == 9)
                    {
                        k_ = 2;
                    }
                    int j = 5 * (9 - j_);
                    int mirrored = k_ + j;

                    build_skips.Add(mirrored);
                    Debug.Log("-------------------------------");
                    Debug.Log("A.Add(k_)::" + mirrored);
                }
                wait = true;
            }
            else
            {
                build_skips = Layout;
                wait = true;
            }

            number_skips = Layout;
            number_skips.Add(607);
        }
        // Reset on every Awake, so the first ISDN or ISDN_Move call after a scene load returns
        // 1001.
        ISDNMove_num = 1000;
        ISDN_num = 1000;
        // Sized for the four make_I buttons that one full build makes.
        Ishiden = new GameObject[4];
        making = 0;
        // Update and ConcentrationMaking read KC.DataInput, so this lookup must find a
        // KarutaCreater before the first Update.
        KC = FindObjectOfType<KarutaCreater>();
    }
    private void Start()
    {
        // Runs after Awake has set canvas_width and canvas_height, and fixes the letter-board cell
        // size.
        Scaler();
    }

    /// <summary>
    /// Lets Update start a fresh build: clearing flag re-opens the checks there, and making
    /// restarts hiragana and ConcentrationPanel indexing at 0. create_flag, start, k and making_I
    /// keep their values.
    /// </summary>
    public void Game_RePlay()
    {
        flag = false;
        making = 0;
    }

    /// <summary>
    /// The checks run in a fixed order each frame: the concentration grid first, then the karuta
    /// grid, then the letter board. Whichever starts sets flag and stops the rest.
    /// </summary>
    void Update()
    {
        // DataInput_flag and Concentration_flag must both be set before cards are laid out.
        if (!flag && ConcentrationGameCreater.DataInput_flag && ConcentrationGameCreater.Concentration_flag)
        {
            flag = true;
            StartCoroutine(ConcentrationInstance());
        }
        // KC.DataInput == 2 selects the karuta grid; the letter board below only runs when it is
        // 0.
        if (!flag && KC.DataInput == 2)
        {
            flag = true;
            StartCoroutine(KarutaInstance());
        }

        // The letter board needs the word download finished, no board built yet, the skip lists
        // ready, and neither card mode active.
        if (WordInputer.Download_flag && (!create_flag) && wait &&
            (!ConcentrationGameCreater.Concentration_flag) && KC.DataInput == 0)
        {
            if (ShiritoriManager.Shiritori_flag)
            {
                // In Shiritori the board also waits for S_dow_flag. Random Shiritori uses the
                // plain 10 x 5 build, and the other Shiritori layouts use the full one.
                if (ShiritoriManager.S_dow_flag && !flag)
                {
                    flag = true;
                    if (OptionManager.Random_S_flag)
                        StartCoroutine(ButtonInstance_S());
                    else
                        StartCoroutine(ButtonInstance());
                }
            }
            else if (!flag)//ダウンロードが終わったか確認するための変数
            {
                flag = true;
                StartCoroutine(ButtonInstance());
            }
        }
        // Debug aid: pressing L logs the current build index k.
        if (Input.GetKeyDown(KeyCode.L))
            Debug.Log("k:" + k);
    }

    void Scaler()
    {
        // Ten columns share the width left after eleven gaps, and five rows share the height left
        // after sp_y and six gaps. On a 1600 x 900 canvas: width = (1600 - 55) / 10 = 154.5 and
        // height = (900 - 50 - 30) / 5 = 164.
        width = (canvas_width - 11 * space) / 10;
        height = (canvas_height - (sp_y) - 6 * space) / 5;
        scale = new Vector2(width, height);
    }

    /// <summary>
    /// Appends the end marker to build_skips, then finds the first non-blanked slot so building and all
    /// counters begin there.
    /// </summary>
    IEnumerator create()
    {
        // With the 607 end marker in place, build_skips[k] always holds a value that slot numbers
        // never reach once every real blanked slot has been passed. In the two modes where
        // build_skips is Layout itself, this is its second marker.
        build_skips.Add(607);
        yield return null;

        // The right-hand build counts the leading run on build_skips. The left-hand build counts
        // it on number_skips, because build_skips holds mirrored numbers while start is measured
        // in right-hand numbering.
        if (!Create_Left)
        {
            // Counts the leading run of blanked slots 0, 1, 2, and so on. For build_skips = {0, 1, 2, 7,
            // 607}, start becomes 3.
            if (build_skips[0] == 0)
            {
                while (start < build_skips.Count)
                {
                    if (start != build_skips[start])
                        break;
                    start++;
                }
                // test() copies start into every counter and pointer, and the yield waits for it
                // before building starts.
                yield return StartCoroutine(test());
            }
            else
            {
                // With slot 0 not blanked, the board starts at slot 0 and every pointer starts at
                // the first entry.
                whatnum_index = 0; num_index = 0; buttonnum_index = 0; start = 0;
            }
        }
        else
        {
            // The same leading-run count on the right-hand numbering in Layout. k = start then
            // passes over the first start mirrored entries, which are the same slots.
            if (number_skips[0] == 0)
            {
                while (start < number_skips.Count)
                {
                    if (start != number_skips[start])
                        break;
                    start++;
                }
                yield return StartCoroutine(test());
            }
            else
            {
                whatnum_index = 0; num_index = 0; buttonnum_index = 0; start = 0;
            }

        }
    }

    IEnumerator test()
    {
        // Everything starts at the first real slot. With number_skips = {0, 1, 2, 7, 607} and
        // start = 3, whatnum_index = 3 points at 7 and yournum = 2, so the first WhatNum call
        // returns 3.
        whatnum_index = start;
        num_index = start;
        buttonnum_index = start;
        k = start;
        yournum = start - 1;
        yournum_num = start - 1;
        Button_num = start;
        yield return null;

        Debug.Log("k:" + k);
        Debug.Log("A.count" + build_skips.Count);
        Debug.Log("Buttonnum" + Button_num);
        Debug.Log(start);
    }

    IEnumerator ButtonInstance()
    {
        // create() must finish first, so that start, k and the pointers are in place before any
        // slot is compared.
        yield return StartCoroutine(create());

        int i, j;
        // Row to start at in the first column only; every later column starts from row 0.
        int m = start % 5;
        float x = 0;
        float y = 450 - sp_y;
        // Vertical offset of the pages above (+z) and below (-z) the main board.
        float z = 468;
        // w is a page offset in pixels.
        float w = 832;

        if (!Create_Left)
        {
            // Right-hand build. Columns 0-9 form the main board, 10-19 a page shifted left by w,
            // 20-29 a page shifted up by z and 30-39 a page shifted down by z. The pages only get
            // content when canvas_width is below 1000; otherwise those iterations create nothing.
            for (i = start / 5; i < 40; i++)
            {
                if (i != start / 5)
                    m = 0;

                // One CombinePanel per main column, centred on the column at y = -25, the same
                // shift the rows get from sp_y / 2.
                if (i < 10)
                    CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i), -25);

                // Page panels go only on the columns that receive buttons below.
                if (canvas_width < 1000)
                {
                    if (i < 20)
                    {
                        if (i > 10 && i < 17 || (i == 18))
                            CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f -
                                        (space * (i - 10) + scale.x * (i - 10)) - w, -25);
                    }
                    else if (i < 30)
                    {
                        if ((i > 20 && i < 24) || i == 25 || i == 26)
                            CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f -
                                        (space * (i - 20) + scale.x * (i - 20)), -25 + z);
                    }
                    else if (i < 40)
                    {
                        if ((i > 30 && i < 34) || i == 35 || i == 36)
                            CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f -
                                        (space * (i - 30) + scale.x * (i - 30)), -25 - z);
                    }
                }
                // Each row slot is checked against the next skip entry build_skips[k]. Since build_skips is ascending
                // and slots are visited in increasing order, a single forward index k is enough.
                for (j = m; j < 5; j++)
                {
                    Debug.Log("i :" + i + " j :" + j);
                    if (i < 10)
                    {
                        // Ordinary columns: the slot number is 5 * column + row, from 0 to 34.
                        if (i < 7)
                        {
                            if (5 * i + j == build_skips[k])
                            {
                                // k stops two short of the end so it never steps onto or past the
                                // trailing 607 marker, and build_skips[k] stays in range.
                                if (k < build_skips.Count - 2)
                                    k++;
                                continue;
                            }
                            // Each position is (4.5 - column) pitches across and (2 - row) pitches
                            // down, minus 25. With scale (154.5, 164) and space 5, column 0 sits
                            // at x = 717.75 and column 9 at -717.75, row 0 at y = 313 and row 4 at
                            // -363, so columns run from right to left.
                            y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                            x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                            Debug.Log(x);

                            AnchorMin = new Vector2(0.5f, 0.5f);
                            AnchorMAX = new Vector2(0.5f, 0.5f);
                            Pivot = new Vector2(0.5f, 0.5f);
                            make(i, j, x, y);
                        }
                        else if (i == 7)
                        {
                            if (j % 2 == 0)
                            {
                                if (5 * i + j - j / 2 == build_skips[k])
                                {
                                    if (k < build_skips.Count - 2)
                                        k++;
                                    Debug.Log("7" + (5 * i + j - j / 2));
                                    continue;
                                }

                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                                if (j % 2 == 0)
                                {
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make(i, j, x, y);
                                }
                            }
                            else
                            {
                                // Rows 1 and 3 of this column get a make_I button instead, except
                                // in Shiritori. They have no slot number, so they never touch k or
                                // build_skips.
                                if (!ShiritoriManager.Shiritori_flag)
                                {
                                    x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make_I(x, y);
                                }
                            }
                        }
                        else if (i == 8)
                        {
                            if (5 * i + j - 2 == build_skips[k])
                            {
                                if (k < build_skips.Count - 2)
                                    k++;
                                Debug.Log("8" + (5 * i + j - 2));
                                continue;
                            }
                            y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                            x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                            AnchorMin = new Vector2(0.5f, 0.5f);
                            AnchorMAX = new Vector2(0.5f, 0.5f);
                            Pivot = new Vector2(0.5f, 0.5f);
                            make(i, j, x, y);
                        }
                        else if (i == 9)
                        {
                            if (j % 2 == 0)
                            {
                                if (5 * i + j - j / 2 - 2 == build_skips[k])
                                {
                                    if (k < build_skips.Count - 2)
                                        k++;
                                    Debug.Log("9" + (5 * i + j - j / 2 - 2));
                                    continue;
                                }

                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                                if (j % 2 == 0)
                                {
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make(i, j, x, y);
                                }
                            }
                            else
                            {
                                if (!ShiritoriManager.Shiritori_flag)
                                {
                                    x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make_I(x, y);
                                }
                            }
                        }
                    }

                    // Page slots continue the numbering after 45: the left page uses 46-66, the
                    // upper page 67-91 and the lower page 92-106.
                    if (canvas_width < 1000)
                    {
                        if (i < 20)
                        {
                            // ii is the column position inside the page; the main board's x
                            // formula is reused and shifted by w.
                            int ii = i - 10;
                            if (i < 17)
                            {
                                if (i > 10)
                                {
                                    if (j % 2 == 0)
                                    {
                                        // Page columns 11-16 hold three slots each, in rows 0, 2
                                        // and 4: column 11 is 46-48 and column 16 is 61-63.
                                        if (46 + (3 * (ii - 1) + j - j / 2) == build_skips[k])
                                        {
                                            if (k < build_skips.Count - 2)
                                                k++;
                                            Debug.Log("7" + (5 * i + j - j / 2));
                                            continue;
                                        }

                                        x = 5 * (space + scale.x) - (space + scale.x) * 0.5f -
                                            (space * ii + scale.x * ii) - w;
                                        if (j % 2 == 0)
                                        {
                                            y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                            AnchorMin = new Vector2(0.5f, 0.5f);
                                            AnchorMAX = new Vector2(0.5f, 0.5f);
                                            Pivot = new Vector2(0.5f, 0.5f);
                                            make(i, j, x, y);
                                        }
                                    }
                                }
                            }
                            else if (i == 18)
                            {
                                if (j % 2 == 0)
                                {
                                    // Column 17 gets nothing. Column 18 subtracts one more column
                                    // so that its slots 64-66 follow 63 directly.
                                    if (46 + (3 * (ii - 2) + j - j / 2) == build_skips[k])
                                    {
                                        if (k < build_skips.Count - 2)
                                            k++;
                                        Debug.Log("7" + (5 * i + j - j / 2));
                                        continue;
                                    }
                                    x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii) -
                                        w;
                                    if (j % 2 == 0)
                                    {
                                        y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 - (0));
                                        AnchorMin = new Vector2(0.5f, 0.5f);
                                        AnchorMAX = new Vector2(0.5f, 0.5f);
                                        Pivot = new Vector2(0.5f, 0.5f);
                                        make(i, j, x, y);
                                    }
                                }
                            }
                        }
                        else if (i < 30)
                        {
                            int ii = i - 20;
                            if (i < 24)
                            {
                                if (i > 20)
                                {
                                    // Upper page, lifted by +z: columns 21-23 hold five slots
                                    // each, 67 + 5 * (ii - 1) + row, which gives 67-81.
                                    if (67 + (5 * (ii - 1) + j) == build_skips[k])
                                    {
                                        if (k < build_skips.Count - 2)
                                            k++;
                                        Debug.Log("7" + (5 * i + j - j / 2));
                                        continue;
                                    }
                                    x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 + (z));
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make(i, j, x, y);
                                }
                            }
                            else if (i < 27 && i > 24)
                            {
                                // Columns 25 and 26 leave column 24 out of the numbering, giving
                                // 82-86 and 87-91.
                                if (67 + (5 * (ii - 2) + j) == build_skips[k])
                                {
                                    if (k < build_skips.Count - 2)
                                        k++;
                                    Debug.Log("7" + (5 * i + j - j / 2));
                                    continue;
                                }
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 + (z));
                                AnchorMin = new Vector2(0.5f, 0.5f);
                                AnchorMAX = new Vector2(0.5f, 0.5f);
                                Pivot = new Vector2(0.5f, 0.5f);
                                make(i, j, x, y);
                            }
                        }
                        else if (i < 40)
                        {
                            int ii = i - 30;
                            // Lower page, dropped by z: three-slot columns 31-33 and 35-36, rows
                            // 0, 2 and 4.
                            if (i < 37 && i > 30)
                            {
                                if (i < 34)
                                {
                                    x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                    if (j % 2 == 0)
                                    {
                                        // Column 31 holds 92-94 and column 33 holds 98-100.
                                        if (92 + (3 * (ii - 1) + j - j / 2) == build_skips[k])
                                        {
                                            if (k < build_skips.Count - 2)
                                                k++;
                                            Debug.Log("7" + (5 * i + j - j / 2));
                                            continue;
                                        }

                                        y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 - (z));
                                        AnchorMin = new Vector2(0.5f, 0.5f);
                                        AnchorMAX = new Vector2(0.5f, 0.5f);
                                        Pivot = new Vector2(0.5f, 0.5f);
                                        make(i, j, x, y);
                                    }
                                }
                                else if (i > 34)
                                {
                                    x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                    if (j % 2 == 0)
                                    {
                                        // Columns 35 and 36 follow on as 101-106.
                                        if (92 + (3 * (ii - 2) + j - j / 2) == build_skips[k])
                                        {
                                            if (k < build_skips.Count - 2)
                                                k++;
                                            Debug.Log("7" + (5 * i + j - j / 2));
                                            continue;
                                        }

                                        y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 - (z));
                                        AnchorMin = new Vector2(0.5f, 0.5f);
                                        AnchorMAX = new Vector2(0.5f, 0.5f);
                                        Pivot = new Vector2(0.5f, 0.5f);
                                        make(i, j, x, y);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Extra rows on the page shifted right by w, built only on a narrow canvas. Rows 0, 1,
            // 2 and 4 are used, and row 3 stays empty.
            if (canvas_width < 1000)
            {
                for (i = 0; i < 5; i++)
                {
                    y = (2 * (space + scale.y) - (space * i + scale.y * i) - sp_y / 2);

                    if (!(i == 3))
                    {
                        // A 715 x 20 CombinePanel at the row's height, centred on the page.
                        CombineMake_D(w, y);
                        for (j = 0; j < 10; j++)
                        {
                            x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * j + scale.x * j) +
                                (w);
                            AnchorMin = new Vector2(0.5f, 0.5f);
                            AnchorMAX = new Vector2(0.5f, 0.5f);
                            Pivot = new Vector2(0.5f, 0.5f);
                            // Row 2 stops after six buttons, and the other rows have ten. These
                            // buttons take no slot numbers and are never checked against
                            // build_skips. Here i is the row and j the column.
                            if (i == 2)
                            {
                                if (j < 6)
                                    make(i, j, x, y);
                            }
                            else
                                make(i, j, x, y);
                        }
                    }
                }
            }
        }
        else
        {
            // Left-hand build. It uses the same x formula but visits columns 9 down to 0, so the
            // board fills from left to right, with the three-slot columns at 2 and 0 and the full
            // column at 1. Slot numbers follow the left-hand numbering described in Awake.
            for (i = 9 - start / 5; i > -1; i--)
            {
                Debug.Log("(start / 5):" + (start / 5));
                if (i != 9 - start / 5)
                {
                    Debug.Log("Here");
                    m = 0;
                }
                // Unlike the right-hand build, every main column gets its CombinePanel, whatever
                // the canvas width.
                CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i), -25);
                for (j = m; j < 5; j++)
                {
                    // Columns 3-9: the slot is 5 * column + row, from 15 to 49.
                    if (i > 2)
                    {
                        if (5 * i + j == build_skips[k])
                        {
                            if (k < build_skips.Count - 2)
                                k++;
                            continue;
                        }
                        y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                        x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                        AnchorMin = new Vector2(0.5f, 0.5f);
                        AnchorMAX = new Vector2(0.5f, 0.5f);
                        Pivot = new Vector2(0.5f, 0.5f);
                        make(i, j, x, y);
                    }
                    else if (i == 2)
                    {
                        // Column 2: rows 0, 2 and 4 are slots 8, 9 and 10.
                        if (j % 2 == 0)
                        {
                            if (5 * i + j - j / 2 - 2 == build_skips[k])
                            {
                                if (k < build_skips.Count - 2)
                                    k++;
                                continue;
                            }

                            x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                            if (j % 2 == 0)
                            {
                                y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                AnchorMin = new Vector2(0.5f, 0.5f);
                                AnchorMAX = new Vector2(0.5f, 0.5f);
                                Pivot = new Vector2(0.5f, 0.5f);
                                make(i, j, x, y);
                            }
                        }
                        else
                        {
                            if (!ShiritoriManager.Shiritori_flag)
                            {
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                                y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                AnchorMin = new Vector2(0.5f, 0.5f);
                                AnchorMAX = new Vector2(0.5f, 0.5f);
                                Pivot = new Vector2(0.5f, 0.5f);
                                make_I(x, y);
                            }
                        }
                    }
                    else if (i == 1)
                    {
                        // Column 1 is full height, slots 3-7.
                        if (5 * i + j - 2 == build_skips[k])
                        {
                            if (k < build_skips.Count - 2)
                                k++;
                            Debug.Log("1" + (5 * i + j - 2));
                            continue;
                        }
                        y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                        x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                        AnchorMin = new Vector2(0.5f, 0.5f);
                        AnchorMAX = new Vector2(0.5f, 0.5f);
                        Pivot = new Vector2(0.5f, 0.5f);
                        make(i, j, x, y);
                    }
                    else if (i == 0)
                    {
                        // Column 0: rows 0, 2 and 4 are slots 0, 1 and 2.
                        if (j % 2 == 0)
                        {
                            if (5 * i + j - j / 2 == build_skips[k])
                            {
                                if (k < build_skips.Count - 2)
                                    k++;
                                continue;
                            }

                            x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                            y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                            AnchorMin = new Vector2(0.5f, 0.5f);
                            AnchorMAX = new Vector2(0.5f, 0.5f);
                            Pivot = new Vector2(0.5f, 0.5f);
                            make(i, j, x, y);
                        }
                        else
                        {
                            if (!ShiritoriManager.Shiritori_flag)
                            {
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                                y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                AnchorMin = new Vector2(0.5f, 0.5f);
                                AnchorMAX = new Vector2(0.5f, 0.5f);
                                Pivot = new Vector2(0.5f, 0.5f);
                                make_I(x, y);
                            }
                        }
                    }
                }
            }
            // The left-hand pages are built when the canvas is narrower than 1600, a different
            // limit from the 1000 used for the right-hand pages.
            if (canvas_width < 1600)
            {
                // Page shifted left by w. Columns 18 down to 13 take rows 0, 2 and 4 and compare 5
                // * i + row - row / 2 with build_skips[k] (column 13 gives 65, 66 and 67). Column
                // 11 takes the same three rows with no check.
                for (i = 19; i >= 10; i--)
                {
                    if ((i > 12 && i < 19 || (i == 11)))
                        CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f -
                                    (space * (i - 10) + scale.x * (i - 10)) - w, -25);
                    for (j = 0; j < 5; j++)
                    {
                        int ii = i - 10;
                        if (i < 19)
                        {
                            if (i > 12)
                            {
                                if (j % 2 == 0)
                                {
                                    if (5 * i + j - j / 2 == build_skips[k])
                                    {
                                        if (k < build_skips.Count - 2)
                                            k++;
                                        Debug.Log("7" + (5 * i + j - j / 2));
                                        continue;
                                    }

                                    x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii) -
                                        w;
                                    if (j % 2 == 0)
                                    {
                                        y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                        AnchorMin = new Vector2(0.5f, 0.5f);
                                        AnchorMAX = new Vector2(0.5f, 0.5f);
                                        Pivot = new Vector2(0.5f, 0.5f);
                                        make(i, j, x, y);
                                    }
                                }
                            }
                            else if (i == 11)
                            {
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii) - w;
                                if (j % 2 == 0)
                                {
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make(i, j, x, y);
                                }
                            }
                        }
                    }
                }
                // Page shifted up by z: columns 28-26 and 24-23 get all five rows, and panels mark
                // the same columns. No slot here is compared with build_skips.
                for (i = 29; i >= 20; i--)
                {
                    if ((i > 25 && i < 29) || (i == 24 || i == 23))
                        CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f -
                                    (space * (i - 20) + scale.x * (i - 20)), -25 + z);
                    for (j = 0; j < 5; j++)
                    {
                        int ii = i - 20;
                        if (i < 29)
                        {
                            if (i > 25)
                            {
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                AnchorMin = new Vector2(0.5f, 0.5f);
                                AnchorMAX = new Vector2(0.5f, 0.5f);
                                Pivot = new Vector2(0.5f, 0.5f);
                                y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 + (z));
                                make(i, j, x, y);
                            }
                            else if (i < 25 && i > 22)
                            {
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 + (z));
                                AnchorMin = new Vector2(0.5f, 0.5f);
                                AnchorMAX = new Vector2(0.5f, 0.5f);
                                Pivot = new Vector2(0.5f, 0.5f);
                                make(i, j, x, y);
                            }
                        }
                    }
                }
                // Page shifted down by z: columns 38-36 and 34-33 get rows 0, 2 and 4 only, again
                // without skip checks.
                for (i = 39; i >= 30; i--)
                {
                    if ((i > 35 && i < 39) || (i == 34 || i == 33))
                        CombineMake(5 * (space + scale.x) - (space + scale.x) * 0.5f -
                                    (space * (i - 30) + scale.x * (i - 30)), -25 - z);
                    for (j = 0; j < 5; j++)
                    {
                        int ii = i - 30;
                        if (i < 39)
                        {
                            if (i > 35)
                            {
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                if (j % 2 == 0)
                                {
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 - (z));
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make(i, j, x, y);
                                }
                            }
                            if (i == 34 || i == 33)
                            {
                                x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * ii + scale.x * ii);
                                if (j % 2 == 0)
                                {
                                    y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2 - (z));
                                    AnchorMin = new Vector2(0.5f, 0.5f);
                                    AnchorMAX = new Vector2(0.5f, 0.5f);
                                    Pivot = new Vector2(0.5f, 0.5f);
                                    make(i, j, x, y);
                                }
                            }
                        }
                    }
                }
                // The same extra rows as in the right-hand build, but each row fills from column 9
                // down, and row 2 keeps columns 4-9, so it also has six buttons.
                for (i = 0; i < 5; i++)
                {
                    y = (2 * (space + scale.y) - (space * i + scale.y * i) - sp_y / 2);

                    if (!(i == 3))
                    {
                        CombineMake_D(w, y);
                        for (j = 9; j >= 0; j--)
                        {
                            x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * j + scale.x * j) +
                                (w);
                            AnchorMin = new Vector2(0.5f, 0.5f);
                            AnchorMAX = new Vector2(0.5f, 0.5f);
                            Pivot = new Vector2(0.5f, 0.5f);

                            if (i == 2)
                            {
                                if (j > 3)
                                    make(i, j, x, y);
                            }
                            else
                                make(i, j, x, y);
                        }
                    }
                }
            }
        }

        create_flag = true;
    }

    IEnumerator ButtonInstance_S()
    {
        // Random Shiritori board: one 10 x 5 grid numbered 5 * column + row, from 0 to 49, with no
        // short columns, pages, panels or make_I buttons. Layout_S is read in this numbering.
        yield return StartCoroutine(create());

        int i, j;

        int m = start % 5;
        for (i = start / 5; i < 10; i++)
        {
            if (i != start / 5)
                m = 0;
            for (j = m; j < 5; j++)
            {
                Debug.Log("i :" + i + " j :" + j);
                // The same skip rule as the main build: a slot equal to build_skips[k] is left
                // empty and k moves on.
                if (5 * i + j == build_skips[k])
                {
                    if (k < build_skips.Count - 2)
                        k++;
                    Debug.Log("kkk: " + k);
                    continue;
                }
                float y = (2 * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2);
                float x = 5 * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
                AnchorMin = new Vector2(0.5f, 0.5f);
                AnchorMAX = new Vector2(0.5f, 0.5f);
                Pivot = new Vector2(0.5f, 0.5f);
                make(i, j, x, y);
            }
        }

        create_flag = true;
    }

    //指定された位置にボタンを作る。ついでに位置,大きさを指定
    void make(int i, int j, float x, float y)
    {
        Vector3 position = new Vector3(x, y, 0);
        // Stored at hiragana[making] so the array follows creation order; placement comes from x
        // and y alone.
        hiragana[making] = Instantiate(Button, position, transform.rotation);
        // SetParent with worldPositionStays false keeps the coordinates given to Instantiate as
        // the position inside the parent. The sizeDelta line below replaces the prefab's size with
        // scale.
        hiragana[making].transform.SetParent(parent.transform, false);
        hiragana[making].GetComponent<RectTransform>().sizeDelta = scale;     //大きさを指定
        hiragana[making].GetComponent<RectTransform>().anchorMin = AnchorMin;
        hiragana[making].GetComponent<RectTransform>().anchorMax = AnchorMAX;
        hiragana[making].GetComponent<RectTransform>().pivot = Pivot;
        making++;
    }

    [SerializeField]
    GameObject CombinePanel;

    /// <summary>
    /// The same steps as make, but with the Button_I prefab, stored in Ishiden in order of
    /// making_I, a counter separate from making.
    /// </summary>
    void make_I(float x, float y)
    {
        Vector3 position = new Vector3(x, y, 0);
        Ishiden[making_I] = Instantiate(Button_I, position, transform.rotation);
        Ishiden[making_I].transform.SetParent(parent.transform, false);
        Ishiden[making_I].GetComponent<RectTransform>().sizeDelta = scale;     //大きさを指定
        Ishiden[making_I].GetComponent<RectTransform>().anchorMin = AnchorMin;
        Ishiden[making_I].GetComponent<RectTransform>().anchorMax = AnchorMAX;
        Ishiden[making_I].GetComponent<RectTransform>().pivot = Pivot;
        making_I++;
    }

    /// <summary>
    /// Each call returns the next number from a static counter shared by all callers; after Awake
    /// the first call returns 1001 and the next 1002.
    /// </summary>
    public static int ISDN()
    {
        ISDN_num++;
        return ISDN_num;
    }

    /// <summary>
    /// Works like ISDN but with its own counter, so the two sequences advance independently.
    /// </summary>
    public static int ISDN_Move()
    {
        ISDNMove_num++;
        return ISDNMove_num;
    }

    /// <summary>
    /// Places a CombinePanel at x, y inside the parent, keeping the prefab's size.
    /// </summary>
    void CombineMake(float x, float y)
    {
        Vector3 position = new Vector3(x, y, 0);
        GameObject Obj = Instantiate(CombinePanel, position, transform.rotation);
        Obj.transform.SetParent(parent.transform, false);
    }

    void CombineMake_D(float x, float y)
    {
        Vector3 position = new Vector3(x, y, 0);
        GameObject Obj = Instantiate(CombinePanel, position, transform.rotation);
        // Fixed 715 x 20 size for the bars of the extra rows.
        Obj.GetComponent<RectTransform>().sizeDelta = new Vector2(715f,20);
        Obj.transform.SetParent(parent.transform, false);
    }


    //ボタンの位置のリストから現在の指定ボタンの位置を更新
    public static int WhatNum()
    {
        // Returns the next slot number not listed in number_skips. Example: number_skips = {3, 4,
        // 9, 607}, yournum = 2, whatnum_index = 0. yournum becomes 3, equal to the entry, so the
        // index moves to 1. The loop tries 4, equal to entry 1, so the index moves to 2. It then
        // tries 5, which is neither 4 nor 9, and returns 5.
        yournum += 1;
        if (yournum == number_skips[whatnum_index])
        {
            // The index stops at the last entry, so number_skips[whatnum_index] stays in range,
            // and the loop below ends only through break.
            if (whatnum_index < number_skips.Count - 1)
                whatnum_index += 1;
            // When number_skips holds two or more entries, whatnum_index is at least 1 here, so
            // number_skips[whatnum_index - 1] is valid.
            while (whatnum_index < number_skips.Count)
            {
                yournum += 1;
                // A value equal to the entry just passed is skipped again, so duplicate entries in
                // number_skips do not stop the walk.
                if (yournum == number_skips[whatnum_index - 1])
                    continue;
                else if (yournum != number_skips[whatnum_index])
                    break;
                else
                {
                    if (whatnum_index < number_skips.Count - 1)
                        whatnum_index += 1;
                }
            }
        }
        return yournum;
    }

    //タップしていない方の文字列の位置を指定
    public static int Num()
    {
        // The same walk as WhatNum, on yournum_num with its own pointer num_index, so the two
        // sequences can be at different places on the board.
        yournum_num += 1;
        if (yournum_num == number_skips[num_index])
        {
            if (num_index < number_skips.Count - 1)
                num_index += 1;
            while (num_index < number_skips.Count)
            {
                yournum_num += 1;
                if (yournum_num == number_skips[num_index - 1])
                    continue;
                else if (yournum_num != number_skips[num_index])
                    break;
                else
                {
                    if (num_index < number_skips.Count - 1)
                        num_index += 1;
                }
            }
        }
        return yournum_num;
    }

    /// <summary>
    /// Same skip walk for Button_num using pointer buttonnum_index.
    /// </summary>
    public static void ButtonNum()
    {
        // The same walk again, on Button_num with buttonnum_index. It returns nothing, so callers
        // read Button_num afterwards.
        Button_num += 1;
        if (Button_num == number_skips[buttonnum_index])
        {
            if (buttonnum_index < number_skips.Count - 1)
                buttonnum_index += 1;
            while (buttonnum_index < number_skips.Count)
            {
                Button_num += 1;
                if (Button_num == number_skips[buttonnum_index - 1])
                    continue;
                else if (Button_num != number_skips[buttonnum_index])
                    break;
                else
                {
                    if (buttonnum_index < number_skips.Count - 1)
                        buttonnum_index += 1;
                }
            }
        }
    }

    //オブジェクトを破壊
    public static IEnumerator Destroy()
    {
        // Inside this parameterless static method, Destroy(hiragana[j]) resolves by overload to
        // UnityEngine.Object.Destroy(Object), not to this coroutine.
        for (int j = 0; j < hiragana.Length; j++)
        {
            Destroy(hiragana[j]);
        }
        // Counters go back to their pre-build values. The skip pointers are left alone, and the
        // next create() sets them in either of its branches.
        yournum = -1;
        yournum_num = -1;
        Button_num = 0;
        // Deactivates this creator's GameObject through the static handle set in Awake.
        Creater.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// 総当たりで割り切れる数を検索
    /// </summary>
    private void ConcentrationScaler()
    {
        // Fits a 4:3 card into each of C_x by C_y cells. width and height start as the whole area
        // left after the gaps and sp_y, and x1 and y1 are one cell's share of it.
        width = canvas_width - (C_x + 1) * space;
        height = canvas_height - (sp_y) - (C_y + 1) * space;

        float x1 = (canvas_width - (C_x + 1) * space) / C_x;
        float y1 = (canvas_height - (sp_y) - (C_y + 1) * space) / C_y;
        // The remainder loop (Euclid's method on floats) leaves the common measure of cell width
        // and height in y1. Because the final sizes divide by x1 and y1 again, that value cancels:
        // the card ends up min(width / C_x, (4 / 3) * height / C_y) wide and three quarters of
        // that high.
        float mod = x1 % y1;
        while (mod != 0)
        {
            x1 = y1;
            y1 = mod;
            mod = x1 % y1;
        }
        x1 = y1 * 4;
        y1 = y1 * 3;
        float ratio_w = width / (x1 * C_x);
        float ratio_h = height / (y1 * C_y);
        // The smaller ratio wins, so the grid fits in both directions. Example: a 1600 x 900
        // canvas with C_x = 4 and C_y = 3 gives width = 1575 and height = 830, so width / C_x =
        // 393.75 and (4 / 3) * 830 / 3 ≈ 368.9; the card becomes about 368.9 x 276.7.
        if (ratio_w > ratio_h)
        {
            width = x1 * ratio_h * 1;
            height = y1 * ratio_h * 1;
        }
        else
        {
            width = x1 * ratio_w * 1;
            height = y1 * ratio_w * 1;
        }
        scale = new Vector2(width, height);
    }
    IEnumerator ConcentrationInstance()
    {
        // Waits one frame and then half a second before laying the cards out.
        yield return null;
        yield return new WaitForSeconds(0.5f);

        // A fresh list each time. ConcentrationMaking indexes it by making, so making has to be 0
        // here, as Awake and Game_RePlay leave it.
        ConcentrationPanel = new List<GameObject>();
        C_x = Shinkei_x;
        C_y = Shinkei_y;

        ConcentrationScaler();

        float stx;
        float sty;

        for (int i = 0; i < C_x; i++)
        {
            // Centres the columns on x = 0 and fills from right to left: with C_x = 4 the columns
            // sit at 1.5, 0.5, -0.5 and -1.5 pitches, and with C_x = 3 at 1, 0 and -1.
            if (C_x % 2 == 0)
            {
                stx = (int)(C_x / 2) * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);

            }
            else
            {
                stx = (int)(C_x / 2) * (space + scale.x) - (space * i + scale.x * i);
            }

            for (int j = 0; j < C_y; j++)
            {
                // Rows are centred the same way and shifted down by sp_y / 2: C_y = 3 gives 1, 0
                // and -1 pitches and C_y = 2 gives 0.5 and -0.5, each minus 25.
                if (C_y % 2 != 0)
                {
                    sty = (int)(C_y / 2) * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2;
                    // Yielding the IEnumerator makes Unity run ConcentrationMaking as a nested
                    // coroutine and wait for it, so cards appear one at a time.
                    yield return ConcentrationMaking(stx, sty, i, j);
                }
                else
                {
                    sty = ((int)(C_y / 2) - 0.5f) * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2;
                    yield return ConcentrationMaking(stx, sty, i, j);
                }
                // An extra frame per card, which the karuta build does not add.
                yield return null;
            }
        }
    }

    [SerializeField] GameObject ConcentrationButton;
    [SerializeField] GameObject Button_I;

    IEnumerator ConcentrationMaking(float x, float y, int i, int j)
    {
        // Each card plays the sound effect once as it appears.
        Shiritori_SEAudio.Shinkei_SE(0);
        Vector3 position = new Vector3(x, y, 0);
        Vector3 rot = new Vector3(0, 0, 0);
        // If KC.DataInput is 2 when the card is created, the karuta prefab is used; otherwise the
        // concentration card.
        if(KC.DataInput != 2) ConcentrationPanel.Add(Instantiate(ConcentrationButton, position, Quaternion.Euler(rot)));
        else ConcentrationPanel.Add(Instantiate(KarutaButton, position, Quaternion.Euler(rot)));
        // The card just added is reached through making, which equals the list's count before the
        // Add only when making started at 0 for this list.
        ConcentrationPanel[making].transform.SetParent(parent.transform, false);
        ConcentrationPanel[making].GetComponent<RectTransform>().sizeDelta = scale;
        ConcentrationPanel[making].GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        ConcentrationPanel[making].GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        ConcentrationPanel[making].GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        making++;
        yield return null;
    }

    [SerializeField] GameObject KarutaButton;
    private int making_I;

    public static void PanelDestroy(int num){
       
        // Hides panel num rather than destroying it, so PanelActive can show it again. num follows
        // the i * C_y + j creation order.
        ConcentrationPanel[num].SetActive(false);
        Debug.Log("Consentration___" + num);
    }

    public void PanelActive()
    {
        // Shows every panel again, including the ones PanelDestroy(int) hid.
        foreach (GameObject panel in ConcentrationPanel)
        {
            panel.SetActive(true);
        }
    }

    public void PanelDestroy()
    {
        foreach (GameObject panel in ConcentrationPanel)
        {
            // Destroys every panel object. The list keeps the destroyed references until the next
            // card build replaces it.
            Destroy(panel);
        }
    }

    /// <summary>
    /// Found in Awake. Its DataInput value chooses between the letter board (0) and the karuta grid
    /// (2).
    /// </summary>
    KarutaCreater KC;

    IEnumerator KarutaInstance()
    {
        // The same flow as ConcentrationInstance, but sized by KarutaScaler and without the extra
        // frame per card. ConcentrationMaking picks the karuta prefab as long as KC.DataInput is
        // still 2, the value that made Update start this build.
        yield return null;
        yield return new WaitForSeconds(0.5f);

        ConcentrationPanel = new List<GameObject>();
        C_x = Shinkei_x;
        C_y = Shinkei_y;

        KarutaScaler();

        for (int i = 0; i < C_x; i++)
        {
            float x;
            float y;
            if (C_x % 2 == 0)
                x = (int)(C_x / 2) * (space + scale.x) - (space + scale.x) * 0.5f - (space * i + scale.x * i);
            else
                x = (int)(C_x / 2) * (space + scale.x) - (space * i + scale.x * i);

            for (int j = 0; j < C_y; j++)
            {
                if (C_y % 2 != 0)
                {
                    y = (int)(C_y / 2) * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2;
                    yield return ConcentrationMaking(x, y, i, j);
                }
                else
                {
                    y = ((int)(C_y / 2) - 0.5f) * (space + scale.y) - (space * j + scale.y * j) - sp_y / 2;
                    yield return ConcentrationMaking(x, y, i, j);
                }
            }
        }
        yield return null;
    }

    private void KarutaScaler()
    {
        // The same as ConcentrationScaler, except that the width budget counts C_x + 3 gaps, 10
        // pixels less, so a card limited by width comes out slightly narrower. The x1 and y1 lines
        // still use C_x + 1, but that value cancels out.
        width = canvas_width - (C_x + 3) * space;
        height = canvas_height - (sp_y) - (C_y + 1) * space;

        float x1 = (canvas_width - (C_x + 1) * space) / C_x;
        float y1 = (canvas_height - (sp_y) - (C_y + 1) * space) / C_y;
        float mod = x1 % y1;
        while (mod != 0)
        {
            x1 = y1;
            y1 = mod;
            mod = x1 % y1;
        }
        x1 = y1 * 4;
        y1 = y1 * 3;
        float ratio_w = width / (x1 * C_x);
        float ratio_h = height / (y1 * C_y);
        if (ratio_w > ratio_h)
        {
            width = x1 * ratio_h * 1;
            height = y1 * ratio_h * 1;
        }
        else
        {
            width = x1 * ratio_w * 1;
            height = y1 * ratio_w * 1;
        }
        scale = new Vector2(width, height);
    }

    public static Vector2 Expand_Scale(Vector2 base_size)
    {
        // Repeats the ConcentrationScaler calculation for a fixed 2 x 2 grid, using local counts
        // and a local gap because a static method cannot use the instance fields.
        int C_x = 2, C_y = 2;

        float space = 5;

        float width = canvas_width - (C_x + 1) * space;
        float height = canvas_height - (sp_y) - (C_y + 1) * space;

        float x1 = (canvas_width - (C_x + 1) * space) / C_x;
        float y1 = (canvas_height - (sp_y) - (C_y + 1) * space) / C_y;
        float mod = x1 % y1;
        while (mod != 0)
        {
            x1 = y1;
            y1 = mod;
            mod = x1 % y1;
        }
        x1 = y1 * 4;
        y1 = y1 * 3;
        float ratio_w = width / (x1 * C_x);
        float ratio_h = height / (y1 * C_y);
        if (ratio_w > ratio_h)
        {
            width = x1 * ratio_h * 1;
            height = y1 * ratio_h * 1;
        }
        else
        {
            width = x1 * ratio_w * 1;
            height = y1 * ratio_w * 1;
        }

        Debug.Log("Scaling" + (width / base_size.x) + " : " + (height / base_size.y));
        // Returns how far base_size must be scaled on each axis to reach that 2 x 2 card. On a
        // 1600 x 900 canvas the card is min(1585 / 2, (4 / 3) * 835 / 2) ≈ 556.7 wide and 417.5
        // high, so a base_size of (100, 75) gives about (5.57, 5.57).
        return new Vector2((width / base_size.x), (height / base_size.y));
    }
}
