/// <summary>
/// The "Main" scene: the battle above, the out-game pages below.
/// </summary>
public class Main : Garrimex.BaseScene
{
	/// <summary>While set, the battle stands still (a window is open over it).</summary>
	public static bool Pause;
}
