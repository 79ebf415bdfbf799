/*
 * Declares a class whose only member is an empty public constructor.
 */
namespace ObneZa.AdvSys
{
	class ObjectStatusInfo
	{
		public ObjectStatusInfo()
		{
		}
	}
}
