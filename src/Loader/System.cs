/*
 * Loads installed items through a small pool of reader slots, driven once a frame by a task.
 * Constructing a Request queues it in list_. System.Update walks the queue, gives a request a free
 * ReaderSlot on its first step, then calls its Update every frame until it calls End. End returns
 * the slot to the pool, and the request leaves the queue. A request that finds no free slot waits
 * for a later frame. Init fills the pool with LOADER_READER_MAX slots and starts the task.
 */
using System.Collections.Generic;

namespace Loader
{
	/// <summary>
	/// Runs the loading requests once a frame. A request holds one of the readers while it reads;
	/// the others wait for a free one.
	/// </summary>
	public static class System
	{
		/// <summary>
		/// Reads one installed item for a request; the bytes are handed over on the next check.
		/// </summary>
		public class ReaderSlot
		{
			private byte[] bytes_;

			public void ReadAsync(PkgType type, int id)
			{
				// The read finishes here; the bytes wait in bytes_ until the next CheckAsync hands
				// them over.
				bytes_ = AssetManager.Read(type, id);
			}

			/// <summary>The bytes once read, else null.</summary>
			public byte[] CheckAsync()
			{
				byte[] bytes = bytes_;
				// Cleared so each read is handed over once; a second check returns null.
				bytes_ = null;
				return bytes;
			}
		}

		public abstract class Request
		{
			private bool ended_;

			protected Request()
			{
				// The next System.Update picks the request up from here.
				list_.Add(this);
			}

			protected ReaderSlot Reader { get; private set; }

			public abstract void Update();

			protected void End()
			{
				ReturnReader();
				ended_ = true;
			}

			protected void ReturnReader()
			{
				if (Reader != null)
				{
					// Back in the pool, the slot lets a waiting request start; a second call does
					// nothing, since Reader is then null.
					free_.Push(Reader);
					Reader = null;
				}
			}

			/// <summary>
			/// first is true only on the request's first step, when it takes a slot; the result is
			/// true once End has run, and the caller then drops the request.
			/// </summary>
			internal bool Step(bool first)
			{
				if (first)
				{
					if (free_.Count == 0) { return false; }
					Reader = free_.Pop();
				}
				Update();
				return ended_;
			}
		}

		private static List<Request> list_ = new List<Request>();
		private static HashSet<Request> started_ = new HashSet<Request>();
		private static Stack<ReaderSlot> free_ = new Stack<ReaderSlot>();
		private static Garrimex.Task task_;

		/// <summary>Some request is still loading.</summary>
		public static bool Loading
		{
			get { return list_.Count > 0; }
		}

		public static void Init()
		{
			list_ = new List<Request>();
			started_ = new HashSet<Request>();
			free_ = new Stack<ReaderSlot>();
			for (int i = 0; i < Garrimex.Define.LOADER_READER_MAX; i++) { free_.Push(new ReaderSlot()); }
			task_ = new Garrimex.Task(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
			AePlayer.Init();
		}

		public static void OnDestroy()
		{
			if (task_ != null)
			{
				task_.Clear();
				task_ = null;
			}
			list_.Clear();
			AePlayer.OnDestroy();
		}

		public static void ChangeScene()
		{
			AePlayer.ChangeScene();
		}

		private static void Update()
		{
			// A copy is walked because ended requests are removed from list_ inside the loop.
			foreach (var req in list_.ToArray())
			{
				bool first = !started_.Contains(req);
				// A new request with no free slot is skipped and stays new until a slot is
				// returned.
				if (first && free_.Count == 0) { continue; }
				// Marked as started, so later steps do not take a second slot.
				started_.Add(req);
				if (req.Step(first))
				{
					list_.Remove(req);
					started_.Remove(req);
				}
			}
		}
	}

	public static class Bytes
	{
		public static Garrimex.BinaryReader Load(Id.Bytes id)
		{
			// Read at once, with no request or slot.
			return new Garrimex.BinaryReader(AssetManager.Read(PkgType.BYTES, (int)id));
		}
	}

	public static class Atlas
	{
		public static Garrimex.Atlas Load(Id.Atlas id)
		{
			return new Garrimex.Atlas(AssetManager.Read(PkgType.ATLAS, (int)id));
		}

		private static readonly Dictionary<Id.Atlas, Garrimex.Atlas> requested_ = new Dictionary<Id.Atlas, Garrimex.Atlas>();

		/// <summary>
		/// The atlas turns Ready once its bytes are read. An atlas requested again while it loads or
		/// is loaded (and not deleted) is the same atlas.
		/// </summary>
		public static Garrimex.Atlas LoadAsync(Id.Atlas id)
		{
			Garrimex.Atlas atlas;
			// A stored atlas is shared only while it is Ready or still pending; otherwise a new
			// atlas and request replace it in requested_.
			if (requested_.TryGetValue(id, out atlas) && (atlas.Ready || Request.Pending(atlas))) { return atlas; }
			atlas = new Garrimex.Atlas();
			requested_[id] = atlas;
			new Request(atlas, id);
			return atlas;
		}

		private class Request : System.Request
		{
			private static readonly HashSet<Garrimex.Atlas> pending_ = new HashSet<Garrimex.Atlas>();
			private readonly Garrimex.Atlas atlas_;
			private readonly Id.Atlas id_;
			private bool reading_;

			public static bool Pending(Garrimex.Atlas atlas)
			{
				return pending_.Contains(atlas);
			}

			public Request(Garrimex.Atlas atlas, Id.Atlas id)
			{
				atlas_ = atlas;
				id_ = id;
				// Kept in pending_ so LoadAsync can tell the atlas is still loading.
				pending_.Add(atlas);
			}

			public override void Update()
			{
				if (!reading_)
				{
					Reader.ReadAsync(PkgType.ATLAS, (int)id_);
					reading_ = true;
				}
				// ReadAsync has already stored the bytes, so they come back on the same step the
				// read starts.
				byte[] bytes = Reader.CheckAsync();
				if (bytes == null) { return; }
				atlas_.SetDataAsync(bytes);
				pending_.Remove(atlas_);
				End();
			}
		}
	}

	public static class Prefab
	{
		public static Garrimex.Prefab Load(Id.Prefab id)
		{
			var prefab = new Garrimex.Prefab(id.ToString());
			prefab.SetData(AssetManager.Read(PkgType.PREFAB, (int)id));
			return prefab;
		}

		/// <summary>The prefab turns Ready once its bytes are read.</summary>
		public static Garrimex.Prefab LoadAsync(Id.Prefab id)
		{
			// Prefabs are not shared: each call makes a new prefab and its own request.
			var prefab = new Garrimex.Prefab(id.ToString());
			new Request(prefab, id);
			return prefab;
		}

		private class Request : System.Request
		{
			private readonly Garrimex.Prefab prefab_;
			private readonly Id.Prefab id_;
			private bool reading_;

			public Request(Garrimex.Prefab prefab, Id.Prefab id)
			{
				prefab_ = prefab;
				id_ = id;
			}

			public override void Update()
			{
				if (!reading_)
				{
					Reader.ReadAsync(PkgType.PREFAB, (int)id_);
					reading_ = true;
				}
				byte[] bytes = Reader.CheckAsync();
				if (bytes == null) { return; }
				prefab_.SetData(bytes);
				End();
			}
		}
	}
}
