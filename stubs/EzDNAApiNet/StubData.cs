// Stand-in for the eDNA historian's .NET API: the historian's store is a plain data file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace InStep.eDNA.EzDNAApiNet
{
	/// <summary>
	/// Reads the file named by EDNA_STUB_DATA, one sample a line:
	/// point id,yyyy-MM-dd HH:mm:ss (local time),value (invariant culture),status.
	/// A file that can't be read throws, as a failing connection would.
	/// </summary>
	internal static class StubData
	{
		public static List<StubSample> Read()
		{
			return File.ReadAllLines(Environment.GetEnvironmentVariable("EDNA_STUB_DATA"))
				.Select(line => line.Split(','))
				.Select(f => new StubSample(f[0],
					DateTime.ParseExact(f[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
					double.Parse(f[2], CultureInfo.InvariantCulture), f[3]))
				.ToList();
		}
	}
}
