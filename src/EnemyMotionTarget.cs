using UnityEngine;

public class EnemyMotionTarget : EnemyMotion
{
	public override void move(Enemy enemy)
	{
		// Heads straight for the player every frame.
		var t = GameManager.Instance.stage.player.transform.position;
		enemy.moveTo(t);
	}
}
