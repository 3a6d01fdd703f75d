/*
 * Fires two mirrored bullets whose angle sweeps between −angle and +angle at angVelocity per
 * second of battle time. The sweep reverses only after passing a limit, so it can overstep by one
 * frame's step.
 */
using UnityEngine;

public class GunCrossRotary : Gun
{
	public float angle;
	public float angVelocity;

	bool toLeft;
	float currentAngle;
	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		if (toLeft) {
			currentAngle += GameTime.Instance.battle.delta * angVelocity;
			if (angle <= currentAngle) {
				toLeft = false;
			}
		} else {
			currentAngle -= GameTime.Instance.battle.delta * angVelocity;
			if (currentAngle <= -angle) {
				toLeft = true;
			}
		}
		shotBullet(pos, Util.rotate(dir, currentAngle), bullet);
		shotBullet(pos, Util.rotate(dir, -currentAngle), bullet);
	}
}
