// Part E of the Main scene: the layout editor, the camera's edge panels, scan mode and small UI helpers.
// Layout editor (options tab 0): OptionManager/General/Layout/Tabs/Tab0..4 (PartitionLayout), the 46-key grid
// .../Layout/Kana/Grid46/Keys/Key, /Columns/Column, /Rows/Row, /Restore; the 50-key grid the same under
// .../Kana/Grid50 (Key_S, Column_S, Row_S); base positions .../Layout/FourMove/B0..B4 (英数,濁音,50音,濁音+拗音,拗音).
// Camera: width 1600 MoveCanvasUI/Left and /Right (MovePanel; OptionManager.MoveCanvasUI, Mousemove);
// width 800 FreeMoveCanvas (TitleManager.canvas_freemove) /Right /Left /Top /Under (PanelSkip, each with
// /Text and /Arrow; OptionManager.FreeMovePanels) and /LookAround (AngulerChange). Scan mode: ScanMode;
// its option button is OptionManager/General/Dwell/Image3. RejectTimeCanvas/RejectTimePanel.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>A layout editor key or header prefab: its button calls the script's Push.</summary>
    static GameObject LayoutKey(string name, Type t, bool height = false)
    {
        return Prefab(name, go =>
        {
            var k = (MonoBehaviour)go.AddComponent(t);
            Get<Image>(go);
            Get<Button>(go).onClick.AddPersistent(k, "Push");
            if (k is LayoutButton b) b.Text = Get<TextMeshProUGUI>(Under(go, "Text"));
            if (height) Set(k, "Height", true);
        });
    }

    /// <summary>An edge panel's dwell fill: empty, not a raycast target.</summary>
    static Image Fill(string path)
    {
        var f = Add<Image>(path);
        f.fillAmount = 0;
        f.raycastTarget = false;
        return f;
    }

    static void Part_E()
    {
        const string LE = "OptionManager/General/Layout/";
        var om = Add<OptionManager>("OptionManager");
        var camera = Add<Camera>("Main Camera");
        var cam = camera.gameObject;

        // Layout editor: both grids are built from the word data, keys toggle, headers toggle a column or a row.
        var lbc = Add<LayoutButtonCreater>(LE.TrimEnd('/'));
        lbc.Button = LayoutKey("Key", typeof(LayoutButton));
        lbc.button_H = LayoutKey("Column", typeof(LayoutButton_H_and_W), true);
        lbc.button_W = new[] { LayoutKey("Row", typeof(LayoutButton_H_and_W)), LayoutKey("RowR", typeof(LayoutButton_H_and_W)) };
        lbc.Button_S = LayoutKey("Key_S", typeof(LayoutButton_S));
        lbc.button_H_S = LayoutKey("Column_S", typeof(LayoutButton_H_and_W_S), true);
        lbc.button_W_S = new[] { LayoutKey("Row_S", typeof(LayoutButton_H_and_W_S)), LayoutKey("RowR_S", typeof(LayoutButton_H_and_W_S)) };
        lbc.parent = new[] { Obj(LE + "Kana/Grid46/Keys") };
        lbc.parent_H = Obj(LE + "Kana/Grid46/Columns");
        lbc.parent_W = Obj(LE + "Kana/Grid46/Rows");
        lbc.parent_S = Obj(LE + "Kana/Grid50/Keys");
        lbc.parent_H_S = Obj(LE + "Kana/Grid50/Columns");
        lbc.parent_W_S = Obj(LE + "Kana/Grid50/Rows");
        OnClick(LE + "Kana/Grid46/Restore", om, "LayoutFullExtend").onClick.AddPersistent(lbc, "FullButtonChange");
        OnClick(LE + "Kana/Grid50/Restore", om, "LayoutFullExtend_S").onClick.AddPersistent(lbc, "FullButtonChange_S");
        Set(lbc, "parent_group", Obj(LE + "FourMove/Map"));
        Set(lbc, "panel_group", Prefab("MapCell", go => Get<Image>(go)));

        var pl = Add<PartitionLayout>(LE.TrimEnd('/'));
        pl.Partition_Layout = Obj(LE + "Tabs");
        pl.PartitionButton = new Image[5];
        string[] tabs = { "あいうえお", "しりとり", "たて", "ぜんたい", "かくちょう" };
        for (int i = 0; i < 5; i++)
        {
            pl.PartitionButton[i] = OnClick(LE + "Tabs/Tab" + i, pl, "Push", i).GetComponent<Image>();
            Add<TextMeshProUGUI>(LE + "Tabs/Tab" + i + "/Text").text = tabs[i];
        }
        pl.BasePanel = new[] { Obj(LE + "Kana/Grid46"), Obj(LE + "Kana/Grid50"), null, null };
        Set(pl, "Kana_Panel", Obj(LE + "Kana"));
        Set(pl, "FourMoveBasePanel", Obj(LE + "FourMove"));

        // Base positions: a button per page; each turns its page's free-move panel on or off (50音 is fixed).
        for (int i = 0; i < 5; i++)
        {
            var b = Add<BasePositionButton>(LE + "FourMove/B" + i);
            OnClick(LE + "FourMove/B" + i, b, "FreeMovePanelChanger");
            Set(b, "text", Add<TextMeshProUGUI>(LE + "FourMove/B" + i + "/Text"));
            var fill = Add<Image>(LE + "FourMove/B" + i + "/FillCenter");
            fill.enabled = false;
            Set(b, "fillcenter", fill);
        }
        Add<ScanModeButton>("OptionManager/General/Dwell/Image3");

        // Width 1600: the edge panels that glide or step the camera, and the panel-length preview.
        var mc = Canvas("MoveCanvasUI", 7).gameObject;
        foreach (var side in new[] { "Left", "Right" })
        {
            var p = Add<MovePanel>("MoveCanvasUI/" + side);
            p.MainCamera = cam;
            p.gameObject.tag = "edge" + side;
            Get<Image>(p.gameObject);
            Set(p, "right", side == "Right");
            Set(p, "Panel_rect", p.transform);
            Set(p, "Panel_image", new[] { Add<Image>("MoveCanvasUI/" + side + "/Arrow") });
            Set(p, "fill_dwell", Fill("MoveCanvasUI/" + side + "/Fill"));
        }
        var mm = Add<MouseMove>("Mousemove");
        Set(mm, "MoveCanvasUI", mc);
        const string title = "OptionManager/General/Width/TitleMovePanel";
        Set(mm, "TitlePanel_rect", new[] { (RectTransform)Obj(title + "/Left", typeof(Image)).transform, (RectTransform)Obj(title + "/Right", typeof(Image)).transform });
        Set(om, "Mousemove", mm.gameObject);
        Set(om, "MoveCanvasUI", mc);
        Set(om, "TitleMovePanel", Obj(title));

        // Width 800: a 3x3 grid of pages; the edge panels slide the camera a page, hints say where to.
        const string FM = "FreeMoveCanvas/";
        var fm = Canvas("FreeMoveCanvas", 7).gameObject;
        string[] zones = { "Right", "Left", "Top", "Under" };
        string[] hints = { "→\n　英数\n　→", "←\n　拗音\n　←", "↑　濁音　↑", "↓　濁音+拗音　↓" };
        var texts = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            texts[i] = Add<TextMeshProUGUI>(FM + zones[i] + "/Text");
            texts[i].text = hints[i];
        }
        var order = new[] { "Right", "Top", "Under", "Left" };
        var panels = new GameObject[4];
        var arrows = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            var s = Add<PanelSkip>(FM + order[i]);
            s.MainCamera = cam;
            s.gameObject.tag = "edge" + order[i];
            Get<Image>(s.gameObject);
            Set(s, "right", i < 2);
            Set(s, "cross", i == 1 || i == 2);
            Set(s, "fill_dwell", Fill(FM + order[i] + "/Fill"));
            Set(s, "text", texts);
            Set(s, "Panel_image", arrows);
            Set(s, "Panel", panels);
            Set(s, "OpMa", om);
            panels[i] = s.gameObject;
            arrows[i] = Add<Image>(FM + order[i] + "/Arrow");
            arrows[i].raycastTarget = false;
        }
        Set(om, "FreeMovePanels", panels);
        var ac = Add<AngulerChange>(FM + "LookAround");
        OnClick(FM + "LookAround", ac, "Push");
        Add<TextMeshProUGUI>(FM + "LookAround/Text").text = "みまわす";
        Set(ac, "maincam", camera);
        Set(ac, "curve", new AnimationCurve());
        // Starts active, so the edge panels wake with the scene; a mode's start shows or hides it.
        Set(Add<TitleManager>("TitleManager"), "canvas_freemove", fm);

        // Scan mode (dwell image type 3), the card games' panel tint and the karuta reject-time cover.
        Obj("ScanMode", typeof(ScanMode));
        Obj("ConcentrationUI_Canvas/PanelImage", typeof(PanelColor));
        Canvas("RejectTimeCanvas", 7);
        var rtp = Add<RejectTimePanelManager>("RejectTimeCanvas");
        var cover = Stretch(Obj("RejectTimeCanvas/RejectTimePanel", typeof(Image)));
        Set(rtp, "RejectTimePanel", cover);
        cover.SetActive(false);
    }
}
