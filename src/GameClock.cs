using UnityEngine;

/// <summary>
/// One of GameTime's clocks. A scaled clock follows Time.timeScale and stops while the game is
/// paused; an unscaled one keeps running.
/// </summary>
public class GameClock {
    readonly bool scaled;

    public GameClock(bool scaled) {
        this.scaled = scaled;
    }

    /// <summary>
    /// Seconds this frame.
    /// </summary>
    public float delta {
        get { return scaled ? Time.deltaTime : Time.unscaledDeltaTime; }
    }

    /// <summary>
    /// Seconds so far on this clock.
    /// </summary>
    public float time {
        get { return scaled ? Time.time : Time.unscaledTime; }
    }

    /// <summary>
    /// How fast this clock runs against real time; 0 while paused.
    /// </summary>
    public float rate {
        get { return scaled ? Time.timeScale : 1f; }
    }
}
