/*
 * Describes one rectangular hit area attached to a SpineObject, stored as an offset from the
 * owner's world position so that it moves with the owner. The Set overloads and SetBody fill the
 * box from raw centre coordinates, a skill effect, a weapon or the owner's own size. SetParam
 * scales weapon and effect values by the owner's Size and mirrors them by Front, and a non-zero
 * fig turns the box into a wedge whose tip sits at its near edge. Hit compares two colliders in
 * world space.
 */
using UnityEngine;
using Garrimex;

/// <summary>
/// spine
/// </summary>
public class Collider2d
{
	private SpineObject	owner_;
	private float		x_;
	private float		y_;
	private float		w_;
	private float		h_;
	private float		tx_;
	private float		ty_;
	private float		nx_;
	private int			fig_;

	/// <summary>
	/// 判定位置
	/// </summary>
	public float Point { get; private set; }

	/// <summary>
	/// セット
	/// </summary>
	/// <param name="owner"></param>
	public Collider2d(SpineObject owner)
	{
		this.owner_ = owner;
	}

	/// <summary>
	/// セット
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="w"></param>
	/// <param name="h"></param>
	public void Set(float x, float y, float w, float h)
	{
		fig_ = 0;
		x_ = x - w * 0.5f;
		y_ = y - h * 0.5f;
		w_ = w;
		h_ = h;
		// Point is the outer edge of the box: the right edge when the box starts at or to the
		// right of the owner, otherwise the left edge. For example, x=10 and w=4 give x_=8 and
		// Point=12, while x=-10 gives x_=-12 and Point=-12.
		Point = (x_ >= 0.0f) ? x_ + w_ : x_;
	}

	/// <summary>
	/// セット
	/// </summary>
	/// <param name="skill_effect"></param>
	public void Set(OriginSkillEffect skill_effect)
	{
		SetParam(skill_effect.Front, skill_effect.Fig, skill_effect.Width, skill_effect.Height);
	}

	/// <summary>
	/// セット
	/// </summary>
	/// <param name="weapon"></param>
	public void Set(OriginWeapon weapon)
	{
		if (weapon != null)
		{
			SetParam(weapon.Front, weapon.Fig, weapon.Width, weapon.Height);
		}
		else
		{
			// Without a weapon the box is one owner-Size square, shifted by Size times Front and
			// centred on CenterY.
			fig_ = 0;
			x_ = owner_.Size * owner_.Front - owner_.SizeHalf;
			y_ = owner_.CenterY - owner_.SizeHalf;
			w_ = owner_.Size;
			h_ = owner_.Size;
			Point = (x_ >= 0.0f) ? x_ + w_ : x_;
		}
	}

	/// <summary>
	/// ボディーセット
	/// </summary>
	public void SetBody()
	{
		fig_ = 0;
		x_ = -owner_.SizeHalf;
		y_ = owner_.CenterY - owner_.SizeHalf;
		w_ = owner_.Size;
		h_ = owner_.Size;
		Point = (x_ >= 0.0f) ? x_ + w_ : x_;
	}

	//
	// パラメータセット
	//
	private void SetParam(float front, int fig, float w, float h)
	{
		// front, w and h are in units of the owner's Size. With front=0.5, w=1 and Size=100, the
		// box spans 50 to 150 when Front is 1 and -150 to -50 when Front is -1, so it always
		// starts front*Size away from the owner.
		x_ = (front + w * 0.5f) * owner_.Size * owner_.Front - w * 0.5f * owner_.Size;
		w_ = w * owner_.Size;
		h_ = h * owner_.Size;
		y_ = owner_.CenterY - h_ * 0.5f;
		Point = (x_ >= 0.0f) ? x_ + w_ : x_;
		if (fig == 0)
		{
			fig_ = 0;
		}
		else
		{
			fig_ = 1;
			// tx_ and ty_ mark the wedge tip at the near edge and CenterY, and nx_ is the x part
			// of the slanted edges' normal that Hit uses.
			tx_ = front * owner_.Size * owner_.Front;
			ty_ = owner_.CenterY;
			nx_ = -h_ * 0.5f * owner_.Front;
		}
	}

	/// <summary>
	/// 当たり判定
	/// </summary>
	/// <param name="b"></param>
	/// <param name="horizontal_half"></param>
	/// <returns></returns>
	public bool Hit(Collider2d b, bool horizontal_half = false)
	{
		//
		// 横判定
		//
		float ax0 = (horizontal_half) ? x_ * 0.5f + owner_.WorldPos.x : x_ + owner_.WorldPos.x;
		// ax0 is the world left edge. With horizontal_half only the offset x_ is halved, not the
		// width, so the box is pulled halfway toward the owner.
		float ax1 = ax0 + w_;
		float bx0 = b.x_ + b.owner_.WorldPos.x;
		float bx1 = bx0 + b.w_;
		if (bx1 < ax0 || ax1 < bx0)
		{
			return false;
		}

		//
		// 縦判定
		//
		float ay0 = y_ + owner_.WorldPos.y;
		float ay1 = ay0 + h_;
		float by0 = b.y_ + b.owner_.WorldPos.y;
		float by1 = by0 + b.h_;
		// fig records which collider is a wedge: 0 for neither, 1 for this one, 2 for b and 3 for
		// both. Only fig 0 settles on the plain box overlap.
		int fig = fig_ + (b.fig_ << 1);
		if (fig == 0)
		{
			return (ay0 <= by1 && by0 <= ay1);
		}
		if (by1 < ay0 || ay1 < by0)
		{
			return false;
		}

		//
		// 部分判定
		//
		Collider2d cb;
		// When only b is a wedge, this collider's box becomes the box under test, so the wedge
		// test below always pits one wedge against the other collider's box. When both are wedges,
		// only this collider's shape is used.
		if (fig == 2)
		{
			bx0 = ax0;
			bx1 = ax1;
			by0 = ay0;
			by1 = ay1;
			cb = b;
		}
		else
		{
			cb = this;
		}

		//
		// 部分判定
		//
		float cy = cb.ty_ + cb.owner_.WorldPos.y;
		// A box that spans the tip's height must overlap the wedge, because the horizontal overlap
		// was already confirmed.
		if (cy >= by0 && cy <= by1)
		{
			return true;
		}
		float cnx = cb.nx_;
		// cny picks the upper or lower slanted edge depending on whether the box lies above the
		// tip. A corner gives a negative dot product when it is on the wedge side of that edge;
		// for example nx=-50, cny=100 and a corner at dx=80, dy=30 give -1000, which is a hit.
		float cny = (by0 >= cy) ? cb.w_ : -cb.w_;

		float ax = cb.tx_ + cb.owner_.WorldPos.x;
		if ((bx0 - ax) * cnx + (by0 - cy) * cny < 0.0f) { return true; }
		if ((bx0 - ax) * cnx + (by1 - cy) * cny < 0.0f) { return true; }
		if ((bx1 - ax) * cnx + (by0 - cy) * cny < 0.0f) { return true; }
		if ((bx1 - ax) * cnx + (by1 - cy) * cny < 0.0f) { return true; }

		return false;
	}

	/// <summary>
	/// デバッグ表示
	/// </summary>
	/// <param name="col"></param>
	[System.Diagnostics.Conditional("SX_DEBUG")]
	public void Disp(Garrimex.ColorEx col, bool add_ingame_y = true)
	{
		// Disp draws relative to the camera and, unless add_ingame_y is false, adds the in-game
		// camera offset; calls are removed unless SX_DEBUG is defined.
		Vector3 wp = owner_.WorldPos + SpineManager.Camera;
		if (add_ingame_y) { wp.y += Config.IN_GAME_CAMERA_Y; }
		if (fig_ == 0)
		{
			Garrimex.Fig.Square.Disp(new Garrimex.Rect(wp.x + x_, wp.y + y_, w_, h_), col);
		}
		else
		{
			Garrimex.Position4 pos4 = new Garrimex.Position4(wp.x + x_, wp.y + y_, w_, h_);

			if (owner_.Front > 0.0f)
			{
				pos4.Y0 = pos4.Y3 = wp.y + ty_;
			}
			else
			{
				pos4.Y1 = pos4.Y2 = wp.y + ty_;
			}
			Garrimex.Fig.Square.Disp(ref pos4, col);
		}
	}
	
	/// <summary>
	/// デバッグログ
	/// </summary>
	[System.Diagnostics.Conditional("SX_DEBUG")]
	public void Log()
	{
	}
}
