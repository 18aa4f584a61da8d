/*
 * Draws an atlas layer as a gauge cut to Rate. It moves the edges of both the screen quad and its
 * UV rectangle by the same fraction, so the texture is cropped rather than squashed. Direction 0
 * cuts horizontally and 1 vertically, IsReverse fixes the opposite edge, and any other Direction
 * draws the full quad.
 */
using Garrimex;

namespace Util
{
	public class AeLayerGauge : AeLayerAtlas
	{
		/* メンバ変数 */
        protected float rate_;

		public int Direction;
		public bool IsReverse;  // 逆再生

		/*===========================================================*/
		// プロパティ

		// ゲージ比率
		public float Rate
		{
            get { return rate_; }

			set
			{
				// Out-of-range values are clamped: 1.5 becomes 1 and -0.2 becomes 0.
				if(value > 1.0f)
				{
                    rate_ = 1.0f;
				}
				else if(value < 0.0f)
				{
                    rate_ = 0.0f;
				}
				else
				{
					rate_ = value;
				}
			}
		}

		/*===========================================================*/
		// コンストラクタ
		public AeLayerGauge(Atlas.Texture tex) : base(tex)
		{
		}

		public AeLayerGauge(AeLayer layer) : base(null)
		{
			// Copies the texture of the given layer, read as an AeLayerAtlas.
			Tex = (layer as AeLayerAtlas).Tex;
		}

		// 表示処理
		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat)
		{
			if(Tex == null) return;

			SetPosAtlas(ae, ref dat);
			ColorEx color = new ColorEx(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));

			// UV座標を変更する
			Position4 uv = Tex.Uv;

			// 基本は右なので逆を実装
			if(!IsReverse)
			{
				switch(Direction)
				{
					case 0:	// 右から左
                        // With X0 at 10, X2 at 110 and a rate of 0.25, the moving edge lands at
                        // 35.
                        pos_.X1 = pos_.X2 = pos_.X0 + (pos_.X2 - pos_.X0) * rate_;
						uv.X1 = uv.X2 = uv.X0 + (uv.X2 - uv.X0) * rate_;
						break;

					case 1:	// 上から下
						pos_.Y2 = pos_.Y3 = pos_.Y0 + (pos_.Y3 - pos_.Y0) * rate_;
						uv.Y2 = uv.Y3 = uv.Y0 + (uv.Y3 - uv.Y0) * rate_;
						break;
				}
			}
			else
			{
				switch(Direction)
				{
					case 0:	// 左から右
						pos_.X0 = pos_.X3 = pos_.X1 - (pos_.X1 - pos_.X0) * rate_;
						uv.X0 = uv.X3 = uv.X1 - (uv.X1 - uv.X0) * rate_;
						break;

					case 1:	// 下から上
						pos_.Y0 = pos_.Y1 = pos_.Y3 - (pos_.Y3 - pos_.Y0) * rate_;
						uv.Y0 = uv.Y1 = uv.Y3 - (uv.Y3 - uv.Y0) * rate_;
						break;
				}
			}

			Sprite.Disp(Tex, ref pos_, ref uv, color, dat.Attr);
		}
	}
}
