/*
 * Base class for player skills. startSkill plays the skill's particle effect on the player and
 * marks the skill running. Subclasses override use to advance a running skill and clear running
 * when they finish, while one-shot skills clear it inside startSkill.
 */
using UnityEngine;

public class Skill : MonoBehaviour {
	
	public string skillName;
	public string description;
	public string skillNameEng;
	public string descriptionEng;
	public int gage;
	public int coin;
	public Texture2D icon;
	public GameObject pclSkill;

	public bool running;
	
	public void playPclSkill() {
		Player player = GameManager.Instance.stage.player;
		Util.playParticleSystem(pclSkill, player.transform.position, player.gameObject);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public virtual void startSkill(){
		playPclSkill();
		running = true;
	}

	public virtual void use(){	
	}
}
