/*
 * Collects animation sequences and starts timed passes over them. Each Start wraps the list in a
 * new SequenceEnumerator whose elapsed time begins at zero, and the static helpers test or advance
 * that time on the enumerable the caller holds.
 */
namespace NorvoMex.GameFx.Animation
{
	using System;
	using System.Collections.Generic;
	public sealed class Controller
	{
		private readonly List<Sequence> _sequences = new List<Sequence>();
		public void Add(Sequence item)
		{
			this._sequences.Add(item);
		}
		public IEnumerable<Sequence> Start()
		{
			SequenceEnumerator enumerator;
			this.Start(out enumerator);
			return enumerator;
		}
		public void Start(out SequenceEnumerator sequences)
		{
			sequences = new SequenceEnumerator(this._sequences.GetEnumerator());
		}
		public static bool IsComplete(IEnumerable<Sequence> sequences)
		{
			if (sequences is SequenceEnumerator)
				return ((SequenceEnumerator)sequences).IsComplete;
			return true;
		}
		public static void IncrementElapsed(IEnumerable<Sequence> sequences, TimeSpan delta)
		{
			// Casting through the interface changes the boxed value the caller holds, so the added
			// time is kept for later checks and enumerations of that same object.
			if (sequences is SequenceEnumerator)
			{
				((ITimedSequences)sequences).Elapsed += delta;
			}
		}
	}
}
