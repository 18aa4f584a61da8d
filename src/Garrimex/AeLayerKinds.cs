namespace Garrimex
{
	/// <summary>
	/// A layer that shows a string, or a number as its string.
	/// </summary>
	public class AeLayerText : AeLayer
	{
		protected bool reset_;
		protected long number_;
		private Text.Environment env_;
		private ColorEx color_;

		public AeLayerText(string str, Text.Environment env, ColorEx color)
		{
			Str = str;
			env_ = env;
			color_ = color;
		}

		protected string Str { get; set; }

		public override string String
		{
			set { Str = value; }
			get { return Str; }
		}

		public override long Number
		{
			set { number_ = value; Str = value.ToString(); }
			get { return number_; }
		}

		public override Text.Environment Environment
		{
			set { env_ = value; }
			get { return env_; }
		}

		public override ColorEx Color
		{
			set { color_ = value; }
			get { return color_; }
		}
	}

	/// <summary>
	/// A layer that shows one sprite of an atlas.
	/// </summary>
	public class AeLayerAtlas : AeLayer
	{
		public Atlas.Texture Tex;

		public AeLayerAtlas(Atlas.Texture tex)
		{
			Tex = tex;
		}

		public override Atlas.Texture Texture
		{
			set { Tex = value; }
			get { return Tex; }
		}

		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat)
		{
			SetPosAtlas(ae, ref dat);
			if (Tex != null)
			{
				ColorEx color = new ColorEx(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));
				Sprite.Disp(Tex, ref pos_, color, dat.Attr);
			}
		}

		/// <summary>The sprite fills the frame's quad.</summary>
		protected void SetPosAtlas(AePlayer ae, ref AePlayer.FrameData dat)
		{
			SetPosNormal(ae, ref dat);
		}
	}
}
