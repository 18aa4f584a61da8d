/// <summary>
/// The battle of the Main scene.
/// </summary>
public static class InGame
{
	/// <summary>A new account's first battle opens with the opening.</summary>
	private static bool opening_;

	public static void StartOpening()
	{
		opening_ = true;
	}

	/// <summary>The battle shows no text of its own to change.</summary>
	public static void ChangeLangage()
	{
	}
}
