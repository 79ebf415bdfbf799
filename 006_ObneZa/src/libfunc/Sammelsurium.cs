using System;
using static Phase.NET.Base.Baselib;
using Phase.NET.Base;

using ObneZa.midenor;
using ObneZa.AdvSys;
 
namespace ObneZa.libfunc
{
/// <summary>
/// Collects utility libraries, currently for the static CAMP module function calls.
/// </summary>
public class Sammelsurium
{
	public Sammelsurium()
	{
	}
	
	public Int32 Variance( Int32 _variance_max)
	{
		return -_variance_max / 2  + Zufall.Next(0, _variance_max);
	}
	
	public float Variance( float _variance_max)
	{
		return -_variance_max * 0.5f + (float)Zufall.NextDouble() * _variance_max;
	}
}
}
