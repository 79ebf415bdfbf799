/*
 * Serializable AnimatableFloat whose Value reads and writes a named property on a target object
 * through a property accessor, instead of holding the number itself.
 */
using System;

namespace ObneZa.FxSystem
{
  [Serializable]
  public class AnimatableFloatProperty : AnimatableFloat
  {
    private FastDynamicPropertyAccessor.PropertyAccessor mAccessor;
    private object mTargetObject;

    public override float Value
    {
      get
      {
        return (float) this.mAccessor.Get(this.mTargetObject);
      }
      set
      {
        this.mAccessor.Set(this.mTargetObject, value);
      }
    }

    /// <summary>
    /// The accessor is built from the target's runtime type, so a null _o throws at GetType. The 0
    /// passed to the base is not what Value returns.
    /// </summary>
    public AnimatableFloatProperty(object _o, string _property)
      : base(0.0f)
    {
      this.mTargetObject = _o;
      this.mAccessor = new FastDynamicPropertyAccessor.PropertyAccessor(this.mTargetObject.GetType(), _property);
    }
  }
}
