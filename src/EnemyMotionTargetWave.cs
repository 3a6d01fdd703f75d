/*
 * Heads for the player along a swinging line, turning the heading by half of waveAngle times
 * cos(angVelocity × elapsed battle time). So waveAngle 1 swings between +0.5 and −0.5.
 */
using UnityEngine;

public class EnemyMotionTargetWave : EnemyMotion
{
	public float angVelocity;
	public float waveAngle;

	private float waveTime;

	public override void move(Enemy enemy)
	{
		var pt = GameManager.Instance.stage.player.transform.position;
		Vector2 dir = ((Vector2)(pt - this.transform.position)).normalized;
		waveTime += GameTime.Instance.battle.delta;
		float angle = 0.5f * waveAngle * Mathf.Cos(angVelocity * waveTime);
		dir = Util.rotate(dir, angle);
		enemy.move(dir);
	}
}
