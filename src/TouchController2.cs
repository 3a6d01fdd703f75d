/*
 * Floating-stick touch input: touches on the left half of the screen drive the stick, and touches
 * on the right half drive buttons[0]. The stick center moves to wherever a left touch begins, and
 * stickEnabled tracks whether that touch is still down.
 */
using UnityEngine;

public class TouchController2 : Controller
{
    public void initStick(Vector2 center, float radius)
    {
        stickCenter = center;
        stickRadius = radius;
    }

	bool isLeftTouch(Touch touch)
	{
		return touch.position.x <= 0.5f * Screen.width;
	}

	protected override void updateController()
    {
        // スティックで使うためのタッチ
        Touch? stickTouch = null;
        // ボタンで使うためのタッチ
        Touch? buttonTouch = null;

        // スクリーンをタッチしている指をループで調べ回す
        for (int i = 0; i < Input.touchCount; i++) {
            Touch touch = Input.GetTouch(i);
			if(isLeftTouch(touch)) {
				stickTouch = touch;
			}
			else {
                buttonTouch = touch;
            }
        }
			
		if(!stickTouch.HasValue) {			
			// Losing the left touch disables the stick, so a new touch has to begin and set a
			// fresh center before the stick reads again.
			stickEnabled = false;
		}
		
        // スティックの処理
        var newStick = Vector2.zero;
        if (stickTouch != null) {
			if (stickTouch.Value.phase == TouchPhase.Began) {
				// The frame where the touch begins only records the center, so the stick reads
				// zero on that frame.
				stickCenter = stickTouch.Value.position;
				stickEnabled = true;
			}
			else if (stickEnabled && stickTouch.Value.phase != TouchPhase.Canceled) {
            	newStick = (stickTouch.Value.position - stickCenter) / stickRadius;
            	// Clamped to length 1. For example, with radius 80 and the finger 160 px above
            	// center, the stick is (0, 1).
            	newStick = Vector2.ClampMagnitude(newStick, 1f);
			}
        }
        if (stick != newStick) { stick = newStick; if (stickCallback != null) { stickCallback(stick); } }

        // ボタンの処理
        if (buttons[0].pressed) {
            // Once pressed, the button stays down while any right-half touch remains; a new press
            // needs a touch in its Began phase.
            buttons[0].setPressed(!(buttonTouch == null || buttonTouch.Value.phase == TouchPhase.Canceled));
        }
        else {
            buttons[0].setPressed(buttonTouch != null && buttonTouch.Value.phase == TouchPhase.Began);
        }
    }
}
