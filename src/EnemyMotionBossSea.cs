/*
 * Boss motion that holds its distance near nearRange in Shot1, and spirals with opposite factors
 * for attack (1.2) and escape (-1.2).
 */
using UnityEngine;

public class EnemyMotionBossSea : EnemyMotionBoss
{
	public float nearRange;
	public float farRange;

	public override void move0(Enemy enemy)
	{
		enemy.lookAt(targetPos);
	}

	public override void move1(Enemy enemy)
	{
		// With nearRange 5, a target 8 away gives +targetDir (close in) and one 3 away gives
		// -targetDir (back off).
		enemy.move((targetDistance > nearRange ? 1 : -1) * targetDir);
		enemy.lookAt(targetPos);
	}

	public override void moveAttack(Enemy enemy)
	{
		enemy.move(spiralDir(enemy, 1.2f));
	}

	public override void moveEscape(Enemy enemy)
	{
		enemy.move(spiralDir(enemy, -1.2f));
	}
}
