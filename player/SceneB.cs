// Part B of the Main scene: the 50-sound board (ButtonCreate and its key prefabs), the text line and the
// switch feedback sound.
// ButtonCreate: TitleManager/Buttoncreate (starts inactive; Wire hands it to TitleManager.Buttoncreate).
// Board canvas (OptionManager.MainCanvas, the keys' parent): BoardCanvas; keys BoardCanvas/Button, edit keys
// BoardCanvas/Button_I (tag ISDN), dividers BoardCanvas/CombinePanel, BoardCanvas/WordPanel; the gaze leaves a key
// for BoardCanvas/Background.
// Text line (TitleManager.canvas_isdn, by Wire): TitleManager/canvas_isdn/TextLine, buttons /Speak, /Reset,
// /Left, /Right (click, or dwell through ButtonSlider).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    static GameObject Key(string name, string tag)
    {
        return Prefab(name, go =>
        {
            go.tag = tag;
            Get<Image>(go);
            Get<Animator>(go);
            var bm = Get<ButtonMove>(go);
            var bw = Get<ButtonWords>(go);
            bw.ButtonText = Get<TextMeshProUGUI>(Under(go, "Text"));
            bw.ButtonImage = Get<Image>(Under(go, "Image"));
            bw.Button = go.GetComponent<Image>();
            bw.Button_image = new Sprite[2];
            bm.Tmp_tra = (RectTransform)bw.ButtonText.transform;
            bm.Image_tra = (RectTransform)bw.ButtonImage.transform;
            bm.site = Get<Image>(Under(go, "Site"));
            bm.site.raycastTarget = false;
            bm.rt = (RectTransform)bm.site.transform;
            bm.button = Get<Button>(go);
            Set(bm, "B", bw);
        });
    }

    static void Part_B()
    {
        var board = Canvas("BoardCanvas", 0);
        ((RectTransform)board.transform).sizeDelta = new Vector2(800, 450);
        Stretch(Obj("BoardCanvas/Background", typeof(Image)));
        Set(Get<OptionManager>(Obj("OptionManager")), "MainCanvas", board.gameObject);
        var bc = Add<ButtonCreate>("TitleManager/Buttoncreate");
        bc.gameObject.SetActive(false);
        Set(bc, "canvas", board.transform);
        Set(bc, "CombinePanel", Prefab("CombinePanel", go => Get<Image>(go).raycastTarget = false));
        bc.Button = Key("Button", "Untagged");
        Set(bc, "Button_I", Key("Button_I", "ISDN"));
        bc.parent = board.gameObject;
        var wp = Add<WordPanel>("BoardCanvas/WordPanel");
        Get<Image>(wp.gameObject).raycastTarget = false;
        wp.WordText = Add<TextMeshProUGUI>("BoardCanvas/WordPanel/WordText");
        Add<WordMemory>("WordMemory");

        // The text line and its buttons.
        const string T = "TitleManager/canvas_isdn/";
        Canvas("TitleManager/canvas_isdn", 1);
        var tm = Add<TextMaking>(T + "TextLine");
        Set(tm, "Text", Add<TextMeshProUGUI>(T + "TextLine/Text"));
        tm.transform.localPosition = new Vector3(0, 200, 0);
        string[] buttons = { "Speak", "VoiceButton", "はなす", "Reset", "TextReset", "けす", "Left", "TextMove_Left_Button", "←", "Right", "TextMove_Right_Button", "→" };
        for (int i = 0; i < buttons.Length; i += 3)
        {
            string path = T + buttons[i];
            OnClick(path, tm, buttons[i + 1]);
            Add<TextMeshProUGUI>(path + "/Text").text = buttons[i + 2];
            Add<Animator>(path);
            Add<ButtonAnimation>(path);
            var dwell = Add<Slider>(path + "/Dwell");
            dwell.maxValue = 2;
            Add<ButtonSlider>(path).slider = dwell;
        }

        // The switch's feedback sound.
        var se = Add<AudioSource>("FeedBack_SE");
        se.clip = (AudioClip)Placeholder(typeof(AudioClip), "feedback");
        Add<FeedBack_SEManager>("FeedBack_SE");
    }
}
