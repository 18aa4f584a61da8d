using UnityEngine;

/// <summary>
/// The battle's background: the atlas of the floor, shown behind the units.
/// </summary>
public class InGameBG : MonoBehaviour
{
	private class Back : Garrimex.DrawObject
	{
		public Id.Atlas Id;

		public override void Draw()
		{
		}

		public override string ToString()
		{
			return "background " + Id;
		}
	}

	private readonly Back back_ = new Back();
	private Garrimex.Atlas atlas_;

	public void SetAtlas(Id.Atlas id)
	{
		if (atlas_ != null) { atlas_.Delete(); }
		atlas_ = Loader.Atlas.LoadAsync(id);
		back_.Id = id;
	}

	private void Update()
	{
		if (atlas_ == null || !atlas_.Ready) { return; }
		Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
		back_.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
	}
}
