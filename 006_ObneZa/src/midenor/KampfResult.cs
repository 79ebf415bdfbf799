/*
 * Records the outcome of one attack: the two elements involved, the Ergebnis value and the damage
 * dealt. Depending on Modus, the elements are either cloned or kept as the caller's own objects.
 */
using System;

namespace ObneZa.midenor
{
  public class KampfResult
  {
    public enum Ergebnis
    { 
      NoDamage = 0, 
      Kampf,
      AttackerDead,
      DefenderDead,
      BothDead
    }

    public enum Modus { Copy, Overwrite }

    protected KampfElementAngriff mAngriffElement;
    public KampfElementAngriff AngriffElementKopie
    {
      get { return mAngriffElement;}
    }

    protected KampfElementVerteidigung mVerteidigungElement;
    public KampfElementVerteidigung VerteidigungElementKopie
    {
      get { return mVerteidigungElement; }
    }

    protected Modus mMode;
    public Modus Mode 
    {
      get { return mMode; }
    }

    Ergebnis mErgebnis;
    public Ergebnis ErgebnisValue
    {
      get { return mErgebnis; }
      set { mErgebnis = value; }
    }

    /// <summary>
    /// Set by the attack before truncation, so it can hold a fraction.
    /// </summary>
    Single mDamageReceived;
    public Single DamageReceived
    {
      get { return mDamageReceived; }
      set { mDamageReceived = value; }
    }

    public KampfResult(KampfElementAngriff _atkele, KampfElementVerteidigung _defele, Modus _mode)
    {
      mMode = _mode;
      // Kampf is the default until the caller sets another value.
      this.ErgebnisValue = Ergebnis.Kampf;

      // Copy stores clones, so later changes to the originals, such as Life lost in an attack, do
      // not show here; Overwrite keeps the passed objects themselves.
      if(mMode == Modus.Copy)
      {
        mAngriffElement = (KampfElementAngriff) _atkele.Clone();
        mVerteidigungElement = (KampfElementVerteidigung) _defele.Clone();
      }
      else
      {
        mAngriffElement = _atkele;
        mVerteidigungElement = _defele;
      }
    }
  }
}
