namespace ZenlaDex.Logging
{
	/// <summary>
	/// The step of a timed action that a PerformanceLogger entry records.
	/// </summary>
	public enum Action
	{
		Begin,
		Step,
		End,
	}
}
