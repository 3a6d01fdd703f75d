/*
 * Timed skill that shields the player and, with dash set, raises maximum velocity. Both are undone
 * in use once duration seconds of battle time have passed.
 */
using UnityEngine;

// シールド
public class SkillShield : Skill {
	public float velocity;
	public float acc;
	public float duration;
	public bool dash;

	float waitTime;

	public override void startSkill(){
		base.startSkill();

		GameManager.Instance.stage.player.shielded = true;
		waitTime = duration;

		// 移動速度上昇
		if(dash){
			GameManager.Instance.stage.player.setMaxVelocity(velocity, acc);
		}
	}
	
	public override void use(){
		waitTime -= GameTime.Instance.battle.delta;
		if(waitTime <= 0){
			running = false;
			GameManager.Instance.stage.player.shielded = false;
			if(dash){
				GameManager.Instance.stage.player.resetMaxVelocity();
			}
			return;
		}
	}
}
