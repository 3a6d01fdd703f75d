/*
 * Picks a boss's per-frame motion from its BossState, with one virtual per state. Subclasses
 * override only the states they need, and a state with no case does nothing.
 */
using UnityEngine;

public class EnemyMotionBoss : EnemyMotion
{
	public override void move(Enemy enemy)
	{
		// The enemy passed in must be a Boss.
		var boss = enemy as Boss;
		switch (boss.state) {
			case BossState.Shot0:
				move0(enemy);
				break;
			case BossState.Shot1:
				move1(enemy);
				break;
			case BossState.Attack:
				moveAttack(enemy);
				break;
				
			case BossState.Escape:
				moveEscape(enemy);
				break;

			case BossState.Approach:
				moveApproach(enemy);
				break;
		}
	}

	public virtual void onChangeBossState(Boss boss, BossState current, BossState prev)
	{
	}

	public virtual void move0(Enemy enemy) {}

	public virtual void move1(Enemy enemy) {}

	public virtual void moveAttack(Enemy enemy) {}

	public virtual void moveEscape(Enemy enemy) {}

	/// <summary>
	/// Only approach has a default motion: moving along targetDir.
	/// </summary>
	public virtual void moveApproach(Enemy enemy)
	{
		enemy.move(targetDir);
	}
}
