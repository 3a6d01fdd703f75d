/*
 * Runs a boss as a timed state machine on top of Enemy. Each BossState has its own duration and
 * speed limit in stateArgs. When the duration runs out, updateMove picks the next state from the
 * player's distance: Approach when out of attackRange, a weighted random state when in range. The
 * gun reads the current state to choose its pattern, so the state field is what links movement and
 * firing.
 */
using UnityEngine;

/// <summary>
/// The integer values double as indexes into Boss.stateArgs and EnemyGunBoss.data, so the order
/// must match those arrays; Max equals the number of real states.
/// </summary>
public enum BossState{
    Approach = 0,
    Shot0 = 1,
    Shot1 = 2,
    Attack = 3,
    Escape = 4,
    Max =5,
}

[System.Serializable]
public class BossStateArgs{
    public float velocity;
    public float acc;
    public float time;
}

public class Boss : Enemy {
    public string bossName;
    public BossState state;
    public BossState startState;
    /// <summary>
    /// Needs one entry per state, indexed by the enum's value, so at least five entries.
    /// </summary>
    public BossStateArgs[] stateArgs;

    /// <summary>
    /// Seconds left in the current state, counted down by the battle clock in updateMove.
    /// </summary>
    float waitState;

    protected override void initDragon() {
        base.initDragon();
        this.changeBossState(startState);
    }

    /// <summary>
    /// Every state change resets the timer and speed limit from stateArgs and notifies the gun and
    /// the motion (any EnemyMotionBoss).
    /// </summary>
    public void changeBossState(BossState new_state) {
        BossState prev_state = state;
        this.state = new_state;
        // The array lookup throws if stateArgs has fewer entries than the state's value plus one.
        BossStateArgs args = this.stateArgs[(int)this.state];
        this.waitState = args.time;
        this.setMaxVelocity(args.velocity, args.acc);
        ((EnemyGunBoss)this.gun).onChangeBossState(this, new_state, prev_state);
        if (this.motion is EnemyMotionBoss) {
            ((EnemyMotionBoss)this.motion).onChangeBossState(this, new_state, prev_state);
        }
    }

    public BossState randomBossState() {
        // The integer overload excludes 7, so r is 0 to 6: Shot0, Shot1 and Attack each get 2 in
        // 7, and Escape gets 1 in 7.
        int r = Random.Range(0, 7);

        if (r < 2) {
            return BossState.Shot0;
        }

        if (r < 4) {
            return BossState.Shot1;
        }

        if (r < 6) {
            return BossState.Attack;
        }

        return BossState.Escape;

    }

    protected override void updateMove() {
        this.waitState -= GameTime.Instance.battle.delta;
        // A new state is chosen in the same frame the timer expires, and that state then sets the
        // next timer.
        if (this.waitState <= 0) {
            Vector3 pp = GameManager.Instance.stage.player.transform.position;
            float d = Vector2.Distance(pp, this.transform.position);
            if (d > this.attackRange) {
                // 接近
                this.changeBossState(BossState.Approach);
            }
            else {
                // The random pick may repeat the current state, which still resets its timer.
                this.changeBossState(this.randomBossState());
            }
        }
        base.updateMove();
    }

    protected override void updateFire() {
        this.gun.fire(this, this.bullet);
    }
}
