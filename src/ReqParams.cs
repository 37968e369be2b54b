/*
 * Turns command-line flags into a request description. Its defaults ask for snap-sampled history
 * of an empty point id over a window from one hour to 55 minutes before construction, at 60-second
 * steps, without quality.
 */
using System;
using System.Globalization;

namespace ScadaCsharpNodeAdapter
{
	public class ReqParams
	{
		public string MeasId { get; set; } = "";
		public DateTime FromTime { get; set; } = DateTime.Now.AddMinutes(-60);
		public DateTime ToTime { get; set; } = DateTime.Now.AddMinutes(-55);
		public int PeriodicitySecs { get; set; } = 60;
		public string SamplingStrategy { get; set; } = SamplingStrategies.Snap;
		public string RequestType { get; set; } = RequestTypes.History;
		public bool IncludeQuality { get; set; } = false;

		// FromTime and ToTime are expected to be in format "yyyy_MM_dd_HH_mm_ss"
		public static ReqParams ParseArgs(string[] args)
		{
			const string dateFormat = "yyyy_MM_dd_HH_mm_ss";
			var p = new ReqParams();

			// The bound stops one short of the end so args[i + 1] always exists, which means a
			// flag in last position is skipped here. Unknown flags are ignored, and malformed
			// dates or numbers throw from ParseExact or Parse.
			for (int i = 0; i < args.Length-1; i++)
			{
				if (args[i] == "--meas_id")
					p.MeasId = args[i + 1];
				else if (args[i] == "--from_time")
					p.FromTime = DateTime.ParseExact(args[i + 1], dateFormat, CultureInfo.InvariantCulture);
				else if (args[i] == "--to_time")
					p.ToTime = DateTime.ParseExact(args[i + 1], dateFormat, CultureInfo.InvariantCulture);
				else if (args[i] == "--periodicity")
					p.PeriodicitySecs = Int32.Parse(args[i + 1]);
				else if (args[i] == "--sampling_strategy")
					p.SamplingStrategy = args[i + 1];
				else if (args[i] == "--request_type")
					p.RequestType = args[i + 1];
				else if (args[i] == "--include_quality")
					p.IncludeQuality = true;
			}
			// Only this flag takes no value, so it is the only one that still counts when last.
			if (args.Length > 0 && args[args.Length - 1] == "--include_quality")
				p.IncludeQuality = true;
			return p;
		}
	}
}
