// The stage select and status scenes, and the panels that the stage scenes reuse: the upgrade shop
// (WinUpgradePanel), the header and the tutorial panel.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static SceneKit;

public static partial class MenuScenes
{
    static void StageSelect()
    {
        Basics();
        var canvas = Canvas("StageSelectCanvas");
        // Added first, so its Start (selectNew, music at 1.0) runs before the panel's Start, which
        // clears that selection and sets the music to 0.5.
        canvas.AddComponent<StageSelectCanvas>();
        var win = Node("WinStageSelectPanel", canvas.transform);
        var panel = win.AddComponent<StageSelectPanel>();
        var t = win.transform;
        Image("Background", t).color = Color.white;
        var stages = new Selectable[7];
        for (int i = 0; i < 7; i++)
        {
            // Each button passes its index 0 to 6 to pushStage, while its name counts from 1
            // (Stage1Button). The x position steps 250 from -750: i = 0 gives -750, i = 3 gives 0
            // and i = 6 gives 750, centred on zero.
            var button = LabelButton("Stage" + (i + 1) + "Button", t, "Stage " + (i + 1), panel, "pushStage", i);
            stages[i] = button;
            button.GetComponent<RectTransform>().localPosition = new Vector3(-750f + 250f * i, 0f, 0f);
            // Each stage button holds a visible Boss image, plus Boss0, Boss1 and lock, which
            // start inactive.
            Image("Boss", button.transform);
            Image("Boss0", button.transform).gameObject.SetActive(false);
            Image("Boss1", button.transform).gameObject.SetActive(false);
            Image("lock", button.transform).gameObject.SetActive(false);
        }
        Row(stages);
        // StatusButton calls showStatusPanel(true), and the status panel's close button calls it
        // with false. The same method both opens and closes that panel.
        Row(LabelButton("UpgradeButton", t, "Upgrade", panel, "showUpgradePanel"),
            LabelButton("StatusButton", t, "Status", panel, "showStatusPanel", true),
            LabelButton("ReturnButton", t, "Return", panel, "toTitle"));
        Hidden("Debug", t);
        // The debug button comes from a shared object built once, which DebugButtonPrefab caches
        // across calls.
        panel.debugButton = DebugButtonPrefab();

        // Active: the lap counter holds MedalButton, the only way to switch the lap.
        var medal = Node("ClearMedal", t);
        var clearMedal = medal.AddComponent<ClearMedal>();
        // ClearMedal gets its digit textures from Digits(). num0 and num1 are two image slots for
        // them.
        clearMedal.numTex = Digits();
        Image("num0", medal.transform);
        Image("num1", medal.transform);
        Button("MedalButton", medal.transform, panel, "incrementMedal");

        Image("Cursor", t);
        Text("New", t, "New");
        // Both particle objects start hidden. Their sound effects are blank clips assigned to the
        // panel just below.
        Particles("PclFirstNextStage", t);
        Particles("PclFirstNextStageBlast", t);
        panel.seFirstNextStage = Blank.Clip("seFirstNextStage");
        panel.seExplodeFirstNextStage = Blank.Clip("seExplodeFirstNextStage");

        var baroon = Image("Baroon", t);
        Text("Text", baroon.transform);

        // The status panel starts hidden. Each stat has a two-language label and an empty number
        // Text.
        var status = Hidden("StatusPanel", t);
        var bg = Image("background", status.transform).transform;
        Label("lifeLabel", bg, "Life", "ライフ");
        Text("lifeNum", bg);
        Label("powerLabel", bg, "Power", "パワー");
        Text("powerNum", bg);
        Label("soulLabel", bg, "Souls", "ソウル");
        Text("soulNum", bg);
        Label("killLabel", bg, "Kills", "撃破数");
        Text("killNum", bg);
        LabelButton("close", status.transform, "Close", panel, "showStatusPanel", false);

        // The upgrade shop goes under the same WinStageSelectPanel transform and keeps
        // returnToMenu at its default.
        BuildUpgradePanel(t);
    }

    static void Status()
    {
        Basics();
        var canvas = Canvas("StatusCanvas");
        canvas.AddComponent<StatusCanvas>();
        // Only the status scene sets returnToMenu to true on the shop.
        BuildHeaderPanel(canvas.transform);
        BuildUpgradePanel(canvas.transform).returnToMenu = true;
    }

    // A hidden particle effect object.
    static GameObject Particles(string name, Transform parent)
    {
        var go = Hidden(name, parent);
        // This ParticleSystem keeps Unity's default settings, unlike Prefabs.Particle, which sets
        // loop, duration and lifetime.
        go.AddComponent<ParticleSystem>();
        return go;
    }

    /// <summary>
    /// This static cache lives for the whole run.
    /// </summary>
    static GameObject debugButtonPrefab;

    // The stage select's debug grid button: a Button with a Text child that calls DebugStageButton.onClick.
    static GameObject DebugButtonPrefab()
    {
        // The first call builds the button and registers it under "host/DebugStageButton". Every
        // later call returns that same object, so the path is registered only once.
        if (debugButtonPrefab == null)
        {
            // A null parent leaves the prefab as a root object, outside any scene canvas.
            var go = Node("DebugStageButton", null);
            var debug = go.AddComponent<DebugStageButton>();
            go.AddComponent<Image>();
            Wire(go.AddComponent<Button>(), debug, "onClick");
            Text("Text", go.transform);
            Resources.Register("host/DebugStageButton", go);
            debugButtonPrefab = go;
        }
        return debugButtonPrefab;
    }

    // The header: souls, jewels and stamina (global "HeaderPanel").
    public static HeaderPanel BuildHeaderPanel(Transform parent)
    {
        var go = Node("HeaderPanel", parent);
        // The header is a 1920 by 100 strip.
        Size(go, 1920f, 100f);
        var header = go.AddComponent<HeaderPanel>();
        Text("Text", Image("Soul", go.transform).transform);
        // Jewel calls pushButton(1) and Stamina calls pushButton(0). The argument is the only
        // thing that tells HeaderPanel which one was pressed.
        Text("Text", Button("Jewel", go.transform, header, "pushButton", 1).transform);
        var stamina = Button("Stamina", go.transform, header, "pushButton", 0).transform;
        Text("Text", stamina);
        // The stamina slider is a child of the Stamina button, next to its text.
        Slider("Slider", stamina);
        return header;
    }

    // The upgrade shop "WinUpgradePanel" (hidden) under parent, as UpgradePanel looks it up.
    public static UpgradePanel BuildUpgradePanel(Transform parent)
    {
        // Each call builds a new hidden shop. The item prefabs it points to are built once and
        // then reused from Resources.
        var go = Hidden("WinUpgradePanel", parent);
        var t = go.transform;
        var panel = go.AddComponent<UpgradePanel>();
        Image("background", t);
        Text("DescText", t);
        panel.scrollSpeed = 3f;

        var lifeUp = Button("LifeUpButton", t, panel, "levelUpLife");
        Image("Image", lifeUp.transform);
        Text("Text", lifeUp.transform);
        Label("Label", lifeUp.transform, "Life Up", "ライフアップ");
        // The shop script holds the two level-up button objects and their level texts, which start
        // at "Lv.1".
        panel.lifeUp = lifeUp.gameObject;
        panel.lifeLevelText = Text("LifeLevelText", t, "Lv.1");
        var powerUp = Button("PowerUpButton", t, panel, "levelUpPower");
        Image("Image", powerUp.transform);
        Text("Text", powerUp.transform);
        Label("Label", powerUp.transform, "Power Up", "パワーアップ");
        panel.powerUp = powerUp.gameObject;
        panel.powerLevelText = Text("PowerLevelText", t, "Lv.1");

        Row(lifeUp, powerUp);
        // The three tabs call setListNode with 0, 1 and 2, and the three scroll views below are
        // created in the same order: shot, bullet, skill.
        var shotTab = LabelButton("ChangeShotButton", t, "Shot", panel, "setListNode", 0);
        var bulletTab = LabelButton("ChangeBulletButton", t, "Bullet", panel, "setListNode", 1);
        var skillTab = LabelButton("ChangeSkillButton", t, "Skill", panel, "setListNode", 2);
        Row(shotTab, bulletTab, skillTab);
        Link(lifeUp, "down", shotTab);
        Link(powerUp, "down", shotTab);
        ScrollView("ShotScrollView", t);
        ScrollView("BulletScrollView", t);
        ScrollView("SkillScrollView", t);
        // The first shop built in a run creates these three item prefabs. Any later shop, such as
        // the status scene after stage select, gets the same objects back from Resources.
        panel.shotPanelObj = ItemPrefab<ShotPanel>("ShotPanel", "click");
        panel.bulletPanelObj = ItemPrefab<BulletPanel>("BulletPanel", "click");
        panel.skillPanelObj = ItemPrefab<SkillPanel>("SkillPanel", "click");

        var soul = Image("SoulNum", t).transform;
        Text("Text", Node("Num", soul).transform);
        // The button named TitleButton is labelled Back and calls closePanel. All three tabs go
        // down to it, and it goes up to the Shot tab.
        var back = LabelButton("TitleButton", t, "Back", panel, "closePanel");
        Link(shotTab, "down", back);
        Link(bulletTab, "down", back);
        Link(skillTab, "down", back);
        Link(back, "up", shotTab);

        // The unlock dialog is built with no text of its own. Its Yes and No buttons call
        // closeUnlockDialog with true or false.
        var dialog = YesNoDialog("UnlockDialog", t, "", "", panel, "closeUnlockDialog");
        panel.unlockDialog = dialog;
        return panel;
    }

    // One entry of the shop (EquipPanel) or the pause menu (Change*Button) as its script looks it up,
    // its Button calling method; kept as an asset. The script's Start sets the English labels.
    public static GameObject ItemPrefab<T>(string name, string method) where T : MonoBehaviour
    {
        string path = "host/" + name;
        var prefab = Resources.Load<GameObject>(path);
        // A hit in Resources returns the earlier object without building anything, so T and method
        // are not used. A later call with the same name but another T still gets the first prefab.
        if (prefab != null) return prefab;

        // A null parent leaves the prefab as a root object, outside any canvas.
        var go = Node(name, null);
        Size(go, 300f, 400f);
        var item = go.AddComponent<T>();
        go.AddComponent<Image>();
        Wire(go.AddComponent<Button>(), item, method);
        var entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Select;
        // The Select entry calls onSelect on the item script whenever the entry becomes selected,
        // for example when navigation moves onto it.
        entry.callback.AddPersistentListener(item, "onSelect");
        go.AddComponent<EventTrigger>().triggers.Add(entry);

        Text("NameText", go.transform);
        Image("Icon", go.transform);
        Text("Descript", go.transform);
        // Both equip labels start with Japanese placeholder text.
        Text("Text", Image("EquipText", go.transform).transform, "装備中");
        Text("Text", Image("EquipButton", go.transform).transform, "装備する");
        // Only items whose script is an EquipPanel get an UnlockButton.
        if (item is EquipPanel) Text("Text", Image("UnlockButton", go.transform).transform);
        Resources.Register(path, go);
        return go;
    }

    // The tutorial panel (active) under parent, as TutorialPanel looks it up.
    public static GameObject BuildTutorialPanel(Transform parent)
    {
        var go = Node("TutorialPanel", parent);
        var panel = go.AddComponent<TutorialPanel>();
        // The black overlay starts fully transparent, at alpha 0.
        Image("black", go.transform).color = new Color(0f, 0f, 0f, 0f);
        // The blocker is an invisible button that sends clicks to onClickBlocker.
        var blocker = Button("blocker", go.transform, panel, "onClickBlocker");
        blocker.GetComponent<Image>().color = Color.clear;
        Image("arrow", go.transform);
        var dragon = Image("dragon", go.transform);
        // The balloon is a child of the dragon, and the text is a child of the balloon. This
        // nesting is the path under which the text sits.
        var baroon = Image("baroon", dragon.transform);
        Text("text", baroon.transform);
        return go;
    }
}
