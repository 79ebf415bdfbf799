// Part of the stand-in for XNA 3.1 (not an XNA type): reads the source of an .fx file and lists its techniques, their passes and the global parameters, as the stand-in's "effect code".
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Xna.Framework.Graphics {
	internal static class EffectSourceReader {
		internal const string CodeHeader = "stand-in effect code 1";
		internal const string TechniqueLine = "technique";
		internal const string PassLine = "pass";
		internal const string ParameterLine = "parameter";

		private static readonly Regex mComments = new Regex(@"/\*.*?\*/|//[^\n]*", RegexOptions.Singleline);
		private static readonly Regex mPreprocessor = new Regex(@"^[ \t]*#[^\n]*", RegexOptions.Multiline);
		private static readonly Regex mTechniqueHeader = new Regex(@"^technique(?:10|11)?\b\s*(\w*)");
		private static readonly Regex mPass = new Regex(@"\bpass\b\s*(\w*)\s*(?:<[^>]*>\s*)?\{");
		private static readonly Regex mAnnotation = new Regex(@"<[^>]*>");
		private static readonly Regex mIdentifier = new Regex(@"^[A-Za-z_]\w*$");
		private static readonly char[] mDeclarationEnds = new char[] { '=', ':', '<', '[', '{' };

		/// <summary>Gives the effect code: a header line, then "technique NAME", "pass NAME" and "parameter NAME" lines.</summary>
		internal static string Read(string _source) {
			string text = mPreprocessor.Replace(mComments.Replace(_source, " "), " ");
			StringBuilder code = new StringBuilder();
			code.Append(CodeHeader).Append('\n');
			StringBuilder statement = new StringBuilder();
			string header = "";
			int depth = 0;
			int annotationDepth = 0;
			foreach (char c in text) {
				// at the top level "<" and ">" only enclose annotations, which hold ";" of their own
				if (depth == 0 && c == '<') {
					annotationDepth++;
				} else if (depth == 0 && c == '>' && annotationDepth > 0) {
					annotationDepth--;
				}
				if (c == ';' && depth == 0 && annotationDepth == 0) {
					ReadDeclaration(statement.ToString(), code);
					statement.Length = 0;
					continue;
				}
				if (c == '{') {
					if (depth == 0) {
						header = mAnnotation.Replace(statement.ToString(), " ").Trim();
					}
					depth++;
				} else if (c == '}' && depth > 0) {
					depth--;
					statement.Append(c);
					// a block that is no initialiser (technique, function, struct) ends the statement
					if (depth == 0 && header.IndexOf('=') < 0) {
						ReadBlock(header, statement.ToString(), code);
						statement.Length = 0;
					}
					continue;
				}
				statement.Append(c);
			}
			return code.ToString();
		}

		private static void ReadBlock(string _header, string _block, StringBuilder _code) {
			Match technique = mTechniqueHeader.Match(_header);
			if (!technique.Success) {
				return;
			}
			_code.Append(TechniqueLine).Append(' ').Append(technique.Groups[1].Value).Append('\n');
			string body = _block.Substring(_block.IndexOf('{') + 1);
			foreach (Match pass in mPass.Matches(body)) {
				_code.Append(PassLine).Append(' ').Append(pass.Groups[1].Value).Append('\n');
			}
		}

		/// <summary>A global declaration such as "uniform float4x4 WorldViewProj : WORLDVIEWPROJ" or "sampler S = sampler_state {...}"; static ones are no parameters.</summary>
		private static void ReadDeclaration(string _statement, StringBuilder _code) {
			List<string> parts = SplitTopLevel(_statement.Trim());
			for (int i = 0; i < parts.Count; i++) {
				string part = parts[i];
				int end = part.IndexOfAny(mDeclarationEnds);
				if (end >= 0) {
					part = part.Substring(0, end);
				}
				if (part.IndexOf('(') >= 0) {
					return;
				}
				string[] words = part.Split(new char[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (i == 0) {
					if (words.Length < 2 || words[0] == "struct" || words[0] == "typedef" || System.Array.IndexOf(words, "static") >= 0) {
						return;
					}
				} else if (words.Length != 1) {
					continue;
				}
				string name = words[words.Length - 1];
				if (mIdentifier.IsMatch(name)) {
					_code.Append(ParameterLine).Append(' ').Append(name).Append('\n');
				}
			}
		}

		/// <summary>Splits at the commas that are outside brackets, braces and parentheses.</summary>
		private static List<string> SplitTopLevel(string _statement) {
			List<string> parts = new List<string>();
			int depth = 0;
			int start = 0;
			for (int i = 0; i < _statement.Length; i++) {
				char c = _statement[i];
				if (c == '(' || c == '{' || c == '[' || c == '<') {
					depth++;
				} else if ((c == ')' || c == '}' || c == ']' || c == '>') && depth > 0) {
					depth--;
				} else if (c == ',' && depth == 0) {
					parts.Add(_statement.Substring(start, i - start));
					start = i + 1;
				}
			}
			parts.Add(_statement.Substring(start));
			return parts;
		}
	}
}
