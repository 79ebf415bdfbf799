using System;
using Phase.NET.GfxBase;

/// ************************************************************************************************************************
/// Wanderers Amazing Ignorant Quest
/// 
/// *********** ResourceRuntimeObjectOgreFontDefinition.cs
///  
/// Resource object for an ogre font definition file
/// 
/// Version <1.0.53>
/// ************************************************************************************************************************

namespace ObneZa.res
{
	/// <summary>
	/// Resource object for an ogre font definition file
	/// </summary>
	public class ResourceRuntimeObjectOgreFontDefinition : ResourceRuntimeObject
	{
		/// <summary>
		/// Construcor
		/// </summary>
		/// <param name="_token"></param>
		/// <param name="_filename"></param>
		public ResourceRuntimeObjectOgreFontDefinition(string _token, string _filename)
			: base(_token, _filename)
		{
			// The tag lets a check by ResourceType.OgreFontDefinition match this object.
			mResourceType = ResourceType.OgreFontDefinition;
		}

		/// <summary>
		/// Loading does not do anything here
		/// </summary>
		/// <param name="_resmgr"></param>
		public override void Load(ResourceManager _resmgr)
		{
			// The file is not read here. The object only keeps its token and filename, so it
			// counts as loaded at once.
			Loaded = true;
		}
		
		/// <summary>
		/// Unloading does not do anything here
		/// </summary>
		/// <param name="_resmgr"></param>
		public override void UnLoad(ResourceManager _resmgr)
		{
		}
	}
}
