/// <summary>
/// Tells a story scene where to go once it has been read.
/// </summary>
public static class StoryData {
    public enum NextScene {
        StageSelect,
        Boss,
        Replay,
    }

    public static NextScene nextScene;
    /// <summary>
    /// Stage.stageNumber of the stage whose boss follows, for NextScene.Boss.
    /// </summary>
    public static int stageNumber;
}
