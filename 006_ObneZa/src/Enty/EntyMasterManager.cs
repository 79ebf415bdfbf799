/*
 * Declares an internal class whose only member is an empty parameterless constructor.
 */
namespace ObneZa.Enty
{

	class EntyMasterManager { public EntyMasterManager() {} }
}	
