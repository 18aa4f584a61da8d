namespace Loader
{
	/// <summary>
	/// Atlases packaged in the app, read at once.
	/// </summary>
	public static class PkgAtlas
	{
		public static Garrimex.Atlas Load(Id.PkgAtlas id)
		{
			var ta = UnityEngine.Resources.Load<UnityEngine.TextAsset>(Data.PkgAtlasList[(int)id]);
			return new Garrimex.Atlas(ta.bytes);
		}
	}

	/// <summary>
	/// Animations packaged in the app, read at once.
	/// </summary>
	public static class PkgAePlayer
	{
		public static Garrimex.AePlayer Load(Id.PkgAe id, Garrimex.Atlas atlas)
		{
			var ta = UnityEngine.Resources.Load<UnityEngine.TextAsset>(Data.PkgAeList[(int)id]);
			return Garrimex.AePlayer.Create(ta.bytes, atlas);
		}
	}
}
