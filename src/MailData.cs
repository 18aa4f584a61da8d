using System.Collections.Generic;

/// <summary>
/// A mail in the mailbox, with the reward it carries.
/// </summary>
public class MailData
{
	public class MailReward
	{
		public int Type { get; internal set; }
		public string Label { get; internal set; }
		public int Param { get; internal set; }
		public global::Id.Atlas Icon { get; internal set; }
	}

	private static List<MailData> list_ = new List<MailData>();

	public int Id { get; private set; }
	public int State { get; private set; }
	public string Title { get; private set; }
	public string Text { get; private set; }
	public MailReward Reward { get; private set; }

	/// <summary>Mails whose reward is not taken yet.</summary>
	public static int UnreadMail()
	{
		return list_.FindAll(m => m.State == 0).Count;
	}

	private static global::Id.Atlas Icon(string label)
	{
		OriginIcon icon = string.IsNullOrEmpty(label) ? null : OriginIcon.GetData(label);
		return icon == null ? global::Id.Atlas.ITEM_LIST : icon.Atlas;
	}

	/// <summary>The state the server gives the mail once its reward is asked for.</summary>
	public void SetState(int state)
	{
		State = state;
	}

	public static List<MailData> GetList()
	{
		return list_;
	}

	public static void AddData(Web.ApiGetMailList.ResultMailListData[] list)
	{
		list_ = new List<MailData>();
		if (list == null) { return; }
		foreach (var m in list)
		{
			list_.Add(new MailData
			{
				Id = m.id,
				State = m.state,
				Title = m.title,
				Text = m.text,
				Reward = new MailReward { Type = m.reward_type, Label = m.reward, Param = m.reward_num, Icon = Icon(m.reward_icon) },
			});
		}
	}
}
