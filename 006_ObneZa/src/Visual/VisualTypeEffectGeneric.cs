/*
 * This dynamic visual plays one effect through the visual context's Director and flags itself for
 * deletion when that effect ends. Each PlayEffect overload marks the referenced AdvObject as a
 * context object, queues the effect and keeps the returned Effect. Process then sets mDeleteme
 * once no effect is held or the held one reports IsDone.
 */
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.FxSystem;

namespace ObneZa.Visual
{
	public class VisualTypeEffectGeneric : VisualTypeDynamic
	{
		Effect mEffect;

		public VisualTypeEffectGeneric(VisualManagerContext _visualcontext,
									   ObjectBaseManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType = TypeObjectType.VisualDynamicEffectGeneric;
		}

		public VisualTypeEffectGeneric(VisualTypeEffectGeneric _obj)
			: base(_obj)
		{
			mObjectType = TypeObjectType.VisualDynamicEffectGeneric;
		}

		public override void Initialize(ObjectBase _refobj, string _referencetoken)
		{
			// A second Initialize only logs a warning, so the base initialization runs just once.
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeEffectGeneric.Initialize(): already initialized. (Token: >>" + mGfxToken + "<<)");
				return;
			}

			base.Initialize(_refobj, _referencetoken);
			mInitialized = true;
		}

		public override void Remove()
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeEffectGeneric.Remove(): was not initialized. (Token: >>" + mGfxToken + "<<)");
				return;
			}

			// Only the reference to the effect is dropped before the base removal; nothing here
			// stops the effect.
			mEffect = null;

			base.Remove();
			mInitialized = false;
		} //Remove()

		public Effect PlayEffect(string _effectToken)
		{
			((AdvObject)ReferenceObject).MarkAsContextObject();

			// The cast on the line above throws InvalidCastException if the reference object is
			// not an AdvObject. Each PlayEffect call replaces the stored effect, so only the
			// latest one decides when this visual is deleted.
			mEffect = VisualContext.Director.QueueEffect(_effectToken, null);

			return mEffect;
		}

		public Effect PlayEffect(Effect _effect, string _effectName)
		{
			((AdvObject)ReferenceObject).MarkAsContextObject();
			mEffect = VisualContext.Director.QueueEffect(_effect, _effectName);

			return mEffect;
		}

		public Effect PlayEffect(EffectData _effect)
		{
			((AdvObject)ReferenceObject).MarkAsContextObject();

			mEffect = VisualContext.Director.QueueEffect(_effect);

			return mEffect;
		}

		public override void Process(int _actualtimems)
		{
			base.Process(_actualtimems);

			// A null effect also triggers deletion, so an effect has to be queued before the first
			// Process call, or the visual is flagged at once.
			if ((mEffect == null)
				|| (mEffect.IsDone == true))
				mDeleteme = true;
		}
	} //class VisualTypeEffectGeneric
} //namespace ObneZa.Visual
