/*
 * Walks a list of sequences, yielding only those active at the current elapsed time, and reports
 * whether every sequence has ended. It keeps two copies of the list's struct enumerator: _original
 * stays before the first item and is copied for IsComplete and Reset, while _enumerator advances
 * with MoveNext. Elapsed is set from outside through ITimedSequences.
 */
namespace NorvoMex.GameFx.Animation
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	internal interface ITimedSequences
	{
		TimeSpan Elapsed { get; set; }
	}

	public struct SequenceEnumerator
		: IEnumerable<Sequence>, IEnumerator<Sequence>, ITimedSequences
	{
		private readonly List<Sequence>.Enumerator _original;
		private List<Sequence>.Enumerator _enumerator;
		private TimeSpan _elapsed;

		public SequenceEnumerator(List<Sequence>.Enumerator sequences)
		{
			this._original = sequences;
			this._enumerator = sequences;
			this._elapsed = TimeSpan.Zero;
		}

		public TimeSpan Elapsed
		{
			get
			{
				return this._elapsed;
			}
			set
			{
				this._elapsed = value;
			}
		}

		public bool IsComplete
		{
			get
			{
				long elapsed = this._elapsed.Ticks;
				List<Sequence>.Enumerator enumerator = this._original;
				// A sequence has ended once Delay plus Length is no more than the elapsed time.
				// For example, Delay 2s and Length 3s is complete at an elapsed time of exactly
				// 5s.
				while (enumerator.MoveNext())
				{
					Sequence sequence = enumerator.Current;
					long endTime = sequence.Delay.Ticks + sequence.Length.Ticks;
					if (endTime > elapsed)
						return false;
				}
				return true;
			}
		}

		public bool MoveNext()
		{
			while (this._enumerator.MoveNext())
			{
				Sequence sequence = this._enumerator.Current;
				long elapsed = this._elapsed.Ticks;
				long start = sequence.Delay.Ticks;
				long length = sequence.Length.Ticks;
				// Both bounds are inclusive, so a sequence with Delay 1s and Length 2s is yielded
				// for any elapsed time from 1s to 3s. Inactive sequences are skipped rather than
				// ending the loop.
				if (elapsed >= start && elapsed <= start + length)
					return true;
			}
			return false;
		}

		public IEnumerator<Sequence> GetEnumerator()
		{
			return this;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this;
		}

		public Sequence Current
		{
			get { return this._enumerator.Current; }
		}

		object IEnumerator.Current
		{
			get { return this._enumerator.Current; }
		}

		public void Reset()
		{
			this._enumerator = this._original;
		}

		public void Dispose()
		{
		}
	}
}
