/*
 * Boss motion that only turns toward the target while shooting, heads for it when attacking, and
 * circles at farRange when escaping.
 */
using UnityEngine;

public class EnemyMotionBossBlueMine : EnemyMotionBoss
{
	public float nearRange;
	public float farRange;

	public override void move0(Enemy enemy)
	{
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
