// Stand-in for the eDNA historian's .NET API: a point's real-time value is its last sample in the data file.
using System;
using System.Linq;

namespace InStep.eDNA.EzDNAApiNet
{
	public static class RealTime
	{
		/// <summary>
		/// Returns 0 with the point's latest sample, or a nonzero code and an error message for a
		/// point the file lacks.
		/// </summary>
		public static int DNAGetRTAll(string point, out double value, out DateTime time, out string status, out string errorMessage, out string functionName)
		{
			var sample = StubData.Read().LastOrDefault(x => x.Point == point);
			functionName = nameof(DNAGetRTAll);
			errorMessage = sample == null ? functionName + ": unknown point " + point : "";
			value = sample?.Value ?? 0;
			time = sample?.Time ?? default;
			status = sample?.Status;
			return sample == null ? 1 : 0;
		}
	}
}
