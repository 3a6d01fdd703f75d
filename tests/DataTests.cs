using System.IO;
using System.Reflection;
using Xunit;

public class DataTests
{
    static string SaveFile => DataManager.savePath + DataManager.saveName;

    // DataManager loads once, in its static constructor; a fresh launch is that Load run again.
    static void Relaunch()
    {
        typeof(DataManager).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    [Fact]
    public void NoSaveGivesDefaultsAndASaveComesBack()
    {
        if (File.Exists(SaveFile)) File.Delete(SaveFile);
        Relaunch();
        var data = DataManager.GameData;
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
        Relaunch();
        Assert.NotSame(data, DataManager.GameData);
        Assert.Equal(1234, DataManager.GameData.souls);
        Assert.Equal(3, DataManager.GameData.stages);
        Assert.Equal(new[] { "GunSingle", "GunDouble" }, DataManager.GameData.unlockedGuns);
        Assert.False(DataManager.GameData.tutorialTitle);
        // The stamina timer is private, and it comes back too.
        var timer = typeof(GameData).GetField("staminaTimerBegin", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.NotEqual(0L, timer.GetValue(DataManager.GameData));
        Assert.Equal(timer.GetValue(data), timer.GetValue(DataManager.GameData));

        File.WriteAllText(SaveFile, "not a save");
        Relaunch();
        Assert.Equal(0, DataManager.GameData.souls);
        Assert.True(DataManager.GameData.tutorialTitle);
        File.Delete(SaveFile);
        Relaunch();
    }
}
