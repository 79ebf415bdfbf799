#region USING

using System;

#endregion

namespace ObneZa.libfunc
{
	//*******************************************************************************************
	/// <summary>
	/// project resource content stored at a resource location
	/// </summary>
	[Serializable]
	public class ProjectResourceContentFile : ProjectResourceContentBase
	{
		//------------------------------------------------------------------------------------
		#region VARIABLES

		/// <summary>
		/// differes depending on type
		/// </summary>
		public string mResourceLocation;

		#endregion

		//------------------------------------------------------------------------------------
		#region INIT
		/// <summary>
		/// ctor
		/// </summary>
		public ProjectResourceContentFile()
			: base()
		{
			mResourceLocation = "not-set";
		}

		/// <summary>
		/// ctor
		/// </summary>
		public ProjectResourceContentFile(string _token, string _title, string _resourcelocation)
			: base(_token, _title)
		{
			mResourceLocation = _resourcelocation;
		}

		/// <summary>
		/// copy ctor
		/// </summary>
		public ProjectResourceContentFile(ProjectResourceContentFile _obj)
			: base(_obj)
		{
			mResourceLocation = _obj.mResourceLocation;
		}

		//------------------------------------------------------------------------------------
		/// <summary>
		/// copies
		/// </summary>
		public override ProjectResourceContentBase CopyMe()
		{
			return (new ProjectResourceContentFile(this));
		}

		#endregion
	}
}
