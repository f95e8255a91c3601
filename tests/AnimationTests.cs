/*
 * Checks that a Controller yields the sequences active at the current elapsed time and reports
 * completion once the last one ends. Time is advanced through the static IncrementElapsed helper
 * and read back through IsComplete. Span gives sequences of known delay and length in seconds,
 * with an empty Draw so only timing matters. One test probes both ends of an active window tick by
 * tick through a SequenceEnumerator. Another shows that a plain list counts as complete and
 * ignores added time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NorvoMex.GameFx.Animation;
using Xunit;

namespace Tests
{
    public class AnimationTests
    {
        /// <summary>
        /// Delay and length are given in seconds, so Span(2, 3) is active from 2 s to 5 s.
        /// </summary>
        private sealed class Span : Sequence
        {
            public Span(double delay, double length)
                : base(TimeSpan.FromSeconds(delay), TimeSpan.FromSeconds(length))
            {
            }

            public override void Draw(SpriteBatch batch, TimeSpan elapsed, Vector2 offset)
            {
            }
        }

        [Fact]
        public void ControllerYieldsTheSequencesActiveAtTheElapsedTimeUntilComplete()
        {
            var controller = new Controller();
            var first = new Span(0, 1);
            var second = new Span(2, 3);
            controller.Add(first);
            controller.Add(second);

            IEnumerable<Sequence> run = controller.Start();
            Assert.Equal(new Sequence[] { first }, run.ToArray());
            // At 2 s the first sequence (0 to 1 s) has ended and the second has just begun, so
            // only the second is yielded.
            Controller.IncrementElapsed(run, TimeSpan.FromSeconds(2));
            Assert.Equal(new Sequence[] { second }, run.ToArray());
            Assert.False(Controller.IsComplete(run));
            // Elapsed time is now 5 s, the end of the second sequence (2 + 3), so the run is
            // complete.
            Controller.IncrementElapsed(run, TimeSpan.FromSeconds(3));
            Assert.True(Controller.IsComplete(run));
            // A fresh Start begins again at zero, so the first sequence is active again.
            Assert.Equal(new Sequence[] { first }, controller.Start().ToArray());
        }

        [Fact]
        public void BothEndsAreInclusiveAndCompleteOnlyOnceEveryEndIsReached()
        {
            var controller = new Controller();
            controller.Add(new Span(2, 3));
            SequenceEnumerator sequences;
            controller.Start(out sequences);

            var expected = new[] { false, true, true, false };
            // The probes are one tick before 2 s, exactly 2 s, exactly 5 s and one tick after 5 s,
            // so both ends turn out to be active.
            var at = new[] { TimeSpan.FromSeconds(2).Ticks - 1, TimeSpan.FromSeconds(2).Ticks, TimeSpan.FromSeconds(5).Ticks, TimeSpan.FromSeconds(5).Ticks + 1 };
            for (int i = 0; i < at.Length; ++i)
            {
                sequences.Elapsed = TimeSpan.FromTicks(at[i]);
                Assert.Equal(expected[i], sequences.MoveNext());
                // The enumerator is rewound so that each probe's MoveNext is a first call.
                sequences.Reset();
            }

            // One tick short of the end is still running, and completion comes exactly on the end
            // tick.
            sequences.Elapsed = TimeSpan.FromTicks(at[2] - 1);
            Assert.False(sequences.IsComplete);
            sequences.Elapsed = TimeSpan.FromTicks(at[2]);
            Assert.True(sequences.IsComplete);
        }

        [Fact]
        public void AnythingButASequenceEnumeratorCountsAsCompleteAndKeepsNoTime()
        {
            var sequences = new List<Sequence> { new Span(0, 10) };
            Controller.IncrementElapsed(sequences, TimeSpan.FromSeconds(1));
            Assert.True(Controller.IsComplete(sequences));
        }
    }
}
