/*
 * Team motion that moves along a heading turned by angleSpeed degrees every frame, so the turning
 * rate depends on frame rate. CopyPrefabValue copies only lifetime.
 */
using UnityEngine;

public class EnemyTeamMotionCircle : EnemyTeamMotion
{
	public float maxV = 1000;
	public float angleSpeed = 1f;
	private float addVelocity;

	public override void move(Enemy enemy)
	{
		var dir = Util.rotate(enemy.getDirection(), Mathf.Deg2Rad * angleSpeed);
		enemy.move(dir);
		addVelocity += GameTime.Instance.battle.delta * maxV;
		enemy.setMaxVelocity(enemy.maxVelocity, enemy.moveAcc);
		Debug.Log(enemy.getVelocity());
	}
	
	public override void CopyPrefabValue(EnemyTeamMotion motion)
	{
		this.lifetime = motion.lifetime;
	}
}
