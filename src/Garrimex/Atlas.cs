namespace Garrimex
{
	/// <summary>
	/// A texture atlas: the sprites' sizes, read from bytes (stubs/Engine/ResConv.cs). Each sprite's
	/// Uv covers its whole texture.
	/// </summary>
	public class Atlas
	{
		public class Texture
		{
			public Position4 Uv = new Position4(0, 0, 1, 1);
			public float W, H;
		}

		private Texture[] textures_;

		public Atlas()
		{
		}

		public Atlas(byte[] bytes)
		{
			SetData(bytes);
		}

		/// <summary>The bytes that a loader read in the background; the atlas is Ready from now.</summary>
		public void SetDataAsync(byte[] bytes)
		{
			SetData(bytes);
		}

		private void SetData(byte[] bytes)
		{
			var r = new BinaryReader(bytes);
			textures_ = new Texture[r.GetInt()];
			for (int i = 0; i < textures_.Length; i++)
			{
				textures_[i] = new Texture { W = r.GetFloat(), H = r.GetFloat() };
			}
		}

		public bool Ready
		{
			get { return textures_ != null; }
		}

		public Texture this[int index]
		{
			get { return textures_[index]; }
		}

		public void Delete()
		{
			textures_ = null;
		}
	}
}
