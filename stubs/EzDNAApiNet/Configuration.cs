// Stand-in for the eDNA historian's .NET API: a console point picker in place of eDNA's own.
using System;
using System.Linq;

namespace InStep.eDNA.EzDNAApiNet
{
	public static class Configuration
	{
		/// <summary>
		/// Lists the data file's point ids on standard error and reads one from standard input;
		/// returns 0 when it is one of them, else a nonzero code.
		/// </summary>
		public static int DnaSelectPoint(out string pointId)
		{
			var points = StubData.Read().Select(x => x.Point).Distinct().ToList();
			foreach (var point in points)
				Console.Error.WriteLine(point);
			var line = Console.In.ReadLine();
			pointId = points.Contains(line) ? line : "";
			return pointId == "" ? 1 : 0;
		}
	}
}
