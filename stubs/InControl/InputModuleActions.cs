// Stands in for the InControl input library: the actions of its example input module adapter.
namespace InControl
{
	public class InputModuleActions : PlayerActionSet
	{
		public PlayerAction Submit;

		public InputModuleActions()
		{
			Submit = CreatePlayerAction("Submit");
			Submit.AddButtonBinding("Submit", BindingSourceType.KeyBindingSource);
		}
	}
}
