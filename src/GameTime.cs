using UnityEngine;

/// <summary>
/// The game's clocks: battle runs on scaled time and stops while paused, ui runs on regardless.
/// Both read the engine's time of the current frame, so they are current whenever they are read.
/// </summary>
public class GameTime : MBSingleton<GameTime> {
    public GameClock battle = new GameClock(true);
    public GameClock ui = new GameClock(false);

    void Awake() {
        DontDestroyOnLoad(gameObject);
    }
}
