// Stands in for the InControl input library: one action read from the engine's Input through its
// bindings (keys, named buttons, axes).
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public class PlayerAction
	{
		class Binding
		{
			public BindingSourceType type;
			public KeyCode key;
			public string button;
			public string axis;

			public float value()
			{
				if (axis != null) return Input.GetAxis(axis);
				if (button != null) return Input.GetButton(button) ? 1 : 0;
				return Input.GetKey(key) ? 1 : 0;
			}

			public bool down()
			{
				if (axis != null) return false;
				if (button != null) return Input.GetButtonDown(button);
				return Input.GetKeyDown(key);
			}
		}

		readonly List<Binding> bindings = new List<Binding>();

		public PlayerAction(string name, PlayerActionSet owner)
		{
			owner.Actions.Add(this);
		}

		public void AddKeyBinding(KeyCode key)
		{
			bindings.Add(new Binding { type = BindingSourceType.KeyBindingSource, key = key });
		}

		public void AddButtonBinding(string button, BindingSourceType type)
		{
			bindings.Add(new Binding { type = type, button = button });
		}

		public void AddAxisBinding(string axis, BindingSourceType type)
		{
			bindings.Add(new Binding { type = type, axis = axis });
		}

		/// <summary>The binding with the largest magnitude wins: an axis gives -1..1, a key or button 1 while held.</summary>
		public float Value
		{
			get {
				float v = 0;
				foreach (Binding b in bindings) {
					float bv = b.value();
					if (Mathf.Abs(bv) > Mathf.Abs(v)) v = bv;
				}
				return v;
			}
		}

		public bool WasPressed { get { return bindings.Exists(b => b.down()); } }

		/// <summary>The kind of the last binding in use now, or None when none is.</summary>
		public BindingSourceType ActiveSource
		{
			get {
				BindingSourceType type = BindingSourceType.None;
				foreach (Binding b in bindings) {
					if (b.value() != 0) type = b.type;
				}
				return type;
			}
		}

		public static implicit operator float(PlayerAction action)
		{
			return action.Value;
		}
	}
}
