/*
 * Skill that fires fireCount shots, one per interval of battle time, advanced by use.
 */
using UnityEngine;

public class SkillFire : Skill {
	public int fireCount;
	public float interval;

	float time;
	int count;
	
	public override void startSkill(){
		base.startSkill();
		// Zero time makes the first shot fire on the first use call.
		time = 0;
		count = fireCount;
	}

	public override void use(){
		Player player = GameManager.Instance.stage.player;

		time -= GameTime.Instance.battle.delta;
		if(time <= 0){
			player.shot();
			count--;
			time = interval;
			if(count <= 0){
				running = false;
			}
		}
	}
}
