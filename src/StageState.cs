/// <summary>
/// Stage flow: Start, Battle, BossBattle, then Win, Lose or Ending, and Result.
/// </summary>
public enum StageState {
    Start,
    Battle,
    BossBattle,
    Win,
    Lose,
    Result,
    Ending,
}
