/*
 * Timed spawner that emits a group of enemies every currentInterval seconds around the player, but
 * only while running is true and battle time is flowing. Each group is chosen by weighted random
 * over data and laid out in a line running toward the player. Enemies are parented under an
 * Enemies object whose child count limits the total, and each one gets an item chosen by the stage
 * and the stage level.
 */
using System;
using UnityEngine;

#pragma warning disable 0219 //defined but not used

public class EnemyGenerator : MonoBehaviour
{

	public float minRange;
	public float maxRange;
	public float interval;
	public int maxEnemyCount;

	public GameObject enemies;

	public GameObject pclItem;

	[Serializable]
	public class EmitData
	{
		public GameObject enemy;
		public int count;
		public int priority;
	}

	int sumPriority;
	public EmitData[] data;

	public GameObject[] midBoss; //大きい地上物

	public GameObject boss;
	public bool running;

	float waitTime;

	float currentInterval;

	// Use this for initialization
	void Start()
	{
		sumPriority = 0;
		foreach(var emit in data) {
			sumPriority += emit.priority;
		}
		running = false;

		// setInterval changes only currentInterval, so a new period takes effect after the current
		// wait ends.
		waitTime = currentInterval = interval;

		enemies = new GameObject("Enemies");
	}

	// Update is called once per frame
	void Update()
	{
		if(!running || GameTime.Instance.battle.rate == 0) return;
		waitTime -= GameTime.Instance.battle.delta;
		if(waitTime <= 0f) {
			emit();
			waitTime = currentInterval;
		}
	}

	public void setInterval(float sec)
	{
		currentInterval = sec;
	}

	void emit()
	{
		// Only children of the Enemies object count toward maxEnemyCount.
		int currentEnemyCount = enemies.transform.childCount;
		if(currentEnemyCount >= maxEnemyCount) return;

		var emit = selectEnemy();
		var v = randomPoint();
		// The group is cut to the free slots. For example, with a maximum of 20, 18 alive and a
		// count of 5, only 2 spawn.
		int count = Mathf.Min(emit.count, maxEnemyCount - currentEnemyCount);
		var stage = GameManager.Instance.stage; 

		//生成ポイントを一直線にするための処理
		//プレイヤーから見た敵の方向ベクトル
		var dv = ((Vector2)stage.player.transform.position - v).normalized;
		for(var i = 0; i < count; i++) {
			// Each member is placed 10 units further along the line from the spawn point toward
			// the player.
			var go = Instantiate(emit.enemy, v + dv*i*10f, Quaternion.identity);
			if(go == null) continue;
			go.transform.parent = enemies.transform;
			var e = go.GetComponent<Enemy>();
			if(e == null) continue;

			//敵を倒すことで得られるアイテムを決定
			e.item = stage.chooseItem();
			if (e.item != null) {
				//アイテムの見た目を敵の位置より少し高い位置に生成
				var pos = go.transform.position;
				pos.y += 1.0f;
				pos.z += 1.0f;

				//見た目を作って敵の位置に追加
				var go_item = Instantiate(pclItem, go.transform);
				if(go_item != null) {
					go_item.transform.position = pos;
				}
			}

			e.setLevel(stage.getLevel(), stage.clearMedal);
		}
	}

	Vector2 randomPoint()
	{
		var target = GameManager.Instance.stage.player.transform.position;
		var r = UnityEngine.Random.Range(minRange, maxRange);
		return Util.randomOnCircle(r, target);
	}

	public EmitData selectEnemy()
	{
		// Walks the cumulative weights. With priorities 3, 0, 2 the sum is 5: p in 0..2 picks the
		// first entry and 3..4 the third, and an entry with priority 0 is never picked. data[0] is
		// returned only when nothing matches, such as when every priority is 0.
		var p = UnityEngine.Random.Range(0, sumPriority);
		foreach(var emit in data) {
			if (emit.priority == 0) continue;
			if (p < emit.priority) {
				return emit;
			}
			p -= emit.priority;
		}
		return data[0];
	}
}
