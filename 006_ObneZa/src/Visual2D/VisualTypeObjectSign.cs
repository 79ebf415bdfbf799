/*
 * An AdvObjectSign is shown as one 2D sprite whose bitmap the resource manager supplies under the
 * visual's graphics token. Initialize lets the world's ItemPlacer choose the sprite position from
 * its size, registers the sprite area with the placer and writes that position back into the sign
 * object. Remove takes the sprite out of the object manager and the sign out of the placer, and it
 * expects the sprite and sign reference that a completed Initialize sets. The data class does not
 * construct the visual itself but asks the TypeObjectManager for a new VisualSign type object.
 */
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.Visual;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.Visual2D
{
	public class VisualTypeObjectSign : VisualTypeObjectSprite
	{
		protected AdvObjectSign mObjectRef;

		public VisualTypeObjectSign(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType = TypeObjectType.VisualSign;

			mObjectRef = null;
			mSprite = null;
		}

		public VisualTypeObjectSign(VisualTypeObjectSign _fromobj)
			: base(_fromobj)
		{
			mObjectType = TypeObjectType.VisualSign;

			// A copy is bound to no sign or sprite and needs its own Initialize.
			mObjectRef = null;
			mSprite = null;
		}

		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectSign(this);
		}


		public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
		{
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeObjectSign.Initialize(): already initialized. ");
				return;
			}

			// If the reference object is not a sign, an error is logged and mInitialized stays
			// false, so Initialize can be called again.
			mObjectRef = _referenceobject as AdvObjectSign;
			if (null == mObjectRef)
			{
				BLLog.Error("VisualTypeObjectSign.Initialize(): _referenceobject is NOT AdvObjectSign. (" + _referenceobject + ")");
				return;
			}

			base.Initialize(_referenceobject, _referencetoken);

			mSprite = GfxFactory.Instance.CreateSpriteObject();
			mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));

			Position2D<float> pos = new Position2D<float>();
			ScreenPlacer placer = TypeMgrRef.AdvWorldRef.ItemPlacer;
			// The placer computes the position from the sign and the sprite size, and the
			// resulting area is registered with it right after.
			pos = placer.CalculatePosition(mObjectRef, mSprite.Area.Size);
			mSprite.Position = pos;
			placer.AddGameObject(mObjectRef, mSprite.Area);

			// The sign object's position is set from the sprite's placed coordinates, with z fixed
			// at 0.
			mObjectRef.SetPosition(mSprite.X, mSprite.Y, 0);
			// The layer comes from the reference object's GetTackerLayer, with Foreground4 passed
			// in.
			mSprite.Layer = (((AdvObject)ReferenceObject).GetTackerLayer(GameLayer.Foreground4));

			mSprite.Reference = _referencetoken;
			VisualContext.ObjMgr.Add(mSprite);
			// Update(0) runs before mInitialized is set to true.
			Update(0);
			mInitialized = true;
		}

		public override void Update(double _frameTime)
		{
			base.Update(_frameTime);
		}

		public override void Remove()
		{
			// This relies on mSprite and mObjectRef from a completed Initialize; the placer entry
			// is then removed by the sign object.
			VisualContext.ObjMgr.Remove(mSprite);
			mSprite = null;

			ScreenPlacer placer = TypeMgrRef.AdvWorldRef.ItemPlacer;
			placer.RemoveGameObject(mObjectRef);

			base.Remove();
			mInitialized = false;
		}

		public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
		{
			// Any AdvObjectSign counts as the main visual for its object.
			if (_obj is AdvObjectSign)
				return true;

			return false;
		}

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			VisualTypeObjectDataSign dataobj = new VisualTypeObjectDataSign();
			WriteDataObject(_advsyscontext, dataobj);
			return dataobj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
		{
			base.WriteDataObject(_advsyscontext, _objdata);
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
		{
			base.RelocateFromDataObject(_advsyscontext, _objdata);
		}
	}

	[System.Serializable]
	public class VisualTypeObjectDataSign : VisualTypeObjectData
	{
		public VisualTypeObjectDataSign()
			: base()
		{
			mObjectType = TypeObjectType.VisualSign;
		}

		public VisualTypeObjectDataSign(string _token, bool _active, int _timeinterval, string _gfxtoken)
			: base(_token, _active, _timeinterval, _gfxtoken)
		{
			mObjectType = TypeObjectType.VisualSign;
		}

		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			// Creation goes through the manager, which must be a TypeObjectManager, because the
			// as-cast yields null for any other manager.
			TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;
			return mgr.CreateNewVisualTypeObject(TypeObjectType.VisualSign);
		}
	}
}
