/*
 * Finds the vibration device on a serial port and keeps the UI in step with the result. A full
 * search walks the port names in order on a pool thread until one matches. For each port it first
 * counts commas in up to 255 received bytes (β1), then sends a query line and checks the reply
 * (β2). A match is stored in VibemanState.vibe_port and its version in a static field. Choosing a
 * port in the COM dropdown cancels a running search and probes only that port. Each search or
 * check first waits for the previous one, which is held in serch_task, and static fields carry the
 * result to later instances through Start.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Ports;
using System.Collections.Generic;

/// <summary>
/// Static fields outlive the instance, so a later instance's Start restores the version, work mode
/// and chosen port index instead of searching again.
/// </summary>
public class VibemanManager_20200826 : MonoBehaviour
{
    //IDフィールド
    [SerializeField]
    private TextMeshProUGUI text_tmp;
    /// <summary>
    /// Count of comma bytes (ASCII 44) read in the β1 stage. It is reset for each port and shared
    /// by both probing methods.
    /// </summary>
    private int commaCount = 0;
    /// <summary>
    /// Set to 1 once a port has matched. It is written on the search's pool thread and read there
    /// to leave the port loop.
    /// </summary>
    private int vibeFoundFlag = 0;
    /// <summary>
    /// Index of the port being probed. The finally in the loop advances it for every port, the
    /// matching one included.
    /// </summary>
    private int number = 0;
    private int number_save = 0;
    private int allnumber = 0;
    /// <summary>
    /// Name of the matched port, or "NotFound_VibeMan" after a full search with no match. The UI
    /// update tests for this sentinel.
    /// </summary>
    private static string _portname;
    private static int _portnum;
    //時間フィールド
    private static bool once_run = false;
    [SerializeField]
    private TextMeshProUGUI time_tmp;
    [SerializeField]
    private TMP_Dropdown work_dropdown_tmp;
    /// <summary>
    /// Work-mode options for each version. The index chosen among them becomes dropdown_value,
    /// which VibemanState reads when it writes.
    /// </summary>
    private List<string> dropdown_list_B1 = new List<string>(1) { "β1 + 振動まくら" };
    private List<string> dropdown_list_B2 = new List<string>(2) { "β2 + 振動まくら", "β2 + スイッチ機器(任意時間)" };
    public static int dropdown_value = 0;
    [SerializeField]
    private Image dropdown_raycastimage;
    /// <summary>
    /// Time in ms, shown with an "ms" suffix and sent in the "8:2:" message when dropdown_value
    /// isn't 0.
    /// </summary>
    public static int vibe_time = 200;
    [SerializeField]
    private TextMeshProUGUI bata_tmp;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite b1_sprite;
    [SerializeField]
    private Sprite b2_sprite;
    /// <summary>
    /// Holds "β1", "β2" or "" for none. The switches in Start and in the UI update key on these
    /// exact strings.
    /// </summary>
    private static string vibeman_ver = "";
    [SerializeField]
    private TMP_Dropdown com_dropdown_tmp;
    /// <summary>
    /// COM dropdown index, kept across instances so Start can reselect it.
    /// </summary>
    public static int comdropdownvalue = 0;
    /// <summary>
    /// Cancels the running full search. It is replaced on each search and disposed by the search
    /// that still owns it when that search ends.
    /// </summary>
    private System.Threading.CancellationTokenSource tokenSource;
    // The last search or single-port check; the next one waits for it, as its probe may still run.
    private Task serch_task = Task.CompletedTask;
    [SerializeField]
    private GameObject vibeman_states;
    private static GameObject VibeMan_Stats;
    //初期化
    void Start()
    {
        // On the first Start this creates the VibemanState object and searches. On later ones it
        // rebuilds both dropdowns from the static results without touching the ports.
        if (!once_run)
        { 
        try
        {
            // VibemanState marks itself DontDestroyOnLoad, so the instance made here survives
            // scene loads.
            Instantiate(vibeman_states, transform.position, transform.rotation);
            work_dropdown_tmp.ClearOptions();
                // Work modes stay disabled until a search reports a version.
                work_dropdown_tmp.interactable = false;
            com_dropdown_tmp.ClearOptions();
            string[] _portList = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string port in _portList)
            {
                com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(port));
            }
                com_dropdown_tmp.value = 0;
            }
        finally
        {
            // In finally, so the search still starts if setting up the dropdowns throws.
            VibeManSerch_Button();
        }
    }
    else
    {
        // Rebuilds the same UI as the end of a search, using the version that the search left in
        // the static field.
        switch (vibeman_ver)
        {
            case "β1":
                image.sprite = b1_sprite;
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.AddOptions(dropdown_list_B1);
                work_dropdown_tmp.interactable = true;
                break;
            case "β2":
                image.sprite = b2_sprite;
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.AddOptions(dropdown_list_B2);
                work_dropdown_tmp.interactable = true;
                break;
            case "":
                bata_tmp.text = "None";
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.interactable = false;
                break;
        }
            // Set after the options are rebuilt, since ClearOptions empties the list that the
            // index refers to.
            work_dropdown_tmp.value = dropdown_value;
            com_dropdown_tmp.ClearOptions();
            string[] _portList = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string port in _portList)
            {
                com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(port));
            }
            com_dropdown_tmp.value = comdropdownvalue;
        }
        
        // ChangeTimeValue(0) only redraws the time label. The check skips this in scenes that have
        // no label.
        if (time_tmp != null)
        {
            ChangeTimeValue(0);
        }
    }

    /// <summary>
    /// Adds value to the shared vibe_time and redraws the label. For example, 200 with -100 gives
    /// 100, shown as "100ms". At exactly 0 a negative step is dropped, so the time stays 0.
    /// </summary>
    public void ChangeTimeValue(int value)
    {
        if (vibe_time == 0 && value < 0)
        {
            value = 0;
        }
        vibe_time += value;
        time_tmp.text = vibe_time.ToString() + "ms";
    }

    /// <summary>
    /// Starts a full search. It cancels the running one through its token, then chains the new one
    /// after serch_task so that the two don't probe ports at the same time.
    /// </summary>
    public void VibeManSerch_Button()
    {
        bata_tmp.text = "";
        // Cleared so that a Start during the search takes the first-run path. The search sets it
        // again when it ends.
        once_run = false;
        if (tokenSource != null)
        {
            tokenSource.Cancel();
            tokenSource.Dispose();
            tokenSource = null;
        }
        tokenSource = new CancellationTokenSource();
        CancellationToken cancelToken = tokenSource.Token;

        vibeFoundFlag = 0;
        serch_task = VibeManSerch(cancelToken, serch_task);
    }

    /// <summary>
    /// Probes each port for β1 and then β2 on a pool thread and stops at the first match. It then
    /// posts the UI update to the main thread.
    /// </summary>
    async Task VibeManSerch(System.Threading.CancellationToken cancelToken, Task last_serch)
    {
        // A cancelled search still finishes the port it is probing, so its end is awaited before
        // these fields and the ports are touched again.
        await Task.WhenAny(last_serch);
        vibeFoundFlag = 0;
        // Set for the duration of the search and cleared in the finally below.
        Image_Rotation.START_ROTATION_FLAG = true;
        // Captured on the main thread before Task.Run is awaited. After ConfigureAwait(false) the
        // rest of this method runs on a pool thread, so UI changes must be posted back through
        // this context.
        System.Threading.SynchronizationContext main_thread = System.Threading.SynchronizationContext.Current;
        Debug.Log("Run");
        // A fresh snapshot of port names. The same list later fills the COM dropdown, so its
        // indices line up with number.
        List<string> _portList = new List<string>();
        _portList.AddRange(SerialPort.GetPortNames());
        allnumber = _portList.Count;
        number = 0;
        _portname = "NotFound_VibeMan";
        // Closes the previously kept port so that the scan can open it again.
        if (VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
        }
        vibeman_ver = "";
        // Task.Run unwraps the async lambda, so this awaits the whole loop, including its delays.
        // A cancellation thrown inside ends this method here, before the UI update.
        await Task.Run(async () =>
{
    foreach (string _portName in _portList)   // ポート一覧の数だけループ
    {
        // Checked only between ports, so a port already being probed finishes first.
        if (cancelToken.IsCancellationRequested)
        {
            Debug.Log("Canceled");
            cancelToken.ThrowIfCancellationRequested();
        }

        if (vibeFoundFlag == 0)
        {
            // The \\.\ prefix is the Windows device path form, which also opens ports numbered
            // above COM9.
            SerialPort port = new SerialPort(@"\\.\" + _portName, 9600, Parity.None, 8, StopBits.One);

            try
            {     
                port.Handshake = Handshake.None;
                // A silent port makes ReadByte throw after 2 s. The catch then lets the β2 stage
                // try the same object.
                port.ReadTimeout = 2000;
                port.RtsEnable = true;
                port.DtrEnable = true;
                commaCount = 0;
                port.Open();

                // β1 stage: the device counts as β1 once 5 comma bytes appear within the first 255
                // bytes read. For example, the stream "1,2,3,4,5,6" matches at the fifth comma.
                for (int i = 0; i < 255; i++)
                {
                    if (port.ReadByte() == 44)
                    {
                        commaCount++;
                    }
                    if (commaCount == 5)       // 送られてきた文字列から,の数が5個じゃない場合は違うポート誤認識した？
                    {
                        Debug.Log("Arduino Find");

                        // The open port is handed to VibemanState, which writes to it later, so
                        // from here it must stay open.
                        VibemanState.vibe_port = port;

                        // The 1 ms timeout applies to later reads on the kept port.
                        port.ReadTimeout = 1;
                        vibeFoundFlag = 1;
                        port.DiscardInBuffer();
                        _portname = _portName;
                        _portnum = number;
                        vibeman_ver = "β1";
                        // Leaves only the byte loop. The port loop is left in the next try.
                        break;
                    }
                }

                port.DiscardInBuffer();
                port.DiscardOutBuffer();
            }
            catch (Exception e)
            {
                Debug.Log("Exception" + e);
                Debug.Log("Vibeman B1 Not Find ");
            }
            finally
            {
                Debug.Log("_portName" + _portName);
                Debug.Log("Vibeman B1 Not Find ");
            }

                try
                {
                    // A β1 match leaves the port loop here, so the β2 query is not sent to it.
                    if (vibeFoundFlag == 1)
                    {
                        break;
                    }
                    // β2 stage: reconfigures the same port object, which is already open if the β1
                    // stage opened it, and sends a query line.
                    port.Handshake = Handshake.None;
                    port.ReadTimeout = 2000;
                    port.WriteTimeout = 500;
                    port.RtsEnable = true;
                    port.DtrEnable = true;
                    commaCount = 0;
                    port.NewLine = "\n";

                    await Task.Delay(1500);
                    port.WriteLine("areyouvibeman");
                    Debug.Log("write");
                    // Waits up to 2 s for a reply ending in "\n". Only the text before the first
                    // '-' is compared, so "iamvibeman2-x" matches.
                    string rl = port.ReadLine();
                    string[] rls = rl.Split('-');
                    Debug.Log("rl" + rl);
                    if (rls[0] == "iamvibeman2")
                    {
                        Debug.Log("Arduino Find");

                        VibemanState.vibe_port = port;


                        port.ReadTimeout = 1;
                        vibeFoundFlag = 1;
                        _portname = _portName;
                        _portnum = number;
                        vibeman_ver = "β2";
                        // This break leaves the port loop, but the finally below still runs, so
                        // number is also advanced for the matching port. The β1 break above does
                        // the same.
                        break;
                    }
                    Debug.Log("read1");
                    // A reply that did not match gets one more read, in case another line arrived
                    // first.
                    rl = port.ReadLine();
                    Debug.Log("rl" + rl);
                    if (rl.Split('-')[0] == "iamvibeman2")
                    {
                        Debug.Log("Arduino Find");
                        VibemanState.vibe_port = port;


                        port.ReadTimeout = 1;
                        vibeFoundFlag = 1;
                        _portname = _portName;
                        _portnum = number;

                        vibeman_ver = "β2";
                        break;
                    }
                    Debug.Log("read2");

                    port.DiscardInBuffer();
                    port.DiscardOutBuffer();
                }
                catch (Exception e)
                {
                    Debug.Log("Exception" + e);
                }
                finally
                {
                    Debug.Log("vibefoundflag" + vibeFoundFlag);
                    // Only a port that did not match is closed here. A matched port now belongs to
                    // VibemanState.
                    if (vibeFoundFlag == 0)
                    {
                        if (port.IsOpen)
                        {
                            port.Close();
                            port.Dispose();
                        }
                    }
                        number++;
                    }
            }
    }
}
  ).ConfigureAwait(false);


        try
        {
            // Post queues the lambda on the main thread and returns at once, so the finally below
            // runs before the UI changes.
            main_thread.Post(
                _ =>
                {
                    if (_portname != "NotFound_VibeMan")
                    {
                        switch (vibeman_ver)
                        {
                            case "β1":
                                image.sprite = b1_sprite;
                                work_dropdown_tmp.ClearOptions();
                                work_dropdown_tmp.AddOptions(dropdown_list_B1);
                                work_dropdown_tmp.interactable = true;
                                break;
                            case "β2":
                                image.sprite = b2_sprite;
                                work_dropdown_tmp.ClearOptions();
                                work_dropdown_tmp.AddOptions(dropdown_list_B2);
                                work_dropdown_tmp.interactable = true;
                                break;
                            case "":
                                bata_tmp.text = "None";
                                work_dropdown_tmp.ClearOptions();
                                work_dropdown_tmp.interactable = false;
                                break;
                        }

                        Debug.Log("SetVibeManPort : " + vibeman_ver);
                    }else
                    {
                        // No match: clears the picture and disables the work modes.
                        image.sprite = null;
                        bata_tmp.text = "None";
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = false;
                    }

                    com_dropdown_tmp.ClearOptions();
                    // Refilled from the scanned list, so the dropdown indices match the values of
                    // number.
                    com_dropdown_tmp.AddOptions(_portList);
                    Debug.Log("_portList.IndexOf(_portname) " + _portList.IndexOf(_portname));
                    Debug.Log("number " + (number - 1));
                    // number was advanced past the match, so number - 1 is the match's index. With
                    // ports COM1 and COM3 and a match on COM3, number ends at 2 and index 1 is
                    // selected. With no match, number equals the port count, so the last port is
                    // selected.
                    com_dropdown_tmp.value = number - 1;
                    comdropdownvalue = number - 1;
                    
                },
                null
            );
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
        finally
        {
            // Lets a later Start take the restore path.
            once_run = true;
            Image_Rotation.START_ROTATION_FLAG = false;
            // A newer search has its own token source, which stays for it to be cancelled.
            if (tokenSource != null && tokenSource.Token == cancelToken)
            {
                tokenSource.Dispose();
                tokenSource = null;
            }
        }
        Image_Rotation.START_ROTATION_FLAG = false;
    }

    private static void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
    {
        var _port = (SerialPort)sender;
        string outData = _port.ReadLine();
        Debug.Log("data" + outData);
    }
    //フレーム毎回呼ばれる
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.F))
        {
            Debug.Log("F");
            VibeManSerch_Button();
        }
        if (number_save != number)
        {
            number_save = number;
        }
    }

    /// <summary>
    /// Cancels any search, then closes the kept port. If no port was ever found, vibe_port is null,
    /// the property access throws, and the catch logs it.
    /// </summary>
    void OnApplicationQuit()
    {
        if (tokenSource != null)
        {
            tokenSource.Cancel();
            tokenSource.Dispose();
            tokenSource = null;
        }
        try
        {
            if (VibemanState.vibe_port.IsOpen)
            {
                VibemanState.vibe_port.Close();
                VibemanState.vibe_port.Dispose();
            }
        }
        catch (Exception e)
        {
            Debug.Log("error:" + e);
        }
    }
    /// <summary>
    /// Stores the work mode for VibemanState.Write_Messeage, where index 0 sends "9" and any other
    /// index sends the timed "8:2:" message. Index 1, β2's second option, also disables
    /// dropdown_raycastimage; every other index enables it again.
    /// </summary>
    public void DropDownValueChange()
    {
        dropdown_value = work_dropdown_tmp.value;
        if (work_dropdown_tmp.value == 1)
        {
            dropdown_raycastimage.enabled = false;
        }
        else
        {
            dropdown_raycastimage.enabled = true;
            
        }
    }
    /// <summary>
    /// Probes only the port shown in the dropdown. It cancels a running full search, which stops
    /// before its next port, and chains the check after serch_task.
    /// </summary>
    public void COMport_DropDownChange()
    {
        if (tokenSource != null)
        {
            tokenSource.Cancel();
            tokenSource.Dispose();
            tokenSource = null;
        }
        serch_task = ComIsVibeman(com_dropdown_tmp.captionText.text, serch_task);
        comdropdownvalue = com_dropdown_tmp.value;
    }

    /// <summary>
    /// Runs the same β1-then-β2 probe on a single port. Without ConfigureAwait(false), the code
    /// after each await resumes on the captured context, which is why this method sets the UI
    /// directly.
    /// </summary>
    async Task ComIsVibeman(String _portName, Task last_serch)
    {
        await Task.WhenAny(last_serch);
        // This local hides the static _portname, so a single-port check leaves the field from the
        // last full search unchanged.
        string _portname = "NotFound_VibeMan";
        SerialPort port = new SerialPort(@"\\.\" + _portName, 9600, Parity.None, 8, StopBits.One);
        Image_Rotation.START_ROTATION_FLAG = true;

        if (VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
        }
        vibeman_ver = "";
        try
        {
            port.Handshake = Handshake.None;
            port.ReadTimeout = 2000;
            port.RtsEnable = true;
            port.DtrEnable = true;
            commaCount = 0;
            port.Open();

            for (int i = 0; i < 255; i++)
            {
                if (port.ReadByte() == 44)
                {
                    commaCount++;
                }
                if (commaCount == 5)       // 送られてきた文字列から,の数が5個じゃない場合は違うポート誤認識した？
                {
                    Debug.Log("Arduino Find");

                    VibemanState.vibe_port = port;

                    port.ReadTimeout = 1;
                    vibeFoundFlag = 1;
                    port.DiscardInBuffer();
                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = "β1";
                }
            }

            port.DiscardInBuffer();
            port.DiscardOutBuffer();
        }
        catch (Exception e)
        {
            Debug.Log("Exception" + e);
            Debug.Log("Vibeman B1 Not Find ");
        }
        finally
        {
            Debug.Log("_portName" + _portName);
            Debug.Log("Vibeman B1 Not Find ");
        }

        // A β1 match skips the β2 stage, so the port keeps its 1 ms timeout and gets no query.
        if (_portname == "NotFound_VibeMan")
        {
        try
        {
            port.Handshake = Handshake.None;
            port.ReadTimeout = 2000;
            port.WriteTimeout = 500;
            port.RtsEnable = true;
            port.DtrEnable = true;
            commaCount = 0;
            port.NewLine = "\n";

            await Task.Delay(1500);
            port.WriteLine("areyouvibeman");
            Debug.Log("write");
            string rl = port.ReadLine();
            string[] rls = rl.Split('-');
            Debug.Log("rl" + rl);
            if (rls[0] == "iamvibeman2")
            {
                Debug.Log("Arduino Find");

                VibemanState.vibe_port = port;


                port.ReadTimeout = 1;
                vibeFoundFlag = 1;
                _portname = _portName;
                _portnum = number;
                vibeman_ver = "β2";
            }
            else
            {

                Debug.Log("read1");
                rl = port.ReadLine();
                Debug.Log("rl" + rl);
                if (rl.Split('-')[0] == "iamvibeman2")
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;


                    port.ReadTimeout = 1;
                    vibeFoundFlag = 1;
                    _portname = _portName;
                    _portnum = number;

                    vibeman_ver = "β2";
                }
                Debug.Log("read2");
            }
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
        }
        catch (Exception e)
        {
            Debug.Log("Exception" + e);
        }
        finally
        {
            Debug.Log("vibefoundflag" + vibeFoundFlag);
        }
        }
        try
        {
            if (_portname != "NotFound_VibeMan")
            {
                switch (vibeman_ver)
                {
                    case "β1":
                        image.sprite = b1_sprite;
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = true;
                        work_dropdown_tmp.AddOptions(dropdown_list_B1);
                        break;
                    case "β2":
                        image.sprite = b2_sprite;
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = true;
                        work_dropdown_tmp.AddOptions(dropdown_list_B2);
                        break;
                    case "":
                        bata_tmp.text = "None";
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = false;
                        break;
                }
                Debug.Log("SetVibeManPort : " + vibeman_ver);
            }
            else
            {
                // No match on the chosen port, so it is closed here because nothing else holds it.
                image.sprite = null;
                bata_tmp.text = "None";
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.interactable = false;
                if (port.IsOpen)
                {
                    port.Close();
                    port.Dispose();
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        finally
        {
            once_run = true;
            Image_Rotation.START_ROTATION_FLAG = false;
            // Re-read after the check so that the saved index is the dropdown's current one.
            comdropdownvalue = com_dropdown_tmp.value;
            Debug.Log(comdropdownvalue);
        }
    }
}
