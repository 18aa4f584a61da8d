/// <summary>
/// A unit's hit points as a bar, drawn at once.
/// </summary>
public static class HpGauge
{
	private class Gauge : Garrimex.DrawObject
	{
		public float X, Y;
		public int Hp, HpMax;

		public override void Draw()
		{
			// An HpMax of zero or less draws an empty bar instead of dividing by it; for example,
			// 30 of 120 gives 0.25.
			float rate = HpMax > 0 ? (float)Hp / HpMax : 0;
			UnityEngine.GL.Color(new Garrimex.ColorEx(0x40ff40ffu));
			// The quad starts at (X, Y) and is 12 high; its width is 100 times rate, so the 0.25
			// above gives 25.
			UnityEngine.GL.Vertex3(X, Y, 0);
			UnityEngine.GL.Vertex3(X + 100 * rate, Y, 0);
			UnityEngine.GL.Vertex3(X + 100 * rate, Y + 12, 0);
			UnityEngine.GL.Vertex3(X, Y + 12, 0);
		}

		public override string ToString()
		{
			return "hp " + Hp + "/" + HpMax + " at " + (int)X + "," + (int)Y;
		}
	}

	public static void Disp(float x, float y, int hp, int hp_max)
	{
		new Gauge { X = x, Y = y, Hp = hp, HpMax = hp_max }.Disp();
	}
}
