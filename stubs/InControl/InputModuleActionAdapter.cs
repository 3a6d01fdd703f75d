// Stands in for the InControl input library: its example component that holds the actions a UI
// input module reads (global namespace, as in the library).
using InControl;
using UnityEngine;

public class InputModuleActionAdapter : MonoBehaviour
{
	public InputModuleActions actions = new InputModuleActions();
}
