/*
 * Touch input that sorts fingers by position: a touch within stickRadius of stickCenter drives the
 * stick, and any other touch drives buttons[0]. When several fingers fall into the same group, the
 * one with the highest index wins.
 */
using UnityEngine;

public class TouchController : Controller
{
    public void initStick(Vector2 center, float radius)
    {
        stickCenter = center;
        stickRadius = radius;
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
            if (Vector2.Distance(touch.position, stickCenter) < stickRadius) {
                // スティックで使っているタッチを調べる
                stickTouch = touch;
            }
            else {
                // ボタンで使っているタッチを調べる
                buttonTouch = touch;
            }
        }

        // スティックの処理
        var newStick = Vector2.zero;
        if (stickTouch != null && stickTouch.Value.phase != TouchPhase.Canceled) {
            // The length stays below 1 because only touches inside the radius are picked, so no
            // clamp is needed.
            newStick = (stickTouch.Value.position - stickCenter) / stickRadius;
        }
        if (stick != newStick) { stick = newStick; if (stickCallback != null) { stickCallback(stick); } }

        // ボタンの処理
        if (buttons[0].pressed) {
            // Once pressed, the button stays down while any outside touch remains; a new press
            // needs a touch in its Began phase.
            buttons[0].setPressed(!(buttonTouch == null || buttonTouch.Value.phase == TouchPhase.Canceled));
        }
        else {
            buttons[0].setPressed(buttonTouch != null && buttonTouch.Value.phase == TouchPhase.Began);
        }
    }
}
