/*
 * Shot entry in the equip panel. Cost, equipped state and unlocked state are all looked up by the
 * gun's name in the game data. Unlocking records the gun, spends its coin cost from souls and
 * unlocks the achievement with the same name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShotPanel : EquipPanel
{
    public Gun shot;

    public override int getSoulCost()
    {
        return this.shot.coin;
    }

    public override bool isEquipped()
    {
        return GameManager.Instance.data.equippedShot == this.shot.name;
    }

    public override bool isUnlocked()
    {
        return GameManager.Instance.data.isUnlockedShot(this.shot.name);
    }

    public override void equip()
    {
        GameManager.Instance.data.equippedShot = this.shot.name;
    }

    public override void unlock()
    {
        GameData gamedata = GameManager.Instance.data;
        gamedata.unlockedGuns.Add(this.shot.name);
        // Souls are reduced by the full coin cost here, with no balance check in this method.
        gamedata.souls -= this.shot.coin;
        AchievementController.UnLockAchieve(this.shot.name);
    }

    public void initShot(Gun shot)
    {
        this.shot = shot;
        this.setIcon(shot.icon);
        // Japanese text is used in a Japanese environment; in all others the English fields are
        // used.
        this.setEquipName(Util.isJapaneseEnvironment() ? shot.gunName : shot.gunNameEng);
        this.setDescript(Util.isJapaneseEnvironment() ? shot.description : shot.descriptionEng);
        this.updateState();
    }
}
