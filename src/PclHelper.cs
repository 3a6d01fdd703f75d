using UnityEngine;
using Lv1;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Returns its object to the pool once the root particle system has finished playing.
/// </summary>
public class PclHelper : MonoBehaviour
{
	private List<ParticleSystem> pcls;
	private List<float> lifeTimes = new List<float>();
	private float maxlifeTime;
	private ParticleSystem rootSystem;

	void Awake()
	{
		if (pcls == null)
		{
			pcls = transform.GetComponentsInChildren<ParticleSystem>().ToList();
		}

		rootSystem = transform.GetComponent<ParticleSystem>();
		if (rootSystem == null)
		{
			// Without a ParticleSystem on the root there is nothing to wait for, so the object is
			// recycled at once.
			this.gameObject.Recycle();
		}
	}

	private void OnEnable()
	{
		// Pooled objects are re-enabled rather than recreated, so every child system is restarted
		// here.
		pcls.ForEach(t => t.Play());
	}

	void Update()
	{
		// Looping systems never stop on their own, so they are never recycled here; an object with
		// no root system goes back at once each time it is spawned, as in Awake.
		if (rootSystem == null || (!rootSystem.main.loop && !rootSystem.isPlaying))
		{
			this.gameObject.Recycle();
		}
	}
}
