/*
 * Wanders toward random points in a box until the target comes within a radius, drawn once per
 * initMotion between minRadius and maxRadius. Inside that radius it stops wandering and faces the
 * target, and also zeroes its velocity each frame when fix is set.
 */
using UnityEngine;

public class EnemyMotionWanderShot : EnemyMotion
{
	public Vector2 minAabb;
	public Vector2 maxAabb;
	public float minRadius;
	public float maxRadius;
	public bool fix;
	public float interval;

	private float radius;
	private float waitTime;
	private LerpRot2d moveDir = new LerpRot2d();

	Vector2 randomDirection()
	{
		return (Util.randomInAabb(minAabb, maxAabb) - (Vector2)this.transform.position).normalized;
	}
	
	public override void initMotion()
	{
		radius = Random.Range(minRadius, maxRadius);
		moveDir.setAngularVelocity(0.4f);
		moveDir.look(randomDirection());
		waitTime = interval;
	}

	public override void move(Enemy enemy)
	{
		// Heading and timer advance even inside the radius, so a new wander point can be picked on
		// the first frame after the target leaves it.
		moveDir.update(GameTime.Instance.battle.delta);
		waitTime -= GameTime.Instance.battle.delta;

		if (targetDistance <= radius) {
			if (fix) {
				enemy.setVelocity(0);
			}
			enemy.lookAt(targetPos);
		} else {
			if (waitTime <= 0) {
				moveDir.look(randomDirection());
				waitTime = interval;
			}
			enemy.move(moveDir.direction);
		}
	}
}
