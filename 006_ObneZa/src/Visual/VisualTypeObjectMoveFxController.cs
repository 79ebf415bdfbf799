/*
 * Makes all the visuals of an adventure object hover together. Initialize chooses an oscillator
 * preset from the move mode, points it at a private 2D offset and queues it with the visual
 * director. Each Update then copies that offset into the MovementOffset of every visual of the
 * reference object that supports movement. The effect stops when a living reference object raises
 * DiedEvent, or when Remove runs. The move mode is exchanged with
 * VisualTypeObjectDataMoveFxController through WriteDataObject and RelocateFromDataObject, and it
 * must be set before Initialize, because the preset is chosen there.
 */
namespace ObneZa.Visual
{
    using System;
    using System.Collections.Generic;
    using Phase.NET.Base;

    using Phase.NET.Modules;
    using ObneZa.AdvSys;
    using ObneZa.FxSystem;
    using ObneZa.AdvObjects;
    using ObneZa.AdvType;
    using ObneZa.libfunc;

    
    public class VisualTypeObjectMoveFxController : VisualTypeObject
    {
        /// <summary>
        /// The three presets differ only in the third and fourth oscillator arguments in
        /// Initialize: HoverLight uses 0.2 and 5, while HoverMedium and HoverHeavy both use 0.5 and
        /// differ in 13 versus 26.
        /// </summary>
        public enum MoveMode
        {
            HoverLight,
            HoverMedium,
            HoverHeavy,
        }

        private Pos2DOscillatorAnim mEffect;
        private MoveMode mMoveMode;
        private AdvObject mReferenceObj;
        /// <summary>
        /// The oscillator writes into this position and Update reads it every frame, so all visuals
        /// of the reference object share one offset.
        /// </summary>
        private AnimatablePosition2D mOffset;

        public VisualTypeObjectMoveFxController(VisualManagerContext _visualcontext,
                                      AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualMoveFxController;
        }

        public VisualTypeObjectMoveFxController(VisualTypeObjectMoveFxController _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualMoveFxController;

            // Only the move mode is copied; the effect, offset and reference object are rebuilt
            // when Initialize runs on the copy.
            mMoveMode = _obj.mMoveMode ;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectMoveFxController(this);
        }


        public override void Initialize(ObjectBase _referenceobject,
                                String _referencetoken)
        {
            base.Initialize(_referenceobject, _referencetoken);

            // If the reference is not an AdvObject, a warning is logged and mInitialized stays
            // false, so a later Remove only warns and returns.
            mReferenceObj = ReferenceObject as AdvObject;

            if (mReferenceObj == null)
            {
                BLLog.Warning("VisualTypeObjectMoveFxController.Initialize(): reference is not an advobject. ");
                return;
            }

            mOffset = new AnimatablePosition2D();
            // Any value outside the three members, such as an integer cast into the enum from
            // loaded data, reaches the default branch and throws.
            switch (mMoveMode)
            {
                case MoveMode.HoverLight:
                    mEffect = new Pos2DOscillatorAnim(0.0f, 0.0f, 0.2f, 5f, new Position2D<float>(), ePos2DAxis.Y, ePos2DOscillator.Sine);
                    break;
                case MoveMode.HoverMedium:
                    mEffect = new Pos2DOscillatorAnim(0.0f, 0.0f, 0.5f, 13f, new Position2D<float>(), ePos2DAxis.Y, ePos2DOscillator.Sine);
                    break;
                case MoveMode.HoverHeavy:
                    mEffect = new Pos2DOscillatorAnim(0.0f, 0.0f, 0.5f, 26f, new Position2D<float>(), ePos2DAxis.Y, ePos2DOscillator.Sine);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            mEffect.RandomizeStart = true;
            // Binds the effect's output to mOffset before queuing, so the first frames the
            // director runs already move the offset.
            mEffect.Target = mOffset;
            VisualContext.Director.QueueEffect(mEffect, "MoveFxSpriteHover");


            // Only living objects expose DiedEvent; for other reference objects the hover runs
            // until Remove is called.
            if (mReferenceObj is AdvObjectLiving)
            {
                (mReferenceObj as AdvObjectLiving).DiedEvent += new EventHandler(VisualTypeObjectMoveFxController_DiedEvent);
            }

            mInitialized = true;
        }

        void VisualTypeObjectMoveFxController_DiedEvent(object sender, EventArgs e)
        {
            // Stops the hover when the owner dies. Setting mEffect to null keeps a later Remove
            // from stopping it a second time.
            if (mEffect != null) { mEffect.StopAndRemove(); }
            mEffect = null;
        }

        public override void Remove()
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectMoveFxController.Remove(): was not initialized.");
                return;
            }

            // Unsubscribing with a newly built delegate works because C# delegates to the same
            // method on the same instance compare equal.
            if (mReferenceObj is AdvObjectLiving)
            {
                (mReferenceObj as AdvObjectLiving).DiedEvent -= new EventHandler(VisualTypeObjectMoveFxController_DiedEvent);
            }
            // Clearing mInitialized means a second Remove only logs a warning.
            if (mEffect != null) { mEffect.StopAndRemove(); }
            mEffect = null;
            mInitialized = false;
        }

        public override void Update(double _frameTime)
        {
            base.Update(_frameTime);

            // When the reference object is not an AdvObject, Update returns here, so mOffset,
            // which Initialize never created in that case, is not read.
            if (ReferenceObject as AdvObject == null)
            {
                return;
            }

            foreach (VisualTypeObject vto in (ReferenceObject as AdvObject).Visuals)
            {
                if (vto.SupportsMovement)
                {
                    // A fresh Position2D is built for each visual from the offset's current X and
                    // Y, so every supporting visual moves by the same amount this frame.
                    vto.MovementOffset = new Position2D<float>(mOffset.Value.X, mOffset.Value.Y);
                }
            }
        }

        /// <summary>
        /// Builds an empty record and lets WriteDataObject fill both the base fields and the move
        /// mode.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectDataMoveFxController l_data = new VisualTypeObjectDataMoveFxController();
            WriteDataObject(_advsyscontext, l_data);
            return l_data;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext,
                                      ObjectBaseData _dataobj)
        {
            base.WriteDataObject(_advsyscontext, _dataobj);

            VisualTypeObjectDataMoveFxController l_data =
                _dataobj as VisualTypeObjectDataMoveFxController;
            // On a wrong record type, the base fields are already written but the move mode is
            // not.
            if (l_data == null)
            {
                BLLog.DefaultLogsys.LogError("_dataobj is not a VisualTypeObjectDataMoveFxController");
                return;
            }

            l_data.mMoveMode = mMoveMode;
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext,
                                           ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            VisualTypeObjectDataMoveFxController l_data =
                _dataobj as VisualTypeObjectDataMoveFxController;
            if (l_data == null)
            {
                BLLog.DefaultLogsys.LogError("_dataobj is not a VisualTypeObjectDataMoveFxController");
                return;
            }

            // This only takes effect at the next Initialize; an effect that is already running
            // keeps the preset it started with.
            mMoveMode = l_data.mMoveMode;
        }

    }
}
