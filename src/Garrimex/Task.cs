using System.Collections.Generic;

namespace Garrimex
{
	/// <summary>
	/// Order in which the frame's tasks run: lower first. The active scene's UpdateMain runs at
	/// USER_SCENE_MAIN, after the system tasks and before the popups.
	/// </summary>
	public enum Priority
	{
		SYSTEM_SCENE_MAIN,
		USER_SCENE_MAIN,
		USER_READY,
		USER_SPINE_UPDATE,
		USER_OVER_SPINE_UPDATE,
		USER_PUPUP_UPDATE,
	}

	/// <summary>
	/// A function called once a frame until cleared. Tasks added while the frame's tasks run start
	/// on the next frame.
	/// </summary>
	public class Task
	{
		public delegate void Func();

		private static readonly List<Task> list_ = new List<Task>();
		private static Task current_;
		private readonly Func func_;
		private readonly Priority priority_;
		private bool cleared_;

		public Task(Func func, Priority priority)
		{
			func_ = func;
			priority_ = priority;
			// Insert after every task of the same or a lower priority, so equal ones keep their order.
			int i = list_.FindLastIndex(t => t.priority_ <= priority) + 1;
			list_.Insert(i, this);
		}

		public static Task Create(Func func, Priority priority)
		{
			return new Task(func, priority);
		}

		public void Clear()
		{
			cleared_ = true;
			list_.Remove(this);
		}

		/// <summary>Clears the task that is running now.</summary>
		public static void ClearSelf()
		{
			if (current_ != null) { current_.Clear(); }
		}

		/// <summary>Runs every task once, in priority order.</summary>
		public static void Run()
		{
			foreach (var t in list_.ToArray())
			{
				if (t.cleared_) { continue; }
				current_ = t;
				t.func_();
			}
			current_ = null;
		}

		/// <summary>Drops every task, for a new start.</summary>
		public static void ClearAll()
		{
			list_.Clear();
		}
	}
}
