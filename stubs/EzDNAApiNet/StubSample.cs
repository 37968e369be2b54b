// Stand-in for the eDNA historian's .NET API: one sample of a point in the data file.
using System;

namespace InStep.eDNA.EzDNAApiNet
{
	internal record StubSample(string Point, DateTime Time, double Value, string Status);
}
