using System;
using System.Collections.Generic;
using Phase.NET.GfxBase;

using Phase.NET.Modules;
using ObneZa.libfunc;

using System.Windows.Forms;
using ObneZa.Defines;
using ObneZa.res;
using System.Xml.Serialization;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.Visual;


namespace ObneZa.FxSystem
{
    /// <summary>
    /// This class represents an effect director; it holds an effect store and can process and render effects.
    /// </summary>
    public class Director
    {
        /// <summary>
        /// Raised only by NotifyRoomChange.
        /// </summary>
        public delegate void OnLeaveRoomDelegate();
        public event OnLeaveRoomDelegate OnLeaveRoomEvent;

        public EffectStore Store
        {
            get { return mStore; }
            set { mStore = value; }
        }
        private EffectStore mStore = new EffectStore();
        private List<Effect> mEffects = new List<Effect>();

        /// <summary>
        /// Pause (alle nicht-GUI FX werden nicht aktualisiert)
        /// </summary>
        public bool Paused
        {
            get { return mPaused; }
            set { mPaused = value; }
        }
        private bool mPaused = false;
        private bool mRemoving = false;

        public void SetContext(VisualManagerContext _context)
        {
            mContext = _context;
        }
        public void SetResourceManagers(UnifiedGameResourceManager _resMan, TextIDManager _texid)
        {
            mResourceManager = _resMan;
            mTexId = _texid;
        }
        public void SetWorldRef(AdvWorld _world)
        {
            mAdvWorldRef = _world;
        }
        public TextIDManager TexId
        {
            get { return mTexId; }
        }
        public UnifiedGameResourceManager ResourceManager
        {
            get { return mResourceManager; }
        }
        public AdvWorld AdvWorldRef
        {
            get { return mAdvWorldRef; }
        }
        public VisualManagerContext Context
        {
            get { return mContext; }
        }

        private UnifiedGameResourceManager mResourceManager;
        private TextIDManager mTexId;
        private AdvWorld mAdvWorldRef;
        private VisualManagerContext mContext;

        public Director()
        {
        }

        /// <summary>
        /// Queue a copy of the effect described by _e, using its token and parameters.
        /// </summary>
        public Effect QueueEffect(EffectData _e)
        {
            return QueueEffect(_e.EffectToken, _e.EffectParameters);
        }

        /// <summary>
        /// Queue _e to be played.
        /// </summary>
        public Effect QueueEffect(Effect _e, string _effectName)
        {
            // Only logs. An effect added while StopAndRemoveAllFx runs goes into the old list,
            // which is replaced at the end of that method, so the effect is dropped without being
            // started or stopped.
            if (mRemoving == true)
            {
                BLLog.DefaultLogsys.LogError("New effect " + _e.Token + " / " + _effectName
                 + " will not be played since we are currently in stopandremove");
            }

            // Quest updates are chained into one shared sequence so they play one after another. A
            // new sequence is started once the previous one has finished. The sequence is queued
            // only when it is not already in the list. The caller gets back its own effect, not
            // the sequence.
            if (_e is FxQuestUpdate)
            {
                if (mQuestEffects == null || mQuestEffects.IsDone)
                {
                    mQuestEffects = new EffectSequence();
                }
                mQuestEffects.AddEffect(_e);
                if (!mEffects.Contains(mQuestEffects))
                {
                    QueueEffect(mQuestEffects, "QuestEffect");
                }
                return _e;
            }

            // Unlike the token overloads, the given instance itself is queued, not a copy, and its
            // token is overwritten.
            _e.Token = _effectName;
            mEffects.Add(_e);
            _e.OnQueued(this);
            return _e;
        }
        private EffectSequence mQuestEffects;

        /// <summary>
        /// Create a copy of the effect of the specified token and add it to the effect queue.
        /// </summary>
        public Effect QueueEffect(string _token, Effect.OverridableParameters _externalData)
        {
            // Returns null for an unknown token; nothing is queued then.
            Effect tEffect = Store.GetEffect(_token);
            if (tEffect != null)
            {
                if (mRemoving == true)
                {
                    BLLog.DefaultLogsys.LogError("New effect " + tEffect.Token + " will not be played since we are currently in stopandremove");
                }

                // Clone is a deep copy, so ApplyData and running the effect never touch the
                // template in the store.
                tEffect = tEffect.Clone() as Effect;
                // If either side is null, the template's own parameters are kept.
                if (tEffect.OverridableParams != null && _externalData != null)
                {
                    tEffect.OverridableParams.ApplyData(_externalData);
                }
                mEffects.Add(tEffect);
                tEffect.OnQueued(this);
            }

            return tEffect;
        }

        /// <summary>
        /// Create a copy of the effect of the specified token with its own parameters and add it to the effect queue.
        /// </summary>
        public Effect QueueEffect(string _token)
        {
            return QueueEffect(_token, null);
        }

        /// <summary>
        /// Create a copy of the specified effect of the effects store.
        /// </summary>
        /// <param name="_token"></param>
        /// <returns></returns>
        public Effect CreateEffectFromTemplate(string _token)
        {
            Effect tEffect = Store.GetEffect(_token);
            if (tEffect != null)
            {
                return tEffect.Clone() as Effect;
            }
            return null;
        }

        /// <summary>
        /// Create an instance of the specified effect from the effect store. Additionally, the result is casted using "as T".
        /// If the cast fails, null will be returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_token">The effect's instance name.</param>
        /// <returns>The effect, casted to T. If the cast fails, null is returned.</returns>
        public T CreateEffectFromTemplate<T>(string _token) where T : Effect
        {
            Effect tEffect = CreateEffectFromTemplate(_token);
            if (tEffect == null)
                return null;
            T tCastedEffect = tEffect as T;
            if (tCastedEffect == null)
            {
                BLLog.DefaultLogsys.LogError("FX token cast to wrong type: " + _token + " Type: " + typeof(T).ToString());
                return null;
            }
            return tCastedEffect;
        }

        /// <summary>
        /// Remove the specified effect from the effect queue and call its StopAndRemove() method.
        /// </summary>
        public void RemoveEffect(Effect _e)
        {
            // A null effect is ignored.
            if (_e == null)
                return;

            // call the "destroy-from-queue-method" of the effect
            _e.StopAndRemove();

            // remove the effect from the list of effects
            mEffects.Remove(_e);
        }

        /// <summary>
        /// Stop all effects up to the given priority and remove them from the queue.
        /// </summary>
        public void StopAndRemoveAllFx(DeletedOn _pri)
        {
            // Guards against reentry, since handlers run by StopAndRemove may call this again.
            if (mRemoving == true)
                return;

            mRemoving = true;

            List<Effect> lastOnes = new List<Effect>();
            // Iterates a copy because StopAndRemove handlers may change mEffects.
            Effect[] effectArray = mEffects.ToArray();
            foreach (Effect fx in effectArray)
            {
                // For example, StateChange stops RoomChange and StateChange effects, while
                // StopFxRequest, EffectRemoved and GameExit effects stay.
                if (fx.DeletedOn <= _pri)
                {
                    fx.StopAndRemove();
                }
                else
                {
                    lastOnes.Add(fx);
                }
            }

            // Only the survivors are kept, in their previous order.
            mEffects = lastOnes;

            mRemoving = false;
        }

        /// <summary>
        /// Only raises the event; it removes no effects itself.
        /// </summary>
        public void NotifyRoomChange()
        {
            if (OnLeaveRoomEvent != null)
            {
                OnLeaveRoomEvent();
            }
        }

        /// <summary>
        /// GameExit is the last DeletedOn member, so every effect is stopped.
        /// </summary>
        public void Shutdown()
        {
            StopAndRemoveAllFx(DeletedOn.GameExit);
        }

        /// <summary>
        /// Process all effects.
        /// </summary>
        public void Process(float _timedelta)
        {
            // Skipped while StopAndRemoveAllFx is running.
            if (mRemoving == true)
                return;

            // this way, _effect.IsDone will remove the effect from the collection
            List<Effect> effectList = new List<Effect>(mEffects);
            // Effects queued during this loop are not in the copy, so they are first processed on
            // the next call.
            foreach (Effect effect in effectList)
            {
                // While paused, non-GUI effects get no time, so their timers stand still.
                if (mPaused)
                {
                    if (effect.IsGuiEffect)
                    {
                        // always process the gui effects
                        effect.Process(_timedelta);
                        if (effect.IsDone)
                        {
                            mEffects.Remove(effect);
                        }
                    }
                }
                else
                {
                    effect.Process(_timedelta);
                    if (effect.IsDone)
                    {
                        mEffects.Remove(effect);
                    }
                }
            }
        }

        /// <summary>
        /// Render all effects.
        /// </summary>
        public void Render(IGfxSys _gfx, RenderLayer _layer)
        {
            // Draws in queue order. Finished effects are removed in Process, and Effect.Render
            // skips them anyway.
            foreach (Effect effect in mEffects)
            {
                effect.Render(_gfx, _layer);
            }
        }
    }

}
