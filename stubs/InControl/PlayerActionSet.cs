// Stands in for the InControl input library: a set of actions that remembers which kind of source
// was used last.
using System.Collections.Generic;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		public BindingSourceType LastInputType = BindingSourceType.None;
		public readonly List<PlayerAction> Actions = new List<PlayerAction>();

		protected PlayerAction CreatePlayerAction(string name)
		{
			return new PlayerAction(name, this);
		}

		/// <summary>
		/// Notes the kind of each action's source in use this frame, later actions last; nothing in use
		/// keeps the previous kind. It reads the current input only, so calling it twice in a frame is harmless.
		/// </summary>
		public virtual void Update()
		{
			foreach (PlayerAction action in Actions) {
				BindingSourceType type = action.ActiveSource;
				if (type != BindingSourceType.None) LastInputType = type;
			}
		}
	}
}
