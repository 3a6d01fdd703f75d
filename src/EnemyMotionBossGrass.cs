/*
 * Boss motion whose attack is a delayed dash. On entering Attack it aims at the target for one
 * second of battle time. It then charges, turning its heading toward targetDir by at most
 * dashAngVelocity × delta per frame.
 */
using UnityEngine;

public class EnemyMotionBossGrass : EnemyMotionBoss
{
	public float dashAngVelocity;
	private float waitDash = 0;

	public override void onChangeBossState(Boss boss, BossState current, BossState prev)
	{
		if (current == BossState.Attack) {
			// Resetting here gives each new Attack state a fresh one-second windup.
			waitDash = 1;
		}
	}

	public override void move0(Enemy enemy)
	{
		enemy.lookAt(targetPos);
		// Circles at half the attack range without turning, while the lookAt above keeps it facing
		// the target.
		enemy.moveNoLook(circleDir(enemy, enemy.attackRange * 0.5f));
	}

	public override void move1(Enemy enemy)
	{
		enemy.lookAt(targetPos);
	}

	public override void moveAttack(Enemy enemy)
	{
		if (0 < waitDash) {
			waitDash -= GameTime.Instance.battle.delta;
			enemy.lookAt(targetPos);
		} else {
			Vector2 currDir = enemy.getDirection();
			Vector2 aimDir = targetDir;

			Vector2 newDir = Util.rotateToClamp(currDir, aimDir, dashAngVelocity * GameTime.Instance.battle.delta);
			enemy.move(newDir);
		}
	}

	public override void moveEscape(Enemy enemy)
	{
		enemy.move(circleDir(enemy, enemy.attackRange));
	}
}
