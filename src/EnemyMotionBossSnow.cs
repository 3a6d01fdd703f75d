/*
 * Boss motion that charges along targetDir in Attack and, when escaping, backs straight away with
 * -targetDir while still facing the target.
 */
using UnityEngine;

public class EnemyMotionBossSnow : EnemyMotionBoss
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
		enemy.move(targetDir);
	}

	public override void moveEscape(Enemy enemy)
	{
		enemy.moveNoLook(-targetDir);
		enemy.lookAt(targetPos);
	}
}
