/*
 * Closes in until the target is within range, then alternates sideways runs lasting moveTime with
 * braked pauses lasting stopTime, facing the target while paused. Outside range the run flag is
 * forced on and the phase timer does not tick.
 */
using UnityEngine;

public class EnemyMotionStopGoShot : EnemyMotion
{
	public float stopTime;
	public float moveTime;
	public float range;
	public float stopForce;
	public float minAngle;
	public float maxAngle;
	public bool lookInMove;

	bool running;
	bool stopping;
	Vector2 dir;
	float waitTime;

	public override void initMotion()
	{
		base.initMotion();
		running = false;
		stopping = false;
		// Starts not running with a moveTime countdown, so the first in-range phase is a pause
		// lasting moveTime before the first run.
		waitTime = moveTime;
	}

	public override void move(Enemy enemy)
	{
		if (range < targetDistance) {
			enemy.moveTo(targetPos);
			running = true;
			return;
		}

		if (stopping) {
			enemy.lookAt(targetPos);
			// Braking pushes against the velocity held when the pause began, until velocity no
			// longer opposes dir. A zero velocity gives a zero dir, so braking ends at once.
			// Returning here also freezes the phase timer while braking.
			if (0f <= Vector2.Dot(enemy.getVelocity(), dir)) {
				stopping = false;
				enemy.resetForce();
			} else {
				enemy.applyForce(dir * stopForce, 0f);
				return;
			}
		}

		waitTime -= GameTime.Instance.battle.delta;
		if (waitTime <= 0f) {
			running = !running;
			if (running) {
				waitTime = moveTime;
				float angle = Random.Range(minAngle, maxAngle);
				if (Random.value < 0.5f) {
					// Rotating by ±(π/2 − angle) picks a sideways heading on a random side; with
					// angle 0 it is exactly perpendicular to targetDir.
					dir = Util.rotate(targetDir, Mathf.PI / 2 - angle);
				} else {
					dir = Util.rotate(targetDir, -Mathf.PI / 2 + angle);
				}
			} else {
				waitTime = stopTime;
				stopping = true;
				enemy.resetForce();
				dir = -enemy.getVelocity().normalized;
			}
		}

		if (running) {
			if (lookInMove) {
				enemy.moveNoLook(dir);
				enemy.lookAt(targetPos);
			} else {
				enemy.move(dir);
			}
		} else {
			enemy.lookAt(targetPos);
		}
	}
}
