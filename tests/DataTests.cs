using System.IO;
using System.Reflection;
using Xunit;

public class DataTests
{
    static string SaveFile => DataManager.savePath + DataManager.saveName;

    [Fact]
    public void NoSaveGivesDefaultsAndASaveComesBack()
    {
        var data = Play.Fresh();
        Assert.Equal(1, data.lifeLevel);
        Assert.Equal("GunSingle", data.equippedShot);
        Assert.Equal(new[] { "BulletNormal", "BulletBomb", "BulletGiant" }, data.unlockedBullets);
        Assert.Equal(5, data.jewels);
        Assert.True(data.tutorialTitle);
        Assert.Equal(0, data.manualIndex);
        Assert.True(Directory.Exists(DataManager.savePath));

        data.souls = 1234;
        data.stages = 3;
        data.unlockedGuns.Add("GunDouble");
        data.tutorialTitle = false;
        data.useStamina();
        data.save();
        Play.Relaunch();
        Assert.NotSame(data, Play.Data);
        Assert.Equal(1234, Play.Data.souls);
        Assert.Equal(3, Play.Data.stages);
        Assert.Equal(new[] { "GunSingle", "GunDouble" }, Play.Data.unlockedGuns);
        Assert.False(Play.Data.tutorialTitle);
        // The stamina timer is private, and it comes back too.
        var timer = typeof(GameData).GetField("staminaTimerBegin", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.NotEqual(0L, timer.GetValue(Play.Data));
        Assert.Equal(timer.GetValue(data), timer.GetValue(Play.Data));

        File.WriteAllText(SaveFile, "not a save");
        Play.Relaunch();
        Assert.Equal(0, Play.Data.souls);
        Assert.True(Play.Data.tutorialTitle);
    }
}
