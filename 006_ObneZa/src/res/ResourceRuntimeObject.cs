using System;
using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

/// ************************************************************************************************************************
/// Wanderers Amazing Ignorant Quest
/// 
/// *********** ResourceRuntimeObject.cs
///  
/// Base class for all runtime resource objects
/// 
/// Version <1.0.53>
/// ************************************************************************************************************************

namespace ObneZa.res
{
	/// <summary>
	/// Base class for all ressource runtime objects
	/// </summary>
	public class ResourceRuntimeObject
	{
		#region ********************** variables

		/// <summary>
		/// The token identifying this resource
		/// </summary>
		protected string mToken;
		
		/// <summary>
		/// Direct filename
		/// </summary>
		protected string mFilename;
		
		/// <summary>
		/// Specific type of this object. Type is Invalid for this base class.
		/// </summary>
		protected ResourceType mResourceType;
		
		/// <summary>
		/// Tells if resource is loaded to memory
		/// </summary>
		protected bool mLoaded;
		
		#endregion
		
		#region ********************* query methods

		/// <summary>
		/// Query object's token
		/// </summary>
		public string Token
		{
			get { return mToken; }
			set { mToken = value; }
		}
		
		/// <summary>
		/// Query object's filename
		/// </summary>
		public string Filename
		{
			get { return mFilename; }
			set { mFilename = value; }
		}
		
		/// <summary>
		/// Query specific object type
		/// </summary>
		public ResourceType ResourceType
		{
			get { return mResourceType; }
			set { mResourceType = value; }
		}
		
		/// <summary>
		/// Query if object is loaded
		/// </summary>
		public bool Loaded
		{
			get { return mLoaded; }
			set { mLoaded = value; }
		}
		
		#endregion
		
		#region ********************* manipulation methods

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_token"></param>
		/// <param name="_filename"></param>
		public ResourceRuntimeObject(string _token, string _filename)
		{
			// Every subclass overwrites this after the base call. Invalid marks an entry that has
			// no specific type.
			mResourceType = ResourceType.Invalid;
			this.mToken = _token;
			this.mFilename = _filename;
		}
		
		/// <summary>
		/// Loads this object
		/// </summary>
		/// <param name="_resmgr"></param>
		public virtual void Load(ResourceManager _resmgr)
		{
		}

		/// <summary>
		/// Unloads this object
		/// </summary>
		/// <param name="_resmgr"></param>
		public virtual void UnLoad(ResourceManager _resmgr)
		{
		}

		#endregion
	}
}
