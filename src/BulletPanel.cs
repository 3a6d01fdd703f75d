/*
 * Ties the shared equip-panel flow to one bullet. Equip and unlock state live in the saved game
 * data, keyed by the bullet's name, and unlocking spends the bullet's coin value in souls.
 * initBullet must run first, since every override reads the bullet field.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletPanel : EquipPanel {

	public Bullet bullet;
	
	public override int getSoulCost() {
		return bullet.coin;
	}
	
	public override bool isEquipped() {
		return GameManager.Instance.data.equippedBullet == bullet.name;
	}
	
	public override bool isUnlocked() {
		return GameManager.Instance.data.isUnlockedBullet(bullet.name);
	}
	
	public override void equip() {
		GameManager.Instance.data.equippedBullet = bullet.name;
	}
	
	public override void unlock() {
		GameData gdata = GameManager.Instance.data;
		gdata.unlockedBullets.Add(bullet.name);
		gdata.souls -= bullet.coin;
		AchievementController.UnLockAchieve(bullet.name); // アチーブメントの開放
	}

	public void initBullet(Bullet bullet) {
		this.bullet = bullet;
		setIcon(bullet.icon);
		
		setEquipName(Util.isJapaneseEnvironment() ? bullet.bulletName : bullet.bulletNameEng);
		setDescript(Util.isJapaneseEnvironment() ? bullet.description : bullet.descriptionEng);
		updateState();
	}
}
