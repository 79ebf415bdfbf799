using System;
using System.Windows.Forms;

using Phase.Graphics;
using Phase.NET.Base;
using Phase.MDX.Graphics.Texture;
using Microsoft.DirectX;
using Phase.MDX.Utility;
using Phase.NET.Utility;

using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.defs;
using ObneZa;
using ObneZa.comexec.goal;

namespace ObneZa.AdvObjects
{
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
