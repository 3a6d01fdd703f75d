/*
 * Bomb bullet that damages the enemy it touches and every enemy within bombRange, pushing the
 * others outward. It explodes on its first hit or, with no direct target, when its lifetime runs
 * out.
 */
using UnityEngine;

public class BulletBomb : Bullet
{
	//爆風の半径
	public float bombRange;
	public float explodeAcc;

	void explode(Enemy enemy)
	{
		//接触した分爆発
		if (enemy != null)
		{
			this.attackEnemy(enemy, this.power);
		}
		//周囲のエネミーを爆発
		Transform enemies = GameManager.Instance.stage.enemies.transform;
		for (int i = 0; i < enemies.childCount; i++)
		{
			
			var ene = enemies.GetChild(i);
			// The directly hit enemy was already damaged above, so it is skipped to avoid hitting
			// it twice.
			if (enemy != null && ene == enemy.transform) continue;

			if (Vector2.Distance(ene.position,transform.position) <= bombRange)
			{
				// The push points from the bomb to each enemy, so enemies are driven away from the
				// blast centre.
				Vector3 force = explodeAcc * (ene.position - transform.position).normalized;
				var e = ene.gameObject.GetComponent<Enemy>();
				this.attackEnemy(e, this.power);
				e.applyForce(force, 0f);
			}
		}
	}

	public override void moveUpdate()
	{
	}

	public override void finish()
	{
		// Lifetime expiry goes through Bullet.Update, which does not play the explosion, so it is
		// played here.
		explode(null);
		this.playExplode();
	}

	public override void hitEnemy(Enemy enemy)
	{
		explode(enemy);
		Destroy(this.gameObject);
	}
}
