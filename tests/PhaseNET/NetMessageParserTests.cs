/*
 * Writes a message definition file and loads it into a PropertyFactory. A group NETMSG_TYPE_n
 * becomes property set n, keys whose value names no known type (type, odd) are left out, a number
 * after the type is not part of it, and other groups and ids are absent.
 */
using System.IO;
using System.Linq;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseNET {
	public class NetMessageParserTests {
		[Fact]
		public void ReadsMessageGroupsIntoPropertySets () {
			var path = Path.GetTempFileName ();
			File.WriteAllText (path, "[NETMSG_TYPE_12]\ntype = login\nname = STRING\nage = UNSHORT 2\nodd = NOTATYPE\n[OTHER]\nx = STRING\n[NETMSG_TYPE_3]\nok = LBOOL\n");
			var factory = new PropertyFactory ();
			NetMessageParser.InitFactory (factory, path);
			var set = factory.GetSet (12);
			Assert.Equal (12, set.Id);
			Assert.Equal (new[] { "name:String", "age:UNShort" }, set.Properties.Select (p => p.Key + ":" + p.Value));
			Assert.Equal (PropertyType.LBool, factory.GetSet (3).Properties.Single ().Value);
			Assert.Null (factory.GetSet (0));
			File.Delete (path);
		}
	}
}
