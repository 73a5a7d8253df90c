// Part F of the Main scene: licence, BGM, recording, vibration device, keys, screenshot, credits, heat
// map, cursor and the demos.
// Licence Yes button (every test clicks it first): LicenceCanvas/Panel/Yes  (No: LicenceCanvas/Panel/No)
// Roots: "Main Camera" (tag MainCamera), KeyManager, BGM (GetPlayerBGM; BGM/TitleBGM, BGM/GameBGM),
// GazeView (_GazeView canvas, inactive until the countdown ends; set as CountDownPanel.GazeView here),
// OldGazeView, AudioCreateAndMakeMovie, Capture, CreditCanvas, KeyCanvas, DissolveDemo, MyCursor.
// Options: OptionManager/General/BGM/Scene0..4 (Dropdown), /Stop; OptionManager/General/Vibeman/...
// Buttons: D2_Canvas/CreditButton, Capture/ScreenShotButton, KeyCanvas/RecordStopButton (inactive),
// GazeView/Pause, GazeView/HeatMapButton, GazeView/LineButton, GazeView/BasePanel/Close and /RePlay.
using System.Linq;
using Coffee.UIExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    static AudioSource Sound(string path, string clip)
    {
        var a = Add<AudioSource>(path);
        a.clip = (AudioClip)Placeholder(typeof(AudioClip), clip);
        return a;
    }

    static GameObject FButton(string path, Object target, string method, string label, params object[] args)
    {
        OnClick(path, target, method, args);
        Add<TextMeshProUGUI>(path + "/Text").text = label;
        return Obj(path);
    }

    static TMP_Dropdown FDropdown(string path)
    {
        var d = Add<TMP_Dropdown>(path);
        Get<Image>(d.gameObject);
        d.captionText = Add<TextMeshProUGUI>(path + "/Label");
        return d;
    }

    static void Part_F()
    {
        // Licence: drawn above every other canvas, a full-screen background that takes the pointer.
        var lic = Canvas("LicenceCanvas", 32767);
        Stretch(Obj("LicenceCanvas/Panel", typeof(Image)));
        Add<TextMeshProUGUI>("LicenceCanvas/Panel/Text").text = "利用規約に同意しますか？";
        Add<TextMeshProUGUI>("LicenceCanvas/Panel/Yes/Text").text = "はい";
        Add<TextMeshProUGUI>("LicenceCanvas/Panel/No/Text").text = "いいえ";
        var lm = Add<LicenceAcseptManager>("LicenceCanvas");
        Set(lm, "LicenceCanvas", lic);
        Set(lm, "Y_Btn", Add<Button>("LicenceCanvas/Panel/Yes"));
        Set(lm, "N_Btn", Add<Button>("LicenceCanvas/Panel/No"));
        Add<Image>("LicenceCanvas/Panel/Yes"); Add<Image>("LicenceCanvas/Panel/No");
        Set(lm, "selectSE", Sound("LicenceCanvas/selectSE", "decision"));

        var cam = Obj("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";

        // BGM: the title source, the game source, the preview source and a dropdown per scene.
        var bgm = Add<GetPlayerBGM>("BGM");
        var title = Sound("BGM/TitleBGM", "title_bgm");
        var gb = Add<GameBGM>("BGM/GameBGM");
        Get<AudioSource>(gb.gameObject);
        Set(gb, "TitleBGM", title);
        gb.ClearBGM = (AudioClip)Placeholder(typeof(AudioClip), "clear_bgm");
        gb.OptionBytton = Obj("D2_Canvas/OptionButton");
        string[] scenes = { "タイトル", "もじばん", "しりとり", "しんけいすいじゃく", "かるた" };
        Set(bgm, "sceneBGMEntry", scenes);
        Set(bgm, "bgmDefaltClip", new[] { "title_bgm", "board_bgm", "shiritori_bgm", "shinkei_bgm", "karuta_bgm" }.Select(n => (AudioClip)Placeholder(typeof(AudioClip), n)).ToArray());
        Set(bgm, "defaltbgm_audiosource", Sound("BGM/Preview", "Defalt_BGM"));
        Set(bgm, "titlebgm_audiosource", title);
        Set(bgm, "bgmDropdownObj_List", Enumerable.Range(0, 5).Select(i =>
        {
            Add<TextMeshProUGUI>("OptionManager/General/BGM/Scene" + i + "/Name");
            FDropdown("OptionManager/General/BGM/Scene" + i + "/Dropdown");
            return Obj("OptionManager/General/BGM/Scene" + i);
        }).ToList());
        FButton("OptionManager/General/BGM/Stop", bgm, "TestBGM_Stop", "停止");

        // The countdown pauses the title music and starts the game's (Part D's panel).
        var cd = Obj("CountDown_Canvas/CountDownPanel").GetComponent<CountDownPanel>();
        var gaze = Obj("GazeView");
        gaze.SetActive(false);
        if (cd != null)
        {
            Set(cd, "TitleBGM", title);
            cd.gameBGM = gb.gameObject;
            Set(cd, "GazeView", gaze);
        }

        // Gaze record and heat map: the enlarged view, the heat-map and line layers, pause and layer buttons.
        Canvas("GazeView", 30);
        var gv = Get<_GazeView>(gaze);
        var basepanel = Stretch(Obj("GazeView/BasePanel", typeof(Image)));
        foreach (var n in new[] { "HeatMap", "Line" }) Add<Image>("GazeView/" + n).raycastTarget = false;
        Set(gv, "hm_canvas", Obj("GazeView/HeatMap"));
        Set(gv, "line_canvas", Obj("GazeView/Line"));
        Set(gv, "basepanel", basepanel);
        Set(gv, "clearpanel", Obj("GazeView/ClearPanel"));
        Set(gv, "close_button", FButton("GazeView/BasePanel/Close", gv, "BasePanel_Close", "とじる"));
        var scm = Obj("Canvas_4").GetComponent<shiritori_ClearManager>();
        Set(gv, "replay_button", FButton("GazeView/BasePanel/RePlay", scm, "Game_RePlay", "もういちど"));
        Set(gv, "heatmap_pause_button", FButton("GazeView/Pause", gv, "HeatMap_Pause", "一時停止"));
        Set(gv, "heatmap_pause_sprite", new[] { (Sprite)Placeholder(typeof(Sprite), "pause"), (Sprite)Placeholder(typeof(Sprite), "play") });
        FButton("GazeView/HeatMapButton", gv, "HeatCanvas_OnOff", "ヒートマップ");
        FButton("GazeView/LineButton", gv, "LineCanvas_OnOff", "視線の軌跡");
        foreach (var n in new[] { "BasePanel", "HeatMap", "Line", "BasePanel/Close", "BasePanel/RePlay" }) Obj("GazeView/" + n).SetActive(false);

        // The older recorder: records from the start until its stop button.
        Canvas("OldGazeView", 29);
        var old = Add<GazeView>("OldGazeView");
        foreach (var n in new[] { "Image", "Line" }) Add<Image>("OldGazeView/" + n).raycastTarget = false;
        old.image_canvas = Obj("OldGazeView/Image");
        old.line_canvas = Obj("OldGazeView/Line");
        Set(old, "basepanel", Obj("OldGazeView/BasePanel", typeof(Image)));
        Set(old, "close_button", FButton("OldGazeView/BasePanel/Close", old, "GazeViewOpen_Close", "とじる", true));
        Set(old, "replay_button", FButton("OldGazeView/BasePanel/RePlay", old, "Game_RePlay", "もういちど"));
        FButton("OldGazeView/Stop", old, "GazeViewStop", "記録停止");
        foreach (var n in new[] { "Image", "Line", "BasePanel" }) Obj("OldGazeView/" + n).SetActive(false);

        // Keys: the key help, the dwell-time panel and the record-stop button.
        Canvas("KeyCanvas", 60);
        var km = Add<KeyManager>("KeyManager");
        km.KeyConfig = Obj("KeyCanvas/KeyConfig", typeof(Image));
        Add<TextMeshProUGUI>("KeyCanvas/KeyConfig/Text").text = "Esc/T:タイトル E:終了 P:キー説明 M:カーソル B:ミュート G:視線の軌跡 C:スクリーンショット ↑↓:注視時間";
        km.KeyConfig.SetActive(false);
        km.shiritoriCanvas = Obj("Shiritori_Canvas").GetComponent<Canvas>();
        km.MainCamera = cam;
        Set(km, "option", Obj("OptionManager").GetComponent<OptionManager>());
        Set(km, "DwellTime_Panel", Obj("KeyCanvas/DwellTime_Panel", typeof(Image)));
        Add<TextMeshProUGUI>("KeyCanvas/DwellTime_Panel/Text");
        Obj("KeyCanvas/DwellTime_Panel").SetActive(false);
        Set(km, "recordstopbutton_obj", FButton("KeyCanvas/RecordStopButton", km, "RecordStopButton", "録画停止"));
        Obj("KeyCanvas/RecordStopButton").SetActive(false);
        Set(km, "Main_Camera", cam.GetComponent<Camera>());

        // Video recording: the "making the video" overlay (kept with the recorder across reloads); the
        // recorder's object holds the scene's AudioListener, so its OnAudioFilterRead gets the mix.
        var rec = Add<AudioCreateAndMakeMovie>("AudioCreateAndMakeMovie");
        Get<AudioListener>(rec.gameObject);
        Canvas("AudioCreateAndMakeMovie/Canvas", 32000);
        Stretch(Obj("AudioCreateAndMakeMovie/Canvas/Panel", typeof(Image)));
        Set(rec, "_canvas", Obj("AudioCreateAndMakeMovie/Canvas"));
        Set(rec, "recoading_tmp", Add<TextMeshProUGUI>("AudioCreateAndMakeMovie/Canvas/Panel/Recording"));
        Set(rec, "timeout_tmp", Add<TextMeshProUGUI>("AudioCreateAndMakeMovie/Canvas/Panel/Timeout"));
        Obj("AudioCreateAndMakeMovie/Canvas").SetActive(false);

        // Screenshot: the shutter darkens the screen for 0.2 s.
        Canvas("Capture", 32001);
        var cap = Add<Capture>("Capture");
        Add<AudioSource>("Capture");
        Set(cap, "Camera_Sound", Placeholder(typeof(AudioClip), "shutter"));
        var shutter = Add<Image>("Capture/Shutter");
        Stretch(shutter.gameObject);
        shutter.color = Color.black;
        shutter.enabled = false;
        Set(cap, "shutter_Image", shutter);
        FButton("Capture/ScreenShotButton", cap, "ScreenShot", "スクリーンショット");

        // Credits: a still of the screen behind the credit picture.
        var credit = Add<Credit>("CreditCanvas");
        credit.CreditCanvas = Canvas("CreditCanvas", 70);
        credit.CreditCanvasAnimation = Obj("CreditCanvas/Animation");
        credit.MainImage = Add<Image>("CreditCanvas/Animation/MainImage");
        Stretch(credit.MainImage.gameObject);
        credit.CreditImage = Add<Image>("CreditCanvas/Animation/CreditImage");
        Set(credit, "credit_sprite", Placeholder(typeof(Sprite), "credit"));
        FButton("CreditCanvas/Animation/Close", credit, "CreditButtonOFF", "とじる");
        credit.CreditCanvasAnimation.SetActive(false);
        FButton("D2_Canvas/CreditButton", credit, "CreditButtonON", "クレジット");

        // Vibration device (options, general tab): port and mode dropdowns, time buttons, spinner.
        const string V = "OptionManager/General/Vibeman/";
        var vm = Add<VibemanManager_20200826>("OptionManager/General/Vibeman");
        Set(vm, "vibeman_states", Prefab("VibemanState", go => Get<VibemanState>(go)));
        Set(vm, "time_tmp", Add<TextMeshProUGUI>(V + "Time"));
        Set(vm, "bata_tmp", Add<TextMeshProUGUI>(V + "Version"));
        var work = FDropdown(V + "Mode");
        work.onValueChanged.AddPersistent(vm, "DropDownValueChange");
        Set(vm, "work_dropdown_tmp", work);
        Set(vm, "dropdown_raycastimage", Add<Image>(V + "Mode/Cover"));
        var com = FDropdown(V + "Port");
        com.onValueChanged.AddPersistent(vm, "COMport_DropDownChange");
        Set(vm, "com_dropdown_tmp", com);
        Set(vm, "image", Add<Image>(V + "Device"));
        FButton(V + "Search", vm, "VibeManSerch_Button", "検索");
        FButton(V + "TimeDown", vm, "ChangeTimeValue", "-", -100);
        FButton(V + "TimeUp", vm, "ChangeTimeValue", "+", 100);
        Add<Image_Rotation>(V + "Spinner");
        Add<Image>(V + "Spinner");

        // Small pieces: the cursor, the pointer-up click sound, the hopping arrow, the speaking fill.
        Add<MyCursor>("MyCursor");
        Add<HandleEvent>("KeyCanvas");
        Add<Image>("CountDown_Canvas/CountDownPanel/WaitPanelRejectButton/Arrow");
        Add<HoppingArrow>("CountDown_Canvas/CountDownPanel/WaitPanelRejectButton/Arrow");
        Add<Image>("Shiritori_Canvas/Panel/Speaking").fillAmount = 0f;
        Set(Add<SpeakingPanel_Image>("Shiritori_Canvas/Panel/Speaking"), "fill_speedchange", 1f);

        // Dissolve demo: Play, factor, width, softness and per-character split on UIDissolve texts.
        Canvas("DissolveDemo", 25);
        var demo = Add<DissolveEffectForTMPro_Demo>("DissolveDemo");
        Add<MeshEffectForTextMeshPro_Demo>("DissolveDemo");
        foreach (var n in new[] { "Text0", "Text1" })
        {
            Add<TextMeshProUGUI>("DissolveDemo/" + n).text = "ディゾルブ";
            Add<UIDissolve>("DissolveDemo/" + n);
        }
        FButton("DissolveDemo/Play", demo, "Play", "Play");
        foreach (var n in new[] { "SetEffectFactor", "SetWidth", "SetSoftness" })
        {
            var s = Add<Slider>("DissolveDemo/" + n);
            Get<Image>(s.gameObject);
            s.onValueChanged.AddPersistent(demo, n);
        }
        var split = Add<Toggle>("DissolveDemo/SplitByCharacter");
        Get<Image>(split.gameObject);
        split.onValueChanged.AddPersistent(demo, "SplitByCharacter");
    }
}
