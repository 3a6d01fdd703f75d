/*
 * Reads the sticks and buttons from InControl player actions each frame and forwards them through
 * the base callbacks.
 */
using UnityEngine;
using InControl;

public class DefaultController : Controller
{
    protected override void updateController()
    {
        var newStick = new Vector2(InputManagerExtension.PlayerActions.Horizontal, InputManagerExtension.PlayerActions.Vertical);
        // The stick callback fires only when the value changes.
        if (stick != newStick) { stick = newStick; if (stickCallback != null) { stickCallback(stick); } }

		var player =GameManager.Instance.stage.player;
		var newStick2 = new Vector2(InputManagerExtension.PlayerActions.rHorizontal, InputManagerExtension.PlayerActions.rVertical);
		// When the right stick is idle and the left mouse button is held, aim becomes the unit
		// vector from the player to the mouse in world space. rotationCallback fires every frame,
		// even when the value has not changed.
		if((newStick2 == Vector2.zero)&&Input.GetMouseButton(0)){
			newStick2 = ((Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition)-player.transform.position)).normalized;
		}
		rstick = newStick2;
		if (rotationCallback != null) { rotationCallback(rstick); }

        // A held button stays pressed until its action reports release, and a free button becomes
        // pressed only on the frame of the press.
        foreach (var b in buttons) {
            if (b.pressed) {
				b.setPressed(!InputManagerExtension.PlayerActions.GetButtonUp(b.name));
            }
            else {
				b.setPressed(InputManagerExtension.PlayerActions.GetButtonDown(b.name));
			}
        }
    }
}
