using UnityEngine;

/// <summary>
/// Makes the account: a new one with a fresh player id, or, for a takeover, the one whose player id
/// was typed into the text entry (sent as "?" and the id, so the server looks it up instead of
/// making it). The server answers the account's id, which is kept under "UserId" with the player
/// id under "SmileId"; an empty answer means no account has that player id.
/// </summary>
public class CreateUser
{
	private readonly InputText input_;
	private Web.ApiCreate api_;
	private Popup.OkWindow win_;
	private string smile_id_;

	public CreateUser(InputText input)
	{
		input_ = input;
		Done = true;
	}

	public bool Done { get; private set; }
	public bool CreateComplete { get; private set; }
	public string UserId { get; private set; }

	/// <summary>Starts; a takeover needs a player id typed in first.</summary>
	public bool CreateUserData(bool takeover)
	{
		if (takeover)
		{
			if (input_ == null || string.IsNullOrEmpty(input_.Text)) { return false; }
			smile_id_ = input_.Text.Trim();
		}
		else
		{
			smile_id_ = Random.Range(100000000, 1000000000).ToString();
		}
		api_ = new Web.ApiCreate(takeover ? "?" + smile_id_ : smile_id_);
		Done = false;
		CreateComplete = false;
		return true;
	}

	public void Update()
	{
		if (win_ != null)
		{
			if (win_.Done)
			{
				win_ = null;
				Done = true;
			}
			return;
		}
		if (api_ == null || !api_.Done) { return; }
		string hash = api_.Result.hash;
		api_ = null;
		if (string.IsNullOrEmpty(hash))
		{
			// No account has that player id.
			win_ = new Popup.OkWindow(UserText.WEB_USER_CREATE_ERROR_TEXT);
			return;
		}
		UserId = hash;
		PlayerPrefs.SetString("UserId", hash);
		PlayerPrefs.SetString("SmileId", smile_id_);
		PlayerPrefs.Save();
		CreateComplete = true;
		Done = true;
	}
}
