/*
 * Loads saved option values through SaveGame, and through SettingRepository for the gaze trace,
 * publishes them as static fields that other scripts read, and keeps the option screen's sliders,
 * dropdowns and highlight images in step with them. Awake restores the four panel colors and the
 * panel flags and builds the image-folder toggles. Start then applies the remaining saved values
 * and builds one AudioSetting per mixer group, each binding a slider, a text and an icon to a
 * saved AudioProfile. Slider values on a 0–100 scale become mixer decibels through a square-root
 * curve. MixerChange steps a shared four-state BGM/SE mute cycle, working on the live sliders in
 * scene 0 and on saved profiles in other scenes, while layout lists, card grid sizes and a CSV
 * time record are kept as well.
 */
using BayatGames.SaveGameFree;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class OptionManager : MonoBehaviour
{
    /// <summary>
    /// Key prefix for saved AudioProfile entries: the full key is this prefix plus a mixer
    /// parameter name. The static MixerChange builds its keys from this copy, so it must stay equal
    /// to the one inside AudioSetting, or the two would read and write different entries.
    /// </summary>
    private const string audioprofile = "AUDIO_PROFILE_";

    /// <summary>
    /// Four panel colors, one per slot. Push_ChangeColor only ever stores white, black or the color
    /// used as the slot 0 default, and the highlight loops map any other value to the third button
    /// of a slot.
    /// </summary>
    public static Color[] Color = new Color[4];

    /// <summary>
    /// Raised by Push_ChangeColor; nothing in this class lowers it again.
    /// </summary>
    public static bool changecolor_flag = false;
    /// <summary>
    /// True while the option canvas is shown; Push_OptionButton flips it on each press.
    /// </summary>
    private bool option_flag;
    public GameObject[] OptionButton;
    public GameObject OptionCanbas;
    public Image[] colorButton;
    public Image[] NoImageButton;

    /// <summary>
    /// Saved as "panelimageflag"; NoImageButton[1] is the highlighted button when this is true and
    /// NoImageButton[0] when it is false.
    /// </summary>
    public static bool PanelImage_flag;

    public Image[] NoWordButton;
    public static bool PanelWord_flag;

    public static string WhatVoice;
    /// <summary>
    /// Dwell time in seconds. DwellTime_Slider holds tenths, so a slider value of 30 means 3.0 s.
    /// </summary>
    public static float DwellTime;
    public Slider DwellTime_Slider;
    public TextMeshProUGUI DwellTime_Text;
    public static int DwellImage_num;
    /// <summary>
    /// Set true by DwellImage, Dwell_NoUSE and DefaltSettingValue; nothing in this class sets it
    /// false.
    /// </summary>
    public static bool DwellImage_flag;
    public static Color DwellColor;
    public GameObject DwellColor_Now;
    public Scrollbar Scrollbar_Vartical;

    //--------------------------------Audio Setting--------------------
    [SerializeField]
    private AudioMixer aud_mixer;
    [SerializeField]
    private Sprite[] v_images;
    [SerializeField]
    private Slider[] Vol_Slider;
    [SerializeField]
    private TextMeshProUGUI[] Vol_Text;
    [SerializeField]
    private Image[] Vol_Image;

    /// <summary>
    /// Static copies of the serialized mixer and icon sprites, filled by Init_AudioSetting.
    /// AudioSetting is a nested class with no outer instance, so it reaches them through these
    /// fields; they must be set before any AudioSetting is built, because its constructor already
    /// updates the icon and the mixer.
    /// </summary>
    private static AudioMixer audiomixer;
    private static Sprite[] volumeimages;
    /// <summary>
    /// Current BGM/SE mute state: 0 neither muted, 1 only BGM muted, 2 only SE muted, 3 both muted.
    /// NumCheck derives it from the saved profiles and MixerChange advances it 0→1→2→3→0.
    /// </summary>
    public static int num_static = 0;
    /// <summary>
    /// Exposed mixer parameter names, also used as suffixes of the saved profile keys. NumCheck and
    /// MixerChange treat index 0 as BGM and index 1 as SE; index 2 is never touched by the mute
    /// cycle.
    /// </summary>
    private static string[] mixName_static = { "BGMVol", "SEVol", "VoiceVol" };
    /// <summary>
    /// One AudioSetting per entry of mixName_static, in the same order, built by Init_AudioSetting.
    /// MixerChange touches these objects only while scene 0 is active; in other scenes it works on
    /// the saved profiles instead.
    /// </summary>
    private static AudioSetting[] audiosetting;

    //--------------------Audio Profile-------------------
    private class AudioProfile
    {
        /// <summary>
        /// Persisted per mixer group. mixer_volume keeps the last slider value set while unmuted
        /// (0–100) and survives a mute, so unmuting can restore it; mixer_mute is stored beside it
        /// and does not change the volume.
        /// </summary>
        public string mixer_name { private set; get; }
        public float mixer_volume { private set; get; }
        public bool mixer_mute { private set; get; }

        public AudioProfile(string mixer_name)
        {
            this.mixer_name = mixer_name;
        }
        public AudioProfile(string mixer_name, float mixer_volume, bool mixer_mute)
        {
            this.mixer_name = mixer_name;
            this.mixer_volume = mixer_volume;
            this.mixer_mute = mixer_mute;
        }

        public void volume_change(float value)
        {
            mixer_volume = value;
        }
        public void flag_change(bool value)
        {
            mixer_mute = value;
        }
    }

    /// <summary>
    /// Binds one mixer group's slider, value text and icon to its saved profile. The constructor,
    /// slider changes and mute toggles each end in VolumeImage_Change, which refreshes the text and
    /// icon and then pushes the slider value to the mixer.
    /// </summary>
    private class AudioSetting
    {
        /// <summary>
        /// Must equal the outer audioprofile constant so that MixerChange finds the profiles saved
        /// here.
        /// </summary>
        private const string audioprofile = "AUDIO_PROFILE_";

        private float min = -80f, max = 20f, center;
        private Slider slider { set; get; }
        private TextMeshProUGUI text_tmp { set; get; }
        private Image volume_image { set; get; }
        public AudioProfile ap { set; get; }
        public int my_number { private set; get; }

        public AudioSetting(int number, string name_ap, Slider sl, TextMeshProUGUI tx, Image img)
        {
            slider = sl;
            text_tmp = tx;
            volume_image = img;

            my_number = number;

            // A null load means nothing is saved under this key yet. A new unmuted profile is then
            // seeded from the slider's scene value and saved at once; MixerChange later relies on
            // this entry existing when it runs outside scene 0.
            if (SaveGame.Load<AudioProfile>(audioprofile + name_ap) == null)
            {
                ap = new AudioProfile(name_ap, slider.value, false);
                SaveGame.Save<AudioProfile>(audioprofile + ap.mixer_name, ap);
            }
            else
            {
                // An existing profile wins over the scene value: its stored volume is pushed into
                // the slider.
                ap = SaveGame.Load<AudioProfile>(audioprofile + name_ap);
                slider.value = ap.mixer_volume;
            }

            // A muted group shows 0 on its slider while the profile keeps its stored volume for
            // unmuting.
            if (ap.mixer_mute)
            {
                slider.value = 0;
            }

            // Applies the starting value to text, icon and mixer right away, so the mixer matches
            // the saved state before any user input arrives.
            VolumeImage_Change(slider.value);
        }

        public void Slider_ValueChange()
        {
            Debug.Log("Slider_Change");

            // While muted the stored volume is left alone, so the value restored by unmuting is
            // the one from before the mute. The profile is saved in either case, and the text,
            // icon and mixer follow the slider.
            if (!ap.mixer_mute) {
                ap.volume_change(slider.value);
            }
            SaveGame.Save<AudioProfile>(audioprofile + ap.mixer_name, ap);
            VolumeImage_Change(slider.value);
        }

        public void Slider_ValueChange_Button(bool up)
        {
            // Moves by 10 on the 0–100 scale; Unity's Slider clamps the value at its limits, so 95
            // up becomes 100 if that is the maximum.
            if (up)
            {
                slider.value += 10;
            }
            else
            {
                slider.value -= 10;
            }
        }
        public void Slider_Mute()
        {
            Debug.Log("Mute_" + ap.mixer_mute);
            // The mute flag is changed before the slider moves, so a value-changed handler that
            // runs Slider_ValueChange already sees the new state: muting keeps the stored volume
            // instead of saving 0, and unmuting stores the same volume it restores.
            if (!ap.mixer_mute) {
                ap.flag_change(true);
                slider.value = 0;
            }
            else
            {
                ap.flag_change(false);
                slider.value = ap.mixer_volume;
            }
            SaveGame.Save<AudioProfile>(audioprofile + ap.mixer_name, ap);
            VolumeImage_Change(slider.value);
        }

        public void VolumeImage_Change(float value)
        {
            // Shows the slider value rounded to a whole number, e.g. 49.6 becomes "50".
            text_tmp.text = value.ToString("F0");

            // Picks one of four icons by range: above 66.6 uses sprite 3, above 33.3 sprite 2,
            // from 0.8 upward sprite 1 and anything lower sprite 0; e.g. 50 → sprite 2 and 0.5 →
            // sprite 0. volumeimages therefore needs at least four sprites.
            if (value > 66.6f)
            {
                volume_image.sprite = volumeimages[3];
            }
            else if (value > 33.3f)
            {
                volume_image.sprite = volumeimages[2];
            }
            else if (value >= 0.8f)
            {
                volume_image.sprite = volumeimages[1];
            }
            else
            {
                volume_image.sprite = volumeimages[0];
            }

            // The mixer is set from the slider itself, not from the value passed in, which only
            // drives the text and icon.
            MixerValue_Change();
        }

        public void MixerValue_Change()
        {
            // Maps the 0–100 slider to decibels as sqrt(v/100)·100 − 80: 0 → −80 dB, 36 → −20 dB,
            // 64 → 0 dB, 100 → +20 dB.
            float value = slider.value / 100f;
            float volume = (Mathf.Sqrt(value) * 100f) - 80f;
            Debug.Log("set_value" + value.ToString());
            
            // AudioMixer.SetFloat returns false when no exposed parameter has this name; the call
            // is then tried once more and its result is only logged.
            bool done =  audiomixer.SetFloat(ap.mixer_name, volume);
            if (done)
            {
                Debug.Log("set_Float:"+ done.ToString());
            }
            else
            {
                Debug.Log("set_Float:" + done.ToString());
                done = audiomixer.SetFloat(ap.mixer_name, volume);
                Debug.Log("re_set_Float:" + done.ToString());
            }
            


        }

    }

    [SerializeField]
    public GameObject Mousemove;

    /// <summary>
    /// Index 0 is highlighted for the 800-wide mode and index 1 for the 1600-wide mode in
    /// WidthModeToggle.
    /// </summary>
    [SerializeField]
    private Image[] WidthMode_Button_image;
    public GameObject MoveCanvasUI;
    [SerializeField]
    private GameObject TitleMovePanel;
    [SerializeField]
    private GameObject TitleMovePanelSlider;
    [SerializeField]
    private GameObject TitleMovePanelWay;
    [SerializeField]
    private Image[] MoveWay_image;
    [SerializeField]
    private Slider movepanellength;

    /// <summary>
    /// Indexed by TabChange: tab n from 1 to 4 shows TabPanel[n − 1], tab 0 shows none, so Tab
    /// needs five entries and TabPanel four.
    /// </summary>
    public GameObject[] Tab;
    public GameObject[] TabPanel;
    [SerializeField]
    private AudioSource OptionAudio;

    public TMP_Dropdown Shinkei_dropdown;
    [SerializeField]
    private TextMeshProUGUI time_record;
    /// <summary>
    /// Indices 0, 1, 3 and 4 hold card counts saved under their own keys, with index 0 sharing
    /// "shinkeidropdown" with Shinkei_dropdown; index 2 is the COM strength selector.
    /// </summary>
    public TMP_Dropdown[] Title_dropdown;

    /// <summary>
    /// Static copy made in Start so that Title_DropDown_C1 can reach the title dropdowns by index.
    /// </summary>
    private static TMP_Dropdown[] title_dropdowns;
    /// <summary>
    /// Sorted lists of panel indices toggled by the layout methods and saved under "layout" and
    /// "layouts". Being static they outlive a scene reload, and DefaltSettingValue keeps the
    /// current list when nothing is saved. Layout_S is held to at most 46 entries.
    /// </summary>
    public static List<int> Layout = new List<int>();
    public static List<int> Layout_S = new List<int>();
    public static bool Create_Left = false;
    public static bool Random_S_flag = false;
    /// <summary>
    /// Either 800 or 1600, set by WidthModeToggle; the main canvas height stays at 450.
    /// </summary>
    public static float Canvas_size_width = 800f;
    public static bool MoveWayBool = true;
    public static float value_panellength = 8;


    /// <summary>
    /// Card grid columns and rows. Title_DropDown_C1 picks pairs whose product is the chosen card
    /// count, e.g. 18 cards → 6 × 3, and ShinkeiLayoutValue adjusts them one axis at a time.
    /// </summary>
    public static int Shinkei_x = 2;
    public static int Shinkei_y = 2;

    public Image[] Create_image;
    public Image[] Random_S_image;

    [SerializeField]
    private GameObject[] FreeMovePanels;

    public GameObject MainCanvas;

    [SerializeField]
    private Slider[] Shinkei_layout_slider;
    [SerializeField]
    private TextMeshProUGUI[] Shinkei_layout_text;


    //* Audio　Setting
    public Slider VoiceSpeedSlider;
    public TextMeshProUGUI V_Text;
    /// <summary>
    /// Speech rate factor; VoiceSpeedSlider holds percent, so 100 on the slider means 1.0.
    /// </summary>
    public static float VoiceSpeed = 1.0f;
    public static bool ScanMode_flag = true;

    /// <summary>
    /// Set once every AudioSetting exists. ValueChange ignores slider events until then, so events
    /// raised while the constructors move the sliders are not passed on.
    /// </summary>
    private bool complete;

    /// <summary>
    /// Instance access to a static field, so every OptionManager shares one strength level. The
    /// value is the selected index of the strength dropdown and indexes strong_image.
    /// </summary>
    public int COM_Strong { get { return strong; } set { strong = value; } }
    private static int strong;



    [SerializeField]
    private Slider correctwaittime_concent_slider;
    [SerializeField]
    private TextMeshProUGUI correctwaittime_concent_tmp;
    /// <summary>
    /// Seconds; its slider holds tenths. A stored 0 counts as unsaved and is replaced by 5 in
    /// DefaltSettingValue.
    /// </summary>
    public static float waittime_concent;

    private const string CORRECTWAITTIME_CONCENTRATION = "correctwaittime_concent";

    public static bool Dwell_NotUse;
    [SerializeField]
    private Image[] Dwell_NotUse_Image;

    [SerializeField]
    private Image[] callingtext_image;

    public static bool callingtext_flag;

    private const string CALLINGTEXT = "callingtext";
    [SerializeField]
    private TextMeshProUGUI callingroop_tmp;
    private const string CALLINGROOP = "callroop";
    /// <summary>
    /// Kept between 1 and 5 by CallingRoop; a stored 0 counts as unsaved and becomes 3 at start.
    /// </summary>
    public static int callingroop;
    [SerializeField]
    private Slider correctwaittime_karuta_slider;
    [SerializeField]
    private TextMeshProUGUI correctwaittime_karuta_tmp;
    /// <summary>
    /// Seconds with a tenths slider, defaulted the same way as waittime_concent.
    /// </summary>
    public static float waittime_karuta;

    private const string CORRECTWAITTIME_KARUTA = "correctwaittime_karuta";


    private Color on_color = new Color(1f, 1f, 1f), off_color = new Color(0.3f, 0.3f, 0.3f);

    [SerializeField]
    private Image bgmfild_image;
    [SerializeField]
    private Toggle record_toggle;

    [SerializeField]
    private TMP_Dropdown gazeTraceColor_Dropdown;
    [SerializeField]
    private Slider gazeTraceTime_Slider;
    [SerializeField]
    private Button[] gazeTraceTime_Btn;
    [SerializeField]
    private TextMeshProUGUI gazeTraceTime_Text;
    [SerializeField]
    private Slider gazeTraceWidth_Slider;
    [SerializeField]
    private Button[] gazeTraceWidth_Btn;
    [SerializeField]
    private TextMeshProUGUI gazeTraceWidth_Text;
    [SerializeField]
    private Slider gazeTraceEnable_Slider;
    [SerializeField]
    private Sprite spriteImage;

    /// <summary>
    /// Gaze trace settings mirrored from the controls built in GazeTrace_Init: time 1–10 s, on/off
    /// from the enable slider, one of eight colors, and width 1–20 px.
    /// </summary>
    public static float GazeTrace_Time;
    public static bool GazeTrace_Flag;
    public static Color GazeTrace_Color;
    public static float GazeTrace_Width;

    [SerializeField]
    private Sprite[] strong_image;
    [SerializeField]
    private Image[] strong_i;
    /// <summary>
    /// False until the first COM_Strong_DropDown call has built its options; that first call loads
    /// the saved level and later calls save it.
    /// </summary>
    private bool strong_dropdown_built;


    /// <summary>
    /// One entry per folder found by ImageFile, filled in Awake; each entry's use flag follows its
    /// toggle row in the option screen.
    /// </summary>
    public static List<ImageProfile> ImageFile_Profile_List;

    /// <summary>
    /// Folder name, built path and whether the folder is in use. The flag is saved under the bare
    /// folder name as key.
    /// </summary>
    public class ImageProfile
    {
        public bool use_flag { private set; get; }
        public string name { private set; get; }
        public string path { private set; get; }

        public ImageProfile(bool use_flag, string name, string path)
        {
            this.use_flag = use_flag;
            this.name = name;
            this.path = path;
            Debug.Log("Name_" + name + " : Path_" + path);
        }

        public void use_flag_change(bool value)
        {
            use_flag = value;
        }
    }

    /// <summary>
    /// Walks the folder tree below YOUR_RESOURCES, relative to the process working directory, depth
    /// first, and maps each folder name to its path. Any folder named BGM is skipped together with
    /// everything below it.
    /// </summary>
    public class ImageFile
    {
        private const string save = "ImageFileName";
        private const string defalt = "Defalt";
        private const string file_path = ".\\YOUR_RESOURCES";
        private List<string> reject_file = new List<string>() { "BGM" };

        /// <summary>
        /// Keys are bare folder names from every depth, so names must be unique across the whole
        /// tree: Dictionary.Add throws on a repeated key.
        /// </summary>
        public Dictionary<string, string> file_name_path_dic { private set; get; }
        private TMP_Dropdown drp;

        public ImageFile(TMP_Dropdown drp)
        {
            this.drp = drp;
            file_name_path_dic = ImageFile_Load();
        }

        /// <summary>
        /// Directory.EnumerateDirectories throws when YOUR_RESOURCES does not exist, so the folder
        /// must be present. Top-level folders are added first, then each subtree through
        /// LoadSubDirectry; e.g. a folder a holding b gives "a" → .\YOUR_RESOURCES\a and "b" →
        /// .\YOUR_RESOURCES\a\b.
        /// </summary>
        private Dictionary<string, string> ImageFile_Load()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            var dirs = Directory.EnumerateDirectories(file_path);
            foreach (string dir in dirs)
            {
                // The last part after a separator is the folder name, which is both key and
                // display text.
                string[] dir_parts = dir.Split('\\', '/');
                if (!reject_file.Contains(dir_parts[dir_parts.Length - 1]))
                {
                    // The stored path is rebuilt from the fixed root with backslashes rather than
                    // taken from the enumerated string.
                    dic.Add(dir_parts[dir_parts.Length - 1], ".\\YOUR_RESOURCES\\" + dir_parts[dir_parts.Length - 1]);
                    LoadSubDirectry(".\\YOUR_RESOURCES\\" + dir_parts[dir_parts.Length - 1], dic);
                }

            }

            return dic;
        }

        /// <summary>
        /// Recursive step: each child of path is stored as path + "\" + name, so the stored path
        /// grows by one segment per level, and the BGM rule applies at every depth.
        /// </summary>
        private void LoadSubDirectry(string path, Dictionary<string, string> dic)
        {
            var dirs = Directory.EnumerateDirectories(path);

            foreach (string dir in dirs)
            {
                string[] dir_parts = dir.Split('\\', '/');
                if (!reject_file.Contains(dir_parts[dir_parts.Length - 1]))
                {
                    dic.Add(dir_parts[dir_parts.Length - 1], path + "\\" + dir_parts[dir_parts.Length - 1]);
                    LoadSubDirectry(path + "\\" + dir_parts[dir_parts.Length - 1], dic);
                }

            }
        }
    }


    [SerializeField]
    private GameObject file_directory_obj;
    [SerializeField]
    private Transform file_directory_parent;
    [SerializeField]
    private TMP_Dropdown imagefile_drp;

    /// <summary>
    /// Runs before any Start in the scene, so the colors, panel flags and folder profile list are
    /// ready when other scripts start. Slot 0 defaults to the third color choice, slot 1 to black
    /// and slots 2 and 3 to white; Push_DefaltColor restores the same set.
    /// </summary>
    private void Awake()
    {
        Color[0] = SaveGame.Load<Color>("color0", new Color(1 / 255f, 207 / 255f, 1f));
        Color[1] = SaveGame.Load<Color>("color1", new Color(0f, 0f, 0f, 1f));
        Color[2] = SaveGame.Load<Color>("color2", new Color(1f, 1f, 1f, 1f));
        Color[3] = SaveGame.Load<Color>("color3", new Color(1f, 1f, 1f, 1f));

        PanelImage_flag = SaveGame.Load<bool>("panelimageflag", false);
        PanelWord_flag = SaveGame.Load<bool>("panelwordflag", false);
        // Builds the folder toggle rows; YOUR_RESOURCES must exist at this point or the directory
        // scan throws.
        ImageFile_Load();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Stored before anything else, since Title_DropDown_C1 reads the dropdowns through this
        // static and can run as soon as their values are set.
        title_dropdowns = Title_dropdown;

        DefaltSettingValue();

        // Built after the other settings, once the scene's UI references have been filled in.
        Init_AudioSetting();
    }

    /// <summary>
    /// Pushes saved values into the statics and the option controls. Several helpers it calls, such
    /// as WidthModeToggle, Dwell_NoUSE and ScrollWay, save their value again, and the dropdown
    /// helpers append options, so this is meant to run once per scene load.
    /// </summary>
    void DefaltSettingValue()
    {
        WhatVoice = SaveGame.Load<string>("whatvoice", "haruka");
        VoiceSpeed = SaveGame.Load<float>("voicespeed", 1.0f);
        DwellTime = SaveGame.Load<float>("dwelltime", 3f);
        // The slider holds tenths of a second: the default 3 s becomes 30.
        DwellTime_Slider.value = DwellTime * 10f;
        DwellTime_Text.text = DwellTime.ToString("F1") + " s";
        DwellImage_num = SaveGame.Load<int>("dwellimage", 0);
        DwellColor = SaveGame.Load<Color>("dwellcolor", new Color(0f, 0.549f, 0.898f, 168f / 255f));
        //Layout
        Layout = SaveGame.Load<List<int>>("layout", Layout);
        Layout_S = SaveGame.Load<List<int>>("layouts", Layout_S);
        //Create
        Create_Left = SaveGame.Load<bool>("createleft", false);
        //Random_S_flag
        Random_S_flag = SaveGame.Load<bool>("randoms", false);
        //Canvas Width
        WidthModeToggle(SaveGame.Load<int>("canvaswidth", 0));
        value_panellength = SaveGame.Load<float>("panellength", 8);
        // Loads into the slider, which clamps the saved value to its own range.
        movepanellength.value = value_panellength;

        MoveWayBool = SaveGame.Load<bool>("scrollway", true);

        Dwell_NotUse = SaveGame.Load<bool>("dwellnotuse", false);
        // Re-applies the saved state; when it is true this also resets the dwell image to 0 and
        // saves that.
        Dwell_NoUSE(Dwell_NotUse);

        //flag
        for (int i = 0; i < Color.Length; i++)
        {
            int choice;

            if (Color[i] == new Color(1f, 1f, 1f, 1f))
            {
                choice = 0;
            }
            else if (Color[i] == new Color(0f, 0f, 0f, 1f))
            {
                choice = 1;
            }
            else
            {
                choice = 2;
            }

            // This orange tone marks the selected button throughout the class, and opaque white
            // marks the other button of a pair.
            colorButton[3 * i + choice].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }

        if (PanelImage_flag == false)
        {
            NoImageButton[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            NoImageButton[1].color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            NoImageButton[0].color = new Color(1f, 1f, 1f, 1f);
            NoImageButton[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }

        if (PanelWord_flag == false)
        {
            NoWordButton[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            NoWordButton[1].color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            NoWordButton[0].color = new Color(1f, 1f, 1f, 1f);
            NoWordButton[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }

        DwellImage_flag = true;
        if (Create_Left)
        {
            Create_image[0].color = new Color(1f, 1f, 1f, 1f);
            Create_image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }
        else
        {
            Create_image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            Create_image[1].color = new Color(1f, 1f, 1f, 1f);
        }

        // Unlike the other pairs, Random_S_image[1] is the highlighted one when the flag is false.
        if (Random_S_flag == false)
        {
            Random_S_image[0].color = new Color(1f, 1f, 1f, 1f);
            Random_S_image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }
        else
        {
            Random_S_image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            Random_S_image[1].color = new Color(1f, 1f, 1f, 1f);
        }

        // Repaints the direction buttons and saves the loaded direction again.
        ScrollWay(MoveWayBool);

        // 100 is the value that makes FreeMoveBar apply all saved free-move flags without flipping
        // any.
        FreeMoveBar(100);

        //スクロールバーの初期化
        Scrollbar_Vartical.value = 1f;

        // Shinke_DropDown appends its seven options, so each dropdown must be filled once only.
        // Shinkei_dropdown and Title_dropdown[0] read the same saved index.
        Shinke_DropDown(SaveGame.Load<int>("shinkeidropdown", 0), Shinkei_dropdown);
        // Shows the best recorded time for the card count just selected.
        Shinke_DropDown_C(Shinkei_dropdown);

        Shinke_DropDown(SaveGame.Load<int>("shinkeidropdown", 0), Title_dropdown[0]);
        Shinke_DropDown(SaveGame.Load<int>("cpu_s_dropdown", 0), Title_dropdown[1]);
        // Title_dropdown[2] holds the COM strength and is built by its own method, not with card
        // counts.
        COM_Strong_DropDown(Title_dropdown[2]);
        Shinke_DropDown(SaveGame.Load<int>("karutadropdown", 0), Title_dropdown[3]);
        Shinke_DropDown(SaveGame.Load<int>("cpu_k_dropdown", 0), Title_dropdown[4]);


        // SaveGame yields 0 for a missing float, so 0 is treated as unsaved: 5 s is used, saved,
        // and the slider set to 50 tenths. A saved value of 0 is replaced the same way.
        if (SaveGame.Load<float>(CORRECTWAITTIME_CONCENTRATION) != 0)
        {
            waittime_concent = SaveGame.Load<float>(CORRECTWAITTIME_CONCENTRATION);
            correctwaittime_concent_slider.value = (int)(waittime_concent * 10f);
            correctwaittime_concent_tmp.text = waittime_concent.ToString("F1") + "s";

        }
        else
        {
            waittime_concent = 5f;
            correctwaittime_concent_slider.value = (int)(waittime_concent * 10f);
            SaveGame.Save<float>(CORRECTWAITTIME_CONCENTRATION, waittime_concent);
            correctwaittime_concent_tmp.text = waittime_concent.ToString("F1") + "s";
        }

        // A missing key loads as false, which highlights callingtext_image[0].
        CallingText(SaveGame.Load<bool>(CALLINGTEXT));

        // 0 means unsaved; the default of 3 is stored so later loads and CallingRoop find it.
        if (SaveGame.Load<int>(CALLINGROOP) != 0)
        {
            callingroop = SaveGame.Load<int>(CALLINGROOP);
            callingroop_tmp.text = callingroop.ToString();
        }
        else
        {
            callingroop = 3;
            SaveGame.Save<int>(CALLINGROOP, callingroop);
            callingroop_tmp.text = callingroop.ToString();
        }

        // Same defaulting as the concentration wait time: 0 means unsaved and becomes 5 s, shown
        // on the slider as 50.
        if (SaveGame.Load<float>(CORRECTWAITTIME_KARUTA) != 0)
        {
            waittime_karuta = SaveGame.Load<float>(CORRECTWAITTIME_KARUTA);
            correctwaittime_karuta_slider.value = (int)(waittime_karuta * 10f);
            correctwaittime_karuta_tmp.text = waittime_karuta.ToString("F1") + "s";
        }
        else
        {
            waittime_karuta = 5f;
            correctwaittime_karuta_slider.value = (int)(waittime_karuta * 10f);
            SaveGame.Save<float>(CORRECTWAITTIME_KARUTA, waittime_karuta);
            correctwaittime_karuta_tmp.text = waittime_karuta.ToString("F1") + "s";
        }

        // Builds the gaze trace controls and loads their saved values into them.
        GazeTrace_Init();

        // OptionAudio is enabled two seconds after setup by Wait.
        StartCoroutine(this.Wait());
    }

    private void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            float saved_volume = SaveGame.Load<float>("mastervolume", 0f);
            Debug.Log("mastervolume :" + saved_volume);
            saved_volume = SaveGame.Load<float>("bgmvolume", 50f);
            Debug.Log("bgmvolume :" + saved_volume);
            saved_volume = SaveGame.Load<float>("sevolume", 50f);
            Debug.Log("sevolume :" + saved_volume);
            saved_volume = SaveGame.Load<float>("voicevolume", 50f);
            Debug.Log("voicevolume :" + saved_volume);

            Debug.Log("Vol_Slider[0].value :" + Vol_Slider[0].value);
            Debug.Log("Vol_Slider[1].value :" + Vol_Slider[1].value);
            Debug.Log("Vol_Slider[2].value :" + Vol_Slider[2].value);
            Debug.Log("Vol_Slider[3].value :" + Vol_Slider[3].value);
        }
    }


    IEnumerator Wait()
    {
        // OptionAudio stays in its scene state until this delay has passed; the gaze trace buttons
        // play it once enabled.
        yield return new WaitForSeconds(2f);
        OptionAudio.enabled = true;
    }

    /// <summary>
    /// Opens the option canvas, or closes it if it is already open, and switches to tab 2, which
    /// shows TabPanel[1].
    /// </summary>
    public void Push_AudioSettingButton()
    {
        Push_OptionButton();
        TabChange(2);
    }
    
    /// <summary>
    /// Toggles the option canvas and swaps the two option buttons. Closing also calls the title BGM
    /// on the scene's GameBGM and starts WordInputer's image reload as a coroutine on this object;
    /// FindObjectOfType returns null when either is missing, so both must exist in the scene.
    /// </summary>
    public void Push_OptionButton()
    {
        OptionSE.Click_SE();
        if (option_flag)
        {
            option_flag = false;
            OptionCanbas.GetComponent<Canvas>().enabled = false;
            OptionButton[1].SetActive(false);
            OptionButton[0].SetActive(true);
            /**********bgm***********/
            FindObjectOfType<GameBGM>().Title_BGM_Call();
            /**************************/
            Debug.Log("PushOptionS");

            StartCoroutine(FindObjectOfType<WordInputer>().ReLoadImageData());


        }
        else
        {
            option_flag = true;
            OptionCanbas.GetComponent<Canvas>().enabled = true;
            OptionButton[0].SetActive(false);
            OptionButton[1].SetActive(true);

        }

    }

    /// <summary>
    /// num encodes slot and choice as 3·slot + choice; e.g. 7 → slot 2, choice 1, so black is saved
    /// as "color2" and colorButton[7] is highlighted.
    /// </summary>
    public void Push_ChangeColor(int num)
    {
        OptionSE.Click_SE();
        int change_num = num / 3;
        int set_num = num % 3;
        if (set_num == 0)
        {
            Color[change_num] = new Color(1f, 1f, 1f, 1f);
            SaveGame.Save<Color>("color" + change_num, Color[change_num]);
        }
        else if (set_num == 1)
        {
            Color[change_num] = new Color(0f, 0f, 0f, 1f);
            SaveGame.Save<Color>("color" + change_num, Color[change_num]);
        }
        else
        {
            Color[change_num] = new Color(1 / 255f, 207 / 255f, 1f);
            SaveGame.Save<Color>("color" + change_num, Color[change_num]);
        }

        // The slot's three buttons are cleared to transparent before the chosen one is
        // highlighted, so only one per slot is ever lit by this method.
        int index = change_num * 3;
        for (int i = index; i < index + 3; i++)
        {
            colorButton[i].color = new Color(1f, 1f, 1f, 0f);
        }

        colorButton[num].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);

        // Signals the color change to other code; it stays raised here.
        changecolor_flag = true;

    }

    /// <summary>
    /// Restores and saves the Awake defaults, clears every button, then highlights by the same
    /// 3·slot + choice rule: with the defaults buttons 2, 4, 6 and 9 light up.
    /// </summary>
    public void Push_DefaltColor()
    {
        OptionSE.Click_SE();
        Color[0] = new Color(1 / 255f, 207 / 255f, 1f);
        Color[1] = new Color(0f, 0f, 0f, 1f);
        Color[2] = new Color(1f, 1f, 1f, 1f);
        Color[3] = new Color(1f, 1f, 1f, 1f);
        SaveGame.Save<Color>("color" + 0, Color[0]);
        SaveGame.Save<Color>("color" + 1, Color[1]);
        SaveGame.Save<Color>("color" + 2, Color[2]);
        SaveGame.Save<Color>("color" + 3, Color[3]);

        for (int i = 0; i < colorButton.Length; i++)
        {
            colorButton[i].color = new Color(1f, 1f, 1f, 0f);
        }

        for (int i = 0; i < Color.Length; i++)
        {
            int choice;

            if (Color[i] == new Color(1f, 1f, 1f, 1f))
            {
                choice = 0;
            }
            else if (Color[i] == new Color(0f, 0f, 0f, 1f))
            {
                choice = 1;
            }
            else
            {
                choice = 2;
            }

            colorButton[3 * i + choice].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }
    }

    /// <summary>
    /// Any nonzero num counts as the second choice and sets PanelImage_flag true; the flag is saved
    /// on every press.
    /// </summary>
    public void Push_Swich(int num)
    {
        OptionSE.Click_SE();
        if (num == 0)
        {
            NoImageButton[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            NoImageButton[1].color = new Color(1f, 1f, 1f, 1f);
            PanelImage_flag = false;
            SaveGame.Save<bool>("panelimageflag", PanelImage_flag);
        }
        else
        {
            NoImageButton[0].color = new Color(1f, 1f, 1f, 1f);
            NoImageButton[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            PanelImage_flag = true;
            SaveGame.Save<bool>("panelimageflag", PanelImage_flag);
        }
    }

    /// <summary>
    /// Same scheme as Push_Swich, applied to PanelWord_flag and the NoWordButton pair.
    /// </summary>
    public void Push_WordSwich(int num)
    {
        OptionSE.Click_SE();
        if (num == 0)
        {
            NoWordButton[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            NoWordButton[1].color = new Color(1f, 1f, 1f, 1f);
            PanelWord_flag = false;
            SaveGame.Save<bool>("panelwordflag", PanelWord_flag);
        }
        else
        {
            NoWordButton[0].color = new Color(1f, 1f, 1f, 1f);
            NoWordButton[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            PanelWord_flag = true;
            SaveGame.Save<bool>("panelwordflag", PanelWord_flag);
        }
    }

    public void Push_Voice()
    {

    }

    /// <summary>
    /// The slider holds tenths: 25 → 2.5 s, shown as "2.5 s".
    /// </summary>
    public void Value_DwellTime()
    {
        DwellTime = DwellTime_Slider.value / 10f;
        SaveGame.Save<float>("dwelltime", DwellTime);
        DwellTime_Text.text = DwellTime.ToString("F1") + " s";
    }

    /// <summary>
    /// Steps by one slider unit, which is 0.1 s. The slider clamps at its limits, and the clamped
    /// value is what gets saved and shown.
    /// </summary>
    public void DwellTimeKey(bool up)
    {
        if (up)
        {
            DwellTime_Slider.value += 1;
            DwellTime = DwellTime_Slider.value / 10f;
            SaveGame.Save<float>("dwelltime", DwellTime);
            DwellTime_Text.text = DwellTime.ToString("F1") + " s";
        }
        else
        {
            DwellTime_Slider.value -= 1;
            DwellTime = DwellTime_Slider.value / 10f;
            SaveGame.Save<float>("dwelltime", DwellTime);
            DwellTime_Text.text = DwellTime.ToString("F1") + " s";
        }

    }

    /// <summary>
    /// Stores the chosen dwell image index and raises DwellImage_flag so its readers pick up the
    /// change.
    /// </summary>
    public void DwellImage(int num)
    {
        OptionSE.Click_SE();
        DwellImage_num = num;
        SaveGame.Save<int>("dwellimage", DwellImage_num);
        DwellImage_flag = true;
    }

    /// <summary>
    /// Takes an HTML-style code such as "#RRGGBB", "#RRGGBBAA" or a color name; e.g. "#FF000080"
    /// gives red at half alpha.
    /// </summary>
    public void DwellColors(string code)
    {
        OptionSE.Click_SE();
        Color color;

        //カラーコードを解析する
        //ここの処理が重要
        //解析に成功したらtrueが返される
        if (!ColorUtility.TryParseHtmlString(code, out color))
        {
            //解析に失敗したらログが出力される
            Debug.LogWarning("Unknown color code... " + code);
        }
        DwellColor = color;
        SaveGame.Save<Color>("dwellcolor", DwellColor);
    }

    /// <summary>
    /// Copies the serialized mixer and sprites into the statics before any AudioSetting is built,
    /// since each constructor already uses them. Vol_Slider, Vol_Text and Vol_Image need an entry
    /// per mixer name, in the same order.
    /// </summary>
    private void Init_AudioSetting()
    {
        volumeimages = v_images;
        audiomixer = aud_mixer;

        // The slider is in percent: a speed of 1.0 shows as 100, and the text shows it with no
        // decimals.
        VoiceSpeedSlider.value = VoiceSpeed * 100f;
        V_Text.text = VoiceSpeedSlider.value.ToString("F0");
        audiosetting = new AudioSetting[mixName_static.Length];
        for (int i = 0; i < mixName_static.Length; i++)
        {
            audiosetting[i] = new AudioSetting(i, mixName_static[i], Vol_Slider[i], Vol_Text[i], Vol_Image[i]);
        }
        // From here on ValueChange passes slider events on to the matching AudioSetting.
        complete = true;

        // The mute state is derived one frame later by NumCheck, after the profiles have been
        // loaded.
        StartCoroutine(NumCheck());
    }

    /// <summary>
    /// Waits for the frame end, then encodes the BGM (index 0) and SE (index 1) mute flags into
    /// num_static, e.g. BGM muted and SE not → 1. After another frame end
    /// BGM_SE_MuteManagement.MuteStateImageCheck runs with that state.
    /// </summary>
    IEnumerator NumCheck()
    {
        yield return new WaitForEndOfFrame();

        if (audiosetting[0].ap.mixer_mute)
        {
            if (audiosetting[1].ap.mixer_mute)
            {
                
                num_static = 3;
                
            }
            else
            {

                num_static = 1;
                
            }
        }
        else
        {
            if (audiosetting[1].ap.mixer_mute)
            {
                
                num_static = 2;
                
            }
            else
            {
                
                num_static = 0;
                
            }
        }
        yield return new WaitForEndOfFrame();
        BGM_SE_MuteManagement.MuteStateImageCheck();

    }

    /// <summary>
    /// Advances the mute cycle one step, 0→1→2→3→0. In scene 0 each flag is first set to the
    /// opposite of its target so that Slider_Mute toggles into it, updating slider, icon, mixer and
    /// save. Elsewhere the profiles saved by the title scene are loaded, changed, pushed to the
    /// mixer and saved; they and the static mixer must already exist, as a null profile would throw
    /// here.
    /// </summary>
    public static void MixerChange()
    {
        string save = audioprofile;
        // 0 is the level used for a muted group: sqrt(0)·80 − 80 gives −80 dB, the same as the
        // slider curve at 0.
        float old_volume = 0f;
        if (num_static == 0)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                // From state 0: BGM ends muted and SE unmuted, giving state 1.
                audiosetting[0].ap.flag_change(false);
                audiosetting[1].ap.flag_change(true);

                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                // In other scenes there are no sliders, so the saved profiles are edited and the
                // mixer is set directly, on the sliders' curve: 64 gives 0 dB and 25 gives -30 dB.
                AudioProfile bgm_ap = SaveGame.Load<AudioProfile>(save + mixName_static[0]);
                bgm_ap.flag_change(true);
                float value = old_volume / 100.0f;
                float volume = (Mathf.Sqrt(value) * 80f) - 80f;
                Debug.Log("set_value" + value.ToString());

                bool done = audiomixer.SetFloat(bgm_ap.mixer_name, volume);
                if (done)
                {
                    Debug.Log("set_Float:" + done.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done.ToString());
                    done = audiomixer.SetFloat(bgm_ap.mixer_name, volume);
                    Debug.Log("re_set_Float:" + done.ToString());
                }


                SaveGame.Save<AudioProfile>(save + bgm_ap.mixer_name, bgm_ap);

                AudioProfile se_ap = SaveGame.Load<AudioProfile>(save + mixName_static[1]);
                // SE comes back at its stored volume, e.g. 49 → sqrt(0.49)·100 − 80 = −10 dB.
                float value2 = se_ap.mixer_volume;
                se_ap.flag_change(false);
                float value1 = value2 / 100.0f;
                float volume1 = (Mathf.Sqrt(value1) * 100f) - 80f;
                Debug.Log("set_value" + value1.ToString());
                bool done1 = audiomixer.SetFloat(se_ap.mixer_name, volume1);
                if (done1)
                {
                    Debug.Log("set_Float:" + done1.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done1.ToString());
                    done1 = audiomixer.SetFloat(se_ap.mixer_name, volume1);
                    Debug.Log("re_set_Float:" + done1.ToString());
                }

                SaveGame.Save<AudioProfile>(save + se_ap.mixer_name, se_ap);
            }
            num_static = 1;

        }
        else if (num_static == 1)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                // From state 1: BGM ends unmuted and SE muted, giving state 2.
                audiosetting[0].ap.flag_change(true);
                audiosetting[1].ap.flag_change(false);

                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                AudioProfile ap = SaveGame.Load<AudioProfile>(save + mixName_static[0]);
                // BGM comes back at its stored volume on the slider curve; SE is then driven to
                // −80 dB.
                old_volume = ap.mixer_volume;
                ap.flag_change(false);
                float value = old_volume / 100.0f;
                float volume = (Mathf.Sqrt(value) * 100f) - 80f;
                Debug.Log("set_value" + value.ToString());

                bool done = audiomixer.SetFloat(ap.mixer_name, volume);
                if (done)
                {
                    Debug.Log("set_Float:" + done.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done.ToString());
                    done = audiomixer.SetFloat(ap.mixer_name, volume);
                    Debug.Log("re_set_Float:" + done.ToString());
                }


                SaveGame.Save<AudioProfile>(save + ap.mixer_name, ap);

                AudioProfile ap2 = SaveGame.Load<AudioProfile>(save + mixName_static[1]);
                float old_volume2 = 0f;
                ap2.flag_change(true);
                float value2 = old_volume2 / 100.0f;
                float volume2 = (Mathf.Sqrt(value2) * 80f) - 80f;
                Debug.Log("set_value" + value2.ToString());
                bool done2 = audiomixer.SetFloat(ap2.mixer_name, volume2);
                if (done2)
                {
                    Debug.Log("set_Float:" + done2.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done2.ToString());
                    done2 = audiomixer.SetFloat(ap2.mixer_name, volume2);
                    Debug.Log("re_set_Float:" + done2.ToString());
                }


                SaveGame.Save<AudioProfile>(save + ap2.mixer_name, ap2);
            }
            num_static = 2;
        }
        else if (num_static == 2)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                // From state 2: both flags false, so both groups toggle into muted, giving state
                // 3.
                audiosetting[0].ap.flag_change(false);
                audiosetting[1].ap.flag_change(false);

                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                AudioProfile ap = SaveGame.Load<AudioProfile>(save + mixName_static[0]);
                old_volume = 0f;
                // Both groups are muted here, each set to −80 dB while its stored volume is kept
                // in the profile.
                ap.flag_change(true);
                float value = old_volume / 100.0f;
                float volume = (Mathf.Sqrt(value) * 80f) - 80f;
                Debug.Log("set_value" + value.ToString());
                bool done = audiomixer.SetFloat(ap.mixer_name, volume);
                if (done)
                {
                    Debug.Log("set_Float:" + done.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done.ToString());
                    done = audiomixer.SetFloat(ap.mixer_name, volume);
                    Debug.Log("re_set_Float:" + done.ToString());
                }

                SaveGame.Save<AudioProfile>(save + ap.mixer_name, ap);

                AudioProfile ap2 = SaveGame.Load<AudioProfile>(save + mixName_static[1]);
                float old_volume2 = 0f;
                ap2.flag_change(true);
                float value2 = old_volume2 / 100.0f;
                float volume2 = (Mathf.Sqrt(value2) * 80f) - 80f;
                Debug.Log("set_value" + value2.ToString());
                bool done2 = audiomixer.SetFloat(ap2.mixer_name, volume2);
                if (done2)
                {
                    Debug.Log("set_Float:" + done2.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done2.ToString());
                    done2 = audiomixer.SetFloat(ap2.mixer_name, volume2);
                    Debug.Log("re_set_Float:" + done2.ToString());
                }

                SaveGame.Save<AudioProfile>(save + ap2.mixer_name, ap2);
            }
            num_static = 3;
        }
        else if (num_static == 3)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                // From state 3: both flags true, so both groups toggle back on at their stored
                // volumes, giving state 0.
                audiosetting[0].ap.flag_change(true);
                audiosetting[1].ap.flag_change(true);

                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                AudioProfile ap = SaveGame.Load<AudioProfile>(save + mixName_static[0]);
                old_volume = ap.mixer_volume;
                ap.flag_change(false);
                float value = old_volume / 100.0f;
                float volume = (Mathf.Sqrt(value) * 100f) - 80f;
                Debug.Log("set_value" + value.ToString());
                bool done = audiomixer.SetFloat(ap.mixer_name, volume);
                if (done)
                {
                    Debug.Log("set_Float:" + done.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done.ToString());
                    done = audiomixer.SetFloat(ap.mixer_name, volume);
                    Debug.Log("re_set_Float:" + done.ToString());
                }

                SaveGame.Save<AudioProfile>(save + ap.mixer_name, ap);

                AudioProfile ap2 = SaveGame.Load<AudioProfile>(save + mixName_static[1]);
                float old_volume2 = ap2.mixer_volume;
                ap2.flag_change(false);
                float value2 = old_volume2 / 100.0f;
                float volume2 = (Mathf.Sqrt(value2) * 100f) - 80f;
                Debug.Log("set_value" + value2.ToString());
                bool done2 = audiomixer.SetFloat(ap2.mixer_name, volume2);
                if (done2)
                {
                    Debug.Log("set_Float:" + done2.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + done2.ToString());
                    done2 = audiomixer.SetFloat(ap2.mixer_name, volume2);
                    Debug.Log("re_set_Float:" + done2.ToString());
                }

                SaveGame.Save<AudioProfile>(save + ap2.mixer_name, ap2);
            }
            num_static = 0;
        }
        Debug.Log("num_static::" + num_static);
    }

    /// <summary>
    /// Slider callback by group index; ignored until Init_AudioSetting has set complete.
    /// </summary>
    public void ValueChange(int num)
    {
        if (complete)
        {
            Debug.Log("here");
            Debug.Log(audiosetting.Length);
            audiosetting[num].Slider_ValueChange();
        }
    }

    /// <summary>
    /// Has no complete check, so it needs audiosetting filled by Init_AudioSetting first.
    /// </summary>
    public void MuteButton(int num)
    {
        audiosetting[num].Slider_Mute();
    }

    /// <summary>
    /// The slider is in percent: 150 → a speed of 1.5, shown as "150".
    /// </summary>
    public void VoiceSpeed_Change()
    {
        VoiceSpeed = VoiceSpeedSlider.value / 100f;
        SaveGame.Save<float>("voicespeed", VoiceSpeed);
        V_Text.text = VoiceSpeedSlider.value.ToString("F0");
    }

    /// <summary>
    /// Toggles one index in Layout and saves the list. Returns true when the index was removed and
    /// false when it was added; an add re-sorts the list ascending, and a removal keeps the order.
    /// </summary>
    public static bool LayoutChange(int num)
    {
        OptionSE.Click_SE();
        if (Layout.Contains(num))
        {
            Layout.Remove(num);
            SaveGame.Save<List<int>>("layout", Layout);
            return true;
        }
        else
        {
            Layout.Add(num);
            Layout = Layout.OrderBy((x) => x).ToList<int>();
            SaveGame.Save<List<int>>("layout", Layout);
            return false;
        }
    }

    /// <summary>
    /// Toggles a group of indices as a unit: if every index of the group is already present all are
    /// removed and true is returned; otherwise the missing ones are added and false is returned.
    /// The group is a run starting at which when Height is set, or a stride-5 pattern from num
    /// otherwise, and the list is re-sorted and saved either way.
    /// </summary>
    public static bool Super_LayoutChange(int num, bool Height, int which)
    {
        OptionSE.Click_SE();
        int i = 0;
        int k;
        bool status = false;
        if (Height)
        {
            int q = 0;
            // num only chooses the run length here: 3 for num 7 and for num above 8, otherwise 5;
            // e.g. which 10 with length 5 covers 10–14. The step q is 1 in both cases.
            if (num >= 7 && num != 8)
            {
                k = 3;
                q = 1;
            }
            else
            {
                k = 5;
                q = 1;
            }
            for (int n = which; n < (which + k); n += q)
            {
                if (Layout.Contains(n))
                {
                    i++;
                }
                else
                {
                    Layout.Add(n);
                }
            }
            if (i == k)
            {
                for (int p = which; p < (which + k); p += q)
                {
                    Layout.Remove(p);
                }
                status = true;
            }
            else
            {
                status = false;
            }
        }
        else
        {
            // Even num gives ten indices: num + 5·j for j 0–6, then three offsets that depend on
            // num/2; e.g. num 2 gives 2, 7, 12, 17, 22, 27, 32, 36, 40, 44. Odd num gives eight:
            // the same seven plus num + 38; e.g. num 1 gives 1, 6, …, 31, 39.
            if (num % 2 == 0)
            {
                k = 10;
                for (int j = 0; j < k; j++)
                {
                    int op;
                    if (j < 7)
                    {
                        op = num + (5 * j);
                        if (Layout.Contains(op)) {
                            i++;
                        }
                    else
                        {
                            Layout.Add(op);
                        }
                    }
                    else if (j == 7)
                    {
                        op = num + ((5 * j) - (num / 2));
                        if (Layout.Contains(op))
                        {
                            i++;
                        }
                        else
                        {
                            Layout.Add(op);
                        }
                    }

                    else if (j == 8)
                    {
                        op = num + ((5 * j) - 2);
                        if (Layout.Contains(op))
                        {
                            i++;
                        }
                        else
                        {
                            Layout.Add(op);
                        }
                    }

                    else if (j == 9)
                    {
                        op = num + ((5 * j) - (num / 2) - 2);
                        if (Layout.Contains(op))
                        {
                            i++;
                        }
                        else
                        {
                            Layout.Add(op);
                        }
                    }
                }
            }
            else
            {
                k = 8;
                for (int j = 0; j < k; j++)
                {
                    int op;
                    if (j < 7)
                    {
                        op = num + (5 * j);
                        if (Layout.Contains(op))
                        {
                            i++;
                        }
                        else
                        {
                            Layout.Add(op);
                        }
                    }
                    else
                    {
                        op = num + ((5 * (j + 1)) - 2);
                        if (Layout.Contains(op))
                        {
                            i++;
                        }
                        else
                        {
                            Layout.Add(op);
                        }
                    }
                }
            }
            // Every index was already present, so the same indices are recomputed and removed; k
            // above 9 identifies the even-num pattern.
            if (i == k)
            {
                if (k > 9)
                {
                    for (int j = 0; j < k; j++)
                    {
                        int op = 0;
                        if (j < 7)
                        {
                            op = num + (5 * j);
                            Layout.Remove(op);
                        }
                        else if (j == 7)
                        {
                            op = num + ((5 * j) - (num / 2));
                            Layout.Remove(op);
                        }

                        else if (j == 8)
                        {
                            op = num + ((5 * j) - 2);
                            Layout.Remove(op);
                        }

                        else if (j == 9)
                        {
                            op = num + ((5 * j) - (num / 2) - 2);
                            Layout.Remove(op);
                        }

                        Debug.Log("k" + op);
                    }

                }
                else
                {
                    for (int j = 0; j < k; j++)
                    {
                        int op = 0;
                        if (j < 7)
                        {
                            op = num + (5 * j);
                            Layout.Remove(op);
                        }
                        else
                        {
                            op = num + ((5 * (j + 1)) - 2);
                            Layout.Remove(op);
                        }
                        Debug.Log("k" + op);
                    }
                }

                status = true;
            }
            else
            {
                status = false;
            }
        }
        // Re-sorted after both adds and removals, since adds append at the end.
        Layout = Layout.OrderBy((x) => x).ToList<int>();
        SaveGame.Save<List<int>>("layout", Layout);
        return status;
    }

    /// <summary>
    /// Empties Layout and saves it; CreatePanel also calls this after switching sides.
    /// </summary>
    public void LayoutFullExtend()
    {
        OptionSE.Click_SE();
        Layout = new List<int>();
        SaveGame.Save<List<int>>("layout", Layout);
    }

    /// <summary>
    /// Toggles one index in Layout_S and returns 0 when removed, 1 when added, or 2 when refused
    /// because 46 entries are already present. The list is saved in every case.
    /// </summary>
    public static int LayoutChange_S(int num)
    {
        OptionSE.Click_SE();
        int status = 2;
        if (Layout_S.Contains(num))
        {
            Layout_S.Remove(num);
            status = 0;
        }
        else
        {
            if (Layout_S.Count < 46)
            {
                Layout_S.Add(num);
                Layout_S = Layout_S.OrderBy((x) => x).ToList<int>();
                status = 1;
            }
            else
            {
                status = 2;
            }
        }
        SaveGame.Save<List<int>>("layouts", Layout_S);
        return status;
    }
    /// <summary>
    /// Group toggle for Layout_S with the same 0/1/2 results. The limit is checked against the
    /// count before the change: a run of 5 needs fewer than 42 entries and a stride-5 group of 10
    /// fewer than 36, so the list stays at most 46 or 45. At the limit, removing a fully present
    /// group is refused too.
    /// </summary>
    public static int Super_LayoutChange_S(int num, bool Height, int which)
    {
        OptionSE.Click_SE();
        int i = 0;
        int k;
        int status = 2;
        if (Height)
        {
            if (Layout_S.Count < 42)
            {
                k = 5;
                for (int n = which; n < (which + k); n++)
                {
                    if (Layout_S.Contains(n))
                    {
                        i++;
                    }
                    else
                    {
                        Layout_S.Add(n);
                    }
                }
                if (i == k)
                {
                    for (int p = which; p < (which + k); p++)
                    {
                        Layout_S.Remove(p);
                    }
                    status = 0;
                }
                else
                {
                    status = 1;
                }
            }
            else
            {
                status = 2;
            }
        }
        else
        {
            if (Layout_S.Count < 36)
            {
                k = 10;
                for (int j = 0; j < k; j++)
                {
                    // Ten indices num + 5·j; e.g. num 3 gives 3, 8, …, 48.
                    int op = num + (5 * j);
                    if (Layout_S.Contains(op))
                    {
                        i++;
                    }
                    else
                    {
                        Layout_S.Add(op);
                    }

                }
                if (i == k)
                {
                    for (int j = 0; j < k; j++)
                    {
                        int op = num + (5 * j);
                        Layout_S.Remove(op);
                    }
                    status = 0;
                }
                else
                {
                    status = 1;
                }
            }
            else
            {
                status = 2;
            }
        }
        // Sorted and saved even when the change was refused.
        Layout_S = Layout_S.OrderBy((x) => x).ToList<int>();
        Debug.Log("Layout_S" + Layout_S.Count);
        SaveGame.Save<List<int>>("layouts", Layout_S);
        return status;
    }



    public void LayoutFullExtend_S()
    {
        OptionSE.Click_SE();
        Layout_S = new List<int>();
        SaveGame.Save<List<int>>("layouts", Layout_S);
    }

    /// <summary>
    /// Returns one entry of a comma-separated list saved under "box", which defaults to five
    /// labels, so num must be below the number of entries (0–4 with the default); a larger index
    /// throws.
    /// </summary>
    public static string Box(int num)
    {
        string text = SaveGame.Load<string>("box", "英数,濁音,50音,濁音+拗音,拗音");
        string[] array = text.Split(',');
        return array[num];
    }

    public static void Box_re()
    {
    }

    /// <summary>
    /// Five 0/1 flags are saved as a comma string under "freemovebar", all on by default. For p in
    /// 0–4 one flag is flipped and saved; flag 2 has no panel, and flags above 2 map to
    /// FreeMovePanels[p − 1], e.g. p 4 → panel 3. p 100 only applies all saved flags to the panels.
    /// </summary>
    public void FreeMoveBar(int p)
    {
        string freemovebar = SaveGame.Load<string>("freemovebar", "1,1,1,1,1");
        string[] array = freemovebar.Split(',');
        string new_set = "";
        if (p != 100)
        {

            

            if (array[p] == "0")
            {
                array[p] = "1";
                int panel_index = p;
                // Flag 2 is still flipped and saved even though no panel follows it.
                if(panel_index != 2)
                {
                    if (panel_index > 2)
                    {
                        panel_index -= 1;
                    }
                    FreeMovePanels[panel_index].SetActive(true);
                }
                
                   
                

                
            }
            else
            {
                array[p] = "0";
                int panel_index = p;
                if (panel_index != 2)
                {
                    if (panel_index > 2)
                    {
                        panel_index -= 1;
                    }
                    FreeMovePanels[panel_index].SetActive(false);
                }
            }


            // Rejoins the flags into the same comma format, with no trailing comma.
            for (int i = 0; i < array.Length; i++)
            {
                new_set += array[i];
                if (i < array.Length - 1)
                {
                    new_set += ",";
                }
            }
            SaveGame.Save<string>("freemovebar", new_set);
            Debug.Log(new_set);
        }
        else
        {
            for (int i = 0; i < array.Length; i++)
            {
                if(i != 2)
                {
                    int panel_index = i;
                    if (panel_index > 2)
                    {
                        panel_index -= 1;
                    }
                    if (array[i] == "1")
                    {
                        FreeMovePanels[panel_index].SetActive(true);
                        Debug.Log("FreeMovePanels::" + panel_index);
                    }
                    else
                    {
                        FreeMovePanels[panel_index].SetActive(false);
                    }
                }
                

            }
        }
    }

    /// <summary>
    /// Returns "0" or "1" for flag p without changing anything; p must be 0–4 with the default
    /// string.
    /// </summary>
    public string FreeMoveBar_F(int p)
    {
        string freemovebar = SaveGame.Load<string>("freemovebar", "1,1,1,1,1");
        string[] array = freemovebar.Split(',');

        
        return array[p];
    }

    /// <summary>
    /// Saves the side flag and then clears Layout through LayoutFullExtend, which also plays the
    /// click; true highlights Create_image[1].
    /// </summary>
    public void CreatePanel(bool which)
    {
        if (which)
        {
            Create_image[0].color = new Color(1f, 1f, 1f, 1f);
            Create_image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }
        else
        {
            Create_image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            Create_image[1].color = new Color(1f, 1f, 1f, 1f);
        }
        Create_Left = which;
        SaveGame.Save<bool>("createleft", Create_Left);
        LayoutFullExtend();
    }

    public void Random_S(bool which)
    {
        OptionSE.Click_SE();
        if (which == false)
        {
            Random_S_image[0].color = new Color(1f, 1f, 1f, 1f);
            Random_S_image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }
        else
        {
            Random_S_image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            Random_S_image[1].color = new Color(1f, 1f, 1f, 1f);
        }
        Random_S_flag = which;
        SaveGame.Save<bool>("randoms", Random_S_flag);
    }

    public void CanvasSize(float width, float height)
    {
        MainCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

    }

    /// <summary>
    /// 0 selects the 800-wide canvas with the panel slider and direction controls shown; any other
    /// value selects 1600 wide with the mouse-move, move-canvas and title move objects shown
    /// instead. The height is fixed at 450 and the mode is saved as given.
    /// </summary>
    public void WidthModeToggle(int num)
    {
        if (num == 0)
        {
            WidthMode_Button_image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            WidthMode_Button_image[1].color = new Color(1f, 1f, 1f, 1f);
            Canvas_size_width = 800;
            Mousemove.SetActive(false);
            MoveCanvasUI.SetActive(false);
            TitleMovePanel.SetActive(false);
            TitleMovePanelSlider.SetActive(true);
            TitleMovePanelWay.SetActive(true);

        }
        else
        {
            WidthMode_Button_image[0].color = new Color(1f, 1f, 1f, 1f);
            WidthMode_Button_image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            Canvas_size_width = 1600;
            Mousemove.SetActive(true);
            MoveCanvasUI.SetActive(true);
            TitleMovePanel.SetActive(true);
            TitleMovePanelSlider.SetActive(false);
            TitleMovePanelWay.SetActive(false);
        }
        CanvasSize(Canvas_size_width, 450);
        SaveGame.Save<int>("canvaswidth", num);
    }

    /// <summary>
    /// Copies the slider into value_panellength and saves it; MovePanelLength_Push moves the slider
    /// by 1 first, and the slider clamps at its limits.
    /// </summary>
    public void MovePanelLength()
    {
        value_panellength = movepanellength.value;
        SaveGame.Save<float>("panellength", value_panellength);
    }

    public void MovePanelLength_Push(bool which)
    {
        if (which)
        {
            movepanellength.value += 1;
            MovePanelLength();
        }
        else
        {
            movepanellength.value -= 1;
            MovePanelLength();
        }
    }

    /// <summary>
    /// Saves the direction and highlights MoveWay_image[0] when it is true.
    /// </summary>
    public void ScrollWay(bool which)
    {
        if (which)
        {
            MoveWay_image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            MoveWay_image[1].color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            MoveWay_image[0].color = new Color(1f, 1f, 1f, 1f);
            MoveWay_image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
        }
        MoveWayBool = which;
        SaveGame.Save<bool>("scrollway", which);
    }

    /// <summary>
    /// Actions 0, 1 and 2 lower, raise or take from its slider the column count; 3, 4 and 5 do the
    /// same for rows; 6 and up only redisplay and save both. When the other axis is odd the changed
    /// axis moves by 2, keeping its parity so an even card count stays even; e.g. y 3, x 4 → 2 or
    /// 6.
    /// </summary>
    public void ShinkeiLayoutValue(int num)
    {
        int changed_axis;
        if (num < 3)
        {
            if (num == 0)
            {
                if (Shinkei_y % 2 == 0)
                {
                    // Bounds are the slider limits on the even path and one inside them on the odd
                    // path, so x never steps past the slider range.
                    if (Shinkei_x != Shinkei_layout_slider[0].minValue)
                    {
                        Shinkei_x -= 1;
                    }

                }
                else
                {
                    if (Shinkei_x != Shinkei_layout_slider[0].minValue + 1)
                    {
                        Shinkei_x -= 2;
                    }
                }
            }
            else if (num == 1)
            {
                if (Shinkei_y % 2 == 0)
                {
                    if (Shinkei_x != Shinkei_layout_slider[0].maxValue)
                    {
                        Shinkei_x += 1;
                    }

                }
                else
                {
                    if (Shinkei_x != Shinkei_layout_slider[0].maxValue - 1)
                    {
                        Shinkei_x += 2;
                    }
                }
            }
            else
            {
                // With an odd row count the slider value is ignored, and the slider is reset to
                // the current column count below.
                if (Shinkei_y % 2 == 0)
                {
                    Shinkei_x = (int)Shinkei_layout_slider[0].value;
                }
            }
            changed_axis = 0;
        }
        else if (num < 6)
        {
            if (num == 3)
            {
                if (Shinkei_x % 2 == 0)
                {
                    if (Shinkei_y != Shinkei_layout_slider[1].minValue)
                    {
                        Shinkei_y -= 1;
                    }

                }
                else
                {
                    if (Shinkei_y != Shinkei_layout_slider[1].minValue + 1)
                    {
                        Shinkei_y -= 2;
                    }
                }
            }
            else if (num == 4)
            {
                if (Shinkei_x % 2 == 0)
                {
                    if (Shinkei_y != Shinkei_layout_slider[1].maxValue)
                    {
                        Shinkei_y += 1;
                    }

                }
                else
                {
                    if (Shinkei_y != Shinkei_layout_slider[1].maxValue - 1)
                    {
                        Shinkei_y += 2;
                    }
                }
            }
            else
            {
                // Same rule for rows: with an odd column count the slider snaps back to the
                // current row count.
                if (Shinkei_x % 2 == 0)
                {
                    Shinkei_y = (int)Shinkei_layout_slider[1].value;
                }
            }
            changed_axis = 1;
        }
        else
        {
            changed_axis = 2;
        }
        // Only the changed axis is written back to its slider, text and save key.
        if(changed_axis == 0)
        {
            Shinkei_layout_slider[0].value = Shinkei_x;
            Shinkei_layout_text[0].text = Shinkei_x.ToString("F0");
            SaveGame.Save<int>("shinkeilayoutw", Shinkei_x);
        }
        else if(changed_axis == 1)
        {
            Shinkei_layout_slider[1].value = Shinkei_y;
            Shinkei_layout_text[1].text = Shinkei_y.ToString("F0");
            SaveGame.Save<int>("shinkeilayouth", Shinkei_y);
        }
        else
        {
            Shinkei_layout_slider[0].value = Shinkei_x;
            Shinkei_layout_text[0].text = Shinkei_x.ToString("F0");
            SaveGame.Save<int>("shinkeilayoutw", Shinkei_x);
            Shinkei_layout_slider[1].value = Shinkei_y;
            Shinkei_layout_text[1].text = Shinkei_y.ToString("F0");
            SaveGame.Save<int>("shinkeilayouth", Shinkei_y);
        }

    
        
    }

    /// <summary>
    /// Appends the seven card-count options to whatever the dropdown already holds, then selects
    /// index k.
    /// </summary>
    void Shinke_DropDown(int k, TMP_Dropdown dropdown)
    {
        List<string> options = new List<string> { "4枚", "6枚", "8枚", "12枚", "18枚", "20枚", "24枚" };
        dropdown.AddOptions(options);
        dropdown.value = k;
    }

    /// <summary>
    /// Maps the dropdown index to a card count, e.g. index 3 → 12, and asks Read_CSV for its best
    /// time. With no record file the text is left unchanged; with a file but no matching row it
    /// shows 999.99 s with the text "Noting".
    /// </summary>
    public void Shinke_DropDown_C(TMP_Dropdown dropdown)
    {
        int[] card_counts = new int[7] { 4, 6, 8, 12, 18, 20, 24 };
        //タイム表示部分
        string time = Read_CSV(card_counts[dropdown.value].ToString());
        string[] array = time.Split(',');

        if (array[0] != "NothingTimeRecord")
        {
            time_record.text = array[1] + " s   " + "(" + array[0] + ")";
        }
        Debug.Log("hiscore" + array);
    }

    /// <summary>
    /// Sets the card grid from the chosen count, each pair multiplying to it, and saves the index
    /// under the key for that dropdown; dropdown 2, the strength selector, is not saved here.
    /// </summary>
    public void Title_DropDown_C1(int num)
    {
        Debug.Log("TitleDropDown" + title_dropdowns[num].value);
        TMP_Dropdown dropdown = title_dropdowns[num];
        int[] card_counts = new int[7] { 4, 6, 8, 12, 18, 20, 24 };

        if (card_counts[dropdown.value] == 4)
        {
            Shinkei_x = 2;
            Shinkei_y = 2;
        }
        else if (card_counts[dropdown.value] == 6)
        {
            Shinkei_x = 3;
            Shinkei_y = 2;
        }
        else if (card_counts[dropdown.value] == 8)
        {
            Shinkei_x = 4;
            Shinkei_y = 2;
        }
        else if (card_counts[dropdown.value] == 12)
        {
            Shinkei_x = 4;
            Shinkei_y = 3;
        }
        else if (card_counts[dropdown.value] == 18)
        {
            Shinkei_x = 6;
            Shinkei_y = 3;
        }
        else if (card_counts[dropdown.value] == 20)
        {
            Shinkei_x = 5;
            Shinkei_y = 4;
        }
        else if (card_counts[dropdown.value] == 24)
        {
            Shinkei_x = 6;
            Shinkei_y = 4;
        }

        if (num == 0)
        {
            SaveGame.Save<int>("shinkeidropdown", dropdown.value);
        }
        else if (num == 1)
        {
            SaveGame.Save<int>("cpu_s_dropdown", dropdown.value);
        }
        else if (num == 3)
        {
            SaveGame.Save<int>("karutadropdown", dropdown.value);
        }
        else if (num == 4)
        {
            SaveGame.Save<int>("cpu_k_dropdown", dropdown.value);
        }
    }

    /// <summary>
    /// The first call builds the options with icons and loads the saved level. Later calls come
    /// from the dropdown and save the choice. strong_image needs no more than four sprites, to
    /// match the labels in level_labels.
    /// </summary>
    public void COM_Strong_DropDown(TMP_Dropdown dropdown)
    {
        // The labels allow at most four sprites, and the saved index must be below the sprite
        // count, since COM_Strong indexes strong_image for the icon below.
        if (!strong_dropdown_built)
        {

            strong_dropdown_built = true;

            dropdown.ClearOptions();
            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            List<string> level_labels = new List<string> { " (Lv.1)", " (Lv.2)", " (Lv.3)", " (Lv.4)" };
            for (int i = 0; i < strong_image.Length; i++)
            {
                // Each option's text is the sprite's name followed by its level label.
                TMP_Dropdown.OptionData option = new TMP_Dropdown.OptionData(strong_image[i].name + level_labels[i], strong_image[i]);
                options.Add(option);
            }
            dropdown.AddOptions(options);
            dropdown.value = SaveGame.Load<int>("cpu_strong_dropdown", 0);
            COM_Strong = dropdown.value;
            
        }
        else
        {
            COM_Strong = dropdown.value;
            SaveGame.Save<int>("cpu_strong_dropdown", dropdown.value);
        }
        // strong_i[0] shows the icon of the chosen level.
        strong_i[0].sprite = strong_image[COM_Strong];
        Debug.Log("COMStrong" + COM_Strong);
    }

    /// <summary>
    /// CSVファイル書き込み
    /// データはカンマ区切り
    /// </summary>
    /// <param name="data">string配列でデータを渡す</param>
    public void Write_CSV(string[] data)
    {
        // The record folder must exist before the file stream is opened.
        CreateDirectory();
        string Save_Date = System.DateTime.Now.ToString("MM/dd HH:mm");

        // The record sits in YOUR_RECORD under the parent of the data folder; FileShare.ReadWrite
        // lets Read_CSV open it at the same time.
        string filePath = Application.dataPath + "/../YOUR_RECORD/saveData.csv";
        StreamWriter sw;//ファイルを開く
        if (File.Exists(filePath) == false)//初期起動かファイルを削除されていると開かない
        {

            //新規作成
            sw = new StreamWriter(new FileStream(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite), Encoding.GetEncoding("UTF-8"));
            //一行目に書き込み
            sw.WriteLine("日時,枚数,タイム,Miss");
        }
        else
        {
            //追記ならUTF-8
            sw = new StreamWriter(filePath, true, Encoding.GetEncoding("UTF-8"));
        }
        //保存データ作成
        string row = Save_Date;
        // Each call appends one row: the local time as MM/dd HH:mm, then the data fields. Read_CSV
        // expects data[0] to be the card count and data[1] a time in seconds, optionally ending in
        // "s"; e.g. {"12", "34.56s", "2"} gives "<time>,12,34.56s,2".
        for (int i = 0; i < data.Length; i++)
        {
            row += "," + data[i];
        }
        //一行毎に書き込みできるように最後にどっかーん
        sw.WriteLine(row);
        //ファイルを閉じる
        sw.Close();
    }


    /// <summary>
    /// Creates YOUR_RECORD beside the data folder when it is missing and returns at once when it
    /// already exists.
    /// </summary>
    private void CreateDirectory()
    {
        string aPath = Application.dataPath + "/../YOUR_RECORD";
        if (Directory.Exists(aPath))
        {
            Debug.Log("Directory Exist");
            return;
        }
        else
        {
            Debug.Log("Directory Not Exist");
            Debug.Log("Create Directory");
            DirectoryInfo di = new DirectoryInfo(aPath);
            di.Create();
        }
    }

    /// <summary>
    /// タイム表示用
    /// </summary>
    /// <param name="num">枚数</param>
    public string Read_CSV(string num)
    {
        // Scans every row and keeps the smallest time among rows whose second field equals num
        // exactly; the header row never matches a numeric count. Ties keep the earlier row.
        // Returns "date,time" with two decimals, "Noting,999.99" when no row matches, or
        // "NothingTimeRecord" without a comma when the file is missing.
        string filePath = Application.dataPath + "/../YOUR_RECORD/saveData.csv";
        string[] dataArray = new string[4];
        string return_s = "";
        float recordTimes = 999.99f;
        string recordDate = "Noting";
        //一個も無かった場合
        if (!File.Exists(filePath))
        {
            return "NothingTimeRecord";
        }

        //UTF-8
        StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.GetEncoding("UTF-8"));


        //ファイルの終わりに来るまで出力を続ける
        while (reader.Peek() >= 0)
        {
            //一行読み取り
            var line = reader.ReadLine();

            //カンマ区切りでデータを格納
            dataArray = line.Split(',');

            if (dataArray[1] == num)
            {
                // The "s" suffix is stripped before parsing, e.g. "34.56s" → 34.56.
                if (recordTimes > float.Parse(dataArray[2].Replace("s", "")))
                {
                    recordDate = dataArray[0];
                    recordTimes = float.Parse(dataArray[2].Replace("s", ""));
                }
            }
        }
        reader.Close();

        return_s = recordDate + "," + recordTimes.ToString("F2");
        return return_s;
    }



    /// <summary>
    /// The slider holds tenths: 72 → 7.2 s, shown as "7.2s".
    /// </summary>
    public void CorrectWaitTime_Concentration()
    {
        waittime_concent = correctwaittime_concent_slider.value / 10f;
        SaveGame.Save<float>(CORRECTWAITTIME_CONCENTRATION, waittime_concent);
        correctwaittime_concent_tmp.text = waittime_concent.ToString("F1") + "s";
    }

    /// <summary>
    /// Images 0 and 1 are the pair of option buttons; images from index 2 on are shown only when
    /// Dwell_NotUse is true, and turning it on also resets the dwell image to 0 and saves that.
    /// </summary>
    public void Dwell_NoUSE(bool which)
    {
        Dwell_NotUse = which;
        SaveGame.Save<bool>("dwellnotuse", Dwell_NotUse);
        if (which == false)
        {
            Dwell_NotUse_Image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            Dwell_NotUse_Image[1].color = new Color(1f, 1f, 1f, 1f);

            for (int i = 2; i < Dwell_NotUse_Image.Length; i++)
            {
                Dwell_NotUse_Image[i].enabled = false;
            }
        }
        else
        {
            Dwell_NotUse_Image[0].color = new Color(1f, 1f, 1f, 1f);
            Dwell_NotUse_Image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);

            for (int i = 2; i < Dwell_NotUse_Image.Length; i++)
            {
                Dwell_NotUse_Image[i].enabled = true;
            }

            DwellImage_num = 0;
            SaveGame.Save<int>("dwellimage", DwellImage_num);
            DwellImage_flag = true;
        }
    }


    /// <summary>
    /// Saves the flag on every call; true highlights callingtext_image[1].
    /// </summary>
    public void CallingText(bool which)
    {
        callingtext_flag = which;
        SaveGame.Save<bool>(CALLINGTEXT, callingtext_flag);
        if (which)
        {
            callingtext_image[1].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            callingtext_image[0].color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            callingtext_image[0].color = new Color(241f / 255f, 185f / 255f, 20f / 255f);
            callingtext_image[1].color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Starts from the saved value, not the field, and steps within 1–5; e.g. 5 up stays 5 and 1
    /// down stays 1.
    /// </summary>
    public void CallingRoop(bool up)
    {
        callingroop = SaveGame.Load<int>(CALLINGROOP, 0);
        if (up)
        {
            if (callingroop < 5)
            {
                callingroop += 1;
            }
        }
        else
        {
            if (callingroop > 1)
            {
                callingroop -= 1;
            }
        }
        SaveGame.Save<int>(CALLINGROOP, callingroop);
        callingroop_tmp.text = callingroop.ToString();
    }

    /// <summary>
    /// Same tenths scale as the concentration wait time.
    /// </summary>
    public void CorrectWaitTime_Karuta()
    {
        waittime_karuta = correctwaittime_karuta_slider.value / 10f;
        SaveGame.Save<float>(CORRECTWAITTIME_KARUTA, waittime_karuta);
        correctwaittime_karuta_tmp.text = waittime_karuta.ToString("F1") + "s";
    }

    /// <summary>
    /// Tab n from 1 to 4 shows TabPanel[n − 1]; tab 0 hides every panel. The selected tab turns
    /// black, the others gray at 0.8, and the scroll view is reset. Any other num only plays the
    /// click.
    /// </summary>
    public void TabChange(int num)
    {
        float color = 0.8f;
        OptionSE.Click_SE();
        if (num == 0)
        {
            TabPanel[0].SetActive(false);
            TabPanel[1].SetActive(false);
            TabPanel[2].SetActive(false);
            TabPanel[3].SetActive(false);
            Tab[1].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[2].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[3].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[4].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[0].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            //スクロールバーの初期化
            Scrollbar_Vartical.value = 1f;
            return;
        }

        if (num == 1)
        {
            TabPanel[0].SetActive(true);
            TabPanel[1].SetActive(false);
            TabPanel[2].SetActive(false);
            TabPanel[3].SetActive(false);
            Tab[0].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[2].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[3].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[4].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            //スクロールバーの初期化
            Scrollbar_Vartical.value = 1f;
            return;
        }



        if (num == 2)
        {
            TabPanel[0].SetActive(false);
            TabPanel[1].SetActive(true);
            TabPanel[2].SetActive(false);
            TabPanel[3].SetActive(false);
            Tab[0].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[1].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[3].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[4].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[2].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            //スクロールバーの初期化
            Scrollbar_Vartical.value = 1f;
            return;
        }

        if (num == 3)
        {
            TabPanel[0].SetActive(false);
            TabPanel[1].SetActive(false);
            TabPanel[2].SetActive(true);
            TabPanel[3].SetActive(false);
            Tab[0].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[1].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[2].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[3].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            Tab[4].GetComponent<Image>().color = new Color(color, color, color, 1f);
            //スクロールバーの初期化
            Scrollbar_Vartical.value = 1f;
            return;
        }



        if (num == 4)
        {
            TabPanel[0].SetActive(false);
            TabPanel[1].SetActive(false);
            TabPanel[2].SetActive(false);
            TabPanel[3].SetActive(true);
            Tab[0].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[1].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[2].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[3].GetComponent<Image>().color = new Color(color, color, color, 1f);
            Tab[4].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            //スクロールバーの初期化
            Scrollbar_Vartical.value = 1f;
            return;
        }

    }

    /// <summary>
    /// Copies the toggle state to AudioCreateAndMakeMovie's static flag; nothing is saved.
    /// </summary>
    public void RecordToggleChange()
    {
        AudioCreateAndMakeMovie.use_recording_flag = record_toggle.isOn;
    }

    /// <summary>
    /// Builds one toggle row per folder found by ImageFile and one ImageProfile each, loading the
    /// use flag under the bare folder name with true as the default.
    /// </summary>
    private void ImageFile_Load()
    {
        imagefile_drp.ClearOptions();

        ImageFile img = new ImageFile(imagefile_drp);
        ImageFile_Profile_List = new List<ImageProfile>();

        foreach (var pair in img.file_name_path_dic)
        {
            var obj = Instantiate(file_directory_obj);
            // Passing false keeps the prefab's local layout instead of its world position.
            obj.transform.SetParent(file_directory_parent, false);

            bool use = SaveGame.Load<bool>(pair.Key, true);

            ImageProfile profile = new ImageProfile(use, pair.Key, pair.Value);
            ImageFile_Profile_List.Add(profile);
            var toggle = obj.GetComponentInChildren<Toggle>();
            // isOn is set before the listener is added, so loading the saved flag does not trigger
            // a save.
            toggle.isOn = use;
            // Each row's listener captures its own profile and toggle, both declared inside the
            // loop.
            toggle.onValueChanged.AddListener((bool a) =>
            {
                profile.use_flag_change(toggle.isOn);

                SaveGame.Save<bool>(profile.name, profile.use_flag);

            });
            obj.GetComponentInChildren<TextMeshProUGUI>().text = pair.Key;
        }

    }

    /// <summary>
    /// Adds listeners to the gaze trace controls first and loads saved values into them afterwards,
    /// so a load that changes a control also runs its listener, saving the value again and
    /// resetting the trace. The statics are set explicitly at the end, because assigning an
    /// unchanged value raises no event. Repository values must parse as numbers, and each listener
    /// needs a GazeLinkLine_Create in the scene.
    /// </summary>
    private void GazeTrace_Init()
    {
        string key = "gazeTraceEnable_Key";
        var timeKey = SettingRepository.GeneralSetting.GazeTraceTime;
        var widthKey = SettingRepository.GeneralSetting.GazeTraceWidth;
        var colorKey = SettingRepository.GeneralSetting.GazeTraceColor;
        // Names and colors correspond by index, and the saved color setting is this index.
        string[] color_n = { "Black", "Red", "Yellow", "Magenta", "Green", "Cyan", "Blue", "White" };
        Color[] color =
        {
            new Color(0f, 0f, 0f),
            new Color(1f, 0f, 0f),
            new Color(1f, 1f, 0f),
            new Color(1f, 0f, 1f),
            new Color(0f, 1f, 0f),
            new Color(0f, 1f, 1f),
            new Color(0f, 0f, 1f),
            new Color(1f, 1f, 1f),
        };

        EnableSlider_Management ems = gazeTraceEnable_Slider.GetComponent<EnableSlider_Management>();
        gazeTraceEnable_Slider.onValueChanged.AddListener((float a) =>
        {
            if (gazeTraceEnable_Slider.value == 0)
            {
                GazeTrace_Flag = false;
            }
            else
            {
                GazeTrace_Flag = true;
            }

            Debug.Log("GazeTraace_Flag::" + GazeTrace_Flag);
            // Saved as "1" or "0", which the load below parses back into the slider value.
            SettingRepository.Save(SettingRepository.GeneralSetting.GazeTraceEnable, GazeTrace_Flag ? "1" : "0");

            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        ems.Slider_Init(key);

        // Limits are set before the saved value is loaded, so a loaded time is clamped to 1–10 s.
        gazeTraceTime_Slider.minValue = 1;
        gazeTraceTime_Slider.maxValue = 10;
        gazeTraceTime_Slider.onValueChanged.AddListener((float a) =>
        {
            GazeTrace_Time = gazeTraceTime_Slider.value;
            gazeTraceTime_Text.text = GazeTrace_Time.ToString() + "s";
            SettingRepository.Save(timeKey, GazeTrace_Time.ToString());
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        // The buttons step the slider by 1 and play the option sound; the slider's listener does
        // the saving.
        gazeTraceTime_Btn[0].onClick.AddListener(() =>
        {
            gazeTraceTime_Slider.value--;
            OptionAudio.Play();
        });

        gazeTraceTime_Btn[1].onClick.AddListener(() =>
        {
            gazeTraceTime_Slider.value++;
            OptionAudio.Play();
        });

        // Width runs 1–20 px and follows the same pattern as the time.
        gazeTraceWidth_Slider.minValue = 1;
        gazeTraceWidth_Slider.maxValue = 20;
        gazeTraceWidth_Slider.onValueChanged.AddListener((float a) =>
        {
            GazeTrace_Width = gazeTraceWidth_Slider.value;
            SettingRepository.Save(widthKey, GazeTrace_Width.ToString());
            gazeTraceWidth_Text.text = GazeTrace_Width.ToString() + "px";
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        gazeTraceWidth_Btn[0].onClick.AddListener(() =>
        {
            gazeTraceWidth_Slider.value--;
            OptionAudio.Play();
        });

        gazeTraceWidth_Btn[1].onClick.AddListener(() =>
        {
            gazeTraceWidth_Slider.value++;
            OptionAudio.Play();
        });

        gazeTraceColor_Dropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
        for(int i = 0; i < color_n.Length; i++)
        {
            options.Add(new TMP_Dropdown.OptionData(color_n[i], spriteImage));
        }
        gazeTraceColor_Dropdown.AddOptions(options);
        gazeTraceColor_Dropdown.onValueChanged.AddListener((int a) =>
        {
            GazeTrace_Color = color[gazeTraceColor_Dropdown.value];
            SettingRepository.Save(colorKey, gazeTraceColor_Dropdown.value.ToString());
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
            // The caption image is tinted with the chosen color.
            gazeTraceColor_Dropdown.captionImage.color = color[gazeTraceColor_Dropdown.value];
        });

        gazeTraceEnable_Slider.value = int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceEnable));
        gazeTraceTime_Slider.value = float.Parse(SettingRepository.Load(timeKey));
        gazeTraceWidth_Slider.value = float.Parse(SettingRepository.Load(widthKey));
        gazeTraceColor_Dropdown.value = int.Parse(SettingRepository.Load(colorKey));
        gazeTraceColor_Dropdown.captionImage.color = color[gazeTraceColor_Dropdown.value];
        GazeTrace_Time = gazeTraceTime_Slider.value;
        GazeTrace_Width = gazeTraceWidth_Slider.value;
        GazeTrace_Color = color[gazeTraceColor_Dropdown.value];
        // Any nonzero slider value counts as enabled.
        GazeTrace_Flag = gazeTraceEnable_Slider.value != 0;
    }

    /// <summary>
    /// Flips the enable slider between 0 and 1; its listener then updates GazeTrace_Flag, saves and
    /// resets the trace.
    /// </summary>
    public void GazeTraceEnbleSlider_Change()
    {
        if(gazeTraceEnable_Slider.value == 0)
        {
            gazeTraceEnable_Slider.value = 1;
        }
        else
        {
            gazeTraceEnable_Slider.value = 0;
        }
        Debug.Log("gazeTraceEnable_Slider.value::" + gazeTraceEnable_Slider.value);
    }
}
