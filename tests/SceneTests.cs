using UnityEngine;
using Xunit;

public class SceneTests
{
    [Theory]
    [InlineData("title")] [InlineData("menu")] [InlineData("storyOpening")] [InlineData("stageSelect")]
    [InlineData("status")] [InlineData("replay")] [InlineData("opening")] [InlineData("loading")]
    [InlineData("story0")] [InlineData("story_boss6")] [InlineData("stageTutorial")]
    [InlineData("stageSea")] [InlineData("stageGrass")] [InlineData("stageDesert")] [InlineData("stageMine")]
    [InlineData("stageBlueMine")] [InlineData("stageSnow")] [InlineData("stageHell")]
    public void EachSceneLoadsAndRuns(string scene)
    {
        Play.Played(d => d.stages = 3);
        Play.Load(scene);
        Play.Wait(3);
        Assert.Empty(Engine.errors);
    }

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
