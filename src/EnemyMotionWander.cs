/*
 * Picks a random point inside the minAabb–maxAabb box and turns its heading toward it at angular
 * velocity 0.4. It moves along the turning heading and picks a new point every interval of battle
 * time.
 */
using UnityEngine;

public class EnemyMotionWander : EnemyMotion
{
	public Vector2 minAabb;
	public Vector2 maxAabb;
	public float interval;

	private float waitTime;
	private LerpRot2d moveDir = new LerpRot2d();

	Vector2 randomDirection()
	{
		// Aims from this component's transform; the target heading is only refreshed when a new
		// point is picked.
		return (Util.randomInAabb(minAabb, maxAabb) - (Vector2)this.transform.position).normalized;
	}
	
	public override void initMotion()
	{
		moveDir.setAngularVelocity(0.4f);
		moveDir.look(randomDirection());
		waitTime = interval;
	}

	public override void move(Enemy enemy)
	{
		moveDir.update(GameTime.Instance.battle.delta);

		waitTime -= GameTime.Instance.battle.delta;
		if (waitTime <= 0) {
			moveDir.look(randomDirection());
			waitTime = interval;
		}

		enemy.move(moveDir.direction);
	}
}
