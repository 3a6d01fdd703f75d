/*
 * Skill that fires one ring of bullets at once and ends straight away.
 */
using UnityEngine;

public class SkillBurst : Skill {
	public int fireSize; // 弾数
	
	public override void startSkill(){
		base.startSkill();
		
		// 弾の発射
		Player player = GameManager.Instance.stage.player;
		for(int i = 0; i < fireSize; i++){
			// Spreads the bullets evenly around a full circle from the player's facing, e.g.
			// fireSize 8 places one every 45 degrees.
			float rad = 2 * Mathf.PI * i / fireSize;
			GameObject bulletObj = Instantiate(player.bullet.gameObject, player.transform.position, Quaternion.identity);
			bulletObj.GetComponent<Bullet>().init(player.power, player.getVelocity() +
			                                      player.gun.velocity * Util.rotate(player.getDirection(), rad));
		}

		running = false;
	}
}
