/*
 * Starts a played save at the title, clicks StartButton, and reads the printed view to check that
 * the menu shows a zero high score and the start description.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TheStartPrintsTheTitleThenTheMenu()
    {
        Play.Played();
        Play.Load("title");
        Play.Wait(1);
        Assert.Contains("scene: title", Play.Do("show"));
        Play.Do("click StartButton");
        Play.Wait(2);
        string menu = Play.Do("show");
        Assert.Contains("scene: menu", menu);
        Assert.Contains("High Score 0", menu);
        Assert.Contains("DescText: Start a new adventure", menu);
    }
}
