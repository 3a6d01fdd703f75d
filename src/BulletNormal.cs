/*
 * Plain bullet that flies straight on its launch velocity and is destroyed on its first hit.
 */
using UnityEngine;

public class BulletNormal : Bullet
{
	public override void moveUpdate()
	{
	}

	public override void hitEnemy(Enemy enemy)
	{
		this.attackEnemy(enemy, this.power);
		GameObject.Destroy(this.gameObject);
	}
}
