/*
 * These tests write a six-sample data file for the stub historian, then drive
 * Program.HandleRequest through ReqParams.ParseArgs while standard output is captured. They
 * compare the whole reply text. The history tests also show how each status in the file becomes a
 * quality code.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ScadaCsharpNodeAdapter.Tests
{
	/// <summary>
	/// One class, so the tests that redirect the console and set EDNA_STUB_DATA never run in parallel.
	/// </summary>
	public class ProgramTests
	{
		public ProgramTests()
		{
			var path = Path.Combine(Path.GetTempPath(), "edna-test-data.csv");
			File.WriteAllLines(path, new[]
			{
				"P,2024-01-01 10:00:00,1,GOOD",
				"P,2024-01-01 10:01:00,2,OK",
				"P,2024-01-01 10:01:30,4,BAD",
				"P,2024-01-01 10:03:00,7,SUSPECT",
				"P,2024-01-01 10:04:00,3,REPLACED",
				"P,2024-01-01 10:05:00,5,OTHER",
			});
			// The variable is process-wide, so every test reads the file this constructor has just
			// rewritten.
			Environment.SetEnvironmentVariable("EDNA_STUB_DATA", path);
		}

		/// <summary>The reply for args, with {n} in expected standing for 10:00 plus n seconds, in ms.</summary>
		static void AssertReply(string expected, params string[] args)
		{
			var stdout = Console.Out;
			var reply = new StringWriter();
			Console.SetOut(reply);
			try { Program.HandleRequest(ReqParams.ParseArgs(args)); }
			finally { Console.SetOut(stdout); }
			// Placeholder {n} means 10:00 plus n seconds, so {90} is 10:01:30. DateTimeOffset
			// treats the unspecified-kind time as local, and so does the stub's parsing.
			var millis = Enumerable.Range(0, 301).Select(s => (object)new DateTimeOffset(new DateTime(2024, 1, 1, 10, 0, 0).AddSeconds(s)).ToUnixTimeMilliseconds()).ToArray();
			Assert.Equal(string.Format(expected, millis), reply.ToString());
		}

		[Fact]
		public void HistoryIsTheDefaultRequestAndMapsStatusesToQualityCodes()
		{
			AssertReply("{0},1,0,{60},2,0,{90},4,1,{180},7,2,{240},3,3,{300},5,0",
				"--meas_id", "P", "--from_time", "2024_01_01_10_00_00", "--to_time", "2024_01_01_10_05_00",
				"--sampling_strategy", "raw", "--include_quality");
		}

		/// <summary>
		/// Average at 10:01 covers 2 and 4, giving 3, and the empty 10:02 window is dropped.
		/// Interpolated at 10:02 lies between 4 at 10:01:30 and 7 at 10:03, giving 4 + 3 × 30/90 =
		/// 5.
		/// </summary>
		[Theory]
		[InlineData("raw", "{0},1,{60},2,{90},4,{180},7,{240},3")]
		[InlineData("snap", "{0},1,{60},2,{120},4,{180},7,{240},3")]
		[InlineData("average", "{0},1,{60},3,{180},7")]
		[InlineData("min", "{0},1,{60},2,{180},7")]
		[InlineData("max", "{0},1,{60},4,{180},7")]
		[InlineData("interpolated", "{0},1,{60},2,{120},5,{180},7,{240},3")]
		[InlineData("Snap", "")]
		[InlineData("snap", "", "NOPE")]
		public void HistoryDispatchesEachSamplingStrategy(string strategy, string expected, string point = "P")
		{
			AssertReply(expected, "--request_type", "history", "--meas_id", point, "--from_time", "2024_01_01_10_00_00",
				"--to_time", "2024_01_01_10_04_00", "--periodicity", "60", "--sampling_strategy", strategy);
		}

		[Fact]
		public void RealGivesTheLatestValueTimeAndStatus()
		{
			AssertReply("5,{300},OTHER", "--request_type", "real", "--meas_id", "P", "--include_quality");
		}

		[Fact]
		public void PickMeasGivesThePickedPoint()
		{
			Console.SetIn(new StringReader("P\n"));
			// The picker writes its list to standard error, so only the chosen id reaches the
			// reply.
			AssertReply("P", "--request_type", "pick_meas");
		}

		[Fact]
		public void TrailingIncludeQualityCountsAndATrailingValueFlagIsIgnored()
		{
			Assert.True(ReqParams.ParseArgs(new[] { "--meas_id", "P", "--include_quality" }).IncludeQuality);
			// A value flag with nothing after it leaves MeasId empty.
			Assert.Equal("", ReqParams.ParseArgs(new[] { "--include_quality", "--meas_id" }).MeasId);
		}
	}
}
