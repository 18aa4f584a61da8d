/*
 * Base element of an AePlayer animation that keeps a four-corner screen quad, rebuilt from each
 * frame's transform data, and answers touch queries against it. Disp and UpdatePos both refresh
 * the quad through SetPosNormal by default, so touch results follow the last frame processed. The
 * virtual content properties ignore writes and return empty defaults; subclasses override only the
 * ones they hold.
 */
namespace Garrimex
{
	//AeTimelineからは扱わない
	public class AeLayer
	{
		public delegate void EventFunc();
		public delegate void PreDispFunc(AePlayer ae, ref AePlayer.FrameData dat);

		public PreDispFunc PreDisp;
		/// <summary>
		/// Clearing Active makes every touch property report false without changing the quad.
		/// </summary>
		public bool Active = true;
		public bool Visible = true;
		
		/// <summary>
		/// Corner data used for hit testing. SetPosNormal replaces it whole on each call, and it is
		/// passed by ref to the Touch checks.
		/// </summary>
		protected Position4 pos_ = new Position4(1080.0f, 0, 1, 0);

		
		public bool Tap
		{
			get
			{
				if (!Active) return false;
				return Touch.CheckTap(ref pos_);
			}
		}

		public bool Push
		{
			get
			{
				 if (!Active) return false;
				return Touch.CheckPush(ref pos_);
			}
		}

		public bool Edge
		{
			get
			{
				 if (!Active) return false;
				return Touch.CheckEdge(ref pos_);
			}
		}

		public bool LongTap
		{
			get
			{
				 if (!Active) return false;
				return Touch.CheckLongTap(ref pos_);
			}
		}

		public bool Flick
		{
			get
			{
				 if (!Active) return false;
				return Touch.CheckFlick(ref pos_);
			}
		}

		public bool Drag
		{
			get
			{
				 if (!Active) return false;
				return Touch.CheckDrag(ref pos_);
			}
		}

		public float X
		{ get { return pos_.X0; } }

		 public float Y
		{ get { return pos_.Y0; } }

		 /// <summary>
		 /// Width runs from corner 0 to corner 1 along x, and height from corner 0 to corner 2
		 /// along y. Rotation is ignored, and a flipped quad gives negative values.
		 /// </summary>
		 public float W
		{ get { return pos_.X1 - pos_.X0; } }

		 public float H
		{ get { return pos_.Y2 - pos_.Y0; } }

		public Position4 Pos
		{ get { return pos_; } }

		public bool CheckHit(float x, float y)
		{
			return pos_.CheckHit(x, y);
		}

		
		public virtual Atlas.Texture Texture
		{ set { } get { return null; } }

		public virtual UnityEngine.Texture UnityTexture
		{ set { } get { return null; } }

		public virtual string String
		{ set { } get { return string.Empty; } }

		public virtual long Number
		{ set { } get { return 0; } }

		public virtual double Decimal
		{ set { } get { return 0; } }

		public virtual ColorEx Color
		{ set { } get { return ColorEx.White; } }

		public virtual Text.Environment Environment
		{ set { } get { return null; } }

		public virtual AePlayer AePlayer
		{ set { } get { return null; } }
		
		public virtual AeLayer.EventFunc Event
		{ set { } get { return null; } }

		public virtual bool ZTest
		{ set { } get { return false; } }






		public virtual void Disp(AePlayer ae, ref AePlayer.FrameData dat)
		{
			SetPosNormal(ae, ref dat);
		}

		public virtual void Reset()
		{
		}

		public virtual void UpdatePos(AePlayer ae, ref AePlayer.FrameData dat)
		{
			SetPosNormal(ae, ref dat);
		}

		/// <summary>
		/// Corner 0 is the player position plus the frame offset (WX, WY). Corner 1 adds the X edge
		/// vector (XX, XY), corner 3 adds the Y edge vector (YX, YY), and corner 2 adds both. Flip
		/// H negates every x term and V negates every y term, which mirrors the quad around the
		/// player position. Example: NORMAL with ae.X 100, WX 10, XX 50 and YX 0 gives x0 110, x1
		/// 160, x2 160, x3 110; Flip H with the same data gives 90, 40, 40, 90. A Flip value
		/// outside the four cases leaves pos_ unchanged.
		/// </summary>
		protected void SetPosNormal(AePlayer ae, ref AePlayer.FrameData dat)
		{
			switch (ae.Flip)
			{
				case Flip.NORMAL:
					{
						float x0 = dat.WX + ae.X;
						float y0 = dat.WY + ae.Y;
						float x1 = dat.XX + x0;
						float y1 = dat.XY + y0;
						float x2 = dat.XX + dat.YX + x0;
						float y2 = dat.XY + dat.YY + y0;
						float x3 = dat.YX + x0;
						float y3 = dat.YY + y0;
						pos_ = new Position4(x0, y0, x1, y1, x2, y2, x3, y3);
					}
					break;
				case Flip.H:
					{
						float x0 = -dat.WX + ae.X;
						float y0 = dat.WY + ae.Y;
						float x1 = -dat.XX + x0;
						float y1 = dat.XY + y0;
						float x2 = -dat.XX - dat.YX + x0;
						float y2 = dat.XY + dat.YY + y0;
						float x3 = -dat.YX + x0;
						float y3 = dat.YY + y0;
						pos_ = new Position4(x0, y0, x1, y1, x2, y2, x3, y3);
					}
					break;
				case Flip.V:
					{
						float x0 = dat.WX + ae.X;
						float y0 = -dat.WY + ae.Y;
						float x1 = dat.XX + x0;
						float y1 = -dat.XY + y0;
						float x2 = dat.XX + dat.YX + x0;
						float y2 = -dat.XY - dat.YY + y0;
						float x3 = dat.YX + x0;
						float y3 = -dat.YY + y0;
						pos_ = new Position4(x0, y0, x1, y1, x2, y2, x3, y3);
					}
					break;
				case Flip.HV:
					{
						float x0 = -dat.WX + ae.X;
						float y0 = -dat.WY + ae.Y;
						float x1 = -dat.XX + x0;
						float y1 = -dat.XY + y0;
						float x2 = -dat.XX - dat.YX + x0;
						float y2 = -dat.XY - dat.YY + y0;
						float x3 = -dat.YX + x0;
						float y3 = -dat.YY + y0;
						pos_ = new Position4(x0, y0, x1, y1, x2, y2, x3, y3);
					}
					break;
			}
		}
	}
}
