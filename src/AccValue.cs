/// <summary>
/// A value that takes the one last set on its next update, so a change made during a frame
/// applies from that frame's update on.
/// </summary>
public class AccValue
{
	float next;

	public float value { get; private set; }

	public void setValue(float v)
	{
		next = v;
	}

	public void update(float dt)
	{
		value = next;
	}
}
