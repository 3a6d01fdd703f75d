/*
 * Jittering bullet: each frame its velocity is the launch velocity rotated by a fresh random angle
 * within ±angle.
 */
using UnityEngine;

public class BulletRandom : Bullet
{
	public float angle;

	Vector2 centerVelocity;

	public override void init(float power, Vector2 velocity)
	{
		base.init(power, velocity);

		// The original velocity is kept so the jitter is always measured from the launch heading
		// and never adds up.
		centerVelocity = velocity;
	}

	public override void moveUpdate()
	{
		float r = Random.Range(-angle, angle);
		this.rbody.velocity = Util.rotate(centerVelocity, r);
	}

	public override void hitEnemy(Enemy enemy)
	{
		//情報の転送
		this.attackEnemy(enemy, this.power);
		GameObject.Destroy(this.gameObject);
	}
}
