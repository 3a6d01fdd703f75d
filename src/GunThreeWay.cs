/*
 * Fires only when the aim has turned more than shotAngle degrees since the last volley, so a held
 * aim fires nothing. The aim comes from the right stick, or from player to mouse when the stick is
 * idle and the left button is held. Each volley is the straight bullet plus two copies rotated by
 * ±angle around the player's position.
 */
using UnityEngine;

public class GunThreeWay : Gun
{
	public float angle;

	private DefaultController controller;

	private Vector2 prevStick = Vector2.up;
	private float shotAngle = 30;
	public float angleRate = 1;

	public override void initGun()
	{
		base.initGun();
		controller = FindObjectOfType<DefaultController>();
	}

	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		var pl = GameManager.Instance.stage.player;
		var plPos = (Vector2)pl.transform.position;
		var diff = pos - plPos;
		var stick = new Vector2(InputManagerExtension.PlayerActions.rHorizontal, InputManagerExtension.PlayerActions.rVertical);
		if (stick == Vector2.zero && Input.GetMouseButton(0)) {
			stick = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - pl.transform.position).normalized;
		}
		float ang = Mathf.Rad2Deg * Util.angle(stick, prevStick);
		// With shotAngle 30 and the last volley aimed up, a 45° turn fires and becomes the new
		// reference, while a 20° turn fires nothing.
		if (ang > shotAngle) {
			shotBullet(pos, dir, bullet);
			shotBullet(plPos + Util.rotate(diff, angle), Util.rotate(dir, angle), bullet);
			shotBullet(plPos + Util.rotate(diff, -angle), Util.rotate(dir, -angle), bullet);
			// Updated only on firing, so slow turns add up until they pass the threshold.
			prevStick = stick;
		}
	}

	public override void PowerUp()
	{
		base.PowerUp();
		var pl = GameManager.Instance.stage.player;

		// The needed turn is set from the current level, so raising and lowering both follow it:
		// 30 degrees at level 0, less angleRate per level.
		shotAngle = 30 - pl.powerLevel * angleRate;

	}
}
