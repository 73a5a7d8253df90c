/*
 * Keeps general gaze settings as child elements of a General root in an XML file beside the data
 * folder. Awake makes sure the file exists and writes default values through Generation when it is
 * missing. Save and Load open the whole file and find the element named after a GeneralSetting
 * value, and Save then writes the file back. Values travel as strings, so callers do any parsing.
 */
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SettingRepository : MonoBehaviour
{
    /// <summary>
    /// 設定ファイルへのファイルパス
    /// </summary>
    const string SavePath = "/../YOUR_RESOURCES/Settings/GeneralSetting.xml";
    const string Player = "General";

    private void Awake()
    {
        Check_ExitFile(Application.dataPath + SavePath);
    }
    
    //XMLファイルを作成
    private static void Check_ExitFile(string path)
    {
        // 該当ディレクトリが無いときは作成
        if (!Directory.Exists(path))
        { Directory.CreateDirectory(Path.GetDirectoryName(path)); }

        // 該当ファイルが無いなら
        if (!File.Exists(path))
        {
            Generation(path);
        }
    }
    
    //gazeの情報
    public enum GeneralSetting
    {
        /// <summary>
        /// None gets no element in the generated file, so Save and Load need one of the other
        /// values.
        /// </summary>
        None = 0,
        /// <summary>
        /// Element names are these member names, so renaming a member makes Load and Save miss that
        /// value in files already written.
        /// </summary>
        GazeTraceEnable,
        GazeTraceTime,
        GazeTraceWidth, 
        GazeTraceColor,
        GazeView,
        GazeViewImageNumber,
    }

    //xmlファイルへの生成
    public static void Generation(string full_path)
    {
        var xml_document = new XDocument(new XDeclaration("1.0", "utf-8", "true"),
                new XElement(Player,
                    new XElement(GeneralSetting.GazeTraceEnable.ToString(), 0), 
                    new XElement(GeneralSetting.GazeTraceTime.ToString(), 3),
                    new XElement(GeneralSetting.GazeTraceWidth.ToString(), 5), 
                    new XElement(GeneralSetting.GazeTraceColor.ToString(), 1), 
                    new XElement(GeneralSetting.GazeView.ToString(), default(bool)), 
                    new XElement(GeneralSetting.GazeViewImageNumber.ToString(), 0))
                    
        );
        xml_document.Save(full_path);
    }
    
    //xmlファイルへのセーブ
    public static void Save(GeneralSetting setting, string to_value)
    {
        var to_path = Application.dataPath + SavePath;
        // Unlike Load, Save does not create the file, so it relies on Awake or an earlier Load
        // having done so.
        var save_data = XElement.Load(to_path);
        save_data.Element(setting.ToString()).Value = to_value;
        save_data.Save(to_path);
    }

    //xmlファイルからのロード
    public static string Load(GeneralSetting setting)
    {
        var to_path = Application.dataPath + SavePath;
        Check_ExitFile(to_path);
        return XElement.Load(to_path).Element(setting.ToString()).Value; 
    }
}

public class ShinkeiAudio : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
