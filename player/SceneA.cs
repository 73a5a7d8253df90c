// Part A of the Main scene: the options screen, the mute cycle, the gaze trace, the gaze marker and the
// gaze-mouse helper's link.
// The options canvas is the object "OptionManager" itself (its Canvas starts disabled, the object active).
// Open: D2_Canvas/OptionButton (D2_Canvas/AudioButton opens the audio tab; mute cycle: D2_Canvas/MuteButton),
// close: OptionManager/Close, tabs: OptionManager/Tabs/Tab0..4. Tab 0 shows OptionManager/General; tabs 1-4
// show OptionManager/Cards, Audio, Gaze, Other (TabPanel[0..3]; Other is free for other parts).
// Gaze trace: GazeTraceCanvas (lines follow the pointer); gaze marker: GazeDisplay/Icon; helper link: GazeMouse.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>
    /// The path prefix for every options control. They all live under the object that is itself the
    /// options canvas.
    /// </summary>
    const string OM = "OptionManager/";

    /// <summary>A scene button wired to a public method; its Image (for the look some methods set).</summary>
    static Image AButton(string path, Object target, string method, params object[] args)
    {
        // Returns the Image that OnClick put on the button, so callers can store it in a field or
        // tint it.
        return OnClick(path, target, method, args).GetComponent<Image>();
    }

    static Slider ASlider(string path, float min, float max, Object target, string method, params object[] args)
    {
        // Every slider made here snaps to whole numbers, so the 0..1 enable sliders are either 0
        // or 1. A null method adds no persistent listener; those sliders get their listeners from
        // code.
        var s = Add<Slider>(path);
        Get<Image>(s.gameObject);
        s.minValue = min;
        s.maxValue = max;
        s.wholeNumbers = true;
        if (method != null) s.onValueChanged.AddPersistent(target, method, args);
        return s;
    }

    /// <summary>A button whose listeners the code adds.</summary>
    static Button ACodeButton(string path)
    {
        // Only the Image is added, so the button can be drawn and hit; it has no persistent call.
        var b = Add<Button>(path);
        Get<Image>(b.gameObject);
        return b;
    }

    static TMP_Dropdown ADropdown(string path)
    {
        var d = Add<TMP_Dropdown>(path);
        Get<Image>(d.gameObject);
        // The caption is a TextMeshProUGUI on a "Label" child, made if missing, as Wire's Make
        // does for dropdowns.
        d.captionText = Get<TextMeshProUGUI>(Under(d.gameObject, "Label"));
        return d;
    }

    /// <summary>
    /// Build runs this before Part_B because it orders parts by name. Every Set name must match a
    /// field as the component's type or a base type declares it; otherwise Field throws
    /// MissingFieldException and the build stops.
    /// </summary>
    static void Part_A()
    {
        // Sort order 50 draws the options above the board (0) and the text line (1), and below the
        // gaze trace (90) and the marker (95).
        var canvas = Canvas("OptionManager", 50);
        // Only the Canvas component is off. Screen lists nothing under it until it is enabled,
        // while its components stay live on the active object.
        canvas.enabled = false;
        var om = Add<OptionManager>("OptionManager");
        Set(om, "OptionCanbas", canvas.gameObject);
        Stretch(Obj(OM + "Background", typeof(Image)));
        var click = Add<AudioSource>(OM + "OptionSE");
        // The "click" placeholder clip is shared with OptionAudio and the mute cycle's select
        // sound.
        click.clip = (AudioClip)Placeholder(typeof(AudioClip), "click");
        Get<OptionSE>(click.gameObject);
        var optionAudio = Add<AudioSource>(OM + "OptionAudio");
        optionAudio.clip = click.clip;
        // Only the OptionAudio component is disabled; its object stays active.
        optionAudio.enabled = false;
        Set(om, "OptionAudio", optionAudio);

        // Tab 0: panel look, dwell, screen width, hand side.
        Set(om, "colorButton", Enumerable.Range(0, 12).Select(i => AButton(OM + "General/Color/C" + i, om, "Push_ChangeColor", i)).ToArray());
        AButton(OM + "General/Color/Default", om, "Push_DefaltColor");
        // In each two-button array, the index matches the argument its click passes: 0 On, 1 Off.
        Set(om, "NoImageButton", new[] { AButton(OM + "General/Picture/On", om, "Push_Swich", 0), AButton(OM + "General/Picture/Off", om, "Push_Swich", 1) });
        Set(om, "NoWordButton", new[] { AButton(OM + "General/Word/On", om, "Push_WordSwich", 0), AButton(OM + "General/Word/Off", om, "Push_WordSwich", 1) });
        // The dwell time runs from 2 to 50 in whole steps.
        Set(om, "DwellTime_Slider", ASlider(OM + "General/Dwell/Time", 2, 50, om, "Value_DwellTime"));
        Set(om, "DwellTime_Text", Add<TextMeshProUGUI>(OM + "General/Dwell/TimeText"));
        // The four dwell-image buttons pass 0 to 3.
        for (int i = 0; i < 4; i++) AButton(OM + "General/Dwell/Image" + i, om, "DwellImage", i);
        string[] dwellColors = { "#008CE5A8", "#FF0000A8", "#00C800A8", "#FFC800A8" };
        for (int i = 0; i < 4; i++)
        {
            Color c;
            // The same string is parsed for the tint and passed as the click's argument, so each
            // button shows the colour it selects.
            ColorUtility.TryParseHtmlString(dwellColors[i], out c);
            AButton(OM + "General/Dwell/Color" + i, om, "DwellColors", dwellColors[i]).color = c;
        }
        // The third element is a plain cover Image, not a button.
        Set(om, "Dwell_NotUse_Image", new[] { AButton(OM + "General/Dwell/Use", om, "Dwell_NoUSE", false), AButton(OM + "General/Dwell/NotUse", om, "Dwell_NoUSE", true), Add<Image>(OM + "General/Dwell/Cover") });
        Set(om, "WidthMode_Button_image", new[] { AButton(OM + "General/Width/W800", om, "WidthModeToggle", 0), AButton(OM + "General/Width/W1600", om, "WidthModeToggle", 1) });
        // TitlePanelSlider takes the container object, while movepanellength takes the slider
        // inside it, ranged 1 to 16.
        Set(om, "TitleMovePanelSlider", Obj(OM + "General/Width/PanelLength"));
        Set(om, "movepanellength", ASlider(OM + "General/Width/PanelLength/Slider", 1, 16, om, "MovePanelLength"));
        AButton(OM + "General/Width/PanelLength/Down", om, "MovePanelLength_Push", false);
        AButton(OM + "General/Width/PanelLength/Up", om, "MovePanelLength_Push", true);
        Set(om, "TitleMovePanelWay", Obj(OM + "General/Width/ScrollWay"));
        Set(om, "MoveWay_image", new[] { AButton(OM + "General/Width/ScrollWay/Glide", om, "ScrollWay", true), AButton(OM + "General/Width/ScrollWay/Step", om, "ScrollWay", false) });
        // Right passes false and Left passes true.
        Set(om, "Create_image", new[] { AButton(OM + "General/Hand/Right", om, "CreatePanel", false), AButton(OM + "General/Hand/Left", om, "CreatePanel", true) });
        Set(om, "Random_S_image", new[] { AButton(OM + "General/RandomS/On", om, "Random_S", true), AButton(OM + "General/RandomS/Off", om, "Random_S", false) });
        // Four null elements. Wire later fills each null element of a sized array with a
        // placeholder sprite named v_images0 to v_images3.
        Set(om, "v_images", new Sprite[4]);
        // Range(1, 4) yields 1 to 4, so the sprites are named COM1 to COM4.
        Set(om, "strong_image", Enumerable.Range(1, 4).Select(i => (Sprite)Placeholder(typeof(Sprite), "COM" + i)).ToArray());

        // Tab panels, each covering tab 0's page.
        string[] pages = { "Cards", "Audio", "Gaze", "Other" };
        // Each page gets an Image backdrop stretched over the options screen. It is made after
        // General, so as a later sibling it draws over General.
        Set(om, "TabPanel", pages.Select(p => Stretch(Obj(OM + p, typeof(Image)))).ToArray());

        // Tab 1: card games.
        var record = ADropdown(OM + "Cards/Record/Count");
        // The dropdown passes itself as the argument, so the method can read its value.
        record.onValueChanged.AddPersistent(om, "Shinke_DropDown_C", record);
        Set(om, "Shinkei_dropdown", record);
        Set(om, "time_record", Add<TextMeshProUGUI>(OM + "Cards/Record/Time"));
        // The title's card counts and computer strength sit by the title's sub-list buttons.
        string[] counts = { "Shinkei_OnlyYou/Count", "Shinkei_CPU/Count", "Shinkei_CPU/Strong", "Karuta_OnlyYou/Count", "Karuta_CPU/Count" };
        // The array order follows `counts`. Index 2 is the computer strength, the only one given a
        // listener here.
        var title = counts.Select(c => ADropdown("D2_Canvas/" + c)).ToArray();
        title[2].onValueChanged.AddPersistent(om, "COM_Strong_DropDown", title[2]);
        Set(om, "Title_dropdown", title);
        Set(om, "strong_i", new[] { Add<Image>("D2_Canvas/Shinkei_CPU/Strong/Icon") });
        // ShinkeiLayoutValue takes one code per control: 0 and 1 are X down and up, 2 the X slider
        // (range 2 to 6), 3 and 4 Y down and up, and 5 the Y slider (range 2 to 4).
        Set(om, "Shinkei_layout_slider", new[] { ASlider(OM + "Cards/Grid/X", 2, 6, om, "ShinkeiLayoutValue", 2), ASlider(OM + "Cards/Grid/Y", 2, 4, om, "ShinkeiLayoutValue", 5) });
        Set(om, "Shinkei_layout_text", new[] { Add<TextMeshProUGUI>(OM + "Cards/Grid/XText"), Add<TextMeshProUGUI>(OM + "Cards/Grid/YText") });
        string[] grid = { "XDown", "XUp", "", "YDown", "YUp" };
        // The empty name at index 2 is skipped; code 2 belongs to the X slider.
        for (int i = 0; i < 5; i++) if (i != 2) AButton(OM + "Cards/Grid/" + grid[i], om, "ShinkeiLayoutValue", i);
        // Both correct-answer wait sliders run from 10 to 100.
        Set(om, "correctwaittime_concent_slider", ASlider(OM + "Cards/Concentration/Wait", 10, 100, om, "CorrectWaitTime_Concentration"));
        Set(om, "correctwaittime_concent_tmp", Add<TextMeshProUGUI>(OM + "Cards/Concentration/WaitText"));
        Set(om, "correctwaittime_karuta_slider", ASlider(OM + "Cards/Karuta/Wait", 10, 100, om, "CorrectWaitTime_Karuta"));
        Set(om, "correctwaittime_karuta_tmp", Add<TextMeshProUGUI>(OM + "Cards/Karuta/WaitText"));
        // Off passes false and On passes true.
        Set(om, "callingtext_image", new[] { AButton(OM + "Cards/Karuta/TextOff", om, "CallingText", false), AButton(OM + "Cards/Karuta/TextOn", om, "CallingText", true) });
        AButton(OM + "Cards/Karuta/RepeatDown", om, "CallingRoop", false);
        AButton(OM + "Cards/Karuta/RepeatUp", om, "CallingRoop", true);
        Set(om, "callingroop_tmp", Add<TextMeshProUGUI>(OM + "Cards/Karuta/Repeat"));

        // Tab 2: volumes, mutes, voice speed, recording.
        string[] channels = { "BGM", "SE", "Voice" };
        // Each channel slider passes its index: 0 BGM, 1 SE, 2 Voice. Each is set to 50 after its
        // listener is attached.
        var volumes = channels.Select((c, i) => ASlider(OM + "Audio/" + c + "/Slider", 0, 100, om, "ValueChange", i)).ToArray();
        foreach (var v in volumes) v.value = 50;
        Set(om, "Vol_Slider", volumes);
        Set(om, "Vol_Text", channels.Select(c => Add<TextMeshProUGUI>(OM + "Audio/" + c + "/Value")).ToArray());
        // AudioVolumeText sits on the same Value objects that Vol_Text lists.
        foreach (var c in channels) Add<AudioVolumeText>(OM + "Audio/" + c + "/Value");
        Set(om, "Vol_Image", channels.Select(c => Add<Image>(OM + "Audio/" + c + "/Icon")).ToArray());
        for (int i = 0; i < 3; i++) AButton(OM + "Audio/" + channels[i] + "/Mute", om, "MuteButton", i);
        // The voice speed runs from 50 to 200.
        Set(om, "VoiceSpeedSlider", ASlider(OM + "Audio/Speed/Slider", 50, 200, om, "VoiceSpeed_Change"));
        Set(om, "V_Text", Add<TextMeshProUGUI>(OM + "Audio/Speed/Value"));
        var rec = Add<Toggle>(OM + "Audio/Record");
        Get<Image>(rec.gameObject);
        // This listener has no fixed arguments.
        rec.onValueChanged.AddPersistent(om, "RecordToggleChange");
        Set(om, "record_toggle", rec);

        // Tab 3: gaze trace, gaze marker, gaze-mouse smoothing.
        var enable = ASlider(OM + "Gaze/Trace/Enable", 0, 1, null, null);
        // EnableSlider_Management shares the enable slider's object. It is given a background
        // Image and a legacy Text.
        var ems = Get<EnableSlider_Management>(enable.gameObject);
        Set(ems, "backGround", Add<Image>(OM + "Gaze/Trace/Enable/Background"));
        Set(ems, "enable_Text", Add<Text>(OM + "Gaze/Trace/Enable/Text"));
        Set(om, "gazeTraceEnable_Slider", enable);
        // The time (1 to 10) and width (1 to 20) sliders and their buttons carry no persistent
        // calls.
        Set(om, "gazeTraceTime_Slider", ASlider(OM + "Gaze/Trace/Time", 1, 10, null, null));
        Set(om, "gazeTraceTime_Btn", new[] { ACodeButton(OM + "Gaze/Trace/TimeDown"), ACodeButton(OM + "Gaze/Trace/TimeUp") });
        Set(om, "gazeTraceTime_Text", Add<TextMeshProUGUI>(OM + "Gaze/Trace/TimeText"));
        Set(om, "gazeTraceWidth_Slider", ASlider(OM + "Gaze/Trace/Width", 1, 20, null, null));
        Set(om, "gazeTraceWidth_Btn", new[] { ACodeButton(OM + "Gaze/Trace/WidthDown"), ACodeButton(OM + "Gaze/Trace/WidthUp") });
        Set(om, "gazeTraceWidth_Text", Add<TextMeshProUGUI>(OM + "Gaze/Trace/WidthText"));
        var traceColor = ADropdown(OM + "Gaze/Trace/Color");
        traceColor.captionImage = Add<Image>(OM + "Gaze/Trace/Color/Swatch");
        Set(om, "gazeTraceColor_Dropdown", traceColor);
        Obj(OM + "Gaze/Trace/Color/Template/Viewport/Content/Item/Swatch", typeof(Image));
        Add<GazeTraceDropdownITem>(OM + "Gaze/Trace/Color/Template/Viewport/Content/Item");
        // The colour dropdown's item template, with its swatch, is built and then hidden until the
        // list opens.
        Obj(OM + "Gaze/Trace/Color/Template").SetActive(false);

        // GazeLinkLine_Create is added first. Canvas then puts the canvas, raycaster and stretch
        // on the same object, whose transform parents the lines.
        var gll = Add<GazeLinkLine_Create>("GazeTraceCanvas");
        Canvas("GazeTraceCanvas", 90);
        Set(gll, "gazeLinkLineCanvas_Transform", gll.transform);
        // Prefab takes each built object out of the scene. The line is an Image; the pointer is a
        // SpriteRenderer.
        Set(gll, "gazeLinkLine_Obj", Prefab("GazeLine", go => Get<Image>(go)));
        Set(gll, "gazePointer_Obj", Prefab("GazePointer", go => Get<SpriteRenderer>(go)));
        Set(gll, "gazeTraceValueChangeCover_Obj", Obj(OM + "Gaze/Trace/Cover", typeof(Image)));
        Set(gll, "gazeTrace_Toggle", Add<Toggle>("GazeTraceCanvas/Toggle"));
        // The toggle is made and then deactivated.
        Obj("GazeTraceCanvas/Toggle").SetActive(false);
        Set(Add<GazePointObjControler>("GazePoint"), "_cam", Add<Camera>("Main Camera"));

        var marker = Add<GazeViewPropaty>(OM + "Gaze/Marker");
        // Enable_Swich is assigned directly, not through Set.
        marker.Enable_Swich = ASlider(OM + "Gaze/Marker/Enable", 0, 1, null, null);
        Set(marker, "backGround", Add<Image>(OM + "Gaze/Marker/Enable/Background"));
        Set(marker, "enable_Text", Add<Text>(OM + "Gaze/Marker/Enable/Text"));
        Set(marker, "IconButton", new[] { ACodeButton(OM + "Gaze/Marker/Icon0"), ACodeButton(OM + "Gaze/Marker/Icon1") });
        var display = Add<Gaze_Display>("GazeDisplay");
        // Order 95 puts the marker's canvas above the others made in this part.
        Set(display, "canvas", Canvas("GazeDisplay", 95));
        Set(display, "move_Icon", Obj("GazeDisplay/Icon", typeof(Image)));
        // No fields are set on Exe_Awake here.
        Add<Exe_Awake>("GazeMouse");

        var smoothing = Add<GazeMouse_SmoothingValue>(OM + "Gaze/Mouse");
        AButton(OM + "Gaze/Mouse/Open", smoothing, "Open_or_Close_Metod", true);
        var mousePanel = Obj(OM + "Gaze/Mouse/Panel");
        Set(smoothing, "EyeMoT_Mouse_settingPanel", mousePanel);
        var input = Add<TMP_InputField>(OM + "Gaze/Mouse/Panel/Input");
        Get<Image>(input.gameObject);
        // Player's "type" command invokes onEndEdit by hand, so typing into this field reaches
        // SmoothingValue_Change_Text.
        input.onEndEdit.AddPersistent(smoothing, "SmoothingValue_Change_Text");
        Set(smoothing, "ip", input);
        Set(smoothing, "Text", Add<TextMeshProUGUI>(OM + "Gaze/Mouse/Panel/Value"));
        AButton(OM + "Gaze/Mouse/Panel/Down", smoothing, "SmoothingValue_Change_Button", false);
        AButton(OM + "Gaze/Mouse/Panel/Up", smoothing, "SmoothingValue_Change_Button", true);
        AButton(OM + "Gaze/Mouse/Panel/Close", smoothing, "Open_or_Close_Metod", false);
        // The panel is deactivated only after its children exist. Its controls stay hidden until
        // Open is clicked.
        mousePanel.SetActive(false);

        // Picture folders, a row (toggle and name) per folder, on tab 0's page (active when Awake makes them).
        Set(om, "file_directory_parent", Obj(OM + "General/Pictures").transform);
        Set(om, "file_directory_obj", Prefab("FolderRow", go =>
        {
            Get<Image>(Get<Toggle>(Under(go, "Toggle")).gameObject);
            Get<TextMeshProUGUI>(Under(go, "Label"));
        }));

        // Tabs and the close button, drawn over the tab panels.
        Set(om, "Tab", Enumerable.Range(0, 5).Select(i => AButton(OM + "Tabs/Tab" + i, om, "TabChange", i).gameObject).ToArray());
        var close = AButton(OM + "Close", om, "Push_OptionButton").gameObject;
        // Open and Close call the same method; the array holds open first, then close.
        var open = AButton("D2_Canvas/OptionButton", om, "Push_OptionButton").gameObject;
        AButton("D2_Canvas/AudioButton", om, "Push_AudioSettingButton");
        Set(om, "OptionButton", new[] { open, close });
        // The four pages are deactivated after all their children are built, so only General shows
        // at first.
        foreach (var p in pages) Obj(OM + p).SetActive(false);

        // The mute cycle's button (and the B key): icon per state 0 none, 1 BGM, 2 SE, 3 both.
        var mute = Add<BGM_SE_MuteManagement>(OM + "Mute");
        Set(mute, "muteState_Button", ACodeButton("D2_Canvas/MuteButton"));
        // A second component on the Mute object reuses the click clip as the selection sound.
        var select = Add<AudioSource>(OM + "Mute");
        select.clip = click.clip;
        Set(mute, "selectSE", select);
        // Four null elements. Wire fills null elements of a sized array with placeholder sprites
        // named muteState_Sprite0 to muteState_Sprite3.
        Set(mute, "muteState_Sprite", new Sprite[4]);
    }
}
