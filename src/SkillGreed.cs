/*
 * One-shot skill that grants soulRate times the stage's coins, truncated, e.g. 0.5 of 37 coins
 * gives 18.
 */
using UnityEngine;

public class SkillGreed : Skill {
	public float soulRate;
	
	public override void startSkill(){
		base.startSkill();
		
		Stage stage = GameManager.Instance.stage;
		int amount = (int)(stage.coin * soulRate);
		stage.showSoulNum(amount, stage.player.transform);
		stage.addSoul(amount);
		
		running = false;
	}
}
