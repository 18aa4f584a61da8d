using System.Collections.Generic;

/// <summary>
/// Kinds of downloaded package; each holds its items by Id number.
/// </summary>
public enum PkgType
{
	AE,
	ATLAS,
	BYTES,
	PREFAB,
}

/// <summary>
/// The downloaded resources. The server's "manifest" lists each package with its item count (and
/// a digest, so a changed package no longer counts as installed), and
/// each item is the file PACKAGE/ID under the resource address. They are kept under DataPath
/// "res/" the same way, with the manifest written last, once everything is in.
/// </summary>
public static class AssetManager
{
	private const string MANIFEST = "manifest";
	private static Dictionary<PkgType, int> count_ = new Dictionary<PkgType, int>();
	private static string data_path_;

	public static bool Installed { get; private set; }

	/// <summary>The folder the installer was given, ending in "/".</summary>
	public static string DataPath
	{
		get { return data_path_ ?? Garrimex.File.DataPath; }
	}

	internal static string ResourceUrl { get; private set; }
	internal static string Manifest { get; private set; }

	private static string LocalPath(string name)
	{
		return DataPath + "res/" + name;
	}

	/// <summary>The installer's check: the server's manifest against what is here.</summary>
	internal static void Check(string res_url, string data_path, string manifest)
	{
		ResourceUrl = res_url;
		data_path_ = data_path;
		Manifest = manifest;
		count_ = Parse(manifest);
		byte[] local = Garrimex.File.Read(LocalPath(MANIFEST));
		Installed = local != null && System.Text.Encoding.UTF8.GetString(local) == manifest;
		foreach (var kv in count_)
		{
			for (int i = 0; Installed && i < kv.Value; i++) { Installed = Garrimex.File.Exist(LocalPath(kv.Key + "/" + i)); }
		}
	}

	private static Dictionary<PkgType, int> Parse(string manifest)
	{
		var dic = new Dictionary<PkgType, int>();
		foreach (var line in manifest.Split('\n'))
		{
			var p = line.Trim().Split(' ');
			if (p.Length >= 2) { dic[(PkgType)System.Enum.Parse(typeof(PkgType), p[0])] = int.Parse(p[1]); }
		}
		return dic;
	}

	public static int GetItemCount(PkgType type)
	{
		int n;
		return count_.TryGetValue(type, out n) ? n : 0;
	}

	public static byte[] Read(PkgType type, int id)
	{
		return Garrimex.File.Read(ItemPath(type, id));
	}

	internal static string ItemPath(PkgType type, int id)
	{
		return LocalPath(type + "/" + id);
	}

	/// <summary>
	/// Downloads every item of the manifest, then the manifest itself.
	/// </summary>
	public class FullInstall
	{
		private List<KeyValuePair<string, ServerReader.Request>> list_ = new List<KeyValuePair<string, ServerReader.Request>>();

		public bool Active { get; private set; }
		public int Now { get; private set; }
		public int Max { get; private set; }

		public float Progress
		{
			get { return Max == 0 ? 1 : (float)Now / Max; }
		}

		public void Start()
		{
			foreach (var kv in count_)
			{
				Garrimex.File.CreateDirectory(LocalPath(kv.Key.ToString()));
				for (int i = 0; i < kv.Value; i++)
				{
					string name = kv.Key + "/" + i;
					list_.Add(new KeyValuePair<string, ServerReader.Request>(name, ServerReader.Get(ResourceUrl + name)));
				}
			}
			Max = list_.Count;
			Now = 0;
			Active = true;
		}

		public void Update()
		{
			if (!Active) { return; }
			// The last item's count shows for a frame before the manifest ends the install.
			bool all = list_.Count == 0;
			foreach (var kv in list_.ToArray())
			{
				if (!kv.Value.Done) { continue; }
				Garrimex.File.Write(LocalPath(kv.Key), kv.Value.Bytes);
				list_.Remove(kv);
				Now++;
			}
			if (all)
			{
				Garrimex.File.Write(LocalPath(MANIFEST), System.Text.Encoding.UTF8.GetBytes(Manifest));
				Installed = true;
				Active = false;
			}
		}

		public void OnDestroy()
		{
			list_.Clear();
		}
	}
}
