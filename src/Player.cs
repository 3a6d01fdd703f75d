/*
 * The player-controlled dragon. awakeDragon loads life, power, gun, bullet and skill, and restores
 * the pods and power level saved for the current run. updateFire runs the charge-shot states
 * (None, Charge, Shoot), the main and giant shots and the pod shots, each on its own reload timer.
 * updateForced moves the pods and ticks the giant, item-shield, speed-bonus, skill and post-hit
 * recovery timers. damage applies shields and giant reduction, drops a pod or lowers the power
 * level, and on death clears the run data and ends the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Player : DragonBase
{
	public Gun gun;
	public Bullet bullet;
	public Skill skill;

	public GameObject childObj;

	public GameObject pclBonusVelocity;

	/// <summary>
	/// Clamped to 0..MaxPowerLevel; it indexes AnimatorControllers and the bullet multiplier lists,
	/// so both need MaxPowerLevel+1 entries.
	/// </summary>
	public int powerLevel;

	public RuntimeAnimatorController[] AnimatorControllers;

	public readonly int MaxPowerLevel = 4;

	/// <summary>
	/// A pod: delta is its slot in the player's local space, and lifetime starts at 10 and is
	/// decreased every frame.
	/// </summary>
	public class Child
	{
		public GameObject obj;
		public Vector2 delta;
		public float lifetime;
	}

	public bool shielded;
	/// <summary>
	/// While above zero, damage is ignored; it is counted down in updateForced.
	/// </summary>
	float itemShieldTime;

	float waitReload;
	bool openFire;

	float bonusTime;
	/// <summary>
	/// The bonus amounts are stored so resetBonusMaxVelocity can subtract exactly what was added.
	/// </summary>
	float bonusVelocity;
	float bonusAcc;
	GameObject bonusPcl;

	//巨大化状態
	float giantTime;
	bool isGiant;
	Vector3 normalScale;
	public float giantLength;
	public float giantScale;
	public GameObject pclGiant;
	public AudioClip seGiant;
	public Gun giantGun;
	public Bullet giantBullet;
	public Color giantColor;

	//チャージ
	public enum ChargeState { None, Charge, Shoot }
	public ChargeState chargeState { get; private set; }
	float chargeTime;
	public float chargeLength;
	public float chargeShotLength;
	public Gun chargeGun;
	public Bullet chargeBullet;
	GameObject pclCharge;

	List<Child> childs;
	int childIndex;

	//ゲージ
	float countTime;
	public float spaceTime = 0.1f;
	float intervalCount;
	/// <summary>
	/// addGage accepts gains within each spaceTime window while the window count is at or below
	/// this value.
	/// </summary>
	public float maxGageRateCount = 1f;
	public int gage { get; private set; }
	public int gageMax { get { return skill.gage; } }

	//回復
	bool recover;
	float waitRecover;
	/// <summary>
	/// Length of the invulnerable, red-tinted period after a hit that does not kill.
	/// </summary>
	float recoverTime = 0.25f;

	//子機

	float childWaitReload;
	public Gun childGun;
	public GameObject childBulletPrefab;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void awakeDragon()
	{
		//子機
		this.childs = new List<Child>();

		var data = GameManager.Instance.data;
		this.initLife(data.getLife());
		power = data.getPower();
		gun = GameManager.Instance.findShot(data.equippedShot);
		//ランで獲得したBulletの情報を保持
		if (DataManager.GameData.runBullet == string.Empty)
		{
			// A bullet recorded for the current run takes precedence over the equipped one.
			bullet = GameManager.Instance.findBullet(data.equippedBullet);
		}
		else
		{
			bullet = GameManager.Instance.findBullet(DataManager.GameData.runBullet);
			Debug.Log("run Gun:" + gun);
		}

		//ランで獲得してた子機があれば復活
		int childCount = DataManager.GameData.childCount;
		if (childCount > 0)
		{
			for (int i = 0; i < childCount; i++)
			{
				// addChild stops at five pods, so a larger saved count still restores only five.
				this.addChild();
			}
		}

		skill = GameManager.Instance.findSkill(data.equippedSkill);
		chargeState = ChargeState.None;
		chargeTime = 0f;
		// The player prefab must have a child named PclCharge, or this lookup fails.
		pclCharge = transform.Find("PclCharge").gameObject;
		isGiant = false;
		giantTime = 0f;
		// Captured before any giant scaling so setGiant can restore the true size.
		normalScale = transform.localScale;
	}

	public void PowerUp(int level)
	{
		// Only the upper bound is applied here, and runPower is not written, since this overload
		// restores a saved level.
		powerLevel = Mathf.Min(level, MaxPowerLevel);
		gun.PowerUp();
		UpdatePowerLevelShow();
	}

	public void PowerUp()
	{
		powerLevel++;
		powerLevel = Mathf.Min(powerLevel, MaxPowerLevel);
		gun.PowerUp();
		//ランで獲得したPowerLevelの情報を保持
		DataManager.GameData.runPower = powerLevel;
		UpdatePowerLevelShow();
	}

	public void PowerDown()
	{
		powerLevel--;
		powerLevel = Mathf.Max(0, powerLevel);
		// Calling gun.PowerUp refreshes the gun for the lowered level too.
		gun.PowerUp();
		//ランで獲得したPowerLevelの情報を保持
		DataManager.GameData.runPower = powerLevel;

		UpdatePowerLevelShow();
	}

	void UpdatePowerLevelShow()
	{
		anim.runtimeAnimatorController = AnimatorControllers[powerLevel];

		GameManager.Instance.stage.updatePowerLevel(powerLevel);
	}

	public void InitPowerUp()
	{
		if (DataManager.GameData.runPower != -1)
		{
			PowerUp(DataManager.GameData.runPower);
		}
		// Runs even when no level is saved (runPower is -1), so the animator and display match the
		// current level.
		UpdatePowerLevelShow();
	}

	public void ChangeBullet(string bulletName)
	{
		this.bullet = GameManager.Instance.findBullet(bulletName);

		//表示
		Util.setImageSprite(GameObject.Find("BulletIcon").GetComponent<Image>(),this.bullet.icon);
	}

	protected override void onUpdate()
	{

	}

	protected override void initDragon()
	{
		openFire = false;
		waitReload = 0;
		this.gage = 0;

		shielded = false;
		itemShieldTime = 0f;
		bonusTime = 0f;

	}

	public void reset()
	{
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		this.resetDirection();

		this.gage = 0;
		this.setLife(this.maxLife);

		//色戻す
		Util.setMaterialColor(this.gameObject, Color.white);

		//チャージ
		this.chargeState = ChargeState.None;
		this.chargeTime = 0f;
		pclCharge.SetActive(false);

		//巨大化
		this.setGiant(false);
	}

	public void setGiant(bool enabled)
	{
		//既に巨大化してる状態で
		//バナナ使った時はtime初期化
		if (isGiant && enabled)
		{
			giantTime = 0f;
			return;
		}

		bool changed = isGiant != enabled;
		isGiant = enabled;
		giantTime = 0f;
		transform.localScale = enabled ? giantScale * normalScale : normalScale;
		// Switching either way cancels a charge in progress, so a charge cannot carry across a
		// size change.
		this.resetCharge();
		if (changed) GameSound.Instance.playSe(seGiant);

		if (!isGiant)
		{
			GameManager.Instance.stage.stopSeShotLoop();
		}

		//巨大化ParticleSystem
		if (changed) Util.playParticleSystem(pclGiant, transform.position, this.gameObject);

		//色
		this.GetComponent<SpriteRenderer>().color = (isGiant) ? giantColor : Color.white;
	}

	/// <summary>
	/// 子機を追加
	/// </summary>
	public void addChild()
	{
		if (childs.Count >= 5)
		{
			return;
		}
		// The slot is the number of pods already out, stepping by -π/5: 0°, -36°, -72°, -108°,
		// -144°. With radius 2, the second pod sits at about (1.62, -1.18).
		float angle = (-1f * 2f * Mathf.PI / 10) * childs.Count;
		float radius = 2f;
		addChild(new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle)));
		childIndex++;
		//幾つ出ているか（ラン用）
		DataManager.GameData.childCount = childs.Count;
	}

	/// <summary>
	/// 子機を追加(差分指定)
	/// </summary>
	public void addChild(Vector2 delta)
	{
		var child = GameObject.Instantiate<GameObject>(this.childObj);
		// TransformPoint places the pod at its slot relative to the player's current position,
		// rotation and scale.
		child.transform.position = transform.TransformPoint(delta);
		child.transform.rotation = transform.rotation;

		var data = new Child();
		data.obj = child;
		data.lifetime = 10;
		data.delta = delta;
		this.childs.Add(data);

		GameSound.Instance.playSe(seGiant);
		Util.playParticleSystem(pclGiant, child.transform.position, child);
	}

	/// <summary>
	/// 速度上昇系
	/// </summary>
	/// <param name="velocity"></param>
	/// <param name="time"></param>
	public void addBonusMaxVelocity(float velocity, float acc, float time)
	{
		// While a bonus is active, a new one only adds its time, so 3 s left plus 5 gives 8 s at
		// the original amounts.
		if (bonusTime > 0)
		{
			bonusTime += time;
			return;
		}
		bonusVelocity = velocity;
		bonusAcc = acc;
		bonusTime = time;
		this.maxVelocity += bonusVelocity;
		this.moveAcc   += bonusAcc;
		this.setMaxVelocity(this.maxVelocity, moveAcc);

		//ParticleSystem
		bonusPcl = GameObject.Instantiate<GameObject>(pclBonusVelocity, transform);
		bonusPcl.transform.position = transform.position;
	}

	public void resetBonusMaxVelocity()
	{
		this.maxVelocity -= bonusVelocity;
		this.moveAcc -= bonusAcc;
		this.setMaxVelocity(this.maxVelocity, moveAcc);

		Destroy(bonusPcl);
	}

	public void useSkill()
	{
		// Needs at least skill.gage points, and the gauge is emptied even if it held more.
		if (gage < skill.gage)
		{
			return;
		}
		skill.startSkill();
		GameManager.Instance.stage.playSe(GameManager.Instance.stage.seSkill);

		gage = 0;
		GameManager.Instance.stage.updateSkillGage();
	}

	public void addGage(int value)
	{
		// Only the first call ever takes this branch; afterwards intervalCount is never zero when
		// value is positive.
		if(intervalCount == 0)
		{
			countTime = Time.time;
		}

		float elapsed = Time.time - countTime;
		if (elapsed <= spaceTime)
		{
			// With spaceTime 0.1, maxGageRateCount 1 and value 1, calls at 0 and 0.05 s each add
			// 1, a third call at 0.08 s is dropped (count 2 > 1), and a call at 0.2 s opens a new
			// window.
			if (intervalCount <= maxGageRateCount)
			{
				this.gage += value;
				intervalCount += value;
			}
		}
		else
		{
			// A call that falls after the window restarts it and counts as the first gain of the new one.
			this.gage += value;
			intervalCount = value;
			countTime = Time.time;
		}

		GameManager.Instance.stage.updateSkillGage();
	}

	/// <summary>
	/// Bypasses the rate window in addGage.
	/// </summary>
	public void addGageNoLimit(int value)
	{
		this.gage += value;
		GameManager.Instance.stage.updateSkillGage();
	}

	public void resetGage()
	{
		this.gage = 0;
	}

	public void beginFire()
	{
		if (chargeState != ChargeState.None)
		{
			return;
		}
		// Fire is not opened while charging or firing a charge shot.
		this.openFire = true;
	}

	public void endFire()
	{
		this.openFire = false;
	}

	public void beginCharge()
	{
		if (this.chargeState != ChargeState.None)
		{
			return;
		}

		// Charging is not allowed in giant mode.
		if (this.isGiant)
		{
			return;
		}

		// Charging stops normal fire; fire must be opened again after the charge shot.
		endFire();
		GameManager.Instance.stage.playSeCharge();
		this.chargeState = ChargeState.Charge;
		this.chargeTime = 0;
		pclCharge.SetActive(true);
	}

	public void endCharge()
	{
		if (chargeState != ChargeState.Charge)
		{
			return;
		}
		pclCharge.SetActive(false);
		GameManager.Instance.stage.stopSeShotLoop();

		//チャージりょう
		if (chargeTime >= chargeLength)
		{
			chargeState = ChargeState.Shoot;
			GameManager.Instance.stage.playSeShotLoop();
		}
		else
		{
			chargeState = ChargeState.None;
		}
		chargeTime = 0;
	}

	public void resetCharge()
	{
		chargeState = ChargeState.None;
		pclCharge.SetActive(false);
		GameManager.Instance.stage.stopSeShotLoop();
		this.chargeTime = 0f;
	}

	public float chargeValue()
	{
		switch (chargeState)
		{
			case ChargeState.None:
				return 0f;
			case ChargeState.Charge:
				// UI fraction: rises from 0 to 1 while charging, then falls while shooting; with
				// chargeShotLength 2 and chargeTime 0.5, it is 0.75.
				return Mathf.Clamp(this.chargeTime / this.chargeLength, 0f, 1f);
			case ChargeState.Shoot:
				return Mathf.Clamp(1f - (this.chargeTime / this.chargeShotLength), 0f, 1f);
		}
		return 0f;
	}

	public void setItemShield(float time)
	{
		this.itemShieldTime = time;
	}

	public void heal(float value)
	{
		this.addLife(value);
		GameManager.Instance.stage.showHealNum(value, this.transform);
		GameManager.Instance.stage.updatePlayerLife();
	}

	public void damage(float value, Vector2 from)
	{
		// A dead player takes no further hits, so the death handling below runs only once.
		if(getLife() <= 0)
		{
			return;
		}
		if (
			value <= 0 ||
			this.recover ||
			this.shielded ||
			itemShieldTime > 0
		)
		{
			return;
		}

		//巨大化状態は被弾時ダメージ80%OFF
		if (this.isGiant)
		{
			// Giant mode keeps 20% of the damage: 10 becomes 2.
			value *= 0.2f;
		}

		//子機落とす
		int childCountBeforeHit = childs.Count;
		this.deleteChild();

		//子機が0(本体維持時)
		if (childCountBeforeHit <= 0)
		{
			StageState state = GameManager.Instance.stage.state;
			if (state == StageState.Battle || state == StageState.BossBattle)
			{
				//ダメージ受ければパワーダウンする
				PowerDown();
			}
		}

		GameManager.Instance.stage.playSe(GameManager.Instance.stage.seDamage);
		this.addLife(-value);
		GameManager.Instance.stage.showDamageNum(value, this.transform);
		GameManager.Instance.stage.updatePlayerLife();
		if (this.getLife() > 0)
		{
			// The hit starts a recoverTime window in which damage is ignored; updateForced ends it
			// and clears the red tint.
			this.recover = true;
			this.waitRecover = this.recoverTime;
			Util.setMaterialColor(this.gameObject, Color.red);
		}
		else
		{
			pclCharge.SetActive(false);
			foreach (var child in childs)
			{
				GameObject.Destroy(child.obj);
			}
			childs.Clear();

			AchievementController.UpdatePropertyOne(EnumAchievePropertyType.DeadCount); //	データー：	死亡回数
			//リトライや次の面に行かなかったらランの情報リセット
			DataManager.GameData.resetRunBullet();
			DataManager.GameData.resetChild();
			DataManager.GameData.resetRunPower();
			GameManager.Instance.stage.stopSeShotLoop();
			GameManager.Instance.stage.gameOver();
		}
	}

	//子機を落とす
	void deleteChild()
	{
		if (this.childs.Count <= 0)
		{
			return;
		}
		// The newest pod is the one dropped.
		var target = this.childs.Last();
		GameSound.Instance.playSe(seGiant);
		Util.playParticleSystem(pclGiant, target.obj.transform.position, null);
		GameObject.Destroy(target.obj);
		this.childs.Remove(target);
		DataManager.GameData.childCount = childs.Count;
	}

	protected override bool updateForced()
	{
		/*子機 追加*/
		foreach (var child in childs)
		{
			child.lifetime -= GameTime.Instance.battle.delta;
			/*追加*/
			float DISTANCE = 1f;
			Vector3 podPos = child.obj.transform.position;
			Vector3 slotPos = transform.TransformPoint(child.delta);
			// A pod more than 1 unit from its slot closes 5% of the gap each frame, so one 3 units
			// away moves 0.15; within 1 unit it is left in place.
			if (Vector2.Distance(podPos, slotPos) > DISTANCE)
			{
				child.obj.transform.position = podPos + (slotPos - podPos) * 0.05f;
				child.obj.transform.rotation = transform.rotation;
			}
		}

		//巨大化
		if (this.isGiant)
		{
			giantTime += GameTime.Instance.battle.delta;
			if (giantTime >= giantLength)
			{
				setGiant(false);
			}
		}

		if (itemShieldTime > 0)
		{
			itemShieldTime -= GameTime.Instance.battle.delta;
		}

		//ボーナス(速度)
		if(bonusTime > 0)
		{
			bonusTime -= GameTime.Instance.battle.delta;
			if (bonusTime <= 0)
			{
				this.resetBonusMaxVelocity();
			}
		}
		
		if (skill.running)
		{
			skill.use();
		}

		//回復
		if (!recover)
		{
			// Every path returns false.
			return false;
		}
		this.waitRecover -= GameTime.Instance.battle.delta;
		if (this.waitRecover <= 0)
		{
			Util.setMaterialColor(this.gameObject, Color.white);
			this.recover = false;
			return false;
		}
		return false;
	}

	protected override void updateFire()
	{
		//チャージショット
		if (chargeState != ChargeState.None)
		{
			// While charging or shooting, the rest of this method is skipped, so main and pod fire
			// pause.
			this.chargeTime += GameTime.Instance.battle.delta;
			if (chargeState == ChargeState.Shoot)
			{
				if (chargeTime >= chargeShotLength)
				{
					this.chargeState = ChargeState.None;
					this.chargeTime = 0f;
					GameManager.Instance.stage.stopSeShotLoop();
				}
				else
				{
					waitReload -= GameTime.Instance.battle.delta;
					if (waitReload <= 0)
					{
						// waitReload is not reassigned on this path, so once it is at or below
						// zero a charge bullet is fired every frame until chargeShotLength.
						chargeGun.shot(this.gunPoint, this.getTargetDirection(), chargeBullet.gameObject);
					}
				}
			}
			return;
		}

		waitReload -= GameTime.Instance.battle.delta;
		childWaitReload -= GameTime.Instance.battle.delta;

		//3Wayショット
		if (gun.GetType() == typeof(GunThreeWay))
		{
			// With the three-way gun the reload wait is skipped, so the main shot runs every frame
			// while fire is held.
			waitReload = -1;
		}

		//メインショット
		if (waitReload <= 0 && openFire)
		{
			if (isGiant)
			{
				GameManager.Instance.stage.playSeShotLoop();
				giantGun.shot(this.gunPoint, this.getTargetDirection(), giantBullet.gameObject);
				// Giant mode fires giantBullet from giantGun, with the loop sound, on giantGun's
				// interval.
				waitReload = giantGun.interval;
			}
			else
			{
				shot();
				waitReload = gun.interval;
			}
		}
		else if(isGiant && !openFire)
		{
			// Stops the giant shot's loop sound once fire is released; it plays on between shots.
			GameManager.Instance.stage.stopSeShotLoop();
		}

		//子機ショット
		if (childWaitReload <= 0 && openFire)
		{
			childshot(this.getTargetDirection());
			// Pods fire on their own timer, every pod each time, in the player's aim direction.
			childWaitReload = childGun.interval;
		}
	}

	/// <summary>
	/// 射撃
	/// </summary>
	/// <param name="value"></param>
	public void Fire(bool value)
	{
		// Sets openFire directly, without the charge check in beginFire.
		openFire = value;
	}

	public void shot()
	{
		shot(this.getTargetDirection());
	}

	public void shot(Vector2 dir)
	{
		//音を鳴らす
		GameManager.Instance.stage.playSe(this.bullet.seShot);
		//銃を打つ
		gun.shot(this.gunPoint, dir, this.bullet.gameObject);
	}

	/// <summary>
	/// 子機から射撃
	/// </summary>
	/// <param name="dir"></param>
	public void childshot(Vector2 dir)
	{
		foreach (var child in childs)
		{
			childGun.shot(child.obj.transform.position, dir, childBulletPrefab.gameObject);
		}
	}

	/// <summary>
	/// アニメーション
	/// </summary>
	protected override void updateAnim()
	{
		base.updateAnim();

		anim.SetBool("upward", this.getDirection().y > 0);
		anim.SetFloat("speed", getVelocity().magnitude);
	}
}
