using System;

namespace ObneZa.AdvObjects
{
	/// <summary>
	/// One offer of an AdvObjectAutomat: the template of the item sold and its price
	/// </summary>
	[Serializable()]
	public class TradeInfo
	{
		private string mTemplateToken;
		private int mMoneyValue;

		public string TemplateToken { get { return mTemplateToken; } set { mTemplateToken = value; } }
		public int MoneyValue { get { return mMoneyValue; } set { mMoneyValue = value; } }

		public TradeInfo()
		{
			mTemplateToken = null;
			mMoneyValue = 0;
		}

		public TradeInfo(string _templatetoken, int _moneyvalue)
		{
			mTemplateToken = _templatetoken;
			mMoneyValue = _moneyvalue;
		}
	}
}
