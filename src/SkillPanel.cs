/*
 * Skill entry in the equip panel, keyed by skill name in the game data. Unlocking adds the name to
 * the unlocked skills, takes the coin cost from souls and unlocks the matching achievement.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : EquipPanel
{

    public Skill skill;

    public override int getSoulCost()
    {
        return this.skill.coin;
    }

    public override bool isEquipped()
    {
        return GameManager.Instance.data.equippedSkill == this.skill.name;
    }

    public override bool isUnlocked()
    {
        return GameManager.Instance.data.isUnlockedSkill(this.skill.name);
    }

    public override void equip()
    {
        GameManager.Instance.data.equippedSkill = this.skill.name;
    }

    public override void unlock()
    {
        GameData gamedata = GameManager.Instance.data;
        gamedata.unlockedSkills.Add(this.skill.name);
        // No balance check is made here, so souls drop by the full cost.
        gamedata.souls -= this.skill.coin;
        AchievementController.UnLockAchieve(this.skill.name);
    }

    public void initSkill(Skill skill)
    {
        this.skill = skill;
        this.setIcon(skill.icon);
        // Japanese names and descriptions are chosen only in a Japanese environment; otherwise the
        // English fields are used.
        this.setEquipName(Util.isJapaneseEnvironment() ? skill.skillName : skill.skillNameEng);
        this.setDescript(Util.isJapaneseEnvironment() ? skill.description : skill.descriptionEng);
        this.updateState();
    }
}
