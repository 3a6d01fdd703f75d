using UnityEngine;

/// <summary>
/// Base of the enemy motions. It sits on the enemy's own object and its target is the player.
/// </summary>
public class EnemyMotion : MonoBehaviour
{
	void Start()
	{
		initMotion();
	}

	/// <summary>
	/// Called once from Start, after values copied in on the frame the motion was added.
	/// </summary>
	public virtual void initMotion()
	{
	}

	/// <summary>
	/// Called by the enemy every frame; the base leaves it unmoved.
	/// </summary>
	public virtual void move(Enemy enemy)
	{
	}

	/// <summary>
	/// Puts self in leader's formation: it moves with the leader, keeping its offset, and applies
	/// no force of its own while aligned. index is its place in the formation.
	/// </summary>
	public virtual void initAlign(Enemy self, Enemy leader, int index)
	{
		self.transform.SetParent(leader.transform, true);
		self.setAligned(true);
	}

	protected Vector2 targetPos
	{
		get { return GameManager.Instance.stage.player.transform.position; }
	}

	/// <summary>
	/// Unit direction from this enemy to the target.
	/// </summary>
	protected Vector2 targetDir
	{
		get { return (targetPos - (Vector2)transform.position).normalized; }
	}

	protected float targetDistance
	{
		get { return Vector2.Distance(targetPos, transform.position); }
	}

	/// <summary>
	/// Direction that circles the target counter-clockwise at radius: along the circle, turned
	/// inward when outside it and outward when inside it.
	/// </summary>
	protected Vector2 circleDir(Enemy enemy, float radius)
	{
		Vector2 d = (Vector2)enemy.transform.position - targetPos;
		Vector2 outward = d.normalized;
		Vector2 along = Util.rotate(outward, Mathf.PI * 0.5f);
		return (along + Mathf.Clamp((radius - d.magnitude) / radius, -1f, 1f) * outward).normalized;
	}

	/// <summary>
	/// Direction that spirals counter-clockwise around the target: a positive factor closes in, a
	/// negative one moves away; its size is the inward (or outward) part per unit along the
	/// circle.
	/// </summary>
	protected Vector2 spiralDir(Enemy enemy, float factor)
	{
		Vector2 outward = ((Vector2)enemy.transform.position - targetPos).normalized;
		Vector2 along = Util.rotate(outward, Mathf.PI * 0.5f);
		return (along - factor * outward).normalized;
	}
}
