/// <summary>
/// The out-game part of the Main scene: the footer and its pages.
/// </summary>
public static class OutGame
{
	/// <summary>The pages' texts follow the language.</summary>
	public static void ChangeLangage()
	{
	}
}
