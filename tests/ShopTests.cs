/*
 * Each test builds a save with the Play helpers and then drives the stage select or the shop
 * through the host. The tests cover which stage buttons a save's progress shows, the new-stage
 * reveal, medal pages, the status summary, the debug grid, the shop's tabs, unlocking and
 * equipping. Purchases and flags are checked again after a relaunch to prove they were saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stage select screen and the upgrade shop.
public class ShopTests
{
    /// <summary>
    /// Finds one shop tab's item list, Shot, Skill or Bullet, inside the UpgradePanel by its scroll
    /// view name.
    /// </summary>
    static Transform Content(string list)
    {
        return Play.Find<UpgradePanel>().transform.Find(list + "ScrollView/Viewport/Content");
    }

    static void Right()
    {
        // Sends one rightward move and then returns the axis to 0, so that the next call counts as
        // a new push.
        Play.Do("axis Horizontal 1");
        Play.Do("axis Horizontal 0");
    }

    [Fact]
    public void ANewStagePlaysItsRevealThenAStageButtonGoesToItsScene()
    {
        // With stages at 2 and a pending reveal, the "New" marker sits 75 above Stage3Button. By
        // 5.1 s the reveal has cleared and saved the flag, unlocked stageDesert, and selected
        // Stage3Button.
        Play.Played(d => { d.stages = 2; d.firstNewStage = true; });
        Play.Load("stageSelect");
        Assert.True(Play.Active("Stage2Button"));
        Assert.False(Play.Active("Stage4Button"));
        var stage3 = Play.Find<StageSelectPanel>().transform.Find("Stage3Button");
        Assert.Equal(stage3.localPosition + new Vector3(0, 75, 0), Play.Find<StageSelectPanel>().transform.Find("New").localPosition);
        Play.Wait(5.1f);
        Assert.False(Play.Data.firstNewStage);
        Assert.True(AchievementController.IsUnlocked("stageDesert"));
        Play.Relaunch();
        Assert.False(Play.Data.firstNewStage);
        Assert.Equal("Stage3Button", Play.Selected);
        Assert.Equal(LanguageManager.GetLocalizeArray(EnumText.TEXT_081.ToInt())[2], Play.Text("Baroon/Text"));
        // The cursor sits at (-100, 100) from the selected stage button. Moving right walks
        // Upgrade, Status and Return, each with its own balloon text, and hides the cursor.
        Assert.Equal(stage3.localPosition + new Vector3(-100, 100, 0), GameObject.Find("Cursor").transform.localPosition);
        foreach (var (button, text) in new[] { ("UpgradeButton", EnumText.TEXT_078), ("StatusButton", EnumText.TEXT_079), ("ReturnButton", EnumText.TEXT_080) })
        {
            Right();
            Assert.Equal(button, Play.Selected);
            Assert.Equal(LanguageManager.GetLocalize(text.ToInt()), Play.Text("Baroon/Text"));
        }
        Assert.False(Play.Active("Cursor"));
        Play.Do("click Stage2Button");
        Play.Wait(1.5f);
        Assert.Equal("stageGrass", Play.Scene);
        // The stage numbers in this file fit stageNumber = page × 7 + button − 1. Stage2 on page 0
        // gives 1.
        Assert.Equal(1, Stage.stageNumber);
        Assert.Equal(0, Stage.subStageNumber);
    }

    [Fact]
    public void WithoutARevealTheNewestIsSelectedLaterAndTheTutorialAndReturnHaveTheirScenes()
    {
        // Here the rule gives 1 × 7 + 3 − 1 = 9. tutorialTitle still routes the choice to
        // stageTutorial. Without a reveal, the newest button is selected between 1 s and 2 s.
        Play.Played(d => { d.stages = 9; d.firstNewStage = false; d.tutorialTitle = true; });
        StageSelectPanel.clearMedal = 1;
        Play.Load("stageSelect");
        Assert.True(Play.Active("Stage3Button"));
        Assert.False(Play.Active("Stage4Button"));
        Play.Wait(1);
        Assert.Null(Play.Selected);
        Play.Wait(1);
        Assert.Equal("Stage3Button", Play.Selected);
        Play.Do("click Stage3Button");
        Assert.Equal(9, Stage.stageNumber);
        Play.Wait(1.5f);
        Assert.Equal("stageTutorial", Play.Scene);
        Play.Load("stageSelect");
        Play.Do("click ReturnButton");
        Play.Wait(1.5f);
        Assert.Equal("menu", Play.Scene);
    }

    [Fact]
    public void TheMedalButtonStepsThroughTheLapsAndAReachedStageOfAnyLapCanBeChosen()
    {
        // With stages at 8 and stage select enabled, the menu opens page 1. MedalButton toggles
        // the page 1 → 0 → 1 → 0, changing the medal digit and the background colour.
        Play.Played(d => { d.stages = 8; d.enabledStageSelect = true; });
        Play.Load("menu");
        Play.Wait(1.1f);
        Play.Do("click StageSelectButton");
        Play.Wait(1.5f);
        Assert.Equal(1, StageSelectPanel.clearMedal);
        Assert.False(Play.Active("Stage3Button"));
        Play.Do("click MedalButton");
        Assert.Equal(0, StageSelectPanel.clearMedal);
        Assert.Equal("num0", Play.Get<Image>("ClearMedal/num0").sprite.texture.name);
        Assert.Equal(Color.white, Play.Get<Image>("Background").color);
        Play.Do("click MedalButton");
        Assert.Equal("num1", Play.Get<Image>("ClearMedal/num0").sprite.texture.name);
        Assert.True(Play.Active("Stage1Button/Boss1"));
        Assert.True(Play.Active("Stage2Button/Boss0"));
        Assert.True(Play.Active("Stage3Button/lock"));
        // A click on a locked button is reported by the host as not interactable, not as an error.
        Assert.Contains("Stage3Button is not interactable", Play.Do("click Stage3Button"));
        Assert.Equal(new Color(153f / 255, 182f / 255, 229f / 255, 1f), Play.Get<Image>("Background").color);
        Play.Do("click MedalButton");
        // Page 0, Stage5: 0 × 7 + 5 − 1 = 4.
        Play.Do("click Stage5Button");
        Play.Wait(1.5f);
        Assert.Equal("stageBlueMine", Play.Scene);
        Assert.Equal(4, Stage.stageNumber);
    }

    [Fact]
    public void TheStatusPanelSumsUpTheSave()
    {
        // A fresh save shows the base life of 150 and power of 14, both at level 1. Closing the
        // panel returns focus to StatusButton.
        Play.Fresh(d => { d.souls = 321; d.killCount = 45; });
        Play.Load("stageSelect");
        Play.Do("click StatusButton");
        Assert.Equal("150 (Lv. 1)", Play.Text("lifeNum"));
        Assert.Equal("14 (Lv. 1)", Play.Text("powerNum"));
        Assert.Equal("321", Play.Text("soulNum"));
        Assert.Equal("45", Play.Text("killNum"));
        Assert.Equal("close", Play.Selected);
        Play.Do("click close");
        Assert.False(Play.Active("StatusPanel"));
        Assert.Equal("StatusButton", Play.Selected);
    }

    [Fact]
    public void TheDebugGridLoadsTheStageOfTheButton()
    {
        Play.Played();
        // The scene is loaded directly, not through Play.Load. The Debug grid, once activated,
        // builds 35 buttons, five per stage.
        SceneManager.LoadScene("stageSelect");
        Play.Find<StageSelectPanel>().transform.Find("Debug").gameObject.SetActive(true);
        Play.Wait(0.1f);
        var grid = GameObject.Find("Debug").transform;
        Assert.Equal(35, grid.childCount);
        Assert.Equal("1-1", grid.GetChild(0).Find("Text").GetComponent<Text>().text);
        Assert.Equal("7-5", grid.GetChild(34).Find("Text").GetComponent<Text>().text);
        // Child 11 is (3 − 1) × 5 + (2 − 1), labelled "3-2", and loads stage 2 with sub-stage 1 on
        // zero-based numbers.
        Assert.Equal("3-2", grid.GetChild(11).Find("Text").GetComponent<Text>().text);
        grid.GetChild(11).GetComponent<Button>().Press();
        Play.Wait(0.1f);
        Assert.Equal("stageDesert", Play.Scene);
        Assert.Equal(2, Stage.stageNumber);
        Assert.Equal(1, Stage.subStageNumber);
    }

    [Fact]
    public void TheShopListsEveryItemInTabsAndScrollsToTheSelection()
    {
        Play.Played();
        Play.Load("status");
        var gm = GameManager.Instance;
        // Each tab lists one item per entry in GameManager's matching array, with the English
        // name, description and icon.
        Assert.Equal(gm.shots.Length, Content("Shot").childCount);
        Assert.Equal(gm.skills.Length, Content("Skill").childCount);
        var gun = gm.shots[1].GetComponent<Gun>();
        var item = Content("Shot").GetChild(1);
        Assert.Equal(gun.gunNameEng, item.Find("NameText").GetComponent<Text>().text);
        Assert.Equal(gun.descriptionEng, item.Find("Descript").GetComponent<Text>().text);
        Assert.Same(gun.icon, item.Find("Icon").GetComponent<Image>().sprite.texture);
        Right();
        // The description is the name after 「 followed by a localized tail. As traced below, 269
        // marks the equipped bullet and 270 an unlocked bullet not in use.
        Assert.Equal("「" + gun.gunNameEng + LanguageManager.GetLocalize(272), Play.Text("DescText"));
        Play.Do("click ChangeBulletButton");
        Assert.False(Play.Active("ShotScrollView"));
        Assert.True(Play.Active("BulletScrollView"));
        Assert.False(Play.Active("SkillScrollView"));
        Assert.Equal(gm.bullets.Length, Content("Bullet").childCount);
        Assert.Equal("「Normal" + LanguageManager.GetLocalize(269), Play.Text("DescText"));
        Right();
        Assert.Equal("「Bomb" + LanguageManager.GetLocalize(270), Play.Text("DescText"));
        // Moving up leaves the list for a button whose description is text 267.
        Play.Do("axis Vertical 1");
        Play.Do("axis Vertical 0");
        Assert.Equal(LanguageManager.GetLocalize(267), Play.Text("DescText"));
        // Selecting the last item scrolls the list to its end within a second, so the scrollbar
        // reads 1.
        Util.selectGameObject(Content("Bullet").GetChild(gm.bullets.Length - 1).gameObject);
        Play.Wait(1);
        Assert.Equal(1f, Play.Get<ScrollRect>("BulletScrollView").horizontalScrollbar.value);
        Play.Do("click TitleButton");
        Play.Wait(1.5f);
        Assert.Equal("menu", Play.Scene);

        Play.Load("stageSelect");
        // From the stage select, the upgrade window opens over the scene and TitleButton only
        // closes it. The status music keeps playing at 0.5.
        Play.Do("click UpgradeButton");
        Assert.True(Play.Active("WinUpgradePanel"));
        Play.Do("click TitleButton");
        Assert.False(Play.Active("WinUpgradePanel"));
        var music = GameSound.Instance.GetComponent<AudioSource>();
        Assert.Same(GameSound.Instance.bgmStatus, music.clip);
        Assert.Equal(0.5f, music.volume);
    }

    [Fact]
    public void ALevelCostsSoulsUntilTheyRunShort()
    {
        Play.Played(d => d.souls = 7300);
        Play.Load("status");
        // With 7300 souls, Life costs 2420, leaving 4880, and its next level costs 2880. Power
        // then costs 4840, leaving 40.
        Play.Do("click LifeUpButton");
        Assert.Equal(2, Play.Data.lifeLevel);
        Assert.Equal(7300 - 2420, Play.Data.souls);
        Assert.Equal("Lv.2", Play.Text("LifeLevelText"));
        Assert.Equal("2880", Play.Text("LifeUpButton/Text"));
        Play.Do("click PowerUpButton");
        Assert.Equal(2, Play.Data.powerLevel);
        Assert.Equal("Lv.2", Play.Text("PowerLevelText"));
        Assert.Equal("40", Play.Text("SoulNum/Num/Text"));
        Assert.Equal("40", Play.Text("HeaderPanel/Soul/Text"));
        Play.Relaunch();
        Assert.Equal(40, Play.Data.souls);
        Assert.Equal(2, Play.Data.powerLevel);
        // 40 souls cannot pay the 2880 for the next life level, so the button is disabled and its
        // image darkened.
        Assert.Contains("LifeUpButton is not interactable", Play.Do("click LifeUpButton"));
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f), Play.Get<Image>("LifeUpButton/Image").color);
    }

    [Fact]
    public void AnAffordableItemUnlocksAndIsEquippedOnYes()
    {
        // Double costs 800, so Yes leaves 200. Buying equips it and unlocks its achievement, while
        // Single gets an EquipButton back.
        Play.Played(d => d.souls = 1000);
        Play.Load("status");
        Right();
        Play.Do("press Submit");
        Play.Do("release Submit");
        Assert.Equal("Would you like to unlock \"Double\"?", Play.Text("UnlockDialog/Text"));
        Assert.Equal("NoButton", Play.Selected);
        Play.Do("click YesButton");
        Assert.False(Play.Active("UnlockDialog"));
        Assert.Equal("GunDouble", Play.Data.equippedShot);
        Assert.Equal(200, Play.Data.souls);
        Assert.True(AchievementController.IsUnlocked("GunDouble"));
        Assert.True(Content("Shot").GetChild(0).Find("EquipButton").gameObject.activeSelf);
        var triple = Content("Shot").GetChild(2);
        // 200 souls cannot pay for Triple, so it is disabled with a darkened unlock button.
        Assert.False(triple.GetComponent<Button>().interactable);
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f), triple.Find("UnlockButton").GetComponent<Image>().color);
        Play.Relaunch();
        Assert.Contains("GunDouble", Play.Data.unlockedGuns);
    }

    [Fact]
    public void NoKeepsTheItemLockedAndAJapaneseSettingAsksInJapanese()
    {
        Play.Played(d => { d.souls = 1000; d.currentLanguage = SystemLanguage.Japanese; });
        Play.Load("status");
        Content("Shot").GetChild(1).GetComponent<Button>().Press();
        // The Japanese dialog uses gunName, where the English texts use gunNameEng.
        Assert.Equal("『" + GameManager.Instance.shots[1].GetComponent<Gun>().gunName + "』をアンロックしますか？", Play.Text("UnlockDialog/Text"));
        Play.Do("click NoButton");
        Assert.False(Play.Active("UnlockDialog"));
        Assert.Equal(1000, Play.Data.souls);
        Assert.DoesNotContain("GunDouble", Play.Data.unlockedGuns);
    }

    [Fact]
    public void ClickingAnUnlockedItemEquipsIt()
    {
        Play.Played();
        Play.Load("status");
        Play.Do("click ChangeBulletButton");
        // Bomb is already unlocked on this save, so Submit equips it at no cost. The equipped item
        // shows EquipText and the others show EquipButton.
        Right();
        Play.Do("press Submit");
        Play.Do("release Submit");
        Assert.Equal("BulletBomb", Play.Data.equippedBullet);
        Assert.Equal("「Bomb" + LanguageManager.GetLocalize(269), Play.Text("DescText"));
        Assert.True(Content("Bullet").GetChild(1).Find("EquipText").gameObject.activeSelf);
        Assert.True(Content("Bullet").GetChild(0).Find("EquipButton").gameObject.activeSelf);
        Assert.True(Content("Bullet").GetChild(2).Find("EquipButton").gameObject.activeSelf);
        Play.Relaunch();
        Assert.Equal("BulletBomb", Play.Data.equippedBullet);
    }
}
