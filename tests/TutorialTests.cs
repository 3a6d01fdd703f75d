/*
 * Drives the tutorial through simulated clicks, Submit presses and stick axes, and checks each
 * step by comparing the dragon's text with localized strings. The first test starts from a fresh
 * save with life and power at level 5. It then follows the menu, the training stage, the boss
 * fight and the upgrade panels back to the menu, checking time scale, enabled controls and save
 * flags on the way. The second test starts a battle with the continue flag set, holds the stick
 * right until the dragon speaks, and pages through its hints.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Null while the dragon object is inactive, which lets the second test wait until the dragon
    /// appears.
    /// </summary>
    static string Says => Play.Active("dragon") ? Play.Text("dragon/baroon/text") : null;

    static string L(int id)
    {
        return LanguageManager.GetLocalize(id);
    }

    // A click anywhere, then the 0.2 s the panel ignores further taps.
    static void Tap(int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Play.Do("mousebutton 0 down");
            Play.Do("mousebutton 0 up");
            Play.Wait(0.25f);
        }
    }

    // Aims the right stick at the target for 0.1 s.
    static void AimAt(Vector3 target)
    {
        // The cast to Vector2 drops z before normalizing, so the stick gets a unit direction: a
        // target offset of (3, 4) gives 0.6 and 0.8.
        var d = ((Vector2)(target - GameManager.Instance.stage.player.transform.position)).normalized;
        // Invariant culture keeps the decimal separator a dot, whatever the machine's culture.
        Play.Do("axis RightHorizontal " + d.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Play.Do("axis RightVertical " + d.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Play.Wait(0.1f);
    }

    [Fact]
    public void ANewSaveIsTaughtInTheMenuTheTrainingBattleAndTheShopThenGetsTheMenu()
    {
        // A new save with some upgrades, so the boss falls first.
        Play.Fresh(d => d.lifeLevel = d.powerLevel = 5);
        Play.Load("menu");
        Play.Wait(1);
        Assert.Equal(L(197), Says);
        // The dialog holds the game paused until the five taps on the training stage below.
        Assert.Equal(0f, Time.timeScale);
        // Submit taps too; the second tap within 0.2 s is ignored.
        foreach (var c in new[] { "press Submit", "release Submit", "press Submit", "release Submit" }) Play.Do(c);
        Assert.Equal(L(198), Says);
        Play.Wait(0.25f);
        Tap(2);
        Assert.Equal("stageTutorial", Play.Scene);
        Assert.Equal(L(200), Says);
        Assert.Equal("Tutorial start", Play.Text("GameStartText"));
        Assert.False(Play.Active("PauseButton"));

        Tap(5);
        Assert.Equal(1f, Time.timeScale);
        Play.Wait(17.5f);
        var stage = GameManager.Instance.stage;
        Assert.Equal(L(205), Says);
        Assert.False(stage.enabledStick || stage.enabledTap);
        var enemies = GameObject.Find("TutorialEnemies").GetComponentsInChildren<Enemy>();
        Assert.Equal(25, enemies.Length);
        // A ring of 60 round the player, which the enemies have closed on for 2 s.
        var radii = enemies.Select(e => (e.transform.position - stage.player.transform.position).magnitude).ToList();
        // Every enemy lies within 0.5 of the first one's distance and none beyond 60, so all
        // closed in together: with the first at 55, the rest must be between 54.5 and 55.5.
        Assert.All(radii, r => Assert.InRange(r, radii[0] - 0.5f, Mathf.Min(radii[0] + 0.5f, 60f)));
        Tap(23);
        Assert.True(stage.enabledTap);
        Vector3 bossFromPlayer = Vector3.zero;
        // Each round aims at the nearest living enemy or waits, for 0.1 s either way, so the loop
        // gives up after about 60 s.
        for (int i = 0; i < 600 && Says != L(228); i++)
        {
            var alive = enemies.Where(e => e.getLife() > 0).ToList();
            if (alive.Count > 0) AimAt(alive.OrderBy(e => (e.transform.position - stage.player.transform.position).sqrMagnitude).First().transform.position);
            else Play.Wait(0.1f);
            // The zero check keeps the offset from the first round the boss exists.
            if (stage.boss != null && bossFromPlayer == Vector3.zero) bossFromPlayer = stage.boss.transform.position - stage.player.transform.position;
        }
        Assert.Equal(L(228), Says);
        // The boss came straight to the player's right, 70 away (it has moved for at most 0.1 s).
        Assert.InRange(bossFromPlayer.x, 65f, 75f);
        Assert.InRange(bossFromPlayer.y, -5f, 5f);

        Tap(4);
        // The stick is given back for the boss fight.
        float x = stage.player.transform.position.x;
        Play.Do("axis Horizontal 1");
        Play.Wait(0.3f);
        Play.Do("axis Horizontal 0");
        Assert.True(stage.player.transform.position.x > x + 1);
        // Aims at the boss until the stage reaches Result, with the same 600-round cap.
        for (int i = 0; i < 600 && stage.state != StageState.Result; i++)
        {
            if (stage.boss != null) AimAt(stage.boss.transform.position);
            else Play.Wait(0.1f);
        }
        Play.Wait(1.1f);
        Assert.Equal(L(232), Says);
        Assert.False(Play.Get<Button>("WinNextButton").interactable);

        Tap(5);
        Assert.Equal(L(238), Says);
        Assert.True(Play.Active("WinUpgradePanel"));
        Tap(15);
        Assert.Equal(L(253), Says);
        Assert.True(Play.Active("BulletScrollView"));
        Tap(2);
        Assert.True(Play.Active("SkillScrollView"));
        Tap(3);
        Assert.Equal(L(237), Says);
        // The status flag is cleared here, while the title flag is set for the last step on the
        // menu.
        Assert.False(Play.Data.tutorialStatus);
        Assert.False(Play.Active("WinUpgradePanel"));
        Assert.True(Play.Data.tutorialTitle);

        Tap();
        Play.Wait(2.5f);
        Assert.Equal("menu", Play.Scene);
        Assert.False(Play.Data.tutorialTitle);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Active("TutorialPanel"));
        Assert.Equal("NewGameButton", Play.Selected);
    }

    [Fact]
    public void AFirstLossGetsTheDragonsHintOverTheResultAndThenTheFocus()
    {
        Play.Battle(d => d.tutorialContinue = true);
        Play.Do("axis Horizontal 1");
        Play.Until(() => Says != null, 30f);
        Assert.Equal(L(258), Says);
        Assert.True(Play.Active("WinContinueButton"));
        Assert.Equal(0f, Time.timeScale);
        foreach (int id in new[] { 259, 260, 261, 262 })
        {
            // Nothing is selected during the hints, so Submit only advances the dialog.
            Assert.Null(Play.Selected);
            Play.Do("press Submit");
            Play.Do("release Submit");
            Play.Wait(0.25f);
            Assert.Equal(L(id), Says);
        }
        Play.Do("press Submit");
        Play.Do("release Submit");
        Assert.False(Play.Active("TutorialPanel"));
        Assert.Equal(1f, Time.timeScale);
        // Once the last hint closes, focus moves to the continue button, and the flag is already
        // cleared.
        Assert.Equal("WinContinueButton", Play.Selected);
        Assert.False(Play.Data.tutorialContinue);
        Play.Do("click WinContinueButton");
        Play.Relaunch();
        // Checked again after a relaunch, so the cleared flag outlasts the session and the hint
        // does not return.
        Assert.False(Play.Data.tutorialContinue);
    }
}
