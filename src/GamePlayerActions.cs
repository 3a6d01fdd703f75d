using InControl;
using UnityEngine;

/// <summary>
/// The game's input actions: the left stick moves, the right stick aims, Pause and Manual toggle
/// their screens, and the controller buttons are read by their Input Manager names.
/// LastInputType tells whether a gamepad, the keyboard or the mouse was used last.
/// </summary>
public class GamePlayerActions : PlayerActionSet
{
	public PlayerAction Horizontal;
	public PlayerAction Vertical;
	public PlayerAction rHorizontal;
	public PlayerAction rVertical;
	public PlayerAction Pause;
	public PlayerAction Manual;

	public GamePlayerActions()
	{
		Horizontal = CreatePlayerAction("Horizontal");
		Horizontal.AddAxisBinding("Horizontal", BindingSourceType.KeyBindingSource);
		Vertical = CreatePlayerAction("Vertical");
		Vertical.AddAxisBinding("Vertical", BindingSourceType.KeyBindingSource);

		// A gamepad's right stick.
		rHorizontal = CreatePlayerAction("rHorizontal");
		rHorizontal.AddAxisBinding("RightHorizontal", BindingSourceType.DeviceBindingSource);
		rVertical = CreatePlayerAction("rVertical");
		rVertical.AddAxisBinding("RightVertical", BindingSourceType.DeviceBindingSource);

		// The "Pause" and "Manual" buttons are the gamepad's; the keys are the keyboard's.
		Pause = CreatePlayerAction("Pause");
		Pause.AddKeyBinding(KeyCode.Escape);
		Pause.AddButtonBinding("Pause", BindingSourceType.DeviceBindingSource);
		Manual = CreatePlayerAction("Manual");
		Manual.AddKeyBinding(KeyCode.M);
		Manual.AddButtonBinding("Manual", BindingSourceType.DeviceBindingSource);
	}

	/// <summary>The mouse buttons are noted first, so any action in use this frame counts over them.</summary>
	public override void Update()
	{
		if (Input.GetMouseButton(0) || Input.GetMouseButton(1)) {
			LastInputType = BindingSourceType.MouseBindingSource;
		}
		base.Update();
	}

	/// <summary>A button of the Input Manager, e.g. a Controller.Button's name.</summary>
	public bool GetButtonDown(string name)
	{
		bool down = Input.GetButtonDown(name);
		if (down) LastInputType = BindingSourceType.KeyBindingSource;
		return down;
	}

	public bool GetButtonUp(string name)
	{
		return Input.GetButtonUp(name);
	}
}
