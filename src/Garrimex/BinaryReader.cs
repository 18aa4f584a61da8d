using System.Text;

namespace Garrimex
{
	/// <summary>
	/// Reads ints, floats and strings in order from bytes laid out as stubs/Engine/ResConv.cs
	/// describes: little-endian int32 and float32, strings as an int32 byte count and UTF-8.
	/// </summary>
	public class BinaryReader
	{
		private readonly byte[] bytes_;
		public int Pos;

		public BinaryReader(byte[] bytes)
		{
			bytes_ = bytes;
		}

		/// <summary>A packaged file under Resources.</summary>
		public BinaryReader(string resource_path)
			: this(UnityEngine.Resources.Load<UnityEngine.TextAsset>(resource_path).bytes)
		{
		}

		public int GetInt()
		{
			int v = System.BitConverter.ToInt32(bytes_, Pos);
			Pos += 4;
			return v;
		}

		public float GetFloat()
		{
			float v = System.BitConverter.ToSingle(bytes_, Pos);
			Pos += 4;
			return v;
		}

		public string GetString()
		{
			int len = GetInt();
			string s = Encoding.UTF8.GetString(bytes_, Pos, len);
			Pos += len;
			return s;
		}
	}
}
