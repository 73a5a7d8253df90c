// Part C of the Main scene: the card games, karuta and concentration: their managers, the two card
// prefabs (set on Part B's ButtonCreate), the computer's hands and the card games' UI.
// Karuta UI (canvas KarutaUI_Canvas, order 4): /WordTextLinkPanel_Karuta/SelectedWord (the word read),
// /Speaking_Panel (stretched: no pick while a word is read; its Word has KarutaCreater.TMP_E, a TextMeshPro_Expand),
// /RePeatButton, /GetPanel_Me and /GetPanel_COM (taken cards), /COM_Hand, /MovePanel_Up and /MovePanel_Down.
// Concentration UI (canvas ConcentrationUI_Canvas, order 4): /Score, /Time, /COMScore, /TurnChange/Text,
// /PanelImage (turn overlay), /CPU_Hands. Cards: BoardCanvas/ConcentrationButton0.., BoardCanvas/KarutaButton0..
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>The player's aid, not the game's: Unity's dealt cards share one name, so each is named after its
    /// place in ButtonCreate.ConcentrationPanel (ConcentrationButton0, KarutaButton3...) for commands to point at.</summary>
    class CardName : MonoBehaviour
    {
        void Start() { int i = ButtonCreate.ConcentrationPanel.IndexOf(gameObject); if (i >= 0) name += i; }
    }

    /// <summary>A card: face (Panel, picture, word), the back ButtonHide with its logo, the dwell fill.</summary>
    static GameObject Card(string name, System.Type script, string push, bool back)
    {
        return Prefab(name, go =>
        {
            Get<Image>(go);
            Get<Animator>(go);
            Get<CardName>(go);
            var c = (MonoBehaviour)go.AddComponent(script);
            Get<Button>(go).onClick.AddPersistent(c, push);
            Under(go, "Panel", typeof(Image));
            Under(go, "ButtonImage", typeof(Image));
            Under(go, "ButtonText", typeof(TextMeshProUGUI));
            var hide = Under(go, "ButtonHide", typeof(Image));
            Set(c, "LogoImage", Under(hide, "LogoImage", typeof(Image)).transform);
            hide.SetActive(back);
            Get<Image>(Under(go, "ButtonFill")).fillAmount = 0;
        });
    }

    static void Part_C()
    {
        // Karuta: the manager is in the scene from the start (ButtonCreate reads it every frame).
        var kc = Add<KarutaCreater>("KarutaCreater");
        Set(Add<KarutaAudio>("KarutaCreater"), "ac", new AudioClip[3]);
        Add<AudioSource>("KarutaCreater");
        Set(kc, "MainCamera", Add<Camera>("Main Camera"));
        Set(kc, "Correct_Particle", new ParticleSystem[1]);
        const string K = "KarutaUI_Canvas/";
        var ku = Canvas("KarutaUI_Canvas", 4).gameObject;
        Set(kc, "KarutaUI_Canvas", ku);
        var block = Stretch(Obj(K + "ClickBlock_Panel", typeof(Image)));
        Set(kc, "ClickBlock_Panel", block);
        Set(kc, "WordTextLinkPanel_Karuta", Obj(K + "WordTextLinkPanel_Karuta", typeof(Image)));
        Set(kc, "SelectedWord", Add<TextMeshProUGUI>(K + "WordTextLinkPanel_Karuta/SelectedWord"));
        var speak = Stretch(Obj(K + "Speaking_Panel", typeof(Image)));
        Add<TextMeshProUGUI>(K + "Speaking_Panel/Text").text = "よみあげちゅう";
        Add<TextMeshProUGUI>(K + "Speaking_Panel/Word");
        // The word read grows on the speaking panel (Part F's component: create-or-find at this path).
        Set(kc, "TMP_E", Add<TextMeshPro_Expand>(K + "Speaking_Panel/Word"));
        Set(kc, "Speaking_Panel", speak);
        OnClick(K + "RePeatButton", kc, "RePeatSpeaking");
        Add<TextMeshProUGUI>(K + "RePeatButton/Text").text = "もういちど";
        var stacks = new[] { Obj(K + "GetPanel_Me", typeof(Image)), Obj(K + "GetPanel_COM", typeof(Image)) };
        for (int i = 0; i < 2; i++)
        {
            var rt = (RectTransform)stacks[i].transform;
            rt.sizeDelta = new Vector2(100, 400);
            rt.localPosition = new Vector3(i == 0 ? -350 : 350, 0, 0);
        }
        Set(kc, "getpanel", stacks);
        var com = Add<TextMeshProUGUI>(K + "GetPanel_COM/Label");
        com.text = "あいて";
        Set(kc, "COM_UI", new[] { stacks[1], com.gameObject });
        var hand = Add<Image>(K + "COM_Hand");
        hand.raycastTarget = false;
        ((RectTransform)hand.transform).sizeDelta = new Vector2(60, 60);
        hand.transform.localPosition = new Vector3(0, -300, 0);
        Set(kc, "COM_Hand", hand.gameObject);
        // Camera panels: [0] moves down (hidden at the bottom), [1] moves up.
        var skip = new Image[2];
        var label = new TextMeshProUGUI[2];
        for (int i = 0; i < 2; i++)
        {
            string p = K + (i == 0 ? "MovePanel_Down" : "MovePanel_Up");
            var mp = Add<KarutaMovePanel>(p);
            Set(mp, "up", i == 1);
            Set(mp, "image", Add<Image>(p + "/Fill"));
            skip[i] = Get<Image>(mp.gameObject);
            skip[i].enabled = i == 1;
            label[i] = Add<TextMeshProUGUI>(p + "/Text");
            label[i].text = i == 0 ? "したへ" : "うえへ";
            label[i].enabled = i == 1;
        }
        Set(kc, "SkipPanel", skip);
        Set(kc, "text", label);
        foreach (var g in new[] { hand.gameObject, speak, block, ku }) g.SetActive(false);

        // Concentration: manager, score, time, turns and the computer's hand.
        var cg = Add<ConcentrationGameCreater>("ConcentrationGameCreater");
        Set(cg, "Correct_Particle", new ParticleSystem[1]);
        const string C = "ConcentrationUI_Canvas/";
        var cu = Canvas("ConcentrationUI_Canvas", 4).gameObject;
        Set(cg, "ConcentrationUI_Canvas", cu);
        Set(cg, "score_text", Add<TextMeshProUGUI>(C + "Score"));
        var time = Add<TextMeshProUGUI>(C + "Time");
        time.text = "0";
        Set(cg, "time_text", time);
        var comscore = Add<TextMeshProUGUI>(C + "COMScore");
        comscore.text = "COM SCORE : 0";
        Set(cg, "comscore_text", comscore);
        var turn = Obj(C + "TurnChange", typeof(Image));
        Set(cg, "TurnChange", turn);
        Set(cg, "TurnChangeText", Add<TextMeshProUGUI>(C + "TurnChange/Text"));
        var overlay = Stretch(Obj(C + "PanelImage", typeof(Image)));
        Set(cg, "PanelImage", overlay);
        var hands = Add<Image>(C + "CPU_Hands");
        hands.raycastTarget = false;
        ((RectTransform)hands.transform).sizeDelta = new Vector2(30, 30);
        hands.transform.localPosition = new Vector3(0, -300, 0);
        Set(cg, "CPU_Hands", hands.gameObject);
        cg.ClickBlock_Panel = Stretch(Obj(C + "ClickBlock_Panel", typeof(Image)));
        foreach (var g in new[] { turn, overlay, cg.ClickBlock_Panel, cu }) g.SetActive(false);

        // The cards, on ButtonCreate (Part B).
        var bc = Obj("TitleManager/Buttoncreate").GetComponent<ButtonCreate>();
        Set(bc, "ConcentrationButton", Card("ConcentrationButton", typeof(ConcentrationButton), "Push", true));
        Set(bc, "KarutaButton", Card("KarutaButton", typeof(KarutaButton), "Push_Player", false));
    }
}
