/*
 * Boss motion that faces the target while shooting. It advances along targetDir while facing the
 * target when attacking, and spirals with factor -1.2 when escaping.
 */
using UnityEngine;

public class EnemyMotionBossMine : EnemyMotionBoss
{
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
		enemy.moveNoLook(targetDir);
		enemy.lookAt(targetPos);
	}

	public override void moveEscape(Enemy enemy)
	{
		enemy.move(spiralDir(enemy, -1.2f));
	}
}
