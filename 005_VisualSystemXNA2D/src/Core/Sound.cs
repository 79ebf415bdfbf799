using FSLOgreCS;
using Phase.NET.GfxBase;

namespace VisualSystemXNA2D.Core
{
    /// <summary>
    /// With this class the user can control a sound object.
    /// </summary>
    public class Sound : ISound
    {
        internal string Token;
        internal FSLSoundObject SoundObj;
        internal bool Created;

        /// <summary> The underlying sound entity </summary>
        public FSLSoundObject Entity { get { return this.SoundObj; } }
        /// <summary> States wether this sound is an ambient sound or a positional one. </summary>
        public bool IsAmbient { get { return this.SoundObj is FSLAmbientSound; } }
        /// <summary> Query the playing state of this sound. </summary>
        public bool IsPlaying
        {
            get
            {
                // A sound with no entity counts as not playing instead of throwing.
                if (this.Entity == null)
                    return false;
                return this.Entity.IsPlaying();
            }
        }

        /// <summary> Connversion to sound entity is ambient. </summary>
        public FSLAmbientSound Ambient { get { return this.SoundObj as FSLAmbientSound; } }

        private float mGain = 1.0f;
        /// <summary> The gain of this sound. </summary>
        public float Gain
        {
            // Returns the last gain set through this wrapper, not a value read back from the
            // entity. It starts at 1, and reads 0 whenever there is no entity.
            get { return (this.Entity != null) ? mGain : 0.0f; }
            // Without an entity the new value is dropped and mGain keeps its old value.
            set { if (this.Entity == null) return; this.Entity.SetGain(value); mGain = value; }
        }

        public Sound(string _token, FSLSoundObject _soundObj, bool _created)
        {
            this.Token = _token;
            this.SoundObj = _soundObj;
            this.Created = _created;
        }

        public void Process()
        {
        }

        /// <summary> Start the sound playback. </summary>
        public void Play()
        {
            SoundObj.Play();
        }

        /// <summary>Stops sound playback.</summary>
        public void Stop()
        {
            SoundObj.Stop();
        }
    }
}
