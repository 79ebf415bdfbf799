/*
 * Serializable movement-tuning values for the player controller, with field defaults. The copy
 * constructor copies all six values. If the copied max move speed is zero, it treats the source as
 * uninitialised, shows a modal message box and restores every value to the defaults.
 */
using System.Windows.Forms;

namespace ObneZa.Defines
{
  [System.Serializable]
  public class PlayerControllerValues
  {
    /// <summary>
    /// Defaults to 0, unlike the other fields.
    /// </summary>
    public float mMoveSlowDown;
    public float mMaxMoveSpeed = 3.8f;
    public float mAccelerationFactor = 0.2f;
    public float mDecelerationFactor = 0.2f;
    public float mDirectModeTurnTime = 0.1f;
    public float mIndirectModeTurnSpeed = 180f;

    public PlayerControllerValues()
    {
    }

    public PlayerControllerValues(PlayerControllerValues _obj)
    {
      this.mMaxMoveSpeed = _obj.mMaxMoveSpeed;
      this.mAccelerationFactor = _obj.mAccelerationFactor;
      this.mDecelerationFactor = _obj.mDecelerationFactor;
      this.mDirectModeTurnTime = _obj.mDirectModeTurnTime;
      this.mIndirectModeTurnSpeed = _obj.mIndirectModeTurnSpeed;
      this.mMoveSlowDown = _obj.mMoveSlowDown;
      // Only mMaxMoveSpeed is checked. A source with a nonzero speed but other zero fields is
      // copied as is.
      if (this.mMaxMoveSpeed != 0.0f)
        return;
      MessageBox.Show("PlayerControllerValues was initialized with all zeroes from XML, reverting to sane values. Please fix.");
      this.mMaxMoveSpeed = 3.8f;
      this.mAccelerationFactor = 0.2f;
      this.mDecelerationFactor = 0.2f;
      this.mDirectModeTurnTime = 0.1f;
      this.mIndirectModeTurnSpeed = 180f;
      // These reset values match the field initialisers, so a reverted copy equals a
      // default-constructed one.
      this.mMoveSlowDown = 0.0f;
    }

    /// <summary>
    /// Clone self, works like the copy constructor but returns a new object.
    /// </summary>
    /// <returns></returns>
    public virtual PlayerControllerValues CopyMe()
    {
      return new PlayerControllerValues(this);
    }
  }
}
