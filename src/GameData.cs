/*
 * Serializable record of the player's progress, equipment, currencies, stamina and settings, held
 * by DataManager and saved through it. InitDefaultValue fills a new profile, while load reads the
 * same fields from PlayerPrefs keys instead. Stamina recovery and the daily bonus store DateTime
 * ticks and compare the elapsed seconds against a period. The volume setters raise events so that
 * listeners can react.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class GameData
{
	// プレイヤーの成長データ
	public int lifeLevel;
	public int powerLevel;

	// プレイヤーのセットデータ
	public string equippedShot;
	public string equippedBullet;
	public string equippedSkill;

	public List<string> unlockedGuns;
	public List<string> unlockedBullets;
	public List<string> unlockedSkills;

	public int stages;
	public int souls;
	public int jewels;
	public int highscore;

	public int stamina;
	public int staminaMax;
	public int staminaTimerSec;
	/// <summary>
	/// Ticks at which the current recharge period started; it is set when stamina first drops below
	/// the maximum.
	/// </summary>
	private long staminaTimerBegin; //timerの開始時刻。ここから差分を求め回復する

	public bool tutorialTitle;
	public bool tutorialStatus;
	public bool tutorialContinue;
	public bool pleaseReview;

	// その他
	public int killCount;
	public bool firstNewStage; //今一度もステージをこの画面でクリアしていない
	public bool enabledStageSelect;
	private long dailyBonusBegin; //timerの開始時刻。ここから差分を求めダイヤ出現フラグを立てる。
	public int childCount;
	public SystemLanguage currentLanguage;
	public int manualIndex = 1;

	// 実行中のデータ
	public string runBullet = string.Empty;
	public int runPower = -1;

	float musicVolume = 0.5f;
	public float soundVolume = 0.5f;

	public event Action<float> OnMusicVolumeChanged;
	public event Action<float> OnSoundVolumeChanged;

	public void SetMusicVolume(float v)
	{
		musicVolume = v;
		// The events fire on every call, even when the value is unchanged.
		OnMusicVolumeChanged?.Invoke(v);
	}
	public void SetSoundVolume(float v)
	{
		soundVolume = v;
		OnSoundVolumeChanged?.Invoke(v);
	}
	public void save()
	{
		// Saves DataManager's shared instance, not necessarily this object.
		DataManager.Save();
	}
	public void InitDefaultValue()
	{
		lifeLevel = 1;
		powerLevel = 1;
		equippedShot = "GunSingle";
		equippedBullet = "BulletNormal";
		equippedSkill = "SkillImpulse";
		unlockedGuns = new List<string>() { "GunSingle" };
		unlockedBullets = new List<string>() { "BulletNormal", "BulletBomb", "BulletGiant" };
		unlockedSkills = new List<string>() { "SkillImpulse" };
		stages = 0;
		souls = 0;
		jewels = 5;
		highscore = 0;
		stamina = 4;
		staminaMax = 4;
		staminaTimerBegin = 0;
		tutorialTitle = true;
		tutorialStatus = true;
		tutorialContinue = true;
		pleaseReview = true;
		killCount = 0;
		firstNewStage = true;
		enabledStageSelect = false;
		dailyBonusBegin = 0;
		manualIndex = 0;
		currentLanguage = LanguageManager.GetCurrentLanguage();
	}
	public void load()
	{		
		lifeLevel = PlayerPrefs.GetInt("lifeLevel", 1);
		powerLevel = PlayerPrefs.GetInt("powerLevel", 1);
		equippedShot = PlayerPrefs.GetString("equippedShot", "GunSingle");
		equippedBullet = PlayerPrefs.GetString("equippedBullet", "BulletNormal");
		equippedSkill = PlayerPrefs.GetString("equippedSkill", "SkillImpulse");
		// Each list is stored as a size key plus one key per index, such as unlockGun0 and
		// unlockGun1. Entries are appended to the existing lists, so those lists must already
		// exist.
		var unlockGunsSize = PlayerPrefs.GetInt("unlockGunsSize", 0);
		for(int i = 0; i < unlockGunsSize; i++) {
			unlockedGuns.Add(PlayerPrefs.GetString("unlockGun" + i));
		}
		var unlockBulletsSize = PlayerPrefs.GetInt("unlockBulletsSize", 0);
		for(int i = 0; i < unlockBulletsSize; i++) {
			unlockedBullets.Add(PlayerPrefs.GetString("unlockBullet" + i));
		}
		var unlockSkillsSize = PlayerPrefs.GetInt("unlockSkillsSize", 0);
		for(int i = 0; i < unlockSkillsSize; i++) {
			unlockedSkills.Add(PlayerPrefs.GetString("unlockSkill" + i));
		}
		stages = PlayerPrefs.GetInt("stages", 0);
		souls = PlayerPrefs.GetInt("souls", 0);
		jewels = PlayerPrefs.GetInt("jewels", 5);
		highscore = PlayerPrefs.GetInt("highscore", 0);
		stamina = PlayerPrefs.GetInt("stamina", 4);
		staminaMax = PlayerPrefs.GetInt("staminaMax", 4);
		// Ticks are stored as strings because a long does not fit PlayerPrefs' int; a non-numeric
		// string makes Convert throw.
		staminaTimerBegin = Convert.ToInt64(PlayerPrefs.GetString("staminaTimerBegin", "0"));
		// Booleans are stored as ints, where 1 means true.
		tutorialTitle = PlayerPrefs.GetInt("tutorialTitle", 1) == 1;
		tutorialStatus = PlayerPrefs.GetInt("tutorialStatus", 1) == 1;
		tutorialContinue = PlayerPrefs.GetInt("tutorialContinue", 1) == 1;
		pleaseReview = PlayerPrefs.GetInt("pleaseReview", 1) == 1;
		killCount = PlayerPrefs.GetInt("killCount", 0);
		firstNewStage = PlayerPrefs.GetInt("firstNewStage", 1) == 1;
		enabledStageSelect = PlayerPrefs.GetInt("enabledStageSelect", 0) == 1;
		dailyBonusBegin = Convert.ToInt64(PlayerPrefs.GetString("dailyBonusBegin", "0"));
		manualIndex = PlayerPrefs.GetInt("manualIndex", 1);
	}
	public void resetRunBullet()
	{
		this.runBullet = string.Empty;
	}
	public void resetRunPower()
	{
		this.runPower = -1;
	}
	public void resetChild()
	{
		childCount = 0;
	}
	public bool checkDailyBonus()
	{
		long current = DateTime.Now.Ticks;
		// Counts whole seconds since the last bonus. Once 86400 seconds (24 hours) have passed,
		// the bonus is granted and the period restarts from now; with the initial begin value of
		// 0, the first check always grants it.
		long delta = (current - dailyBonusBegin) / TimeSpan.TicksPerSecond;  //10^7=秒
		if(delta >= 3600*24) {
			dailyBonusBegin = DateTime.Now.Ticks;
			return true;
		}
		return false;
	}
	public void useStamina()
	{
		// The recharge timer starts only when stamina leaves full, so using more stamina does not
		// reset a recharge period already under way.
		if(stamina == staminaMax) {
			staminaTimerBegin = DateTime.Now.Ticks;
		}
		stamina--;
		if(stamina < 0) stamina = 0;
	}
	public void healStamina()
	{
		stamina = staminaMax;
	}
	public void addStamina(int value)
	{
		stamina += value;
		if(stamina > staminaMax) stamina = staminaMax;
	}
	public void addStaminaMax(int value)
	{
		// Raises both the current value and the maximum, so the gap between them stays the same.
		stamina += value;
		staminaMax += value;
	}
	public void checkStaminaTimer()
	{
		if(stamina == staminaMax) {
			return;
		}
		// Refills only after the current period has fully elapsed. For example, with a 600 s
		// period and 1500 s elapsed, 2 points are added; if stamina is still below the maximum,
		// the timer restarts from now and the leftover 300 s are dropped.
		if(getCurrentStaminaTimerSec() <= 0) {
			long current = DateTime.Now.Ticks;
			long delta = (current - staminaTimerBegin) / TimeSpan.TicksPerSecond;  //10^7=秒
			addStamina((int)(delta/staminaTimerSec));
			if(stamina < staminaMax) staminaTimerBegin = DateTime.Now.Ticks;
		}
	}
	public long getCurrentStaminaTimerSec()
	{
		if(stamina == staminaMax) {
			return 0;
		}
		long current = DateTime.Now.Ticks;
		long delta = (current - staminaTimerBegin) / TimeSpan.TicksPerSecond;  //10^7=秒
		// Seconds left in the current period, floored at 0 for display. For example, a 600 s
		// period with 150 s elapsed returns 450; a full gauge returns 0.
		if(delta > staminaTimerSec) delta = 0; //表示用なので0で返す
		else delta = staminaTimerSec - delta;
		return(delta);
	}
	public void setNextStage(int nextStage)
	{
		// Only moving to a higher stage updates progress and raises the new-stage flags.
		if(stages < nextStage) {
			stages = nextStage;
			firstNewStage = true;
			enabledStageSelect = true;
		}
	}
	public int getLifeUpCost()
	{
		// Cost grows with the square of 1 + level/10: at lifeLevel 1 it is 2000 × 1.1² = 2420, and
		// at level 5 it is 2000 × 1.5² = 4500.
		var coef = 1f + lifeLevel * 0.1f;
		return (int)(2000 * coef * coef);
	}
	public int getPowerUpCost()
	{
		var coef = 1f + powerLevel * 0.1f;
		return (int)(4000 * coef * coef);
	}
	public float getLife()
	{
		// Level 1 gives 15 life, and each further level adds 5; power at level 1 is 1.45.
		return 10 + lifeLevel * 5;
	}
	public float getPower()
	{
		return 1f + 0.45f * powerLevel;
	}
	public bool isUnlockedShot(string name)
	{
		// Uses an exact, case-sensitive string match against the unlocked list.
		foreach(var shot in unlockedGuns) {
			if(shot == name) {
				return true;
			}
		}
		return false;
	}
	public bool isUnlockedBullet(string name)
	{
		foreach(var bullet in unlockedBullets) {
			if(bullet == name) {
				return true;
			}
		}
		return false;
	}
	public bool isUnlockedSkill(string name)
	{
		foreach(var skill in unlockedSkills) {
			if(skill == name) {
				return true;
			}
		}
		return false;
	}
}
