/*
 * Sets a new heading only once per interval of battle time, either a random unit direction or
 * toward the player. waitInterval starts at 0, so the first call fires at once.
 */
using UnityEngine;

public class EnemyMotionTargetLine : EnemyMotion
{
	public float interval;
	public bool random;

	private float waitInterval;

	public override void move(Enemy enemy)
	{
		waitInterval -= GameTime.Instance.battle.delta;
		if (waitInterval <= 0) {
			waitInterval = interval;
			if (random) {
				enemy.move(Util.randomOnCircle(1));
			} else {
				var pt = GameManager.Instance.stage.player.transform.position;
				enemy.moveTo(pt);
			}
		}
	}
}
