using System;
using System.Xml.Serialization;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;
using Phase.NET.Modules;
using Phase.NET.GfxBase;


///\file VisualTypeObject3DOgreDoorData.cs

namespace ObneZa.Visual3DOgre
{
	///\brief data class for a 3d door
	///\ingroup editor_engine_typesys
	[Serializable]
	public class VisualTypeObject3DOgreDoorData : VisualTypeObject3DOgreData
	{
		///\brief standard constructor
		public VisualTypeObject3DOgreDoorData()
		{
			// The implicit base() call first sets the generic Ogre type. This line replaces it
			// with the door type.
			mObjectType = TypeObjectType.Visual3DOgreDoor;
		}

		///\brief constructor
		public VisualTypeObject3DOgreDoorData(string _token, bool _active, int _timeinterval, string _gfxtoken, float _orientation, string _materialname)
			: base(_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
		{
			//inherits everything... and sets it's type:
			mObjectType = TypeObjectType.Visual3DOgreDoor;
		}

		///\brief used by typemanager to create insert objects
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
		{
			// Requires a TypeObjectManager; with any other manager typemanager is null and the
			// call below throws.
			TypeObjectManager typemanager = _ObjectMgrReference as TypeObjectManager;
			VisualManagerContext context = ((typemanager != null) ? typemanager.VisualContextDefaultRef as VisualManagerContext : null);
			ObjectBase newobj = typemanager.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreDoor);
			return newobj;
		}
	}
}
