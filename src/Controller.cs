/*
 * Base input component that calls an overridable updateController hook each frame. In that hook,
 * subclasses write the left stick, the right stick and the button states, and raise the callbacks.
 * Button turns changes in its pressed state into down and up callbacks, and fires them only on a
 * transition.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Controller : MonoBehaviour
{
    public StickCallback stickCallback;
    public RotationCallback rotationCallback;
    public Button[] buttons;

    public Vector2 stick;
	public Vector2 rstick;
    public Vector2 stickCenter;
    public float stickRadius;
	public bool stickEnabled;


    void Start()
    {        
        stick = Vector2.zero;
        stickEnabled = true;
    }

    void Update()
    {
        updateController();
    }

    /// <summary>
    /// Returns true while the UI event system has a selected object, so subclasses can ignore
    /// pointer input meant for the UI.
    /// </summary>
    public bool useInEventSystem()
    {
        if(EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null) {
            return true;
        }
        return false;
    }

    protected virtual void updateController()
    {
    }

    [System.Serializable]
    public class Button
    {
        public string name;
        public ButtonDownCallback onDown;
        public ButtonUpCallback onUp;

        public bool pressed { get; private set; }

        /// <summary>
        /// Passing the same value again fires nothing, so callers can push the current state every
        /// frame.
        /// </summary>
        public void setPressed(bool newPressed)
        {
            if (pressed == newPressed) return;

            pressed = newPressed;
            if (pressed) {
                if (onDown != null) onDown();
            } else {
                if (onUp != null) onUp();
            }
        }
    }

    public delegate void StickCallback(Vector2 stick);
	public delegate void RotationCallback(Vector2 stick);
    public delegate void ButtonDownCallback();
    public delegate void ButtonUpCallback();
}
