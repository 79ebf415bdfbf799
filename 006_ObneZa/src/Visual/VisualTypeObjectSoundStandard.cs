/*
 * Plays a positioned sound for an adventure object as one kind of visual type object. Initialize
 * turns the object's graphics token into a file name through the resource manager and puts it
 * under a fixed relative sound folder. It then asks the context's sound manager to create the
 * sound at the object's room position, using the loop flag from SoundInfoValue. Finally it sets
 * the sound's gain from the volume and starts it. Remove hands the sound back to the manager to be
 * destroyed. Ambient and SoundInfoValue are the state kept across copies and saved data: the copy
 * constructor passes them on, and WriteDataObject and RelocateFromDataObject move them to and from
 * VisualTypeObjectSoundStandardData.
 */
namespace ObneZa.Visual
{
    using Phase.NET.Base;
    using Phase.NET.GfxBase;
    using System;
    using ObneZa.AdvObjects;
    using ObneZa.AdvSys;
    using ObneZa.libfunc;

    public class VisualTypeObjectSoundStandard : VisualTypeObject
    {
        /// <summary>
        /// Set only in Initialize, where it supplies the room position for the sound; a copy starts
        /// with it null until the copy is initialized.
        /// </summary>
        protected AdvObject mReferenceObject;
        /// <summary>
        /// Handle returned by the sound manager; it stays null if creation returned null, and then
        /// the gain, play and destroy calls skip it.
        /// </summary>
        private ISound mSoundObject;
        /// <summary>
        /// Prefix put in front of the file name from the resource manager, so a file name of
        /// step.wav becomes ../Data/sound/step.wav.
        /// </summary>
        public static string sRelativeSoundResLoc = "../Data/sound/";

        public VisualTypeObjectSoundStandard(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref) : base(_visualcontext, _objmgrref)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualSoundStandard;
            this.mReferenceObject = null;
            this.mSoundObject = null;
        }

        public VisualTypeObjectSoundStandard(VisualTypeObjectSoundStandard _fromobj) : base(_fromobj)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualSoundStandard;
            // Only the configuration is copied; the reference object and the sound are reset, so
            // the copy holds no live sound.
            this.Ambient = _fromobj.Ambient;
            this.SoundInfoValue = _fromobj.SoundInfoValue;
            this.mReferenceObject = null;
            this.mSoundObject = null;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectSoundStandard(this);
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectSoundStandardData dataObject = new VisualTypeObjectSoundStandardData();
            this.WriteDataObject(_advsyscontext, dataObject);
            return dataObject;
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            // A second call only logs a warning, so one object never creates two sounds.
            if (this.mInitialized)
            {
                BLLog.Warning("VisualTypeObjectSoundStandard.Initialize(): already initialized. (Token: >>" + this.mGfxToken + "<<)", new object[0]);
            }
            else
            {
                if (!(_refobj is AdvObject))
                {
                    throw new Exception("Wrong parameter for reference Object !");
                }
                // The reference must be an AdvObject because its RoomPos is read further down to
                // place the sound.
                this.mReferenceObject = (AdvObject) _refobj;
                base.Initialize(_refobj, _referencetoken);
                string soundfile = base.VisualContext.ResMan.GetResourceFilename(this.mGfxToken);
                soundfile = sRelativeSoundResLoc + soundfile;
                ISoundManager soundManager = base.VisualContext.SoundMgr;
                this.mSoundObject = soundManager.CreateSound(this.Token, soundfile, this.mReferenceObject.RoomPos.Pos, this.SoundInfoValue.Loop);
                if (this.mSoundObject != null)
                {
                    this.mSoundObject.Gain = this.SoundInfoValue.Volume;
                    this.mSoundObject.Play();
                }
                // Set even when no sound was created, so that Remove still runs and resets the
                // flag.
                this.mInitialized = true;
            }
        }

        public override void Remove()
        {
            if (!this.mInitialized)
            {
                BLLog.Warning("VisualTypeObjectSoundStandard.Remove(): was not initialized. (Token: >>" + this.mGfxToken + "<<)", new object[0]);
            }
            else
            {
                ISoundManager soundManager = base.VisualContext.SoundMgr;
                if (this.mSoundObject != null)
                {
                    soundManager.DestroySound(this.mSoundObject);
                }
                this.mSoundObject = null;
                this.mInitialized = false;
            }
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);
            if (!(_dataobj is VisualTypeObjectSoundStandardData))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectSoundStandardData data = (VisualTypeObjectSoundStandardData) _dataobj;
            this.Ambient = data.Ambient;
            // A new SoundInfo is built from the saved one, so this object and the data object do
            // not hold the same SoundInfo reference.
            this.SoundInfoValue = new SoundInfo(data.SoundInfoValue);
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.WriteDataObject(_advsyscontext, _dataobj);
            if (!(_dataobj is VisualTypeObjectSoundStandardData))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectSoundStandardData data = (VisualTypeObjectSoundStandardData) _dataobj;
            data.Ambient = this.Ambient;
            data.SoundInfoValue = new SoundInfo(this.SoundInfoValue);
        }

        public bool Ambient { get; set; }

        public SoundInfo SoundInfoValue { get; set; }
    }
}
