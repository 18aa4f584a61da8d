using System.Collections.Generic;

namespace ShopEffect
{
	/// <summary>
	/// A timed boost bought in the shop: it applies its rate while its time runs and takes it back
	/// when the time is up.
	/// </summary>
	public abstract class Base
	{
		private System.Timer timer_;

		public bool Active
		{
			get { return Second > 0; }
		}

		/// <summary>Seconds left.</summary>
		public int Second
		{
			get { return timer_ == null ? 0 : timer_.Second; }
		}

		internal void Start(float rate, int second)
		{
			timer_ = new System.Timer(second);
			Apply(rate);
		}

		internal void Update()
		{
			if (timer_ != null && timer_.Second <= 0)
			{
				timer_ = null;
				Apply(1.0f);
			}
		}

		/// <summary>Sets the boosted rate; 1 is the rate without the boost.</summary>
		protected abstract void Apply(float rate);
	}

	/// <summary>A boost of one of CommonData's rates.</summary>
	public class Rate : Base
	{
		private readonly global::System.Action<float> set_;

		public Rate(global::System.Action<float> set)
		{
			set_ = set;
		}

		protected override void Apply(float rate)
		{
			set_(rate);
		}
	}

	public static class System
	{
		internal class Timer
		{
			private readonly global::System.DateTime end_;

			public Timer(int second)
			{
				end_ = global::System.DateTime.Now.AddSeconds(second);
			}

			public int Second
			{
				get { return global::System.Math.Max(0, (int)global::System.Math.Ceiling((end_ - global::System.DateTime.Now).TotalSeconds)); }
			}
		}

		private static Dictionary<ID.SHOP_MODE, Base> dic_ = new Dictionary<ID.SHOP_MODE, Base>();
		private static Garrimex.Task task_;

		public static void Init()
		{
			dic_ = new Dictionary<ID.SHOP_MODE, Base>();
			dic_[ID.SHOP_MODE.SPM_MONEY_DROP] = new Rate(r => CommonData.MoneyDropRate = r);
			dic_[ID.SHOP_MODE.SPM_ITEM_DROP] = new Rate(r => CommonData.ItemDropRate = r);
			dic_[ID.SHOP_MODE.SPM_SKILL_CREST] = new Rate(r => CommonData.FindSkillCrestRate = r);
			dic_[ID.SHOP_MODE.SPM_POW_UP_COST] = new Rate(r => CommonData.PowUpCostRate = r);
			task_ = new Garrimex.Task(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
		}

		public static void OnDestroy()
		{
			if (task_ != null)
			{
				task_.Clear();
				task_ = null;
			}
			dic_.Clear();
		}

		/// <summary>The boost of a shop mode, or null when the mode is no timed boost.</summary>
		public static Base GetObject(ID.SHOP_MODE mode)
		{
			Base b;
			return dic_.TryGetValue(mode, out b) ? b : null;
		}

		/// <summary>Starts a boost from the server: mode, rate in percent, seconds.</summary>
		public static void SetActive(Web.Api.ResultShopEffectData data)
		{
			var b = GetObject((ID.SHOP_MODE)data.mode);
			if (b != null) { b.Start(data.rate * 0.01f, data.time); }
		}

		public static void SetActive(Web.Api.ResultShopEffectData[] data)
		{
			if (data == null) { return; }
			foreach (var d in data) { SetActive(d); }
		}

		private static void Update()
		{
			foreach (var b in dic_.Values) { b.Update(); }
		}
	}
}
