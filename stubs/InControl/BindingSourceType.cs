// Stands in for the InControl input library: the kinds of input source an action can be bound to.
namespace InControl
{
	public enum BindingSourceType
	{
		None,
		DeviceBindingSource,
		KeyBindingSource,
		MouseBindingSource
	}
}
