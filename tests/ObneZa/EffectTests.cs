/*
 * Loads a one-effect FX store from a temp XML file into a Director, queues the effect by token and
 * steps the director in fixed 0.1 s frames. The tests check the step count a sequence of waits
 * takes, the done event's forced flag for a normal end and for StopAndRemoveAllFx, and that an
 * unknown token queues nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObneZa.FxSystem;
using Xunit;

namespace Game.Tests.ObneZa {
	public class EffectTests {
		// a sequence of two plain waits: 0.3 and 0.2 seconds
		private const string EffectXml = @"<FxStore>
  <Fx>
    <Effect xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:type=""EffectSequence"" Token=""FX_WAIT"">
      <SubEffects>
        <Effect><TimeOut>0.3</TimeOut></Effect>
        <Effect><TimeOut>0.2</TimeOut></Effect>
      </SubEffects>
    </Effect>
  </Fx>
</FxStore>";

		private static Director LoadDirector () {
			string path = Path.GetTempFileName ();
			File.WriteAllText (path, EffectXml);
			var director = new Director ();
			// The store reads the file during Deserialize, so the file can be deleted right after.
			Assert.True (director.Store.Deserialize (path));
			File.Delete (path);
			return director;
		}

		/// <summary>Processes the director in 0.1 s steps until _fx is done; returns the number of steps.</summary>
		private static int PlayToEnd (Director _director, Effect _fx) {
			int steps = 0;
			// The 50-step cap ends the loop if the effect never finishes; the count then comes
			// back as 50.
			while (!_fx.IsDone && steps < 50) {
				_director.Process (0.1f);
				steps++;
			}
			return steps;
		}

		[Fact]
		public void QueuedSequenceFromEffectXmlRunsThroughItsWaitsToItsDoneEvent () {
			Director director = LoadDirector ();
			Effect fx = director.QueueEffect ("FX_WAIT");
			Assert.IsType<EffectSequence> (fx);
			var done = new List<bool> ();
			fx.DoneEvent += (_sender, _forced) => done.Add (_forced);

			// each wait ends one step past its time out (4 + 3 steps), the sequence one step later
			Assert.Equal (8, PlayToEnd (director, fx));
			Assert.Equal (new[] { false }, done);
		}

		[Fact]
		public void StoreKeepsItsTemplateUnknownTokensQueueNothingAndStopAllEndsForced () {
			Director director = LoadDirector ();
			Assert.Null (director.QueueEffect ("FX_MISSING"));
			// The first queued copy runs to its end before the same token is queued again, so the
			// template is still in the store.
			PlayToEnd (director, director.QueueEffect ("FX_WAIT"));

			Effect again = director.QueueEffect ("FX_WAIT");
			var done = new List<bool> ();
			again.DoneEvent += (_sender, _forced) => done.Add (_forced);
			// One 0.1 s step lies inside the first 0.3 s wait, so the effect is still running when
			// everything is stopped; the stop reports forced = true.
			director.Process (0.1f);
			Assert.False (again.IsDone);
			director.StopAndRemoveAllFx (DeletedOn.GameExit);
			Assert.Equal (new[] { true }, done);
		}
	}
}
