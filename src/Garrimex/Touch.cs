using UnityEngine;

namespace Garrimex
{
	/// <summary>
	/// Four corners of a quad, in the order origin, +X, +X+Y, +Y.
	/// </summary>
	public struct Position4
	{
		public float X0, Y0, X1, Y1, X2, Y2, X3, Y3;

		public Position4(float x, float y, float w, float h)
		{
			X0 = X3 = x;
			X1 = X2 = x + w;
			Y0 = Y1 = y;
			Y2 = Y3 = y + h;
		}

		public Position4(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			X0 = x0; Y0 = y0; X1 = x1; Y1 = y1; X2 = x2; Y2 = y2; X3 = x3; Y3 = y3;
		}

		/// <summary>True when the point lies inside the quad or on its edge, in either winding.</summary>
		public bool CheckHit(float x, float y)
		{
			float a = Cross(X0, Y0, X1, Y1, x, y);
			float b = Cross(X1, Y1, X2, Y2, x, y);
			float c = Cross(X2, Y2, X3, Y3, x, y);
			float d = Cross(X3, Y3, X0, Y0, x, y);
			bool empty = (X0 == X2 && X1 == X3) || (Y0 == Y2 && Y1 == Y3);
			if (empty) { return false; }
			return (a >= 0 && b >= 0 && c >= 0 && d >= 0) || (a <= 0 && b <= 0 && c <= 0 && d <= 0);
		}

		private static float Cross(float ax, float ay, float bx, float by, float x, float y)
		{
			return (bx - ax) * (y - ay) - (by - ay) * (x - ax);
		}
	}

	public struct Rect
	{
		public float X, Y, W, H;

		public Rect(float x, float y, float w, float h)
		{
			X = x; Y = y; W = w; H = h;
		}
	}

	/// <summary>
	/// The single touch, read from the engine's pointer once a frame, in screen units with the origin
	/// at the centre and y up, as the layers are placed. While Enable is off, nothing reports a touch.
	/// </summary>
	public static class Touch
	{
		public static bool Enable = false;

		private static bool push_, edge_, release_, long_done_;
		private static float x_, y_, start_x_, start_y_, time_, moved_;

		internal static void Update()
		{
			bool down = Input.GetMouseButton(0);
			Vector3 m = Input.mousePosition;
			float x = m.x * Define.DISP_W / Screen.width - Define.DISP_W * 0.5f;
			float y = m.y * Define.DISP_H / Screen.height - Define.DISP_H * 0.5f;
			edge_ = down && !push_;
			release_ = !down && push_;
			if (edge_)
			{
				start_x_ = x; start_y_ = y;
				time_ = 0; moved_ = 0; long_done_ = false;
			}
			else if (down)
			{
				time_ += Time.unscaledDeltaTime;
			}
			if (down || release_)
			{
				float dx = x - start_x_, dy = y - start_y_;
				moved_ = System.Math.Max(moved_, (float)System.Math.Sqrt(dx * dx + dy * dy));
			}
			push_ = down;
			x_ = x; y_ = y;
		}

		public static bool Push(int no = 0) { return Enable && push_; }
		public static bool Edge(int no = 0) { return Enable && edge_; }
		public static float X(int no = 0) { return x_; }
		public static float Y(int no = 0) { return y_; }
		public static float StartY(int no = 0) { return start_y_; }
		public static float DeltaY(int no = 0) { return y_ - start_y_; }

		/// <summary>Released this frame inside pos, where it was pressed, without moving away.</summary>
		public static bool CheckTap(ref Position4 pos)
		{
			return Enable && release_ && moved_ < Define.TAP_OVER_LENGTH && pos.CheckHit(start_x_, start_y_) && pos.CheckHit(x_, y_);
		}

		public static bool CheckPush(ref Position4 pos)
		{
			return Enable && push_ && pos.CheckHit(x_, y_);
		}

		public static bool CheckEdge(ref Position4 pos)
		{
			return Enable && edge_ && pos.CheckHit(x_, y_);
		}

		/// <summary>Once per press: held still inside pos for LONG_TAP_TIME.</summary>
		public static bool CheckLongTap(ref Position4 pos)
		{
			if (!Enable || !push_ || long_done_ || time_ < Define.LONG_TAP_TIME || moved_ >= Define.TAP_OVER_LENGTH) { return false; }
			if (!pos.CheckHit(start_x_, start_y_)) { return false; }
			long_done_ = true;
			return true;
		}

		/// <summary>Released this frame after moving FLICK_LENGTH or more from a press inside pos.</summary>
		public static bool CheckFlick(ref Position4 pos)
		{
			return Enable && release_ && moved_ >= Define.FLICK_LENGTH && pos.CheckHit(start_x_, start_y_);
		}

		/// <summary>Held after a press that started inside pos.</summary>
		public static bool CheckDrag(ref Position4 pos)
		{
			return Enable && push_ && pos.CheckHit(start_x_, start_y_);
		}
	}
}
