/// <summary>
/// A resource download that failed. ErrorMessage shows it and calls Retry when the player answers.
/// </summary>
public static class ServerError
{
	public static bool Active { get; private set; }

	public static void Set()
	{
		Active = true;
	}

	/// <summary>Downloads that failed start again.</summary>
	public static void Retry()
	{
		Active = false;
		ServerReader.Retry();
	}
}
