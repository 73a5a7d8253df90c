// Part D of the Main scene: word data, title, loading bar, countdown, shiritori, results and voices.
// Title (canvas D2_Canvas, order 10, drawn by D2_Camera): D2_Canvas/Shiritori ("true"), D2_Canvas/Board
// ("false"), D2_Canvas/Shinkei (sub-list 0: D2_Canvas/Shinkei_OnlyYou, D2_Canvas/Shinkei_CPU),
// D2_Canvas/Karuta (sub-list 1: D2_Canvas/Karuta_OnlyYou, D2_Canvas/Karuta_CPU), D2_Canvas/Back.
// Then Loading_Canvas (order 5) and CountDown_Canvas/CountDownPanel (order 6); card modes wait for
// CountDown_Canvas/CountDownPanel/WaitPanelRejectButton (countdown, then the game).
// Shiritori UI: Shiritori_Canvas (order 2, ShiritoriManager) /Panel/NextWord, /Panel/Combo, /Mix_Loading.
// Results: Canvas_4 (order 8, shiritori_ClearManager), opened by GazeView/BasePanel/Close: Canvas_4/CLEARPanel
// /Score_Text, /Miss_Text, /WordPanel_Extream/Content_ex/Content_child (word panels; Content_ex_child for
// card pairs, /Panel0 and /Panel1), /Page, /Left and /Right (dwell to page), /RePlay, /Title.
// Voices: OpenJtalk (FreeTTS), OptionManager/Audio/VoiceSelect/Dropdown and /Test, VoiceDebugCanvas/Input and /Button,
// SpeechLibTest/Button (its helper program speaks りんご).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>
    /// Wires a click on the object at this path to the named method with any extra arguments, then
    /// puts a Text label under it; the button is returned so callers can keep it or take its
    /// gameObject.
    /// </summary>
    static Button DButton(string path, Object target, string method, string label, params object[] args)
    {
        var b = OnClick(path, target, method, args);
        Add<TextMeshProUGUI>(path + "/Text").text = label;
        return b;
    }

    /// <summary>
    /// Fills one word panel: the clickable root calls the panel script's Push, and the Word,
    /// Picture, Site and Panel children become its text, image, site and panel fields;
    /// Content_child uses it once, Content_ex_child once each for Panel0 and Panel1.
    /// </summary>
    static WordListPanelButton DWordPanel(GameObject go)
    {
        var w = Get<WordListPanelButton>(go);
        Get<Image>(go);
        Get<Button>(go).onClick.AddPersistent(w, "Push");
        w.TMP = Get<TextMeshProUGUI>(Under(go, "Word"));
        w.image = Get<Image>(Under(go, "Picture"));
        Set(w, "site", Get<Image>(Under(go, "Site")));
        Set(w, "wordlistpanel", Under(go, "Panel"));
        return w;
    }

    static void Part_D()
    {
        // Word data: read when the title starts.
        var words = Obj("WordInputer", typeof(WordInputer));
        // The word data starts inactive; the title manager and the loading slider are handed this
        // same object below.
        words.SetActive(false);

        // Voice.
        var jtalk = Obj("OpenJtalk", typeof(AudioSource), typeof(FreeTTS), typeof(Talk));
        // The object is made with its AudioSource first; the next line adds the Shiritori_SEAudio
        // script at the same path, with five empty effect slots.
        Obj("Shiritori_SEAudio", typeof(AudioSource));
        Add<Shiritori_SEAudio>("Shiritori_SEAudio").se = new AudioClip[5];
        // Each of these three scripts gets its own root object, named after the type, with an
        // AudioSource beside it.
        foreach (var t in new[] { typeof(CharactorSoundCreater), typeof(SpeechLibTest), typeof(WordVoice) })
            Obj(t.Name, typeof(AudioSource), t);
        var vl = Add<VoiceList>("OptionManager/Audio/VoiceSelect");
        var vd = Add<TMP_Dropdown>("OptionManager/Audio/VoiceSelect/Dropdown");
        Get<Image>(vd.gameObject);
        vd.captionText = Add<TextMeshProUGUI>("OptionManager/Audio/VoiceSelect/Dropdown/Label");
        // Choosing an entry calls VoiceList.VoiceChange with the new index.
        vd.onValueChanged.AddPersistent(vl, "VoiceChange");
        Set(vl, "Voice_dropdown", vd);
        DButton("OptionManager/Audio/VoiceSelect/Test", vl, "TestPlay", "テスト");
        Canvas("VoiceDebugCanvas", 20);
        var vdc = Add<VoiceDebugCanvas>("VoiceDebugCanvas");
        var input = Add<TMP_InputField>("VoiceDebugCanvas/Input");
        Get<Image>(input.gameObject);
        Set(vdc, "input", input);
        var talk = Add<Button>("VoiceDebugCanvas/Button");
        Get<Image>(talk.gameObject);
        Add<TextMeshProUGUI>("VoiceDebugCanvas/Button/Text").text = "しゃべる";
        Set(vdc, "btn", talk);
        Canvas("SpeechLibTest", 20);
        var slt = Add<Button>("SpeechLibTest/Button");
        Get<Image>(slt.gameObject);
        Add<TextMeshProUGUI>("SpeechLibTest/Button/Text").text = "りんご";
        // A runtime listener, unlike the persistent ones elsewhere, because the target is a static
        // call with a fixed word rather than a method on a component.
        slt.onClick.AddListener(() => SpeechLibTest.Voice_Play("りんご"));

        // Title.
        var d2 = Canvas("D2_Canvas", 10);
        var bg = Stretch(Obj("D2_Canvas/Background", typeof(Image)));
        // UI siblings draw in order, so moving the background to the front of the list keeps it
        // behind every title button.
        bg.transform.SetAsFirstSibling();
        var tm = Add<TitleManager>("TitleManager");
        tm.TitleButton = d2.gameObject;
        tm.WordInputer = words;
        tm.D2_Camera = Add<Camera>("D2_Camera");
        tm.D2_Canvas = d2;
        // The title canvas renders through D2_Camera, the camera the title manager holds.
        d2.worldCamera = tm.D2_Camera;
        // The first two buttons pass the strings "true" and "false" straight to the mode choice;
        // the last two pass 0 and 1 to Open_SubTab, which selects the Shinkei or Karuta sub-list.
        tm.ModeSelectButton = new[] {
            DButton("D2_Canvas/Shiritori", tm, "Push_modeselsectbutton", "しりとり", "true").gameObject,
            DButton("D2_Canvas/Board", tm, "Push_modeselsectbutton", "もじばん", "false").gameObject,
            DButton("D2_Canvas/Shinkei", tm, "Open_SubTab", "しんけいすいじゃく", 0).gameObject,
            DButton("D2_Canvas/Karuta", tm, "Open_SubTab", "かるた", 1).gameObject };
        // Each sub-button passes its mode name as a string; the single-player karuta button passes
        // "Karuta", not "Karuta_OnlyYou".
        var sub = new[] {
            DButton("D2_Canvas/Shinkei_OnlyYou", tm, "Push_modeselsectbutton", "ひとりで", "Shinkei_OnlyYou").gameObject,
            DButton("D2_Canvas/Shinkei_CPU", tm, "Push_modeselsectbutton", "コンピュータと", "Shinkei_CPU").gameObject,
            DButton("D2_Canvas/Karuta_OnlyYou", tm, "Push_modeselsectbutton", "ひとりで", "Karuta").gameObject,
            DButton("D2_Canvas/Karuta_CPU", tm, "Push_modeselsectbutton", "コンピュータと", "Karuta_CPU").gameObject };
        // sub[0] and sub[1] are the concentration pair, sub[2] and sub[3] the karuta pair,
        // matching sub-tab indices 0 and 1.
        Set(tm, "shinkei_titleButton", new[] { sub[0], sub[1] });
        Set(tm, "karuta_titleButton", new[] { sub[2], sub[3] });
        var back = DButton("D2_Canvas/Back", tm, "Push_OneBackButton", "もどる");
        Set(tm, "one_backButton", back);
        // Only the four top-level buttons show at first; the sub-buttons and Back start hidden.
        foreach (var g in sub) g.SetActive(false);
        back.gameObject.SetActive(false);
        tm.text_panel = Add<Image>("D2_Canvas/Error");
        tm.text = Add<TextMeshProUGUI>("D2_Canvas/Error/Text");

        // Loading bar, then the countdown.
        var loading = Canvas("Loading_Canvas", 5);
        Stretch(Obj("Loading_Canvas/Panel", typeof(Image)));
        var ls = Add<LoadingSlider>("Loading_Canvas/Slider");
        Get<Image>(Get<Slider>(ls.gameObject).gameObject);
        ls.WordInputer = words;
        ls.ProgressTime_text = Add<TextMeshProUGUI>("Loading_Canvas/Slider/Text");
        Canvas("CountDown_Canvas", 6);
        var cd = Add<CountDownPanel>("CountDown_Canvas/CountDownPanel");
        Stretch(cd.gameObject);
        Get<Image>(cd.gameObject);
        cd.LoadingCanvas = loading;
        cd.CountDownText = Add<TextMeshProUGUI>("CountDown_Canvas/CountDownPanel/CountDownText");
        cd.countdown_audio = Get<AudioSource>(cd.gameObject);
        cd.countdown_audio.clip = (AudioClip)Placeholder(typeof(AudioClip), "countdown");
        // The start button calls ActiveGameButton and starts hidden; the header notes that card
        // modes wait on it before the countdown.
        var wait = DButton("CountDown_Canvas/CountDownPanel/WaitPanelRejectButton", cd, "ActiveGameButton", "スタート");
        Set(cd, "WaitPanelRejectButton", wait.gameObject);
        wait.gameObject.SetActive(false);

        // Shiritori: next kana, score, re-deal bar.
        Canvas("Shiritori_Canvas", 2);
        var sm = Add<ShiritoriManager>("Shiritori_Canvas");
        // The manager's canvas field points to its own object.
        sm.Shiritori_Canvas = sm.gameObject;
        sm.Shiritori_panel = Add<Image>("Shiritori_Canvas/Panel");
        sm.NextWord_text = Add<TextMeshProUGUI>("Shiritori_Canvas/Panel/NextWord");
        sm.Combo_text = Add<TextMeshProUGUI>("Shiritori_Canvas/Panel/Combo");
        sm.Panel_Mix_Loading = Add<Image>("Shiritori_Canvas/Mix_Loading");
        sm.Image_Mix_Loading = Add<Image>("Shiritori_Canvas/Mix_Loading/Fill");

        // Results: score, misses, the played words (a page each), replay.
        Canvas("Canvas_4", 8);
        var cm = Add<shiritori_ClearManager>("Canvas_4");
        const string CP = "Canvas_4/CLEARPanel/";
        var clear = Stretch(Obj("Canvas_4/CLEARPanel", typeof(Image)));
        // One CLEARPanel object is shared: the shiritori manager and the clear manager both hold
        // it.
        sm.CLEARPanel = cm.ClearPanel = clear;
        cm.Score_Text = Add<TextMeshProUGUI>(CP + "Score_Text");
        cm.Miss_Text = Add<TextMeshProUGUI>(CP + "Miss_Text");
        ((RectTransform)Obj(CP + "WordPanel_Correct/Scroll View").transform).sizeDelta = new Vector2(570, 300);
        var bar = Add<Scrollbar>(CP + "WordPanel_Extream/Scrollbar");
        Set(cm, "Content_ex", Obj(CP + "WordPanel_Extream/Content_ex"));
        // Two prefabs: a single word panel for word lists, and a double one whose Panel0 and
        // Panel1 show a card pair.
        cm.Content_child = Prefab("Content_child", go => DWordPanel(go));
        Set(cm, "Content_ex_child", Prefab("Content_ex_child", go => { DWordPanel(Under(go, "Panel0")); DWordPanel(Under(go, "Panel1")); }));
        var page = Add<TextMeshProUGUI>(CP + "Page");
        // Left and Right share the same scrollbar and page text; only Right sets right, and each
        // gets its own image plus a Fill child as its dwell pair.
        foreach (var side in new[] { "Left", "Right" })
        {
            var ts = Add<TouchSliderMove>(CP + side);
            ts.scrollbar = bar;
            ts.right = side == "Right";
            Set(ts, "dir", new[] { Get<Image>(ts.gameObject), Add<Image>(CP + side + "/Fill") });
            Set(ts, "text", page);
        }
        DButton(CP + "RePlay", cm, "Game_RePlay", "もういちど");
    }

    /// <summary>Runs after the later parts: the results' links to their objects (heat map close, title).</summary>
    static void Part_Z_D()
    {
        // These links need objects built in later parts: MoveCanvasUI in Part E, the GazeView
        // close button and KeyManager in Part F, so the lookups would come up empty if this ran
        // inside Part_D.
        var cm = Obj("Canvas_4").GetComponent<shiritori_ClearManager>();
        Set(cm, "MoveCanvasUI", Obj("MoveCanvasUI"));
        // Part F already wired this button to BasePanel_Close; this adds ClearPanel_Open as a
        // second listener on the same click.
        Obj("GazeView/BasePanel/Close").GetComponent<Button>().onClick.AddPersistent(cm, "ClearPanel_Open");
        // The results' title button calls the same KeyManager.BackButton method the key manager
        // exposes.
        DButton("Canvas_4/CLEARPanel/Title", Obj("KeyManager").GetComponent<KeyManager>(), "BackButton", "タイトルへ");
    }
}
