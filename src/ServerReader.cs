/*
 * Get queues a Request, and the Update task that Init registers works the queue each frame. It
 * starts downloads, moves finished data into Bytes and Done, and removes the entry. A failure
 * keeps its entry but skips it until Retry clears every mark.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Downloads files from the resource server, at most Define.LOADER_LOADING_MAX at a time. A failed
/// download raises ServerError and waits for its Retry.
/// </summary>
public static class ServerReader
{
	public class Request
	{
		public string Url;
		public byte[] Bytes;
		public bool Done;
		internal UnityWebRequest uwr_;
		internal bool failed_;
	}

	private static List<Request> list_ = new List<Request>();
	private static Garrimex.Task task_;

	public static void Init()
	{
		list_ = new List<Request>();
		if (task_ != null) { task_.Clear(); }
		task_ = new Garrimex.Task(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
	}

	public static Request Get(string url)
	{
		var req = new Request { Url = url };
		list_.Add(req);
		return req;
	}

	internal static void Retry()
	{
		foreach (var req in list_) { req.failed_ = false; }
	}

	private static void Update()
	{
		int loading = 0;
		// A copy is walked because finished requests are removed from list_ inside the loop.
		foreach (var req in list_.ToArray())
		{
			if (req.failed_) { continue; }
			if (req.uwr_ == null)
			{
				// Requests already running count toward the limit first, so a new one starts only
				// in list order while fewer than the limit are running.
				if (loading >= Garrimex.Define.LOADER_LOADING_MAX) { continue; }
				req.uwr_ = UnityWebRequest.Get(req.Url);
				req.uwr_.Send();
			}
			loading++;
			if (!req.uwr_.isDone) { continue; }
			if (req.uwr_.isError || req.uwr_.responseCode != 200)
			{
				req.uwr_.Dispose();
				req.uwr_ = null;
				req.failed_ = true;
				ServerError.Set();
				continue;
			}
			req.Bytes = req.uwr_.downloadHandler.data;
			req.uwr_.Dispose();
			req.Done = true;
			list_.Remove(req);
		}
	}
}
