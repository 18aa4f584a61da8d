/// <summary>
/// The payment-methods page, shown over the shop while the game waits.
/// </summary>
public struct Payment
{
	private bool open_;

	public bool Done { get; private set; }

	public void Start()
	{
		Done = false;
		open_ = true;
		Main.Pause = true;
		Terms.OpenPayment();
	}

	public void Update()
	{
		if (!open_) { return; }
		Terms.Update();
		if (Terms.Finish)
		{
			open_ = false;
			Done = true;
			Main.Pause = false;
		}
	}
}
