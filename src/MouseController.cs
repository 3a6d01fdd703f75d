/*
 * Mouse input: holding the left button turns the cursor's offset from stickCenter into the stick,
 * and the right button drives buttons[0].
 */
using UnityEngine;

public class MouseController : Controller
{
    public void initStick(Vector2 center, float radius)
    {
        stickCenter = center;
        stickRadius = radius;
    }

    protected override void updateController()
    {
        int leftButton = 0; // マウス左ボタン
        int rightButton = 1; // マウス右ボタン
        var newStick = Vector2.zero;
        if (!useInEventSystem() && Input.GetMouseButton(leftButton)) {
            // The offset is divided by stickRadius and clamped to length 1. For example, with
            // radius 100 and the cursor 50 px right of center, the stick is (0.5, 0). Input is
            // ignored while a UI object is selected.
            newStick = ((Vector2)Input.mousePosition - stickCenter) / stickRadius;
            newStick = Vector2.ClampMagnitude(newStick, 1f);
        }
        if (stick != newStick) { stick = newStick; if (stickCallback != null) { stickCallback(stick); } }
        if (buttons[0].pressed) {
            buttons[0].setPressed(!Input.GetMouseButtonUp(rightButton));
        }
        else {
            buttons[0].setPressed(Input.GetMouseButtonDown(rightButton));
        }
    }
}
