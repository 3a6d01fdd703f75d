// The stage scenes' "StageCanvas": the HUD, the state banners, the Result panel, the PausePanel with
// its item prefabs, the YesNoDialog, the Manual, the ending panel and the tutorial panel, with the
// names StageCanvas, PausePanel, Stage and the Change*Button items look up, and the buttons wired.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class StageCanvasBuild
{
    public static StageCanvas Build(bool tutorial)
    {
        var go = Canvas("StageCanvas");
        var canvas = go.AddComponent<StageCanvas>();
        var t = go.transform;
        canvas.damageNum = DamageNumPrefab();

        Node("TextLayer", t);
        var board = Node("DirBoardL", t);
        Node("DirBoardLTop", board.transform);

        var life = Slider("LifeSlider", t);
        Text("Text", life.transform);
        Slider("ChargeSlider", life.transform, 0f);
        var power = Node("PowerLevel", life.transform);
        // Makes five images, Level0 to Level4.
        for (int i = 0; i < 5; i++)
        {
            Image("Image", Node("Level" + i, power.transform).transform);
        }

        var skill = Slider("SkillSlider", t, 0f);
        Text("Ready", skill.transform, "Ready").gameObject.SetActive(false);

        Text("SoulNum", Node("Soul", t).transform, "0");
        Text("ScoreNum", Node("Score", t).transform, "0");
        Text("DefeatNum", Node("Defeat", t).transform, "0");
        Text("ItemNum", Node("Item", t).transform, "0");
        Image("ShotIcon", t);
        Image("BulletIcon", t);
        Image("SkillIcon", t);
        Image("DirSign", t);
        Text("FPSLabel", t).gameObject.AddComponent<FPSLabel>();

        var boss = Hidden("Boss", t);
        Text("BossName", boss.transform);
        var bossLife = Slider("BossLifeSlider", boss.transform);
        Text("Text", bossLife.transform);

        // The start banner is active from the beginning, so its GameStartText is found globally.
        Text("GameStartText", Node("Start", t).transform);
        Text("Battle", t, "Battle").gameObject.SetActive(false);
        var warning = Hidden("BossWarning", t);
        // The overlay is red at alpha 0, so it shows nothing until its alpha is raised.
        warning.AddComponent<Image>().color = new Color(1f, 0f, 0f, 0f);
        Image("WarningText", warning.transform);
        Image("WarningLineTop", warning.transform);
        Image("WarningLineBottom", warning.transform);
        var outOfBounds = Hidden("OutOfBoundsWarning", t);
        outOfBounds.AddComponent<CanvasGroup>().alpha = 0f;
        Text("Text", outOfBounds.transform, "Out of bounds");
        var win = Hidden("Win", t);
        Image("text", win.transform);
        var lose = Hidden("Lose", t);
        // The back and the text both start fully transparent.
        Image("back", lose.transform).color = new Color(0f, 0f, 0f, 0f);
        Image("text", lose.transform).color = new Color(1f, 1f, 1f, 0f);

        var medal = Hidden("ClearMedal", t);
        // Two digit images, num0 and num1, come with the Digits textures.
        medal.AddComponent<ClearMedal>().numTex = Digits();
        Image("num0", medal.transform);
        Image("num1", medal.transform);

        var manual = Node("Manual", t).AddComponent<Manual>();
        manual.disappearable = true;
        Text("Text", Image("image0", manual.transform).transform, "Manual page 1");
        Text("Text", Image("image1", manual.transform).transform, "Manual page 2");
        // Manual loads its translated second page, manual_<language>, which Prefabs.Register registers at boot.

        Button("PauseButton", t, canvas, "togglePaused");
        // These panels are added after the HUD so that, as later siblings, they draw over it. The
        // dialog is added later still, so it draws over the pause panel.
        Ending(t);
        Result(t, canvas);
        Pause(t, canvas);

        var dialog = Hidden("YesNoDialog", t);
        Text("Text", dialog.transform, "タイトルに戻りますか？");
        LabelButton("Yes", dialog.transform, "Yes", canvas, "toTitle");
        LabelButton("No", dialog.transform, "No", canvas, "showYesNoDialog", false);

        // Hidden outside the tutorial stage until StageCanvas.showResult starts the continue tutorial.
        MenuScenes.BuildTutorialPanel(t).SetActive(tutorial);
        return canvas;
    }

    // The final stage's ending: four text images and a white fade (Stage.updateEnding).
    static void Ending(Transform t)
    {
        var ending = Hidden("EndingPanel", t);
        var back = Node("textback", ending.transform);
        for (int i = 0; i < 4; i++)
        {
            Image("text" + i, back.transform);
        }
        Image("white", ending.transform).color = new Color(1f, 1f, 1f, 0f);
    }

    static void Result(Transform t, StageCanvas canvas)
    {
        var result = Hidden("Result", t);
        var panel = Node("ResultPanel", result.transform).transform;
        LabelButton("WinNextButton", panel, "Next", canvas, "toNextStage");
        LabelButton("WinContinueButton", panel, "Retry", canvas, "retryStage");
        LabelButton("WinTitleButton", panel, "Title", canvas, "toTitle");
        LabelButton("WinStageSelectButton", panel, "Stage Select", canvas, "toStageSelect");
        LabelButton("UpgradeButton", panel, "Upgrade", canvas, "showUpgradePanel");
        Text("HintText", Image("HintBaroon", panel).transform);
        // ScoreNum and SoulNum repeat the HUD's names, and SoulNum appears twice here. Only the
        // parent node (Score, Soul, TotalSoul) tells them apart.
        Text("ScoreNum", Node("Score", panel).transform);
        Text("SoulNum", Node("Soul", panel).transform);
        Text("SoulNum", Node("TotalSoul", panel).transform);
        MenuScenes.BuildUpgradePanel(result.transform);
    }

    static void Pause(Transform t, StageCanvas canvas)
    {
        var go = Hidden("PausePanel", t);
        var pause = go.AddComponent<PausePanel>();
        pause.scrollSpeed = 3f;
        // Each item prefab comes with the PausePanel method it calls, e.g. changeGun.
        pause.shotObj = MenuScenes.ItemPrefab<ChangeShotButton>("ChangeShotItem", "changeGun");
        pause.bulletObj = MenuScenes.ItemPrefab<ChangeBulletButton>("ChangeBulletItem", "changeBullet");
        pause.skillObj = MenuScenes.ItemPrefab<ChangeSkillButton>("ChangeSkillItem", "changeSkill");

        // This needs ScrollView to build a Viewport/Content path. The three nodes go into the
        // scrolled content.
        var content = ScrollView("EquipScrollView", go.transform).transform.Find("Viewport/Content");
        Node("ShotNode", content);
        Node("BulletNode", content);
        Node("SkillNode", content);

        // The indexes 0, 1 and 2 follow the node order ShotNode, BulletNode, SkillNode.
        LabelButton("ShowShot", go.transform, "Shot", pause, "showNode", 0);
        LabelButton("ShowBullet", go.transform, "Bullet", pause, "showNode", 1);
        LabelButton("ShowSkill", go.transform, "Skill", pause, "showNode", 2);
        LabelButton("RestartButton", go.transform, "Resume", canvas, "togglePaused");
        // This opens the dialog instead of leaving at once. The dialog's Yes calls toTitle, and
        // its No closes it with false.
        LabelButton("TitleButton", go.transform, "Title", canvas, "showYesNoDialog", true);
    }

    // StageCanvas.damageNum: the number popup, kept as an asset.
    static GameObject DamageNumPrefab()
    {
        var prefab = Resources.Load<GameObject>("host/DamageNum");
        // A hit means an earlier build already made and registered the popup, so the same prefab
        // is reused.
        if (prefab != null) return prefab;
        var go = Text("DamageNum", null).gameObject;
        Resources.Register("host/DamageNum", go);
        return go;
    }
}
