/*
 * Takes over an enemy's motion for a while. initMotion treats the first other EnemyMotion on the
 * same object as the default and installs this one. After lifetime seconds of Unity's scaled time
 * it switches back.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class EnemyTeamMotion : EnemyMotion
{
	public float lifetime;

	EnemyMotion defaultmotion;

	EnemyMotion teammotion;

	Enemy _enemy;
	public override void initMotion()
	{
		_enemy = this.GetComponent<Enemy>();
		var motionList = this.GetComponents<EnemyMotion>().ToList();
		teammotion = this;
		defaultmotion = motionList.FirstOrDefault(t => t != teammotion);
		StartCoroutine(setLifeTime());
	}

	IEnumerator setLifeTime()
	{
		_enemy.SetMotion(teammotion);
		yield return new WaitForSeconds(lifetime);
		_enemy.SetMotion(defaultmotion);
	}
	/// <summary>
	/// Subclasses override this to copy their settings from another instance.
	/// </summary>
	public virtual void CopyPrefabValue(EnemyTeamMotion motion)
	{

	}
}
