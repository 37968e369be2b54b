using System;

namespace AdapterUtils
{
	public static class ConsoleUtils
	{
		/// <summary>
		/// Writes text to standard output in pieces of at most chunkSize characters, adding
		/// nothing, then flushes, even when text is empty.
		/// </summary>
		public static void FlushChunks(string text, int chunkSize)
		{
			for (int i = 0; i < text.Length; i += chunkSize)
				Console.Write(text.Substring(i, Math.Min(chunkSize, text.Length - i)));
			Console.Out.Flush();
		}
	}
}
