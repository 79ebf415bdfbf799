namespace ObneZa.FxSystem
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// An effect that changes one animatable value of its parent effect over its run time.
    /// The timing (PreDelay, TimeOut) is done by Effect, the derived classes change the Target
    /// in _OnStart, _Process and _OnTimeOut.
    /// </summary>
    [Serializable]
    public abstract class AnimatorBase : Effect
    {
        /// <summary>
        /// The animatable value of the parent effect this animator changes.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public abstract IAnimatableValue Target { get; set; }
    }
}
