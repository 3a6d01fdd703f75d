/*
 * Base class for the player's projectiles. Awake caches the rigidbody and keeps the inspector
 * power and lifetime as base values. init sets the velocity, scales the base power, and has
 * PowerUp derive the live power and lifetime from the player's power level. Update counts the
 * lifetime down on the battle clock: each frame it either calls moveUpdate or, once time runs out,
 * calls finish, plays the death effect and destroys the object. Trigger hits on enemies go to
 * hitEnemy and then the explosion effect. Subclasses override moveUpdate, hitEnemy and finish to
 * shape flight and impact.
 */
using System.Linq;
using UnityEngine;
using Lv1;

/// <summary>
/// プレイヤー弾
/// </summary>
public class Bullet : MonoBehaviour
{
	public string bulletName;//エンキー
	public string description;//日本語
	public string bulletNameEng;//英語
	public string descriptionEng;//英語

	//性能
	public float power;
	/// <summary>
	/// Replaced in PowerUp by baselifetime times the level multiplier, so the inspector value is
	/// only the base.
	/// </summary>
	public float lifetime;

	public int coin;

	//プレハブ保存
	public GameObject pclExplode;
	public GameObject pclDeath;

	public Texture2D icon;

	protected Rigidbody2D rbody;

	//SE
	public AudioClip seShot;
	public AudioClip seExplode;

	float waitLifeTime;

	/// <summary>
	/// Runs during instantiation, before init can be called, so basepower and baselifetime hold the
	/// unscaled inspector values.
	/// </summary>
	void Awake()
	{
		rbody = this.GetComponent<Rigidbody2D>();
		basepower = power;
		baselifetime = lifetime;
	}

	private void Start()
	{
		// Start runs after Awake and before the first Update, so a lifetime already rescaled by
		// init is the one counted down.
		waitLifeTime = lifetime;
	}

	void Update()
	{
		//ポーズチェック
		if (UnityEngine.Time.timeScale == 0f)
		{
			// While the game is paused the lifetime does not tick and the bullet does not move.
			return;
		}

		waitLifeTime -= GameTime.Instance.battle.delta;
		if (waitLifeTime <= 0)
		{
			finish();
			playDeath();
			Destroy(this.gameObject);
		}
		else
		{
			moveUpdate();
		}
	}

	public void playDeath()
	{
		Util.playParticleSystem(pclDeath, this.transform.position, null);
	}

	public void playExplode()
	{
		Util.playParticleSystem(pclExplode, this.transform.position, null);
		//弾の着弾毎にSE鳴らしたくない場合はBulletから個別に設定可能
		if (seExplode != null)
		{
			GameManager.Instance.stage.playSe(seExplode);
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (c.gameObject.tag == "Enemy")
		{
			var enemy = c.gameObject.GetComponent<Enemy>();
			if (enemy != null)
			{
				hitEnemy(enemy);

				playExplode();
			}
		}
		else if (c.gameObject.tag == "EnemyHitBox")
		{
			// A hit box is a child collider, so its Enemy component is taken from the parent.
			var enemy = c.gameObject.transform.parent.GetComponent<Enemy>();
			if (enemy != null)
			{
				hitEnemy(enemy);
				playExplode();
			}
		}
		else if (c.gameObject.tag == "EnemyBullet")
		{
			// Player bullets cancel enemy bullets, and the player bullet itself is not consumed.
			GameObject.Destroy(c.gameObject);
		}
	}

	//Bulletのヒット処理
	public void attackEnemy(Enemy enemy, float damage)
	{
		if (enemy == null) return;

		// The player gains one gauge point per call whatever the damage; Player.addGage also
		// rate-limits these gains.
		enemy.damage(damage);

		//スキルゲージが増え過ぎるので一旦一匹に対し１つ増やすことにした
		GameManager.Instance.stage.player.addGage(1);
	}

	public virtual void init(float power, Vector2 velocity)
	{
		this.gameObject.GetComponent<Rigidbody2D>().velocity = velocity;

		// Each init call multiplies the stored base, so the caller's multiplier stacks onto the
		// inspector power.
		basepower *= power;
		PowerUp();
	}

	public virtual void moveUpdate()
	{
	}

	public virtual void finish()
	{

	}

	public virtual void hitEnemy(Enemy target)
	{
	}

	float basepower;
	float baselifetime;

	public void PowerUp()
	{
		Player player = GameManager.Instance.stage.player;
		// The config row is the first one whose BulletName occurs in this object's name, so a name
		// such as "BulletNormal(Clone)" still matches.
		Sys_BulletPowerup powerup = ConfigController.GetConfigs<Sys_BulletPowerup>().Values.FirstOrDefault(t => this.name.Contains(t.BulletName));
		// PowerAdd and LifetimeAdd are colon-separated lists indexed by powerLevel; with
		// "1:1.2:1.5:2:3" and level 2, power is basepower × 1.5.
		power = basepower * powerup.PowerAdd.Split(':')[player.powerLevel].ToFloat();
		lifetime = baselifetime * powerup.LifetimeAdd.Split(':')[player.powerLevel].ToFloat();
	}
}
