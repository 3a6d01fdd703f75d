/*
 * Laser bullet that does not move on its own and is not destroyed on hit, so it damages every
 * enemy it touches until its lifetime ends.
 */
using UnityEngine;

public class BulletLaser : Bullet
{
	public override void moveUpdate()
	{
	}

	public override void hitEnemy(Enemy enemy)
	{
		//ダメージ計算
		this.attackEnemy(enemy, power);
	}
}
