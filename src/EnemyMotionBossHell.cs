/*
 * Boss motion that, in its own overrides, never moves: it only turns toward the target, and in
 * Shot1 it does nothing at all.
 */
using UnityEngine;

public class EnemyMotionBossHell : EnemyMotionBoss
{
	public float nearRange;
	public float farRange;

	public override void move0(Enemy enemy)
	{
		enemy.lookAt(targetPos);
	}

	public override void move1(Enemy enemy)
	{
	}

	public override void moveAttack(Enemy enemy)
	{
		enemy.lookAt(targetPos);
	}

	public override void moveEscape(Enemy enemy)
	{
		enemy.lookAt(targetPos);
	}
}
