/*
 * Draws an atlas layer in monochrome, scaling the frame alpha by the player's alpha; with no
 * texture it only positions the layer.
 */
using Garrimex;

////////////////////////////////////////////////////////////////
//
// アトラスモノクロ
//
public class AeLayerMono : AeLayerAtlas
{
	/*===========================================================*/
	// コンストラクタ
	public AeLayerMono(Atlas.Texture tex) : base(tex)
	{
	}

	// 表示処理
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat)
	{
		if(Tex == null)
		{
			SetPosNormal(ae, ref dat);
			return;
		}

		SetPosAtlas(ae, ref dat);
		// For example, a frame alpha of 200 with a player alpha of 0.5 gives 100.
		ColorEx color = new ColorEx(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));

		Sprite.Disp(Tex, ref pos_, color, Attribute.MONOCHROME);
	}
}
