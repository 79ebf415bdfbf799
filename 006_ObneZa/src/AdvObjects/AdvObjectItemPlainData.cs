using System;
using System.Windows.Forms;

using Phase.NET.Base;

using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa;

namespace ObneZa.AdvObjects
{
  /// <summary>
  /// Serialized form of AdvObjectItemPlain. Its defaults match the item's constructor, so a fresh
  /// data object describes a non-converting item.
  /// </summary>
  [Serializable]
  public class AdvObjectItemPlainData : AdvObjectItemData
  {
    /// <summary>
    /// For MoneyBag, we will count the money-limit identified from the FigureData.SkillData, later
    /// </summary>
    //---public---int------------
    public int mConvertMoneyValue;
    //---public---AdvObjectItemPlain.ConvertType------------
    public AdvObjectItemPlain.ConvertType mConvertType;

    public AdvObjectItemPlainData() : base()
    {
      // defaults
      mConvertMoneyValue = 0;
      mConvertType = AdvObjectItemPlain.ConvertType.None;
    }

    public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
    {
      return new AdvObjectItemPlain(_mObjectMgrReference);
    }
  }
}
