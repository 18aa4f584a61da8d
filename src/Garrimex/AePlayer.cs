using System.Collections.Generic;

namespace Garrimex
{
	/// <summary>
	/// Plays a layered animation read from bytes (layout in stubs/Engine/ResConv.cs): its layers
	/// (plain, image or text, each with its rectangle), its frame count and the sections that
	/// Play(start, end) plays. Each Disp moves one frame on, gives every layer its quad (which the
	/// layer's touch checks use) and queues the player for drawing.
	/// </summary>
	public class AePlayer : DrawObject
	{
		public struct FrameData
		{
			public float WX, WY, XX, XY, YX, YY;
			public ColorEx Color;
			public Attribute Attr;
		}

		public Flip Flip = Flip.NORMAL;
		public bool Loop = true;
		public float Alpha = 1.0f;
		public float X, Y;

		private AeLayer[] layers_;
		private FrameData[] frame_data_;
		private string[] names_;
		private int[] tex_;
		private int frames_;
		private int[,] sections_;
		private byte[] pending_;
		private Atlas atlas_;
		private bool playing_;
		private int frame_, first_, last_, loop_first_;

		/// <summary>The animation's name, as the data gives it.</summary>
		public string Name { get; private set; }

		public static AePlayer Create()
		{
			return new AePlayer();
		}

		public static AePlayer Create(byte[] bytes, Atlas atlas)
		{
			var ae = new AePlayer();
			ae.SetData(bytes, atlas);
			return ae;
		}

		public static AePlayer CreateAsync(byte[] bytes, Atlas atlas)
		{
			var ae = new AePlayer();
			ae.SetDataAsync(bytes, atlas);
			return ae;
		}

		/// <summary>The data is read on the first Ready check once the atlas is ready.</summary>
		public void SetDataAsync(byte[] bytes, Atlas atlas)
		{
			pending_ = bytes;
			atlas_ = atlas;
		}

		private void SetData(byte[] bytes, Atlas atlas)
		{
			atlas_ = atlas;
			var r = new BinaryReader(bytes);
			Name = r.GetString();
			frames_ = r.GetInt();
			sections_ = new int[r.GetInt(), 2];
			for (int i = 0; i < sections_.GetLength(0); i++)
			{
				sections_[i, 0] = r.GetInt();
				sections_[i, 1] = r.GetInt();
			}
			int count = r.GetInt();
			layers_ = new AeLayer[count];
			frame_data_ = new FrameData[count];
			names_ = new string[count];
			tex_ = new int[count];
			for (int i = 0; i < count; i++)
			{
				names_[i] = r.GetString();
				int kind = r.GetInt();
				int tex = tex_[i] = r.GetInt();
				float x = r.GetFloat(), y = r.GetFloat(), w = r.GetFloat(), h = r.GetFloat();
				string text = r.GetString();
				frame_data_[i] = new FrameData { WX = x, WY = y, XX = w, XY = 0, YX = 0, YY = h, Color = ColorEx.White, Attr = Attribute.NORMAL };
				switch (kind)
				{
					case 1: layers_[i] = new AeLayerAtlas(atlas != null && atlas.Ready ? atlas[tex] : null); break;
					case 2: layers_[i] = new AeLayerText(text, new Text.Environment(Define.TEXT_SIZE, UnityEngine.TextAlignment.Center), ColorEx.White); break;
					default: layers_[i] = new AeLayer(); break;
				}
			}
			playing_ = false;
			frame_ = 0;
			// The layers have their places before the first draw, so a range can be measured.
			for (int i = 0; i < count; i++) { layers_[i].UpdatePos(this, ref frame_data_[i]); }
		}

		public bool Ready
		{
			get
			{
				if (layers_ == null && pending_ != null && (atlas_ == null || atlas_.Ready))
				{
					SetData(pending_, atlas_);
					pending_ = null;
				}
				return layers_ != null;
			}
		}

		public AeLayer this[int index]
		{
			get { return layers_[index]; }
			set { layers_[index] = value; }
		}

		public AeLayer this[string name]
		{
			get { return layers_[System.Array.IndexOf(names_, name)]; }
		}

		public bool CheckLayerName(string name)
		{
			return names_ != null && System.Array.IndexOf(names_, name) >= 0;
		}

		/// <summary>The layers with their names, for a reader of the screen.</summary>
		public IEnumerable<KeyValuePair<string, AeLayer>> Layers
		{
			get
			{
				for (int i = 0; layers_ != null && i < layers_.Length; i++) { yield return new KeyValuePair<string, AeLayer>(names_[i], layers_[i]); }
			}
		}

		/// <summary>The whole animation once, or over again while Loop is set.</summary>
		public void Play()
		{
			first_ = loop_first_ = 0;
			last_ = frames_ - 1;
			frame_ = 0;
			playing_ = true;
		}

		/// <summary>Section start, then section end, which repeats while Loop is set.</summary>
		public void Play(int start, int end)
		{
			first_ = sections_[start, 0];
			loop_first_ = sections_[end, 0];
			last_ = sections_[end, 1];
			frame_ = first_;
			playing_ = true;
			if (sections_[start, 1] + 1 != loop_first_) { jump_at_ = sections_[start, 1]; } else { jump_at_ = -1; }
		}

		private int jump_at_ = -1;

		public void Stop()
		{
			playing_ = false;
		}

		/// <summary>True once a play that does not loop has shown its last frame.</summary>
		public bool EndFrame
		{
			get { return layers_ != null && !Loop && frame_ >= last_; }
		}

		public void Delete()
		{
			layers_ = null;
			pending_ = null;
			atlas_ = null;
			playing_ = false;
		}

		public new void Disp()
		{
			if (!Ready) { return; }
			for (int i = 0; i < layers_.Length; i++)
			{
				var layer = layers_[i];
				var atlas_layer = layer as AeLayerAtlas;
				if (atlas_layer != null && atlas_layer.Tex == null && atlas_ != null && atlas_.Ready && atlas_layer.GetType() == typeof(AeLayerAtlas))
				{
					atlas_layer.Tex = atlas_[tex_[i]];
				}
				if (layer.Visible) { layer.Disp(this, ref frame_data_[i]); }
				else { layer.UpdatePos(this, ref frame_data_[i]); }
			}
			base.Disp();
			Step();
		}

		private void Step()
		{
			if (!playing_) { return; }
			if (frame_ == jump_at_) { frame_ = loop_first_; jump_at_ = -1; return; }
			if (frame_ < last_) { frame_++; }
			else if (Loop) { frame_ = loop_first_; }
		}

		public override void Draw()
		{
		}
	}
}
