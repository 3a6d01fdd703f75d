/*
 * A test helper: whenever K is pressed, it picks a random prefab from bosses and spawns it on a
 * circle of radius 5 around the player, which is cached at Start.
 */
using System;
using UnityEngine;

#pragma warning disable 0219 //defined but not used

public class BossGeneratorForTest : MonoBehaviour 
{

	public GameObject[] bosses; //大きい地上物

	Player player;
	
	// Use this for initialization
	void Start () {
		player = GameManager.Instance.stage.player;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.K)) {
			Vector2 v = Util.randomOnCircle(5f, player.transform.position);
			GameObject prefab = GetOneBoss();
			Debug.Log("生成Boss:" + prefab.name);
			var enemy = Instantiate(prefab, v, Quaternion.identity).GetComponent<Enemy>();
		}
	}

	GameObject GetOneBoss()
	{
		// The int overload of Range excludes its maximum, so the index runs from 0 to Length-1.
		return bosses[UnityEngine.Random.Range(0, bosses.Length)];
	}
}
