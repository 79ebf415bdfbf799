/// ************************************************************************************************************************
/// Wanderers Amazing Ignorant Quest
/// 
/// *********** ResourceType.cs
///  
/// Types of the runtime resource objects
/// ************************************************************************************************************************

namespace ObneZa.res
{
	/// <summary>
	/// Specific type of a runtime resource object. Invalid marks the base class;
	/// Filename accepts any type when checking an object (c.f. ResourceManager.CheckObject).
	/// </summary>
	public enum ResourceType
	{
		/// <summary>
		/// Values are numbered from 0 in order (Invalid = 0, OgreFontDefinition = 14), so inserting
		/// a member renumbers every member after it.
		/// </summary>
		Invalid,
		Filename,
		Bitmap2D,
		BitmapFont,
		TextResource,
		XML,
		Plaintext,
		Binary,
		OgreScene,
		Ogre3DModel,
		OgreMaterial,
		OgreTexture,
		OgreShader,
		OgreFont,
		OgreFontDefinition
	}
}
