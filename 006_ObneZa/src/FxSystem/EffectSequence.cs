using System;
using System.Runtime.InteropServices;
using Phase.NET.GfxBase;
using ObneZa.Interfaces;
using ObneZa.Defines;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// EffectSequence.cs
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	
				
	[Serializable]
	public class	EffectSequence : EffectMulti
	{
		
		/* ********************************* oo constructors ********************************** */
		#region Constructors
		
		/// <summary>default constructor</summary>
		/// <returns>nothing</returns>
		public	EffectSequence()
		{
			// No sorting: effects play in the order they were added.
			mEffects.SortMode = EffectList<Effect>.eSortMode.None;
			mEffects.TimeMode = EffectList<Effect>.eTimeMode.Sequence;
		}
		
		#endregion // Constructors
		

		/// <summary>
		/// processes the current effect of the sequence; when it is done,
		/// the next queued effect takes over. If none is left, the sequence is done.
		/// </summary>
		/// <param name="_timedelta">the time passed since the last call</param>
		/// <returns>nothing</returns>
		public
		override
		void _Process( float _timedelta )
		{
			base._Process(_timedelta);
			
			// Takes the next effect off the front. The list shrinks as the sequence runs.
			if (mCurrentEffect == null && mEffects != null && mEffects.Count > 0)
			{
				mCurrentEffect = mEffects[0];
				mEffects.RemoveAt(0);
			}

			// An empty sequence ends on its first process.
			if (mCurrentEffect == null)
			{
				this.OnIsDone();
				return;
			}

			// Moves straight to the next effect in the same step. Each nested call drops one
			// finished effect, so the recursion ends when the list is empty.
			if (mCurrentEffect.IsDone)
			{
				mCurrentEffect = null;
				_Process(_timedelta);
				return;
			}

			// The child clamps the delta to 0.1 again itself.
			mCurrentEffect.Process(_timedelta);
		}

		/// <summary>
		/// the callback over which the individual effect will be rendered.
		/// derived classes can override this to insert rendering stuff
		/// before or after render of the contained effects
		/// </summary>
		/// <param name="_gfx">the graphics system to use</param>
		/// <param name="_layer">the renderlayer to render to</param>
		/// <returns>nothing</returns>
		protected
		override
		void _Render( IGfxSys _gfx, RenderLayer _layer )
		{
			base._Render(_gfx, _layer);
			
			if (mCurrentEffect != null)
			{
				mCurrentEffect.Render(_gfx, _layer);
			}
		}



		/// <summary>
		/// the callback to run before deleting ourselves - to do *some*thing
		/// before dying.
		/// </summary>
		/// <param name="_forced">the deletion was forced from outside (e.g. while resetting
		/// or hacking. so we might not want to act as appropriately as we usually would
		/// because this is no "natural" deletion.)</param>
		/// <returns>nothing</returns>
		protected
		override
		void _OnTimeOut( bool _forced )
		{
			base._OnTimeOut(_forced);
			if (mCurrentEffect != null)
			{
				mCurrentEffect.OnTimeOut(_forced);
			}
			// Cleared so a later _Process would start the next queued effect, not the stopped one.
			mCurrentEffect = null;
		}


		
		/// <summary>
		/// gets the total time this effect runs. Usually this should be FxBase.TimeOut, but
		/// some effects with their own timing might not follow these
		/// </summary>
		/// <returns>the total time the effect runs (if the ! IsInfite flag is set)</returns>
		public
		override
		float GetTotalTime()
		{
			// Only the current and queued effects count, so the total shrinks as the sequence
			// advances.
			float sum = (mCurrentEffect != null) ? mCurrentEffect.GetTotalTime() : 0f;
			
			foreach (Effect effect in mEffects)
			{
				sum += effect.GetTotalTime();
			}

			return sum;
		}


		/******************************** oo ivars **************************************/
		#region Instance Variables
		
		private Effect mCurrentEffect;

		#endregion
	}

}
