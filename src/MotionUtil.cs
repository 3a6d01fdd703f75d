using UnityEngine;

public static class MotionUtil {

	/// <summary>
	/// Direction for moving around center: the outward direction from center to pos, turned by
	/// angle radians (counter-clockwise positive). π/2 orbits, more spirals in, less spirals out.
	/// On the centre itself there is no outward direction, so currentDir is kept.
	/// </summary>
	public static Vector2 getRotateDir(Vector3 center, Vector3 pos, Vector2 currentDir, float angle) {
		Vector2 d = pos - center;
		if (d == Vector2.zero) return currentDir;
		return Util.rotate(d.normalized, angle);
	}
}
