// The menu scenes of the game, as the editor's scene files would hold them: the objects, names,
// components and inspector values that the scripts look up, and each button wired to its handler.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class MenuScenes
{
    // Builds the named scene (called inside Engine.Build); false when it is not a menu scene.
    public static bool Build(string sceneName)
    {
        // Exact scene names go straight to their builder, and every case returns true, so the
        // story loop below only sees other names.
        switch (sceneName)
        {
            case "title": Title(); return true;
            case "menu": Menu(); return true;
            case "storyOpening": StoryOpening(); return true;
            case "opening": Opening(); return true;
            case "loading": Loading(); return true;
            case "replay": Replay(); return true;
            case "stageSelect": StageSelect(); return true;
            case "status": Status(); return true;
        }
        // Story scenes come in numbered pairs that share one builder. For i from 0 to 6, both
        // "story3" and "story_boss3" match. "story7" matches nothing and falls through to false.
        for (int i = 0; i < 7; i++)
        {
            if (sceneName == "story" + i || sceneName == "story_boss" + i)
            {
                Story();
                return true;
            }
        }
        return false;
    }

    // A hidden yes/no dialog: Text, YesButton -> target.method(true), NoButton -> target.method(false).
    static GameObject YesNoDialog(string name, Transform parent, string eng, string jpn, Object target, string method)
    {
        var dialog = Hidden(name, parent);
        Label("Text", dialog.transform, eng, jpn);
        // Both buttons call the same method on target, YesButton with true and NoButton with
        // false. The handler decides by its bool argument, so one method serves each dialog.
        Row(LabelButton("YesButton", dialog.transform, "Yes", target, method, true),
            LabelButton("NoButton", dialog.transform, "No", target, method, false));
        return dialog;
    }

    static void Title()
    {
        // Every scene builder in these files calls Basics() before it creates its own canvas.
        Basics();
        var canvas = Canvas("TitleCanvas");
        var title = canvas.AddComponent<TitleCanvas>();
        title.bgm = Blank.Clip("bgmTitle");
        var tap = Node("TapPanel", canvas.transform);
        // Start and Exit are wired to TitleCanvas methods here. OptionButton gets no handler yet:
        // it is wired to the setting panel further down, once that panel exists.
        var start = LabelButton("StartButton", tap.transform, "Start", title, "goToOpening");
        var exit = LabelButton("ExitButton", tap.transform, "Exit", title, "exit");
        var option = LabelButton("OptionButton", tap.transform, "Option");
        foreach (var button in new[] { start, exit, option }) button.gameObject.AddComponent<CanvasGroup>();
        Column(start, exit, option);

        var overlay = Canvas("OverlayCanvas");
        // The quit dialog and the setting panel sit on a second canvas, OverlayCanvas, not under
        // TitleCanvas. The dialog's buttons call title.closeQuitDialog with true or false.
        YesNoDialog("QuitDialog", overlay.transform, "Quit the game?", "ゲームを終了しますか？", title, "closeQuitDialog");
        var setting = SettingPanel(overlay.transform);
        // A message balloon (hidden) that no script opens; OK closes it.
        var error = Hidden("ErrorDialog", overlay.transform).AddComponent<ErrorDialog>();
        Text("text", Image("baroon", error.transform).transform);
        LabelButton("CloseButton", error.transform, "OK", error, "CloseDialog");
        // Option calls SetActive(true) on the panel, and the panel's own CloseButton calls
        // SetActive(false). Together they open and close it with no script.
        Wire(option, setting, "SetActive", true);
    }

    // The options panel (hidden): screen mode buttons, volume sliders, language toggles and a close button.
    static GameObject SettingPanel(Transform parent)
    {
        var go = Hidden("SettingPanel", parent);
        // The SettingPanel script gets its controls through the Set calls at the end, so each
        // control must be built before those calls run.
        var panel = go.AddComponent<SettingPanel>();
        var full = LabelButton("FullScreenButton", go.transform, "Full Screen");
        var window = LabelButton("WindowScreenButton", go.transform, "Window");
        Text("MusicText", go.transform, "Music");
        var music = Slider("MusicSlider", go.transform);
        Text("SoundText", go.transform, "Sound");
        var sound = Slider("SoundSlider", go.transform);
        // The three language toggles share one ToggleGroup, which sits on the panel object itself.
        var languages = go.AddComponent<ToggleGroup>();
        var chinese = Toggle("ChineseTraditionalToggle", go.transform, "繁體中文", languages);
        var english = Toggle("EnglishToggle", go.transform, "English", languages);
        var russian = Toggle("RussianToggle", go.transform, "Русский", languages);
        var close = LabelButton("CloseButton", go.transform, "Close");
        Wire(close, go, "SetActive", false);
        // Row and Column give the main navigation paths. The controls that are off the column then
        // get their own down moves from Link: the window button goes down to the music slider, and
        // English and Russian go down to close.
        Row(full, window);
        Column(full, music, sound, chinese, close);
        Link(window, "down", music);
        Row(chinese, english, russian);
        Link(english, "down", close);
        Link(russian, "down", close);
        // Set works by field name as a string, so each string must match a SettingPanel field
        // exactly as it is spelled there, such as "windowsScreenButton".
        Set(panel, "fullScreenButton", full);
        Set(panel, "windowsScreenButton", window);
        Set(panel, "musicSlider", music);
        Set(panel, "soundSlider", sound);
        Set(panel, "chineseTraditionalToggle", chinese);
        Set(panel, "englishToggle", english);
        Set(panel, "russianToggle", russian);
        return go;
    }

    static Toggle Toggle(string name, Transform parent, string label, ToggleGroup group)
    {
        // The toggle is built on an Image object so it has a graphic, and its label is a child
        // Text.
        var image = Image(name, parent);
        var toggle = image.gameObject.AddComponent<Toggle>();
        // Each language toggle starts off, so the group begins with nothing selected.
        toggle.isOn = false;
        toggle.group = group;
        Text("Label", image.transform, label);
        return toggle;
    }

    static void Menu()
    {
        Basics();
        var canvas = Canvas("MenuCanvas");
        var menu = canvas.AddComponent<MenuCanvas>();
        // Hidden until MenuCanvas.showPanel slides it in.
        var panel = Hidden("ButtonPanel", canvas.transform);
        // The frame, the high score text and the button row all sit inside ButtonPanel, so they
        // show and hide with it.
        var frame = Image("Frame", panel.transform).transform;
        Text("HighScoreText", frame, "High Score 0");
        var layout = Node("Layout", frame).transform;
        // Five buttons in one row call MenuCanvas methods. The one named ExitButton calls
        // pushShop.
        Row(LabelButton("NewGameButton", layout, "New Game", menu, "pushNewGame"),
            LabelButton("StageSelectButton", layout, "Stage Select", menu, "pushStageSelect"),
            LabelButton("StatusButton", layout, "Status", menu, "pushStatus"),
            LabelButton("ReplayButton", layout, "Replay", menu, "pushReplay"),
            LabelButton("ExitButton", layout, "Exit", menu, "pushShop"));
        Text("DescText", panel.transform);

        // Unlike the title scene, this quit dialog sits on the scene's only canvas, MenuCanvas.
        YesNoDialog("QuitDialog", canvas.transform, "Return to the title?", "タイトルに戻りますか？", menu, "closeQuitDialog");
        // BuildTutorialPanel returns the panel active, and the menu scene hides it straight away.
        BuildTutorialPanel(canvas.transform).SetActive(false);
    }

    static void StoryOpening()
    {
        Basics();
        var canvas = Canvas("Opening2Canvas");
        var opening = canvas.AddComponent<Opening2Canvas>();
        // TapArea is a full button that calls tapScreen. Color.clear hides its image, and Unity
        // images still take clicks at zero alpha by default.
        var tap = Button("TapArea", canvas.transform, opening, "tapScreen");
        tap.GetComponent<Image>().color = Color.clear;
        // The character, the frame, its text and text0 all start fully transparent, and the caret
        // starts inactive. The overlay is solid black, so the scene opens on black.
        Util.setImageAlpha(Image("chara", canvas.transform), 0f);
        var frame = Image("frame", canvas.transform);
        Util.setImageAlpha(frame, 0f);
        var text = Text("text", frame.transform);
        text.color = new Color(1f, 1f, 1f, 0f);
        Image("carret", frame.transform).gameObject.SetActive(false);
        Util.setImageAlpha(Image("text0", canvas.transform), 0f);
        Image("overlay", canvas.transform).color = Color.black;
    }

    static void Opening()
    {
        Basics();
        Canvas("OpeningCanvas").AddComponent<OpeningCanvas>();
    }

    static void Loading()
    {
        Basics();
        // This black object is a plain GameObject outside the canvas, with a black SpriteRenderer
        // and no sprite assigned.
        var black = new GameObject("black");
        black.AddComponent<SpriteRenderer>().color = Color.black;
        var canvas = Canvas("LoadingCanvas");
        var first = Node("FirstStage", canvas.transform);
        Label("Text", first.transform, "First Stage", "ファーストステージ");
        Text("StageTitle", canvas.transform);
        var loading = Node("Loading", canvas.transform);
        Text("Text", loading.transform, "Loading");
        Text("Text2", loading.transform);
        // LoadingCanvas is added last, after the FirstStage, StageTitle and Loading children
        // already exist.
        canvas.AddComponent<LoadingCanvas>();
    }

    static void Replay()
    {
        Basics();
        var canvas = Canvas("ReplayCanvas");
        var replay = canvas.AddComponent<ReplayCanvas>();
        replay.bgm = Blank.Clip("bgmReplay");
        var panel = Node("Panel", canvas.transform).transform;
        var menuButton = LabelButton("MenuButton", canvas.transform, "Menu", replay, "toMenu");
        // The stories array collects the seven buttons for Row. Each button passes its index 0 to
        // 6 to replay.replay, while its label shows i + 1: Story0 reads "Story 1".
        var stories = new Selectable[7];
        for (int i = 0; i < 7; i++)
        {
            var story = LabelButton("Story" + i, panel, "Story " + (i + 1), replay, "replay", i);
            Image("Image", story.transform);
            // Every story button links down to MenuButton, but MenuButton links up only to
            // stories[0].
            Link(story, "down", menuButton);
            stories[i] = story;
        }
        Row(stories);
        Link(menuButton, "up", stories[0]);
    }

    // story0..6 and story_boss0..6: the story canvas.
    static void Story()
    {
        Basics();
        // All fourteen story scene names build this same canvas; the scene name is not passed to
        // it.
        Canvas("StoryCanvas").AddComponent<StoryCanvas>();
    }
}
