using UnityEngine;

/// <summary>
/// A damage or heal number rising over a unit for a second.
/// </summary>
public class DamageNumber
{
	private const float TIME = 1.0f;
	private const float RISE = 100.0f;

	private class NumberDraw : Garrimex.DrawObject
	{
		public string Text;
		public float X, Y;

		public override void Draw()
		{
			GL.Vertex3(X, Y, 0);
		}

		public override string ToString()
		{
			return "number " + Text + " at " + (int)X + "," + (int)Y;
		}
	}

	private NumberDraw draw_;
	private Vector3 pos_;
	private float time_;

	public DamageNumber Next;
	public DamageNumber Prev;

	public bool IsEnd
	{
		get { return time_ >= TIME; }
	}

	/// <summary>Over the unit's head, in screen units; heals read "+".</summary>
	public void Start(Character chara, int value, bool heal)
	{
		draw_ = draw_ ?? new NumberDraw();
		draw_.Text = heal ? "+" + value : value.ToString();
		pos_ = chara.WorldPos + SpineManager.Camera + new Vector3(0, Config.IN_GAME_CAMERA_Y + chara.Size, 0);
		time_ = 0;
	}

	public void Disp()
	{
		time_ += Time.deltaTime;
		draw_.X = pos_.x;
		draw_.Y = pos_.y + RISE * time_ / TIME;
		Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
		draw_.Disp();
		Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
	}

	public void Destroy()
	{
		draw_ = null;
	}
}
