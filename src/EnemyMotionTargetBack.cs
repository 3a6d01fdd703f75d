/*
 * Charges the player until within nearRange, then veers off along targetDir rotated by angle,
 * fixed at that moment. It resumes the charge only once farther than farRange.
 */
using UnityEngine;

public class EnemyMotionTargetBack : EnemyMotion
{
	public float nearRange;
	public float farRange;
	public float angle;

	bool attacking = true;
	Vector2 escapeDir;

	public override void move(Enemy enemy)
	{
		var pt = GameManager.Instance.stage.player.transform.position;
		float dist = Vector2.Distance(enemy.transform.position, pt);

		if (attacking && dist < nearRange) {
			attacking = false;
			escapeDir = Util.rotate(targetDir, angle);
		} else if (dist > farRange) {
			attacking = true;
		}

		if (attacking) {
			enemy.moveTo(pt);
		} else {
			enemy.move(escapeDir);
		}
	}
}
