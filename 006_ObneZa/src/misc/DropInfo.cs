namespace ObneZa.misc
{
	using Phase.NET.Base;
	using ObneZa;
	using ObneZa.AdvSys;
		
		
	/// <summary>
	/// Vordefinierte Informationsstruktur für Drop.
	/// Wird genutzt zur Übergabe von Informationen vom InternTrigger an den Event-lua-Script-call (via Indirection)
	/// sowie zum Versenden über das Server/Client-Event-Interface. Vermutlich ist die Abhängigkeit thematisch falsch,
	/// sie ist hier aber notwendig.
	/// </summary>
	public class DropInfo
	{
		protected DropList.DropSelection			mDropType;
		protected int 								mDropCount;
		protected string							mDropDroplistToken;//used on serverside only...
		
		/// <summary>
		/// Default is a drop of Nothing with count 0 and the "not-set" droplist token.
		/// </summary>
		public DropInfo()
		{
			mDropType = DropList.DropSelection.Nothing;
			mDropCount = 0;
			mDropDroplistToken = "not-set";
		}
		
		
		public DropInfo(DropList.DropSelection _droptype,
		                int _dropcount,
		                string _droplisttoken)
		{
			mDropType = _droptype;
			mDropCount = _dropcount;
			mDropDroplistToken = _droplisttoken;
		}
		
		
		public DropInfo(DropInfo _obj)
		{
			mDropType = _obj.mDropType;
			mDropCount = _obj.mDropCount;
			mDropDroplistToken = _obj.mDropDroplistToken;
		}
		
		/// <summary>
		/// Virtual so that subclasses can return copies of their own type; all three fields are
		/// carried over.
		/// </summary>
		public virtual DropInfo CopyMe()
		{
			return new DropInfo(this);
		}
	}
}
