/*
 * Moves straight at the player until inside nearRange, then steers each frame by
 * MotionUtil.getRotateDir with -angle until beyond farRange. Between the two ranges it keeps its
 * previous mode.
 */
using UnityEngine;

public class EnemyMotionTargetSpiral : EnemyMotion
{
	public float nearRange;
	public float farRange;
	public float angle;

	bool attacking = true;
	
	public override void move(Enemy enemy)
	{
		var pt = GameManager.Instance.stage.player.transform.position;
		float dist = Vector2.Distance(enemy.transform.position, pt);
		// 距離で状態更新
		if (dist < nearRange) {
			attacking = false;
		} else if (dist > farRange) {
			attacking = true;
		}
		// 状態で移動
		if (attacking) {
			enemy.moveTo(pt);
		} else {
			var dir = MotionUtil.getRotateDir(pt, enemy.transform.position, enemy.getDirection(), -angle);
			enemy.move(dir);
		}
	}
}
