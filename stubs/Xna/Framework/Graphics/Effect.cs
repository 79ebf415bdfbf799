// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.Effect): CompileEffectFromFile reads the .fx file and finds its techniques, passes and parameters; the effect offers them by name and draws nothing.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics {
	public class Effect {
		private GraphicsDevice mGraphicsDevice;
		private readonly EffectTechniqueCollection mTechniques = new EffectTechniqueCollection();
		private readonly EffectParameterCollection mParameters = new EffectParameterCollection();
		private EffectTechnique mCurrentTechnique;

		public GraphicsDevice GraphicsDevice { get { return mGraphicsDevice; } }
		public EffectTechniqueCollection Techniques { get { return mTechniques; } }
		public EffectParameterCollection Parameters { get { return mParameters; } }
		public EffectTechnique CurrentTechnique { get { return mCurrentTechnique; } set { mCurrentTechnique = value; } }

		/// <summary>_effectCode must come from CompiledEffect.GetEffectCode of the stand-in; the first technique becomes current.</summary>
		public Effect(GraphicsDevice _graphicsDevice, byte[] _effectCode, CompilerOptions _options, EffectPool _pool) {
			if (_graphicsDevice == null) {
				throw new ArgumentNullException("_graphicsDevice");
			}
			if (_effectCode == null) {
				throw new ArgumentNullException("_effectCode");
			}
			mGraphicsDevice = _graphicsDevice;
			// Accepts only the text made by CompileEffectFromFile and throws ArgumentException
			// otherwise, unlike XNA, which loads compiled shader bytecode; _options and _pool are
			// ignored here, while XNA shares parameters between effects through the pool.
			string[] lines = Encoding.UTF8.GetString(_effectCode).Split('\n');
			if (lines[0] != EffectSourceReader.CodeHeader) {
				throw new ArgumentException("The effect code was not made by the stand-in Effect.CompileEffectFromFile.", "_effectCode");
			}
			EffectTechnique technique = null;
			for (int i = 1; i < lines.Length; i++) {
				if (lines[i].Length == 0) {
					continue;
				}
				int space = lines[i].IndexOf(' ');
				string kind = space < 0 ? lines[i] : lines[i].Substring(0, space);
				string name = space < 0 ? "" : lines[i].Substring(space + 1);
				if (kind == EffectSourceReader.TechniqueLine) {
					technique = new EffectTechnique();
					mTechniques.Add(name, technique);
					if (mCurrentTechnique == null) {
						mCurrentTechnique = technique;
					}
				} else if (kind == EffectSourceReader.PassLine && technique != null) {
					technique.Passes.Add(new EffectPass());
				} else if (kind == EffectSourceReader.ParameterLine) {
					mParameters.Add(name, new EffectParameter());
				} else {
					throw new ArgumentException("The effect code has a line the stand-in does not know: " + lines[i], "_effectCode");
				}
			}
		}

		/// <summary>Reads _effectFile (a missing file throws FileNotFoundException); the other arguments are ignored.</summary>
		public static CompiledEffect CompileEffectFromFile(string _effectFile, CompilerMacro[] _preprocessorDefines, CompilerIncludeHandler _includeHandler, CompilerOptions _options, TargetPlatform _platform) {
			if (_effectFile == null) {
				throw new ArgumentNullException("_effectFile");
			}
			if (!File.Exists(_effectFile)) {
				throw new FileNotFoundException("The effect file was not found.", _effectFile);
			}
			string code = EffectSourceReader.Read(File.ReadAllText(_effectFile));
			return new CompiledEffect(Encoding.UTF8.GetBytes(code));
		}

		/// <summary>
		/// Begin, End and CommitChanges do nothing in this stub, whereas XNA applies the current
		/// technique's state to the device.
		/// </summary>
		public void Begin() {
		}

		public void End() {
		}

		public void CommitChanges() {
		}
	}
}
