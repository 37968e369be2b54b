/*
 * Reads request options from the command line and serves one of three requests against the eDNA
 * library: a sampled history query, an interactive point picker, or a real-time read.
 * HandleRequest builds one comma-separated string, which stays empty on failure or when nothing
 * matches, and always ends by passing it to ConsoleUtils.FlushChunks.
 */
using System;
using System.Collections.Generic;
using AdapterUtils;
using InStep.eDNA.EzDNAApiNet;

namespace ScadaCsharpNodeAdapter
{
	public class Program
	{
		static void Main(string[] args)
		{
			var prms = ReqParams.ParseArgs(args);
			HandleRequest(prms);
		}

		public static void HandleRequest(ReqParams prms)
		{
			string output = "";

			// Request type and sampling strategy are matched by exact, case-sensitive equality
			// with the constants, and an unmatched request type skips every branch and flushes an
			// empty string.
			if (prms.RequestType == RequestTypes.History)
			{
				var pointId = prms.MeasId;
				DateTime startTime = prms.FromTime;
				DateTime endTime = prms.ToTime;
				TimeSpan sampStep = TimeSpan.FromSeconds(prms.PeriodicitySecs);
				string samplFunc = prms.SamplingStrategy;

				int result = 0;
				uint tagId = 0;
				Double val = 0;
				DateTime ts = DateTime.Now;
				string status = "";
				var measurements = new List<object>();

				// Raw takes no step, while the other five strategies pass sampStep built from
				// PeriodicitySecs, so 60 gives one-minute intervals.
				if (samplFunc == SamplingStrategies.Raw)
					result = History.DnaGetHistRaw(pointId, startTime, endTime, ref tagId);
				else if (samplFunc == SamplingStrategies.Snap)
					result = History.DnaGetHistSnap(pointId, startTime, endTime, sampStep, ref tagId);
				else if (samplFunc == SamplingStrategies.Average)
					result = History.DnaGetHistAvg(pointId, startTime, endTime, sampStep, ref tagId);
				else if (samplFunc == SamplingStrategies.Min)
					result = History.DnaGetHistMin(pointId, startTime, endTime, sampStep, ref tagId);
				else if (samplFunc == SamplingStrategies.Max)
					result = History.DnaGetHistMax(pointId, startTime, endTime, sampStep, ref tagId);
				else if (samplFunc == SamplingStrategies.Interpolated)
					result = History.DnaGetHistInterp(pointId, startTime, endTime, sampStep, ref tagId);

				// Rows are read until a call returns nonzero, and each row is flattened as
				// Unix-millisecond timestamp, value, then an optional quality code, so two rows
				// with quality give six items.
				while (result == 0)
				{
					result = History.DnaGetNextHist(tagId, ref val, ref ts, ref status);
					if(status != null)
					{
						measurements.Add(TimeUtils.ToMillisSinceUnixEpoch(ts));
						measurements.Add(val);

						if (prms.IncludeQuality)
						{
							// Any status other than the four checked keeps the Good default.
							var qlty = DataQuality.Good;
							if (status == "GOOD" || status == "OK")
								qlty = DataQuality.Good;
							else if(status == "BAD")
								qlty = DataQuality.Bad;
							else if(status == "SUSPECT")	
								qlty = DataQuality.Uncertain;
							else if(status == "REPLACED")
								qlty = DataQuality.BadReplaced;
							measurements.Add((int)qlty);
						}
					}
				}
				output = string.Join(",", measurements);
			}
			else if(prms.RequestType == RequestTypes.PickMeas)
			{
				// An exception or a nonzero return code both leave output empty.
				try
				{
					string p_outPointId;
					int rc = Configuration.DnaSelectPoint(out p_outPointId);
					if(rc == 0)
						output = p_outPointId;
				}
				catch (Exception)
				{
				}
			}
			else if(prms.RequestType == RequestTypes.Real)
			{
				var pointId = prms.MeasId;
				var measurements = new List<object>();
				try
				{
					int rc;
					double p_outRealValue;
					DateTime p_outTimestampValue;
					string p_outStatusValue, p_errorMsg, p_functionName;
					// Unlike history rows, this reply is ordered value then timestamp, and its
					// quality is the raw status string rather than a DataQuality code.
					rc = RealTime.DNAGetRTAll(pointId, out p_outRealValue, out p_outTimestampValue, out p_outStatusValue, out p_errorMsg, out p_functionName);
					if(rc == 0)
					{
						measurements.Add(p_outRealValue);
						measurements.Add(TimeUtils.ToMillisSinceUnixEpoch(p_outTimestampValue));
						if (prms.IncludeQuality)
						{
							measurements.Add(p_outStatusValue);
						}
						output = string.Join(",", measurements);
					}
				}
				catch(Exception ex)
				{
					// This message is written before the flush, which then sends an empty string.
					Console.WriteLine("Error while fetching realtime result " + ex.Message);
					output = "";
				}
			}

			ConsoleUtils.FlushChunks(output, 50000);

		}
	}
}
