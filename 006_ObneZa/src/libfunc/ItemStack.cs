using System;

namespace ObneZa.libfunc
{
/// <summary>
/// How many items of one template an item object stands for, and how many it may take.
/// </summary>
[Serializable()]
public class ItemStack
{
	public enum StackType
	{
		NoStack,		// a single item, does not stack
		RangedStack,	// stacks up to StackCountMax
		UnlimitedStack	// stacks without limit
	}

	private StackType mStackType;
	private int mStackCount;
	private int mStackCountMax;

	public StackType StackTypeValue { get { return mStackType; } set { mStackType = value; } }
	public int StackCount { get { return mStackCount; } set { mStackCount = value; } }
	public int StackCountMax { get { return mStackCountMax; } set { mStackCountMax = value; } }

	public ItemStack()
	{
		mStackType = StackType.NoStack;
		mStackCount = 0;
		mStackCountMax = 1;
	}

	public ItemStack(ItemStack _obj)
	{
		mStackType = _obj.mStackType;
		mStackCount = _obj.mStackCount;
		mStackCountMax = _obj.mStackCountMax;
	}

	public ItemStack CopyMe()
	{
		return new ItemStack(this);
	}

	public bool CheckIsStackable()
	{
		return mStackType != StackType.NoStack;
	}

	/// <summary>
	/// adds _count items to the stack if the stack can take them
	/// </summary>
	/// <returns>true if added</returns>
	public bool Add(int _count)
	{
		int max;
		switch (mStackType)
		{
			case StackType.RangedStack:
				max = mStackCountMax;
				break;
			case StackType.UnlimitedStack:
				max = int.MaxValue;
				break;
			default:
				max = 1;
				break;
		}
		if (_count < 0 || mStackCount > max - _count)
			return false;

		mStackCount += _count;
		return true;
	}

	public bool Add()
	{
		return Add(1);
	}

	/// <summary>
	/// takes _count items from the stack if it holds them
	/// </summary>
	/// <returns>true if taken</returns>
	public bool Sub(int _count)
	{
		if (_count < 0 || _count > mStackCount)
			return false;

		mStackCount -= _count;
		return true;
	}

	public bool Sub()
	{
		return Sub(1);
	}
}
}
