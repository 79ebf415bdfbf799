/*
 * Plays a looping frame animation. AddFrame appends frames whose start times add up to a total
 * length, Process advances a clock that wraps at that length and picks the current frame, and
 * Render draws that frame only when the object is exactly an AnimatedObject.
 */
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
	/// <summary>
	/// Animated object - displays animation of some sort.
	/// </summary>
	public class AnimatedObject : ObjectBase
	{
		List<AnimationInfo> mAnimList;
		float mLength;

		float mCurrentTime;
		int mCurrentFrame;


		public AnimatedObject()
		{
			mAnimList = new List<AnimationInfo>();
			mLength = 0.0f;

			mCurrentTime = 0.0f;
			mCurrentFrame = 0;
		}


		protected override void Process(float _deltaTime)
		{
			// The step is capped at one full loop so the clock wraps at most once per call; with
			// no frames the length is 0 and the time stays at 0.
			if (_deltaTime > mLength)
			{
				_deltaTime = mLength;
			}

			mCurrentTime += _deltaTime;
			if (mCurrentTime > mLength)
			{
				mCurrentFrame = 0;
				mCurrentTime -= mLength;
			}
			if (mCurrentTime < 0.0f)
			{
				mCurrentTime = 0.0f;
			}
		
			if (mAnimList.Count > 0)
			{
				// The scan starts after the current frame and stops at the first later-starting
				// frame; with frames at 0, 0.2 and 0.5 and time 0.3, it lands on frame 1.
				for (int i = (mCurrentFrame + 1); i < mAnimList.Count; i++)
				{
					AnimationInfo checkInfo = mAnimList[i];

					if (checkInfo.TimeCode > mCurrentTime)
					{
						break;
					}
					else
					{
						mCurrentFrame = i;
					}
				}
			}

			base.Process (_deltaTime);
		}

		internal override void Render()
		{
			if (Manager == null) 
			{
				return;
			}

			if (GetType() == typeof(AnimatedObject))
			{
				if (mAnimList.Count > 0)
				{
					GfxSys gfx = (GfxSys)Manager.GfxSys;


					AnimationInfo info = mAnimList[mCurrentFrame];

					if (info.Bitmap != null)
					{
						gfx.Screen.DrawSprite(info.Bitmap, info.SourceArea, AbsoluteArea, Color, Rotation);
					}
				}
			}
		}

		public void AddFrame(Bitmap2D _bitmap, Rectangle2D<float> _sourceArea, float _time)
		{
			AnimationInfo info = new AnimationInfo();
			info.Bitmap = _bitmap;
			info.SourceArea = _sourceArea;
			// A frame's time code is the length before it was added; durations 0.2 and 0.3 give
			// time codes 0 and 0.2 and a length of 0.5.
			info.TimeCode = mLength;

			mLength += _time;

			mAnimList.Add(info);
		}

	}
}
