/*
 * Checks the player's distance once per interval of battle time. It retreats at nearRange or
 * closer and attacks at farRange or beyond. Between the two it keeps its previous mode, e.g.
 * nearRange 3, farRange 8 and distance 5 change nothing.
 */
using UnityEngine;

public class EnemyMotionTargetLineBack : EnemyMotion
{
	public float interval;
	public bool random;
	public float nearRange;
	public float farRange;
	public float angle;

	private float waitInterval;
	private bool attacking = true;

	public override void move(Enemy enemy)
	{
		waitInterval -= GameTime.Instance.battle.delta;
		if (waitInterval <= 0) {
			waitInterval = interval;

			var pt = GameManager.Instance.stage.player.transform.position;
			float dist = Vector2.Distance(enemy.transform.position, pt);

			if (dist <= nearRange) {
				attacking = false;
			} else if (dist >= farRange) {
				attacking = true;
			}

			if (attacking) {
				if (random) {
					enemy.move(Util.randomOnCircle(1));
				} else {
					enemy.moveTo(pt);
				}
			} else {
				// The retreat heading is the player-to-enemy offset turned by angle, so angle 0
				// flees straight away from the player.
				enemy.move(Util.rotate(enemy.transform.position - pt, angle));
			}
		}
	}
}
