using System.Collections.Generic;

namespace Event
{
	/// <summary>
	/// The short scenes over the battle: a hero joins, a weapon arrives. While one plays, the
	/// battle takes no taps.
	/// </summary>
	public static class Manager
	{
		internal static readonly List<Base> list_ = new List<Base>();

		public static bool Active
		{
			get { return list_.Count > 0; }
		}

		/// <summary>Runs the first event waiting; the host shows its text.</summary>
		internal static void Update()
		{
			if (list_.Count == 0) { return; }
			var e = list_[0];
			e.Update();
			if (e.Done) { list_.RemoveAt(0); }
		}
	}

	/// <summary>An event's line, on screen for its time.</summary>
	public abstract class Base : Garrimex.DrawObject
	{
		private const float TIME = 2.0f;
		private float time_;
		private readonly string text_;

		protected Base(int content, int personality)
		{
			text_ = string.Empty;
			for (int i = 0; i < OriginEvent.Count; i++)
			{
				var e = OriginEvent.GetData(i);
				if (e.EventContent == content && (text_.Length == 0 || e.Personality == personality)) { text_ = e.Text; }
			}
			Manager.list_.Add(this);
		}

		public bool Done { get; private set; }

		internal void Update()
		{
			time_ += UnityEngine.Time.deltaTime;
			Done = time_ >= TIME;
			Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
			Disp();
			Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
		}

		public override void Draw()
		{
		}

		public override string ToString()
		{
			return "event \"" + text_ + "\"";
		}
	}

	/// <summary>A hero joins the party.</summary>
	public class Summon : Base
	{
		private Summon(OriginHero hero) : base(0, hero.Personality)
		{
		}

		public static Summon Create(OriginHero hero)
		{
			return new Summon(hero);
		}
	}

	/// <summary>A bought weapon arrives.</summary>
	public class Buy : Base
	{
		private Buy() : base(1, 0)
		{
		}

		public static Buy Create(WeaponData data)
		{
			return data == null ? null : new Buy();
		}
	}
}
