/*
 * Fires shotSize bullets, each turned from dir by a uniform random angle within ±angle/2; shotSize
 * 0 fires none.
 */
using UnityEngine;

public class GunRandom : Gun
{
	public int shotSize;
	public float angle;

	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		for (int i = 0; i < shotSize; i++) {
			float rnd = Random.Range(-0.5f * angle, 0.5f * angle);
			shotBullet(pos, Util.rotate(dir, rnd), bullet);
		}
	}
}
