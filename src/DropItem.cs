/*
 * A pickup that pulses in size, vanishes with a particle burst when its battle-time lifetime runs
 * out, and on touching the player glides to them and applies its effect. Subclasses supply the
 * effect by overriding useItem; pickItem plays the sound, calls it, then destroys the object.
 */
using UnityEngine;
using System.Collections;
using Lv1;

public class DropItem : MonoBehaviour
{
	public GameObject pclDelete;
	public AudioClip seUse;

	public float lifetime;

	float scale0;

	void Awake()
	{
		// Cached before any pulsing, so the ±10% swing in Update stays centered on the prefab's
		// own x scale.
		scale0 = transform.localScale.x;
	}

	void Start()
	{
	}


	void Update()
	{
		// lifetime
		this.lifetime -= GameTime.Instance.battle.delta;
		// The countdown keeps running during the pull toward the player, so an item that expires
		// mid-pull is deleted without being used.
		if (lifetime <= 0.0f) {
			this.deleteItem();
			return;
		}

		// scale
		float s = scale0 * (1.0f + Mathf.Cos(10.0f * GameTime.Instance.battle.time) * 0.1f);
		transform.localScale = new Vector3(s, s, 1.0f);
	}

	void deleteItem()
	{
		Util.playParticleSystem(pclDelete, transform.position, null);
		Destroy(this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		// Touching the player starts the pull; a later trigger restarts it, so one pull picks up.
		if (c.gameObject.tag == "Player") {
			StopAllCoroutines();
			StartCoroutine(followToPlayer());
		}
	}

	void pickItem()
	{
		GameSound.Instance.playSe(seUse);
		this.useItem();
		Destroy(this.gameObject);
	}

	IEnumerator followToPlayer()
	{
		var pl = GameManager.Instance.stage.player;
		// Moves 100 units per second of Unity's frame time, not battle time, until within 2 units
		// of the player.
		while (2f < Vector2.Distance(transform.position, pl.transform.position)) {
			transform.Translate((pl.transform.position - transform.position).normalized * Time.deltaTime * 100);
			yield return null;
		}
		Util.playParticleSystem(pclDelete, transform.position, null);
		pickItem();
	}

	public virtual void useItem()
	{
	}
}
