// Stand-in for the eDNA historian's .NET API: history queries over the samples of the data file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InStep.eDNA.EzDNAApiNet
{
	/// <summary>
	/// Each DnaGetHist* call opens a query under a new nonzero key, which DnaGetNextHist reads
	/// sample by sample.
	/// </summary>
	public static class History
	{
		static readonly Dictionary<uint, Queue<StubSample>> queries = new Dictionary<uint, Queue<StubSample>>();
		static uint lastKey;

		public static int DnaGetHistRaw(string point, DateTime start, DateTime end, ref uint key)
		{
			return Open(point, true, ref key, s => s.Where(x => x.Time >= start && x.Time <= end));
		}

		/// <summary>At each step, the last sample at or before it.</summary>
		public static int DnaGetHistSnap(string point, DateTime start, DateTime end, TimeSpan period, ref uint key)
		{
			return Open(point, period > TimeSpan.Zero, ref key, s => Steps(start, end, period, true)
				.Select(t => s.LastOrDefault(x => x.Time <= t) is StubSample last ? last with { Time = t } : null));
		}

		public static int DnaGetHistAvg(string point, DateTime start, DateTime end, TimeSpan period, ref uint key)
		{
			return Window(point, start, end, period, ref key, Enumerable.Average);
		}

		public static int DnaGetHistMin(string point, DateTime start, DateTime end, TimeSpan period, ref uint key)
		{
			return Window(point, start, end, period, ref key, Enumerable.Min);
		}

		public static int DnaGetHistMax(string point, DateTime start, DateTime end, TimeSpan period, ref uint key)
		{
			return Window(point, start, end, period, ref key, Enumerable.Max);
		}

		/// <summary>
		/// At each step, the value on the line between the samples around it, with the earlier
		/// sample's status; nothing before the first sample or after the last.
		/// </summary>
		public static int DnaGetHistInterp(string point, DateTime start, DateTime end, TimeSpan period, ref uint key)
		{
			return Open(point, period > TimeSpan.Zero, ref key, s => Steps(start, end, period, true).Select(t =>
			{
				var a = s.LastOrDefault(x => x.Time <= t);
				var b = s.FirstOrDefault(x => x.Time > t);
				if (a == null || (b == null && a.Time < t))
					return null;
				return a with { Time = t, Value = b == null ? a.Value : a.Value + (b.Value - a.Value) * ((t - a.Time) / (b.Time - a.Time)) };
			}));
		}

		/// <summary>
		/// Returns 0 with the query's next sample; at its end, or for an unknown key, sets status
		/// to null and returns a nonzero code.
		/// </summary>
		public static int DnaGetNextHist(uint key, ref double value, ref DateTime time, ref string status)
		{
			if (!queries.TryGetValue(key, out var query) || query.Count == 0)
			{
				queries.Remove(key);
				status = null;
				return 1;
			}
			var sample = query.Dequeue();
			value = sample.Value;
			time = sample.Time;
			status = sample.Status;
			return 0;
		}

		/// <summary>
		/// For each window [t, t + period) from start while t &lt; end that holds samples, the
		/// aggregate of their values with the status of the last one.
		/// </summary>
		static int Window(string point, DateTime start, DateTime end, TimeSpan period, ref uint key, Func<IEnumerable<double>, double> aggregate)
		{
			return Open(point, period > TimeSpan.Zero, ref key, s => Steps(start, end, period, false)
				.Select(t => (t, window: s.Where(x => x.Time >= t && x.Time < t + period).ToList()))
				.Where(w => w.window.Count > 0)
				.Select(w => w.window[^1] with { Time = w.t, Value = aggregate(w.window.Select(x => x.Value)) }));
		}

		static IEnumerable<DateTime> Steps(DateTime start, DateTime end, TimeSpan period, bool endIncluded)
		{
			for (var t = start; t < end || (endIncluded && t == end); t += period)
				yield return t;
		}

		static int Open(string point, bool periodValid, ref uint key, Func<List<StubSample>, IEnumerable<StubSample>> query)
		{
			var samples = StubData.Read().Where(x => x.Point == point).ToList();
			if (samples.Count == 0 || !periodValid)
				return 1;
			key = ++lastKey;
			queries[key] = new Queue<StubSample>(query(samples).Where(x => x != null));
			return 0;
		}
	}
}
