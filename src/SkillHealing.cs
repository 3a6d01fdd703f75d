/*
 * One-shot skill that heals a fraction of the player's maximum life and applies a power-up.
 */
using UnityEngine;

public class SkillHealing : Skill {
	public float healRate;
	
	public override void startSkill(){
		base.startSkill();
		
		Player player = GameManager.Instance.stage.player;
		player.heal(player.maxLife * healRate);
		player.PowerUp();
		
		running = false;
	}
}
