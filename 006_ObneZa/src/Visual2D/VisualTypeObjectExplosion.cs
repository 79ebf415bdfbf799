/*
 * A sprite visual for an AdvObjectExplosion. Initialize binds it to its explosion once: it checks
 * the reference object and lets the base class initialize. It then creates a sprite from the
 * bitmap of mGfxToken, centers it on the explosion's room position and takes the layer from the
 * explosion. Last, it adds the sprite to the visual context's object manager. CopyMe yields a copy
 * whose explosion link is reset to null.
 */
namespace ObneZa.Visual2D
{
    using Phase.NET.Base;
    using Phase.NET.GfxBase;
    using Phase.NET.Modules;
    using ObneZa.AdvObjects;
    using ObneZa.AdvSys;
    using ObneZa.Visual;

    /// <summary>
    /// Shows the gfx of an explosion at the place where the explosion object was set.
    /// </summary>
    public class VisualTypeObjectExplosion : VisualTypeObjectSprite
    {
        /// <summary>
        /// This field is set only by Initialize, so it is null in fresh and copied visuals.
        /// </summary>
        protected AdvObjectExplosion mExplosionRef;

        public VisualTypeObjectExplosion(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualExplosion;
            this.mExplosionRef = null;
        }

        public VisualTypeObjectExplosion(VisualTypeObjectExplosion _fromobj)
            : base(_fromobj)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualExplosion;
            this.mExplosionRef = null;
        }

        /// <summary>
        /// This makes the visual the main visual of explosion objects and of no other kind.
        /// </summary>
        public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
        {
            return (_obj is AdvObjectExplosion);
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectExplosion(this);
        }

        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            // A second call is logged and ignored, so the sprite is never created or added twice.
            if (this.mInitialized)
            {
                BLLog.Warning("VisualTypeObjectExplosion.Initialize(): already initialized. ");
                return;
            }
            // On a wrong type nothing is set up and mInitialized stays false, so a later call with
            // an explosion can still succeed.
            if ((this.mExplosionRef = _referenceobject as AdvObjectExplosion) == null)
            {
                BLLog.Error("VisualTypeObjectExplosion.Initialize(): _referenceobject is NOT AdvObjectExplosion. (" + _referenceobject + ")");
                return;
            }
            base.Initialize(_referenceobject, _referencetoken);
            this.mSprite = GfxFactory.Instance.CreateSpriteObject();
            this.mSprite.SetSprite(base.VisualContext.ResMan.GetBitmap2D(this.mGfxToken));
            // the explosion is centered on the position its originator gave it
            this.mSprite.Position = new Position2D<float>(this.mExplosionRef.RoomPos.XPos - this.mSprite.Width / 2,
                                                          this.mExplosionRef.RoomPos.YPos - this.mSprite.Height / 2);
            // The layer comes from the explosion's GetTackerLayer, which is given
            // GameLayer.GameAction.
            this.mSprite.Layer = this.mExplosionRef.GetTackerLayer(GameLayer.GameAction);
            this.mSprite.Reference = _referencetoken;
            base.VisualContext.ObjMgr.Add(this.mSprite);
            // This flag is set last, so a call that returned early above leaves it false.
            this.mInitialized = true;
        }
    }
}
