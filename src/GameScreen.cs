/// <summary>
/// Base of a screen that the game activates, updates each frame and deactivates.
/// </summary>
public class GameScreen
{
	public bool active;

	public virtual void OnActivate ()
	{
		active = true;
	}

	public virtual void OnDeactivate ()
	{
		active = false;
	}

	/// <summary>
	/// Returns whether the screen is still active.
	/// </summary>
	public virtual bool Update (float elapsed)
	{
		return active;
	}
}
