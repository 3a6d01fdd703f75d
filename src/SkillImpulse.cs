/*
 * Shockwave skill. On start it destroys every enemy bullet with a vanish effect, and if power is
 * positive it damages enemies in range by the player's power times power. For duration seconds of
 * battle time afterwards, each use pushes enemies within range away from the player.
 */
using UnityEngine;

// 衝撃波
public class SkillImpulse : Skill {
	public float range;     // 有効りーチ
	public float force;     // 衝撃波のパワー
	public float duration;  // 効果時間
	public float power;     // 攻撃力

	public GameObject pclVanish;

	float waitTime;
	
	public override void startSkill(){
		base.startSkill();
		waitTime = duration;
		
		// 敵弾を消去する
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("EnemyBullet");
		foreach(GameObject obj in bullets){
			Util.playParticleSystem(pclVanish, obj.transform.position, null);
			Destroy(obj);
		}

		if(power > 0){
			Stage stage = GameManager.Instance.stage;
			Vector3 pos = stage.player.transform.position;
			// Damage scans the children of the stage's enemies object, while the push finds
			// enemies by tag.
			foreach (Transform child in stage.enemies.transform) {
				if(Vector2.Distance(pos, child.position) < range){
					Enemy enemy = child.gameObject.GetComponent<Enemy>();
					if(enemy != null){
						enemy.damage(stage.player.power * power);
					}
				}
			}
		}
	}

	public override void use(){
		waitTime -= GameTime.Instance.battle.delta;
		if(waitTime <= 0){
			running = false;
			return;
		}

		Stage stage = GameManager.Instance.stage;
		Vector3 playerPos = stage.player.transform.position;
		
		// 敵から遠ざける
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject obj in objs) {
			if(Vector2.Distance(playerPos, obj.transform.position) < range){
				Enemy enemy = obj.GetComponent<Enemy>();
				// The direction runs from player to enemy and is normalized, so the push strength
				// is force at any distance.
				enemy.applyForce(force * (obj.transform.position - playerPos).normalized, 0f);
			}
		}
	}
}
