/*
 * Creates AE animation players from the AE package, either at once or through a per-frame Request
 * state machine. When recycle is set, the raw bytes for each id are cached in item_. ChangeScene
 * sizes item_ to the package's item count, so Init or ChangeScene must run before any load, and
 * every ChangeScene empties the cache. The Loading flag lets a second async request wait for
 * another request's read instead of reading the same bytes again.
 */
using UnityEngine;
using Garrimex;

namespace Loader
{
	public class AePlayer
	{
		private struct Item
		{
			public byte[] Bytes;
			public bool Loading;			// 読み込み中
		}

		/// <summary>
		/// Indexed by the Id.Ae value. It is null until Init or ChangeScene and is cleared by
		/// OnDestroy.
		/// </summary>
		private static Item[] item_ = null;

        /// <summary>
        /// Uses cached bytes when present. Otherwise it reads them now and stores them only when
        /// recycle is true.
        /// </summary>
        public static Garrimex.AePlayer Load(Id.Ae id, Garrimex.Atlas atlas, bool recycle = false)
		{
			var bytes = item_[(int)id].Bytes;
			if (bytes == null)
			{
				bytes = AssetManager.Read(PkgType.AE, (int)id);
				if (recycle) { item_[(int)id].Bytes = bytes; }
			}
            return Garrimex.AePlayer.Create(bytes, atlas);
        }

        /// <summary>
        /// Returns an empty player at once; the Request fills it later through SetDataAsync.
        /// </summary>
        public static Garrimex.AePlayer LoadAsync(Id.Ae id, Garrimex.Atlas atlas, bool recycle = false)
		{
            var ae = Garrimex.AePlayer.Create();
            new Request(ae, id, atlas, recycle);
			return ae;
		}

        public class Request : System.Request
        {
            enum State
            {
                START,
                READING_OTHER,
                READING,
                CREATE,
                WAIT,
                END
            }

            private Garrimex.AePlayer ae_;
            private Garrimex.Atlas atlas_;
            private Id.Ae id_;
            private byte[] bytes_;
            private bool recycle_;
            private State state_ = State.START;

            public Request(Garrimex.AePlayer ae, Id.Ae id, Garrimex.Atlas atlas, bool recycle)
            {
                ae_ = ae;
                atlas_ = atlas;
                id_ = id;
                recycle_ = recycle;
            }

            public override void Update()
            {
                // Steps through states within one call until a state has to wait, so several steps
                // can finish in the same frame. A waiting state returns and resumes on the next
                // call.
                while (true)
                {
                    switch (state_)
                    {
                        case State.START:
                            byte[] bytes = item_[(int)id_].Bytes;
                            if (bytes != null)
                            {
                                // 格納済みだった
                                bytes_ = bytes;
                                ReturnReader();
                                state_ = State.CREATE;
                            }
                            else if (item_[(int)id_].Loading)
                            {
                                // 別の人が読み込み中だった
                                ReturnReader();
                                // Only a recycling request sets Loading, and that request stores
                                // its bytes when its read finishes, which ends this wait.
                                state_ = State.READING_OTHER;
                            }
                            else
                            {
                                // 読み始めた
                                Reader.ReadAsync(PkgType.AE, (int)id_);
                                // Only recycling requests mark Loading, because only they publish
                                // bytes for others to wait on.
                                if (recycle_) { item_[(int)id_].Loading = true; }
                                state_ = State.READING;
                            }
                            break;

                        case State.READING_OTHER:
                            bytes_ = item_[(int)id_].Bytes;
                            if (bytes_ == null) { return; }
                            state_ = State.CREATE;
                            break;

                        case State.READING:
                            bytes_ = Reader.CheckAsync();
                            if (bytes_ == null) { return; }
                            if (recycle_) { item_[(int)id_].Bytes = bytes_; }  // 読んだデータはここに入れて、次はここから取る
                            ReturnReader();
                            state_ = State.CREATE;
                            break;

                        case State.CREATE:
                            // Waits for the atlas before handing over the bytes. The references
                            // are then dropped so the request no longer holds them.
                            if (atlas_.Ready == false) { return; }
                            ae_.SetDataAsync(bytes_, atlas_);
                            bytes_ = null;
                            atlas_ = null;
                            state_ = State.WAIT;
                            break;

                        case State.WAIT:
                            // The request ends only after the player reports Ready.
                            if (ae_.Ready == false) { return; }
                            ae_ = null;
                            state_ = State.END;
                            break;

                        case State.END:
                            End();
                            return;
                    }
                }
            }
        }

        public static void Init()
        {
            ChangeScene();
        }

        public static void OnDestroy()
        {
            item_ = null;
        }

        public static void ChangeScene()
        {
            // A fresh array drops every cached byte block and Loading flag.
            item_ = new Item[AssetManager.GetItemCount(PkgType.AE)];
        }

    }
}
