/*
 * Chases the player each frame by moving to their current position.
 */
using UnityEngine;

public class EnemyMotionTarget : EnemyMotion
{
	public override void move(Enemy enemy)
	{
		enemy.moveTo(GameManager.Instance.stage.player.transform.position);
	}
}
