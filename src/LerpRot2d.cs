using UnityEngine;

/// <summary>
/// A 2D heading that turns toward the looked-at direction at a set angular velocity, in radians
/// per second, on the shorter side. Angle 0 is Vector2.up and positive turns counter-clockwise,
/// as in Util.rotate and a +z rotation.
/// </summary>
public class LerpRot2d
{
	float angVelocity;
	float angle;
	float target;

	public void setAngularVelocity(float angVelocity)
	{
		this.angVelocity = angVelocity;
	}

	/// <summary>
	/// Sets the heading to turn to; a zero vector has none and is ignored.
	/// </summary>
	public void look(Vector2 d)
	{
		if (d.sqrMagnitude == 0) return;
		target = toAngle(d);
	}

	public void update(float dt)
	{
		float gap = getGap();
		float step = angVelocity * dt;
		if (Mathf.Abs(gap) <= step) {
			angle = target;
		} else {
			angle = wrap(angle + Mathf.Sign(gap) * step);
		}
	}

	/// <summary>
	/// Faces d at once.
	/// </summary>
	public void reset(Vector2 d)
	{
		angle = target = toAngle(d);
	}

	/// <summary>
	/// Faces up at once.
	/// </summary>
	public void reset()
	{
		angle = target = 0;
	}

	/// <summary>
	/// Unit vector of the current heading.
	/// </summary>
	public Vector2 direction
	{
		get { return new Vector2(-Mathf.Sin(angle), Mathf.Cos(angle)); }
	}

	/// <summary>
	/// The z rotation that turns local up onto direction.
	/// </summary>
	public Quaternion rotation
	{
		get { return Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg); }
	}

	/// <summary>
	/// Still turning counter-clockwise.
	/// </summary>
	public bool isRotatingToLeft()
	{
		return getGap() > 0;
	}

	/// <summary>
	/// Still turning clockwise.
	/// </summary>
	public bool isRotatingToRight()
	{
		return getGap() < 0;
	}

	float getGap()
	{
		return wrap(target - angle);
	}

	static float toAngle(Vector2 d)
	{
		return Mathf.Atan2(-d.x, d.y);
	}

	/// <summary>
	/// Brings an angle into -π..π.
	/// </summary>
	static float wrap(float a)
	{
		while (a > Mathf.PI) a -= 2 * Mathf.PI;
		while (a <= -Mathf.PI) a += 2 * Mathf.PI;
		return a;
	}
}
