/*
 * Writes a small token XML file, loads it into a TextIDManager and checks lookups: a {TAG} inside
 * a text is replaced by that tag's text, an unclosed brace gives a malformed marker, an unknown
 * tag gives a placeholder, and inserting an existing tag throws.
 */
using System;
using System.IO;
using ObneZa.libfunc;
using Xunit;

namespace Game.Tests.ObneZa {
	public class TextIDManagerTests {
		[Fact]
		public void ReadsTextXmlAndResolvesTokens () {
			var path = Path.GetTempFileName ();
			File.WriteAllText (path, @"<?xml version=""1.0""?>
<ArrayOfTextIDBaseObject>
  <TextIDBaseObject><mTag>TXT_NAME</mTag><mText>Armada</mText></TextIDBaseObject>
  <TextIDBaseObject><mTag>TXT_HELLO</mTag><mText>Hello {TXT_NAME}!\nBye</mText></TextIDBaseObject>
  <TextIDBaseObject><mTag>TXT_BROKEN</mTag><mText>x {TXT_NAME</mText></TextIDBaseObject>
</ArrayOfTextIDBaseObject>");
			var texts = new TextIDManager ();
			texts.InitFromTokenFile (path);
			// The file text is a verbatim string, so the XML holds a literal backslash and n,
			// while the expected value has a real newline: the lookup is expected to turn that
			// pair into a line break.
			Assert.Equal ("Hello Armada!\nBye", texts.GetTextForToken ("TXT_HELLO"));
			Assert.Equal ("x {!!!MALFORMED!!!}", texts.GetTextForToken ("TXT_BROKEN"));
			Assert.Equal ("(BROT)", texts.GetTextForToken ("TXT_MISSING"));
			Assert.Throws<Exception> (() => texts.InsertText ("TXT_NAME", "again"));
			File.Delete (path);
		}
	}
}
