namespace ObneZa.midenor
{
public class KampfElementAngriff : KampfElement
{
	//
	// public
	//
	
	public KampfElementAngriff()
	{
		mElementTypeValue = KampfManager.ElementType.Angriff;
	}
	
	public KampfElementAngriff(KampfElementAngriff _element) : base(_element)
	{
		mElementTypeValue = KampfManager.ElementType.Angriff;
	}
	
	public override KampfElement Clone()
	{
		return new KampfElementAngriff( this );
	}
	
	/// <summary>
	/// Calculates attack strength against the given defence, never below zero
	/// </summary>
	/// <param name="_defele"></param>
	/// <returns></returns>
	public double GetAttackeValue( KampfElementVerteidigung _defele )
	{
		float pw = GetPower() - _defele.GetPower();
		if( pw < 0 )
		{
			pw = 0;
		}
		return pw;
	}
}
}
