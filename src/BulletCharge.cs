/*
 * Charge-shot bullet that flies on its launch velocity and is destroyed on its first hit.
 */
using UnityEngine;

//チャージショット用Bullet
public class BulletCharge : Bullet
{
	public override void moveUpdate()
	{
	}

	public override void hitEnemy(Enemy enemy)
	{
		this.attackEnemy(enemy, power);
		GameObject.Destroy(this.gameObject);
	}
}
