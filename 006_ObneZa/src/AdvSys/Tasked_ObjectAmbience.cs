/*
 * Tacked object of type Ambience that adds an ambient sound EffectData to the base tacked object
 * and can clone itself.
 */
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.Visual;
using ObneZa.libfunc;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using ObneZa.FxSystem;

namespace ObneZa.AdvSys
{
	public class Tacked_ObjectAmbience : Tacked_ObjectBase
	{
	    private EffectData mAmbientSound;
        public EffectData AmbientSound { get { return mAmbientSound; } set { mAmbientSound = value; } }
		public Tacked_ObjectAmbience() : base()
		{
			mTackerType = Tacked_Manager.TackerType.Ambience;
		}
		public Tacked_ObjectAmbience(ulong _unique_id) : base(_unique_id)
		{
			mTackerType = Tacked_Manager.TackerType.Ambience;
		}
		/// <summary>
		/// If _obj is another tacked type, the as-cast yields null and reading its sound throws.
		/// Otherwise the sound is copied into a new EffectData.
		/// </summary>
		public Tacked_ObjectAmbience(Tacked_ObjectBase _obj) : base( _obj )
		{
			mTackerType = Tacked_Manager.TackerType.Ambience;
            mAmbientSound = new EffectData((_obj as Tacked_ObjectAmbience).mAmbientSound);
        }
		
		override public Tacked_ObjectBase CopyMe()
		{
			return new Tacked_ObjectAmbience(this);
		}
		
	}
}
