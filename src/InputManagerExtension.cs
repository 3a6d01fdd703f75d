/// <summary>
/// Holds the game's input actions. Reading PlayerActions first brings its LastInputType up to date
/// with this frame's input.
/// </summary>
public static class InputManagerExtension
{
	static GamePlayerActions playerActions = new GamePlayerActions();

	public static GamePlayerActions PlayerActions
	{
		get {
			playerActions.Update();
			return playerActions;
		}
	}
}
