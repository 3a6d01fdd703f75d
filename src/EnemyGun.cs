using UnityEngine;

/// <summary>
/// Enemy gun: fires one bullet along the enemy's facing every interval battle seconds. Subclasses
/// build their patterns from the shotBullet helpers; every bullet gets the enemy's power.
/// </summary>
public class EnemyGun : MonoBehaviour
{
	public float interval;
	public float velocity;

	float waitReload;

	void Start()
	{
		init();
	}

	/// <summary>
	/// The first shot waits a full interval.
	/// </summary>
	public virtual void init()
	{
		waitReload = interval;
	}

	/// <summary>
	/// Called by the enemy every frame; an enemy without a bullet never fires.
	/// </summary>
	public virtual void fire(Enemy enemy, GameObject bullet)
	{
		if (bullet == null) {
			return;
		}
		waitReload -= GameTime.Instance.battle.delta;
		if (waitReload <= 0) {
			waitReload = interval;
			shot(enemy, bullet);
		}
	}

	public virtual void shot(Enemy enemy, GameObject bullet)
	{
		shotBullet(enemy, velocity, 0, bullet);
	}

	/// <summary>
	/// One bullet from the gun point, angleDeg degrees counter-clockwise from the enemy's facing.
	/// </summary>
	public void shotBullet(Enemy enemy, float velocity, float angleDeg, GameObject bullet)
	{
		Vector2 dir = Util.rotate(enemy.getDirection(), Mathf.Deg2Rad * angleDeg);
		shotBullet(enemy.gunPoint, velocity * dir, bullet, enemy.power);
	}

	public void shotBullet(Vector2 pos, Vector2 velocity, GameObject bullet, float power)
	{
		GameObject obj = Instantiate(bullet, pos, Quaternion.identity);
		obj.GetComponent<EnemyBullet>().initVelocity(power, velocity);
	}

	/// <summary>
	/// count bullets fanned evenly over spread radians, centred on the enemy's facing.
	/// </summary>
	public void shotBulletSpray(Enemy enemy, int count, float velocity, float spread, GameObject bullet)
	{
		for (int i = 0; i < count; i++) {
			float rad = count == 1 ? 0 : spread * ((float)i / (count - 1) - 0.5f);
			shotBullet(enemy, velocity, Mathf.Rad2Deg * rad, bullet);
		}
	}

	/// <summary>
	/// count bullets evenly round a ring, starting radius units out from the enemy and flying
	/// outward; the first one flies along the enemy's facing.
	/// </summary>
	public void shotBulletCircle(Enemy enemy, int count, float velocity, float radius, GameObject bullet)
	{
		for (int i = 0; i < count; i++) {
			Vector2 dir = Util.rotate(enemy.getDirection(), 2 * Mathf.PI * i / count);
			shotBullet((Vector2)enemy.transform.position + radius * dir, velocity * dir, bullet, enemy.power);
		}
	}

	/// <summary>
	/// count bullets side by side, spacing units apart across the enemy's facing, all flying along
	/// it.
	/// </summary>
	public void shotBulletParallel(Enemy enemy, int count, float velocity, float spacing, GameObject bullet)
	{
		Vector2 dir = enemy.getDirection();
		Vector2 side = Util.rotate(dir, Mathf.PI * 0.5f);
		for (int i = 0; i < count; i++) {
			float offset = spacing * (i - 0.5f * (count - 1));
			shotBullet(enemy.gunPoint + offset * side, velocity * dir, bullet, enemy.power);
		}
	}
}
