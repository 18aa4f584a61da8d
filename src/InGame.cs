/// <summary>
/// The battle of the Main scene.
/// </summary>
public static class InGame
{
	/// <summary>The battle shows no text of its own to change.</summary>
	public static void ChangeLangage()
	{
	}
}
