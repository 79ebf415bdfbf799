using System;

namespace ObneZa.libfunc
{
	[Serializable()]
	public class UseCount
	{
		public enum CounterInterpretation
		{
			NotUsable,		// thing cannot be used. count not considered.
			IgnoreCount,	// count not considered. infinite use of thing.
			UsedUp,			// thing cannot be used if count is reached. thing will stay in place, though. Just no use.
			Reloadable,		// thing can be reloaded, even after count is reached.
			Deleted,		// Use used to delete this thing. Counts - then delete it.
		}

		public			CounterInterpretation		mCounterType;
		public			int							mCount;
		public			int							mMaxCount;

		public UseCount()
		{
			// A new counter is unusable, with no uses, until its fields are set.
			mCounterType		= CounterInterpretation.NotUsable;
			mCount				= 0;
			mMaxCount			= 0;
		}

		//copy constructor
		public UseCount(UseCount _obj)
		{
			// A null _obj throws here.
			mCounterType		= _obj.mCounterType;
			mCount				= _obj.mCount;
			mMaxCount			= _obj.mMaxCount;
		}

		public UseCount CopyMe()
		{
			return new UseCount(this);
		}

		//---------------------------------------------------------------------------
		/// <summary> Make use. If possible
		/// </summary>
		/// <remarks>
		///  Created 06.02.2012 13:51:51
		/// </remarks>
		//---------------------------------------------------------------------------
		public bool Use()
		{
			// this setup allows to call Use and CheckDeleteAfterUse.
			// to delete the obj that has used useCount after last use.	
			if (mCount < mMaxCount)
			{
				// The count rises without regard to mCounterType, and it never passes mMaxCount.
				mCount++;
				return true;
			}
			return false;
		}

		//---------------------------------------------------------------------------
		/// <summary> Check if this thing has been used to often.
		/// </summary>
		/// <remarks>
		///  Created 19.11.2011 16:12:08
		/// </remarks>
		//---------------------------------------------------------------------------
		public bool CheckDeleteAfterUse()
		{
				if (mCounterType != CounterInterpretation.Deleted)
					return false;
				
				// Only the Deleted type is ever due for deletion, once mCount reaches mMaxCount.
				// With mMaxCount 3, the third successful Use sets mCount to 3 and this returns
				// true.
				if (mCount >= mMaxCount)
						return true;
				return false;
		}

		public bool CheckUsable()
		{
			switch (mCounterType)
			{
				case CounterInterpretation.NotUsable :
						return false;
				case CounterInterpretation.IgnoreCount	:
					return true;

				case CounterInterpretation.UsedUp:
				case CounterInterpretation.Reloadable:
				case CounterInterpretation.Deleted:
						// These three types stay usable while uses remain. With mMaxCount 0 they
						// are never usable.
						if (mCount < mMaxCount)
								return true;
						break;
				default:
					break;
			}			
			return false;
		}
	
		
	}

}
