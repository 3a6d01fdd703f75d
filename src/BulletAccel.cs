/*
 * Bullet that brakes against its launch direction until it stops or turns back, then accelerates
 * along the launch direction; it is destroyed on its first hit.
 */
using UnityEngine;

public class BulletAccel : Bullet
{
	public float force;
	public float breakingForce;

	Vector2 forceDir;
	bool breaking;

	public override void init(float power, Vector2 velocity)
	{
		base.init(power, velocity);
		breaking = true;
		forceDir = velocity.normalized;
		// The braking force grows with launch speed; a launch at speed 5 adds 10, so faster shots
		// still stop quickly.
		breakingForce += velocity.magnitude * 2;
	}

	public override void moveUpdate()
	{
		float d = Vector2.Dot(forceDir, rbody.velocity);
		// Once the velocity no longer points along the launch direction, braking ends for good;
		// the flag is never set back.
		if (breaking && d <= 0)
		{
			breaking = false;
		}

		if (breaking)
		{
			rbody.AddForce(-forceDir * breakingForce);
		}
		else
		{
			rbody.AddForce(forceDir * force);
		}
	}

	public override void hitEnemy(Enemy enemy)
	{
		this.attackEnemy(enemy, this.power);

		GameObject.Destroy(this.gameObject);
	}

}
