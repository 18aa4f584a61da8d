using UnityEngine;


namespace OutFrame
{
	/// <summary>
	/// Base for frames that slide horizontally on or off screen over about 0.25 seconds.
	/// </summary>
	public class InOutFrame : BaseFrame
	{
		public const float TIME = 0.25f;

		protected InOutFrame( Garrimex.Atlas atlas, Id.Ae id ) : base( atlas, id )
		{
			IsMoving		= false;
			X		= 0.0f;
		}


//*************************************************
// プロパティ
//*************************************************
	//描画位置
		protected float X {
			get;
			private set;
		}

	// 動いているか?
		public bool IsMoving {
			get;
			set;
		}


//*************************************************
// 画面内への移動を開始する
//*************************************************
		public void In( float x )
		{
			// x is a fraction of a 1080-unit width. For example, 0.5 slides by 540 units.
			add_ = Garrimex.Define.DISP_W * x;
			X		= base_ = -add_;
			time_	= 0;
			sin_	= true;
			IsMoving = true;
		}


//*************************************************
// 画面外への移動を開始する
//*************************************************
		public void Out( float x )
		{
			// Slides from 0 to add_. A positive x moves the frame right and a negative x moves it
			// left.
			add_ = Garrimex.Define.DISP_W * x;
			X		= base_ = 0;
			time_	= 0;
			sin_	= false;
			IsMoving = true;
		}

	
//*************************************************
// 座標の更新
//*************************************************
		public void UpdatePos()
		{
			// Scaled by 4, so a full move takes 0.25 seconds, matching TIME. Unscaled time keeps
			// the slide running while time scale is 0.
			time_		+= Time.unscaledDeltaTime * 4.0f;

			if( time_ > 1 )
			{
				time_ = 1;
				IsMoving = false;
			}

			// 0x4000 maps a time_ of 1 to a quarter turn in Garrimex.Math's angle units,
			// taking t from 0 to 1. Sin eases out on entry and 1 - Cos eases in on exit.
			float t	= sin_ ?
					  Garrimex.Math.Sin( time_ * 0x4000 ) :
					  1.0f - Garrimex.Math.Cos( time_ * 0x4000 );

			X		= base_ + add_ * t;
		}


//*************************************************
// メンバー変数
//*************************************************
		float	add_;	// なだらかな動きに使う
		float	base_;	// なだらかな動きに使う
		float	time_;	// なだらかな動きに使う
		bool	sin_;	// Sin カーブで動いてるか?
	}
}
