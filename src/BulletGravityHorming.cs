/*
 * Homing bullet that pulls itself toward the nearest enemy within hormingRange with a fixed force
 * and caps its speed at maxVelocity. It is not destroyed on hit, so it keeps damaging enemies
 * until its lifetime ends.
 */
using UnityEngine;

public class BulletGravityHorming : Bullet
{
	public float hormingRange;

	public float hormingForce;

	public float maxVelocity;

	public override void init(float power, Vector2 velocity)
	{
		base.init(power, velocity);
	}

	public override void moveUpdate()
	{
		var nearestObj = GameManager.Instance.stage.findNearestEnemy(this.transform.position, hormingRange);
		if (nearestObj == null)
		{
			// With no enemy in range, the current velocity is kept.
			return;
		}

		rbody.AddForce(hormingForce * (nearestObj.transform.position - this.transform.position).normalized);
		if (rbody.velocity.magnitude >= maxVelocity)
		{
			// The direction is kept and the speed is trimmed to maxVelocity.
			rbody.velocity = maxVelocity * rbody.velocity.normalized;
		}
	}

	public override void hitEnemy(Enemy enemy)
	{
		this.attackEnemy(enemy, this.power);
	}
}
