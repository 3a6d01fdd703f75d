/*
 * Team motion that flies straight while raising the enemy's speed settings over time. trackPlayer
 * re-aims at targetDir every frame. Otherwise the heading is fixed on the first frame, from
 * targetDir when followPlayer is set, else from the enemy's and its parent's z rotations combined.
 */
using UnityEngine;

public class EnemyTeamMotionLine : EnemyTeamMotion
{
	public bool followPlayer;
	public bool trackPlayer;
	public float maxV = 100;
	public float maxAcc = 10;

	private float addVelocity;
	private float addMoveAcc;

	private Vector2 dir = Vector2.zero;

	public override void initMotion()
	{
		base.initMotion();
	}

	public override void move(Enemy enemy)
	{
		if (trackPlayer) {
			dir = targetDir;
		} else if (dir == Vector2.zero) {
			if (followPlayer) {
				dir = targetDir;
			} else {
				// This branch needs the enemy to have a parent transform; e.g. parent 90° and
				// child 0° turn Vector2.up by 90°.
				var parentAngle =  enemy.transform.parent.localRotation.eulerAngles.z;
				var childAngle = enemy.transform.localRotation.eulerAngles.z;
				dir = Util.rotate(Vector2.up, Mathf.Deg2Rad * (childAngle + parentAngle)).normalized;
			} 
		}
		enemy.move(dir);
		addVelocity += GameTime.Instance.battle.delta * maxV;
		// addMoveAcc grows by maxAcc per second of battle time and is added onto the enemy's
		// current values each frame.
		addMoveAcc += GameTime.Instance.battle.delta * maxAcc;
		var maxVelocity = enemy.maxVelocity;
		maxVelocity += addMoveAcc;
		var moveAcc = enemy.moveAcc;
		moveAcc += addMoveAcc;
		enemy.setMaxVelocity(maxVelocity, moveAcc);
	}

	public override void CopyPrefabValue(EnemyTeamMotion _motion)
	{
		// The argument must be an EnemyTeamMotionLine.
		var motion = _motion as EnemyTeamMotionLine;
		this.lifetime = motion.lifetime;
		this.maxV = motion.maxV;
		this.maxAcc = motion.maxAcc;
		this.followPlayer = motion.followPlayer;
		this.trackPlayer = motion.trackPlayer;
	}
}
