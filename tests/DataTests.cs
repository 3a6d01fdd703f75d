/*
 * Covers the save file's life cycle: a launch without a save file yields defaults, fields written
 * by save() come back after a relaunch, and an unreadable file falls back to defaults. Loading the
 * title restores achievements from the saved progress. Quitting clears the current run's fields.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void NoSaveGivesDefaultsAndASaveComesBack()
    {
        // Fresh deletes the save before relaunching, so these are the defaults for a missing file,
        // and the save directory already exists before anything is written.
        var data = Play.Fresh();
        Assert.True(data.tutorialTitle);
        Assert.True(Directory.Exists(DataManager.savePath));

        data.souls = 1234;
        data.stages = 3;
        data.unlockedGuns.Add("GunDouble");
        data.tutorialTitle = false;
        data.staminaTimerSec = 100;
        // useStamina starts the countdown from staminaTimerSec, here 100 s. A moment later, after
        // the relaunch, it must still read between 90 and 100.
        data.useStamina();
        data.save();
        Play.Relaunch();
        Assert.NotSame(data, Play.Data);
        Assert.Equal(1234, Play.Data.souls);
        Assert.Equal(3, Play.Data.stages);
        // GunSingle is never added here, so it is unlocked by default and the list keeps its
        // order.
        Assert.Equal(new[] { "GunSingle", "GunDouble" }, Play.Data.unlockedGuns);
        Assert.False(Play.Data.tutorialTitle);
        // The stamina countdown goes on from where it was.
        Assert.InRange(Play.Data.getCurrentStaminaTimerSec(), 90, 100);

        File.WriteAllText(Play.SaveFile, "not a save");
        Play.Relaunch();
        Assert.Equal(0, Play.Data.souls);
        Assert.True(Play.Data.tutorialTitle);

        // A new save starts in the machine's language.
        Application.systemLanguage = SystemLanguage.Russian;
        try { Assert.Equal(SystemLanguage.Russian, Play.Fresh().currentLanguage); }
        finally { Application.systemLanguage = SystemLanguage.English; }
    }

    [Fact]
    public void StartingRestoresTheAchievementsAndQuittingEndsTheRun()
    {
        Play.Played(d => { d.stages = 7; d.killCount = 12; d.runBullet = "BulletBomb"; d.runPower = 2; d.childCount = 1; });
        Application.targetFrameRate = -1;
        QualitySettings.vSyncCount = 1;
        Play.Load("title");
        Assert.Equal((60, 0), (Application.targetFrameRate, QualitySettings.vSyncCount));
        foreach (var id in new[] { "stageMine", "GameFinish", "stageSea_boss", "stageHell_boss", "stageBlueMine_boss" })
            Assert.True(AchievementController.IsUnlocked(id), id);
        Assert.Equal(12, AchievementController.AchieveProperties.First(p => p.PropertyType == EnumAchievePropertyType.KillEnemyCount).CurrentCount);
        Play.Do("quit");
        Assert.Equal(("", -1, 0), (Play.Data.runBullet, Play.Data.runPower, Play.Data.childCount));
    }
}
