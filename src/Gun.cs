/*
 * Base for weapons: subclasses implement shot by calling shotBullet one or more times. Each bullet
 * carries the player's power, and its speed is velocity plus the player's speed along the shot
 * direction. Start stores velocity and interval as base values; PowerUp scales them by per-level
 * factors and reset restores them.
 */
using System.Linq;

using UnityEngine;
using Lv1;

public class Gun : MonoBehaviour
{
	public string gunName;
	public string description;
	public string gunNameEng;
	public string descriptionEng;
	public float velocity;
	public float interval;
	public int coin;
	public Texture2D icon;

	public float basevelocity;
	public float baseinterval;
	
	void Start()
	{
		basevelocity = velocity;
		baseinterval = interval;
		initGun();
	}

	public virtual void initGun()
	{
	}

	void Update()
	{
		
	}

	public virtual void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
	}

	public void shotBullet(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		var inst = Instantiate(bullet, pos, Quaternion.identity);
		float power = GameManager.Instance.stage.player.power;
		var playerVelocity = GameManager.Instance.stage.player.getVelocity();

		// Velocity 10, dir (1, 0) and player velocity (3, 4) give (13, 0); moving against the aim
		// slows bullets.
		Vector2 sum_vel =(velocity + Vector2.Dot(dir, playerVelocity)) * dir;

		inst.GetComponent<Bullet>().init(power, sum_vel);
	}

	public virtual void PowerUp()
	{
		Player pl = GameManager.Instance.stage.player;
		var data =
			ConfigController.GetConfigs<Sys_GunPowerup>().Values.FirstOrDefault(t => name.Contains(t.GunName));

		velocity = basevelocity * data.VelocityAdd.Split(':')[pl.powerLevel].ToFloat();
		interval = baseinterval * data.IntervalAdd.Split(':')[pl.powerLevel].ToFloat();
	}
	
	public void reset()
	{
		velocity = basevelocity;
		interval = baseinterval;
	}
}
