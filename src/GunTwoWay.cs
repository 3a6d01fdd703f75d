/*
 * Fires two bullets from pos, turned from dir by half of angle each way.
 */
using UnityEngine;

public class GunTwoWay : Gun
{
	public float angle;

	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		shotBullet(pos, Util.rotate(dir,angle * 0.5f), bullet);
		shotBullet(pos, Util.rotate(dir,-angle * 0.5f), bullet);
	}
}
