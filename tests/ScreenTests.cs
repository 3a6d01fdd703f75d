/*
 * Each test launches a save through Play, loads a scene, and drives it with typed commands: axis
 * moves, press and release, click, enter and waits in seconds. It then reads the selection, texts,
 * active objects and saved data. Relaunching re-reads the save file, so a value that survives a
 * relaunch has been written to disk, not only held in memory.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The title, settings, menu, opening stories, replay, loading screen, header and manual, played
// through the host's scenes.
public class ScreenTests
{
    [Fact]
    public void TitleBlinksTheSelectionAndAsksBeforeQuitting()
    {
        Play.Played();
        Play.Load("title");
        // At 0.6 s the blinking selection is at its faded end, with alpha at most 0.1. Entering
        // the title has also unlocked FirstEnterGame.
        Play.Wait(0.6f);
        Assert.Equal("StartButton", Play.Selected);
        Assert.InRange(Play.Get<CanvasGroup>("StartButton").alpha, 0f, 0.1f);
        Assert.True(AchievementController.IsUnlocked("FirstEnterGame"));
        // Exit opens the quit dialog with No focused, so a stray Submit does not quit. No closes
        // the dialog and hands focus back to Exit.
        Play.Do("click ExitButton");
        Assert.Equal("NoButton", Play.Selected);
        Play.Do("click NoButton");
        Assert.False(Play.Active("QuitDialog"));
        Assert.Equal("ExitButton", Play.Selected);
        Play.Do("click ExitButton");
        Play.Do("click YesButton");
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void SettingsSetTheScreenModeAndTheLanguageAndGiveTheFocusBack()
    {
        Play.Played();
        Play.Load("title");
        // Each push is followed by a release to 0 so that the next push counts as a new move. Two
        // pushes down and a Submit open the settings with FullScreenButton focused.
        foreach (string step in new[] { "axis Vertical -1", "axis Vertical 0", "axis Vertical -1", "axis Vertical 0", "press Submit", "release Submit" })
            Play.Do(step);
        Assert.Equal("FullScreenButton", Play.Selected);
        // A push left moves a slider a tenth: music 1 -> 0.8 (the title's 0.4 -> 0.32), sound 1 -> 0.9.
        foreach (string step in new[] { "Vertical -1", "Vertical 0", "Horizontal -1", "Horizontal 0", "Horizontal -1", "Horizontal 0", "Vertical -1", "Vertical 0", "Horizontal -1", "Horizontal 0" })
            Play.Do("axis " + step);
        // The pushes go down to the music slider, left twice, down to the sound slider, and left
        // once. The show output lists the playing track's volume and each effect source's volume.
        Assert.Contains("music: bgmTitle at 0.32\neffects: GameSound(Clone) 0.9\n", Play.Do("show"));
        Play.Do("click WindowScreenButton");
        Assert.False(Screen.fullScreen);
        Play.Do("click FullScreenButton");
        Assert.True(Screen.fullScreen);
        // The language toggles change both the saved currentLanguage and LanguageManager's current
        // language.
        Play.Do("click RussianToggle");
        Assert.Equal(SystemLanguage.Russian, Play.Data.currentLanguage);
        Play.Do("click EnglishToggle");
        Assert.Equal(SystemLanguage.English, LanguageManager.CurrentLanguage);
        // Closing the panel hands focus back to OptionButton, and reopening it focuses
        // FullScreenButton again.
        Play.Do("click CloseButton");
        Assert.False(Play.Active("SettingPanel"));
        Assert.Equal("OptionButton", Play.Selected);
        Play.Do("click OptionButton");
        Assert.Equal("FullScreenButton", Play.Selected);
        Play.Do("click CloseButton");
        Play.Load("stageSea");
        Play.Wait(1);
        // The changed volumes carry into the stage scene. Its music and every effect source there
        // are printed at the lowered levels.
        Assert.Contains("music: bgmStage0 at 0.4\neffects: GameSound(Clone) 0.9, New Game Object 0.9 0.9 0.9 0.9 0.72\n", Play.Do("show"));
    }

    [Fact]
    public void MenuKeepsTheHighScoreSlidesInAndOpensStageSelectOnTheMedalPage()
    {
        // setNextStage(15) makes the menu's StageSelectButton open the stage select on medal page
        // 2. The leftover score of 120 beats the stored high score of 50.
        Play.Played(d => { d.highscore = 50; d.setNextStage(15); });
        Stage.score = 120;
        Play.Load("menu");
        // Loading the menu folds the last run's score into the high score and zeroes Stage.score.
        // The relaunch at the end shows that the new high score was saved.
        Assert.Equal(0, Stage.score);
        // ButtonPanel is absent at load, is still more than 100 to the left at 0.6 s, and rests at
        // (0, -50) by 1.1 s.
        Assert.False(Play.Active("ButtonPanel"));
        Play.Wait(0.6f);
        Assert.True(Play.Get<RectTransform>("ButtonPanel").anchoredPosition.x < -100f);
        Play.Wait(0.5f);
        Assert.Equal(new Vector2(0f, -50f), Play.Get<RectTransform>("ButtonPanel").anchoredPosition);
        Assert.Equal("High Score 120", Play.Text("HighScoreText"));
        Assert.Equal("StageSelectButton", Play.Selected);
        Assert.Equal("Choose a stage you have already reached.", Play.Text("DescText"));
        // Hovering moves the selection, and DescText follows whichever button is selected.
        Play.Do("enter StatusButton");
        Assert.Equal("StatusButton", Play.Selected);
        Assert.Equal("Spend souls to power up your dragon and change its equipment.", Play.Text("DescText"));
        Play.Do("click StageSelectButton");
        Play.Wait(1);
        Assert.Equal("stageSelect", Play.Scene);
        Assert.Equal(2, StageSelectPanel.clearMedal);
        Play.Relaunch();
        Assert.Equal(120, Play.Data.highscore);
    }

    [Fact]
    public void MenuButtonsGoToTheirScenesAndExitAsksFirst()
    {
        Play.Played();
        // Replay is set first so that the check after the loop shows that the new-game and status
        // paths have put nextScene back to StageSelect.
        StoryData.nextScene = StoryData.NextScene.Replay;
        foreach (var (button, scene) in new[] { ("NewGameButton", "storyOpening"), ("StatusButton", "status") })
        {
            Play.Load("menu");
            Play.Wait(1.1f);
            // This plain played save gets no StageSelectButton in the menu.
            Assert.False(Play.Active("StageSelectButton"));
            Play.Do("click " + button);
            Play.Wait(1);
            Assert.Equal(scene, Play.Scene);
        }
        Assert.Equal(StoryData.NextScene.StageSelect, StoryData.nextScene);
        Play.Load("menu");
        Play.Wait(1.1f);
        Play.Do("click ExitButton");
        Assert.Equal("NoButton", Play.Selected);
        Play.Do("click NoButton");
        Assert.False(Play.Active("QuitDialog"));
        Assert.Equal("ExitButton", Play.Selected);
        // The souls are changed only in memory. The 7 read after the relaunch shows that the
        // menu's exit path saves before it goes to the title.
        Play.Data.souls = 7;
        Play.Do("click ExitButton");
        Play.Do("click YesButton");
        Play.Wait(1);
        Assert.Equal("title", Play.Scene);
        Play.Relaunch();
        Assert.Equal(7, Play.Data.souls);
    }

    [Fact]
    public void TheOpeningStoryWaitsForTapsLineByLineThenStartsAFreshRun()
    {
        // These run fields and medal page 2 must be cleared once the story ends, since a fresh run
        // starts from the stage select.
        Play.Played(d => { d.runBullet = "BulletBomb"; d.runPower = 2; d.childCount = 3; });
        StageSelectPanel.clearMedal = 2;
        Play.Load("storyOpening");
        // By 6 s the overlay has faded, and at 7 s the text is still empty, because only a tap
        // starts the lines.
        Play.Wait(6);
        Assert.Equal(0f, Play.Get<Image>("overlay").color.a);
        Play.Wait(1);
        Assert.Equal("", Play.Text("text"));
        Play.Do("click TapArea");
        Play.Wait(7);
        string[] lines = LanguageManager.GetLocalizeArray(192);
        Assert.Equal(lines[0], Play.Text("text"));
        Play.Wait(1);
        // A shown line stays until Submit. Time alone does not advance it.
        Assert.Equal(lines[0], Play.Text("text"));
        Play.Do("press Submit");
        Play.Do("release Submit");
        Play.Wait(1);
        // A Submit held 0.2 s moves one line, even past a short one.
        for (int i = 1; i < lines.Length; i++)
        {
            Assert.Equal(lines[i], Play.Text("text"));
            foreach (string step in new[] { "press Submit", "wait 0.2", "release Submit", "wait 1" }) Play.Do(step);
        }
        // About 2 s after the last line, the story hands over to stageSelect with the run reset.
        Play.Wait(2.1f);
        Assert.Equal("stageSelect", Play.Scene);
        Assert.Equal(0, StageSelectPanel.clearMedal);
        Assert.Equal((string.Empty, -1, 0), (Play.Data.runBullet, Play.Data.runPower, Play.Data.childCount));
    }

    [Fact]
    public void TheShortOpeningGoesToTheMenuOnSubmitOrAfterHalfAMinute()
    {
        Play.Played();
        Play.Load("opening");
        // The short opening moves on by itself between 29.5 s and 31 s, or on a single Submit.
        Play.Wait(29.5f);
        Assert.Equal("opening", Play.Scene);
        Play.Wait(1.5f);
        Assert.Equal("menu", Play.Scene);
        Play.Load("opening");
        Play.Do("press Submit");
        Play.Wait(1);
        Assert.Equal("menu", Play.Scene);
    }

    [Fact]
    public void ReplayLocksUnreachedStoriesAndPlaysAReachedOne()
    {
        // With stages at 3, Story3 is locked and hides its picture. The selected story's picture
        // is white and the others are gray.
        Play.Played(d => d.stages = 3);
        Play.Load("replay");
        Assert.Equal("MenuButton", Play.Selected);
        Assert.False(Play.Get<Button>("Story3").interactable);
        Assert.False(Play.Active("Story3/Image"));
        Play.Do("axis Vertical 1");
        Play.Do("axis Vertical 0");
        Assert.Equal("Story0", Play.Selected);
        Assert.Equal(Color.white, Play.Get<Image>("Story0/Image").color);
        Assert.Equal(Color.gray, Play.Get<Image>("Story1/Image").color);
        Play.Do("click Story1");
        Play.Wait(1.5f);
        Assert.Equal("story1", Play.Scene);
        // A story played from replay sets nextScene to Replay, so the story returns there.
        Assert.Equal(StoryData.NextScene.Replay, StoryData.nextScene);
        Play.Load("replay");
        Play.Do("click MenuButton");
        Play.Wait(1);
        Assert.Equal("menu", Play.Scene);
    }

    [Fact]
    public void LoadingShowsTheStageNameOrDotsFadesAndActivatesTheStageOrTheTutorial()
    {
        Play.Played();
        Play.Load("loading");
        // Loading starts nearly black, shows the stage name by 1.2 s with the black gone, darkens
        // again over the next 1.5 s, and activates stageSea at about 3.2 s.
        Assert.InRange(Play.Get<SpriteRenderer>("black").color.a, 0.9f, 1f);
        Play.Wait(1.2f);
        Assert.Equal("Sea Stage", Play.Text("StageTitle"));
        Assert.False(Play.Active("Loading"));
        Assert.Equal(0f, Play.Get<SpriteRenderer>("black").color.a);
        Play.Wait(1.5f);
        Assert.Equal("loading", Play.Scene);
        Assert.InRange(Play.Get<SpriteRenderer>("black").color.a, 0.3f, 0.9f);
        Play.Wait(0.5f);
        Assert.Equal("stageSea", Play.Scene);

        Play.Played();
        // stageNumber 8 with subStageNumber 1 shows the Loading dots instead of a title and still
        // ends in stageGrass.
        Stage.stageNumber = 8;
        Stage.subStageNumber = 1;
        Play.Load("loading");
        Play.Wait(1.2f);
        Assert.False(Play.Active("StageTitle"));
        Assert.True(Play.Active("Loading"));
        Play.Wait(2);
        Assert.Equal("stageGrass", Play.Scene);

        // A fresh save has not done the tutorial, so loading ignores the 3, sends the player to
        // stageTutorial and zeroes stageNumber.
        Play.Fresh();
        Stage.stageNumber = 3;
        Play.Load("loading");
        Play.Wait(3.2f);
        Assert.Equal("stageTutorial", Play.Scene);
        Assert.Equal(0, Stage.stageNumber);
    }

    [Fact]
    public void TheHeaderShowsSoulsJewelsAndTheStaminaCountdown()
    {
        // With a one-second stamina timer, one use reads "00:01 3 / 4" with the slider at 0.75,
        // which is 3 divided by 4.
        Play.Played(d => { d.souls = 1234; d.jewels = 7; d.staminaTimerSec = 1; });
        Play.Load("status");
        Assert.Equal("1234", Play.Text("HeaderPanel/Soul/Text"));
        Assert.Equal("7", Play.Text("HeaderPanel/Jewel/Text"));
        Assert.Equal("4 / 4", Play.Text("Stamina/Text"));
        Play.Data.useStamina();
        Play.Wait(1.1f);
        Assert.Equal("00:01 3 / 4 ", Play.Text("Stamina/Text"));
        Assert.Equal(0.75f, Play.Get<Slider>("Stamina/Slider").value);
        // The countdown needs real elapsed time, so the thread sleeps past the second before
        // further frames refresh the header back to full.
        Thread.Sleep(1100);
        Play.Wait(1.1f);
        Assert.Equal("4 / 4", Play.Text("Stamina/Text"));
    }

    [Fact]
    public void TheManualActionCyclesThePagesAndUsesTheLanguagesPicture()
    {
        // manualIndex 0 shows image0, 1 shows image1, and 2 shows neither. Each Manual press steps
        // 0 → 1 → 2 → 0.
        Play.Played(d => d.manualIndex = 0);
        Play.Load("stageSea");
        // The manual's picture is the one for the save's language, English here.
        Assert.Equal("manual_English", GameObject.Find("Manual").transform.Find("image1").GetComponent<Image>().sprite.name);
        foreach (int index in new[] { 1, 2, 0 })
        {
            Assert.Equal(index == 1, Play.Active("Manual/image0"));
            Play.Do("press Manual");
            Play.Do("release Manual");
            Assert.Equal(index, Play.Data.manualIndex);
            Assert.Equal(index == 0, Play.Active("Manual/image0"));
            Assert.Equal(index == 1, Play.Active("Manual/image1"));
        }
    }

    [Fact]
    public void FocusComesBackUntilALeaveAndAMoveBetweenTwoObjectsPlaysTheSelectSound()
    {
        Play.Played(d => d.stages = 3);
        Play.Load("replay");
        // The GameSound's second AudioSource carries the effects, and oneShotCount counts the
        // sounds it plays.
        var se = Play.Find<GameSound>().GetComponents<AudioSource>()[1];
        int sounds = se.oneShotCount;
        Play.Do("axis Vertical 1");
        Assert.Equal("Story0", Play.Selected);
        Assert.Equal(sounds + 1, se.oneShotCount);
        Assert.Equal(Play.Find<GameSound>().seSelect, se.lastOneShot);
        // A lost selection comes back to Story0 within 0.1 s without another select sound, since
        // that sound plays only on a move between two objects.
        EventSystem.current.SetSelectedGameObject(null);
        Play.Wait(0.1f);
        Assert.Equal("Story0", Play.Selected);
        Assert.Equal(sounds + 1, se.oneShotCount);
        // Clicking a story leaves the scene, and after that the focus is not restored.
        Play.Do("click Story1");
        Play.Wait(0.3f);
        Assert.Null(Play.Selected);
    }

    [Fact]
    public void LabelsFollowTheLanguage()
    {
        Play.Played(d => d.currentLanguage = SystemLanguage.Japanese);
        Play.Load("title");
        Play.Do("click ExitButton");
        // With a Japanese save, the quit dialog's label shows the Japanese text.
        Assert.Equal("ゲームを終了しますか？", Play.Text("QuitDialog/Text"));
    }
}
