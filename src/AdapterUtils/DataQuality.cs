namespace AdapterUtils
{
	/// <summary>
	/// Quality of a history sample, written to the reply as its integer code.
	/// </summary>
	public enum DataQuality
	{
		Good,
		Bad,
		Uncertain,
		BadReplaced
	}
}
