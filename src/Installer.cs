/// <summary>
/// Fetches the resource server's manifest and has AssetManager check it against what is installed.
/// </summary>
public class Installer
{
	private readonly string res_url_;
	private readonly string data_path_;
	private ServerReader.Request req_;

	public Installer(string res_url, string data_path)
	{
		res_url_ = res_url;
		data_path_ = data_path;
	}

	public bool Active { get; private set; }

	public void Start()
	{
		req_ = ServerReader.Get(res_url_ + "manifest");
		Active = true;
	}

	public void Update()
	{
		if (Active && req_.Done)
		{
			AssetManager.Check(res_url_, data_path_, System.Text.Encoding.UTF8.GetString(req_.Bytes));
			Active = false;
		}
	}
}
