namespace OutFrame
{
	/// <summary>
	/// A row of a list: its own animation, moved to the row's place when drawn.
	/// </summary>
	public abstract class BaseFrame
	{
		protected const float SPINE_ICON_SIZE = 0.4f;

		protected Garrimex.Atlas atlas_;
		protected Garrimex.AePlayer ae_;

		protected BaseFrame(Garrimex.Atlas atlas, Id.Ae id)
		{
			atlas_ = atlas;
			ae_ = Loader.AePlayer.Load(id, atlas, true);
			ae_.Loop = false;
			ae_.Play();
		}

		public virtual void Destroy()
		{
			Clear();
		}

		public virtual void Update()
		{
		}

		public virtual void Disp(float pos)
		{
			ae_.Y = pos;
			ae_.Disp();
		}

		protected void Clear()
		{
			if (ae_ != null)
			{
				ae_.Delete();
				ae_ = null;
			}
		}
	}
}
