/// <summary>
/// A scrolling list in a page: rows of frame_height_ stacked downward from the top of the range
/// layer, moved by the swipe.
/// </summary>
public abstract class BaseTab
{
	protected Garrimex.AeLayer range_roll_;
	protected Swipe swipe_;
	protected bool is_ready_;
	protected float frame_height_;
	protected int item_count_;

	/// <summary>Init has given the tab its range; a page may switch to a tab before that.</summary>
	public bool Initialised
	{
		get { return swipe_ != null; }
	}

	public virtual void Init(Garrimex.AeLayer range_layer)
	{
	}

	public virtual void Destroy()
	{
		is_ready_ = false;
	}

	public virtual void Start()
	{
	}

	public virtual void End()
	{
	}

	public virtual void Update()
	{
		if (is_ready_) { swipe_.Update(); }
	}

	public virtual void Disp()
	{
	}

	/// <summary>The range shows 1 / rate rows.</summary>
	protected void SwipeInit(Garrimex.AeLayer range_layer, float rate)
	{
		range_roll_ = range_layer;
		frame_height_ = range_layer.H * rate;
		swipe_ = new Swipe();
	}

	protected void SetItemCount(int count, int disp_count)
	{
		item_count_ = count;
		swipe_.Set(frame_height_, disp_count, count, range_roll_, swipe_.Pos);
	}

	/// <summary>Where the first row's bottom stands: the top row of the range, moved by the swipe.</summary>
	protected float SwipeY
	{
		get { return range_roll_.Y + range_roll_.H - frame_height_ + swipe_.Pos; }
	}

	/// <summary>A row standing at y shows inside the range.</summary>
	protected bool IsDispRange(float y)
	{
		return y + frame_height_ > range_roll_.Y && y < range_roll_.Y + range_roll_.H;
	}

	/// <summary>The touch is inside the range.</summary>
	protected bool SwipeAreaTouchCheck()
	{
		return range_roll_.CheckHit(Garrimex.Touch.X(), Garrimex.Touch.Y());
	}
}

/// <summary>
/// A list tab whose rows are drawn by DISP_COUNT frames of one kind, each frame drawing the row
/// that stands in its place as the list scrolls.
/// </summary>
public abstract class FrameTab<T> : BaseTab where T : OutFrame.BaseFrame
{
	protected const int DISP_COUNT = 5;

	protected readonly T[] frames_ = new T[DISP_COUNT];

	protected FrameTab(System.Func<T> create)
	{
		for (int i = 0; i < DISP_COUNT; ++i) { frames_[i] = create(); }
	}

	public override void Destroy()
	{
		foreach (var f in frames_) { f.Destroy(); }
		base.Destroy();
	}

	/// <summary>
	/// Each row that stands in the range is set on the next frame, which draws it there; the
	/// frames left over are set to null. Then the scroll bar.
	/// </summary>
	protected void DispRows<D>(System.Collections.Generic.IEnumerable<D> rows, System.Action<T, D> set) where D : class
	{
		int i = 0;
		float y = SwipeY;
		foreach (var row in rows)
		{
			if (i < DISP_COUNT && IsDispRange(y))
			{
				set(frames_[i], row);
				frames_[i++].Disp(y);
			}
			y -= frame_height_;
		}
		for (; i < DISP_COUNT; ++i) { set(frames_[i], null); }
		swipe_.DispScrollBar();
	}
}
