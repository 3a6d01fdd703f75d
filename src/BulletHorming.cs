/*
 * Homing bullet that turns its velocity toward the nearest enemy within hormingRange. Its speed
 * stays the same, and the turn in any frame is limited to hormingAngVelocity times the battle
 * delta. It is destroyed on its first hit.
 */
using UnityEngine;

public class BulletHorming : Bullet
{
	public float hormingRange;

	public float hormingAngVelocity;

	public override void init(float power, Vector2 velocity)
	{
		base.init(power, velocity);
	}

	public override void moveUpdate()
	{
		var nearestObj = GameManager.Instance.stage.findNearestEnemy(this.transform.position, hormingRange);
		if (nearestObj == null)
		{
			return;
		}

		float mag = rbody.velocity.magnitude;
		if (mag == 0)
		{
			// A bullet at rest has no heading to turn, and the return also avoids dividing by zero
			// in the next line.
			return;
		}

		Vector2 now = rbody.velocity / mag;
		Vector3 nextdir = (nearestObj.transform.position - this.transform.position).normalized;
		float a = Util.angle(now, nextdir);
		float angle = this.hormingAngVelocity * GameTime.Instance.battle.delta;
		// If this frame's allowed turn covers the whole remaining angle, the bullet snaps onto the
		// target direction.
		if (angle >= a)
		{
			rbody.velocity =  mag * nextdir;
		}
		else
		{
			// Otherwise it turns the allowed fraction of the gap: with 90 remaining and 30
			// allowed, t is 1/3.
			float t = angle / a;
			rbody.velocity = mag * Vector3.Slerp(now, nextdir, t);
		}
	}

	public override void hitEnemy(Enemy enemy)
	{
		this.attackEnemy(enemy, this.power);

		GameObject.Destroy(this.gameObject);
	}
}
