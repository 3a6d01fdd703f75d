/*
 * Boss motion that circles at nearRange while facing the target in Shot0 and only turns in Shot1.
 * It heads straight for the target in Attack and circles wider, at farRange, when escaping.
 */
using UnityEngine;

public class EnemyMotionBossDesert : EnemyMotionBoss
{
	public float nearRange;
	public float farRange;

	public override void onChangeBossState(Boss boss, BossState current, BossState prev)
	{
	}

	public override void move0(Enemy enemy)
	{
		enemy.move(circleDir(enemy, nearRange));
		enemy.lookAt(targetPos);
	}

	public override void move1(Enemy enemy)
	{
		enemy.lookAt(targetPos);
	}

	public override void moveAttack(Enemy enemy)
	{
		enemy.moveTo(targetPos);
	}

	public override void moveEscape(Enemy enemy)
	{
		enemy.move(circleDir(enemy, farRange));
	}
}
