#region USING


using Phase.NET.Base;

#endregion

namespace ObneZa.libfunc
{
	//*******************************************************************************************
	/// <summary>
	/// added to store an inventory item as a convienient less weighty screen tackable object 
	/// (seperate long text / short text from expensive gfx item)
	/// </summary>
	public class TextIDExtendedObject : TextIDBaseObject
	{
		//------------------------------------------------------------------------------------
		#region INIT

		//---------------------------------------------------------------
		/// <summary>
		/// default ctor
		/// </summary>
		public TextIDExtendedObject()
			: base()
		{
		}

		//---------------------------------------------------------------
		public TextIDExtendedObject(int _access, string _text)
			: base()
		{
		}

		//---------------------------------------------------------------
		public TextIDExtendedObject(TextIDExtendedObject _obj)
		{
		}

		//---------------------------------------------------------------
		public override TextIDBaseObject CopyMe()
		{
			// Returns the derived type, so a copy stays a TextIDExtendedObject and is not reduced
			// to the base class.
			return (new TextIDExtendedObject(this));
		}

		#endregion
	}
}
