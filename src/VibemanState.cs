/*
 * Holds the serial port found by the search for the whole run and sends commands to it. The object
 * survives scene loads, pressing Space sends a command, and quitting closes the port.
 */
using System;
using System.IO.Ports;
using UnityEngine;

public class VibemanState : MonoBehaviour
{
    /// <summary>
    /// Set by the search in VibemanManager_20200826; null until a search first finds a device.
    /// </summary>
    public static SerialPort vibe_port;
    void Start()
    {
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// The message argument is replaced: work mode 0 sends "9", and any other mode sends "8:2:"
    /// plus vibe_time, for example "8:2:200". Write errors, including a closed or null port, are
    /// only logged.
    /// </summary>
    public static void Write_Messeage(string message)
    {
        if (VibemanManager_20200826.dropdown_value == 0)
        {
            message = "9";
        }
        else
        {
            message = "8:2:" + VibemanManager_20200826.vibe_time.ToString();
        }
        try
        {
            vibe_port.WriteLine(message);
        }
        catch (Exception e)
        {
            Debug.Log("Error" + e);
        }
    }

    /// <summary>
    /// A null port throws inside the try, and the exception is only logged.
    /// </summary>
    public static void SelialPort_Close()
    {
        try
        {
            if (vibe_port.IsOpen)
            {
                vibe_port.Close();
                vibe_port.Dispose();
            }
        }
        catch (Exception e)
        {
            Debug.Log("error:" + e);
        }
    }

    public static void SelialPort_Open()
    {
        try
        {
            if (!vibe_port.IsOpen)
            {
                vibe_port.Open();
            }

        }
        catch (Exception e)
        {
            Debug.Log("error:" + e);
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Write_Messeage("9");
        }
    }
    void OnApplicationQuit()
    {
        SelialPort_Close();
    }
}
