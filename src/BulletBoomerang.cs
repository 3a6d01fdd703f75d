/*
 * Boomerang bullet: a constant force opposite to its launch direction slows it, stops it, and
 * sends it back the way it came.
 */
using UnityEngine;

public class BulletBoomerang : Bullet
{
	public float forceMag;

	Vector2 force;

	public override void init(float power, Vector2 velocity)
	{
		base.init(power, velocity);

		// The force is fixed at launch; a shot fired to the right is always pulled left, whatever
		// it does later.
		force = -this.forceMag * velocity.normalized;
	}

	public override void moveUpdate()
	{
		rbody.AddForce(force);
		return;
	}

	public override void hitEnemy(Enemy enemy)
	{
		this.attackEnemy(enemy, this.power);

		GameObject.Destroy(this.gameObject);
	}
}
