namespace ZenlaDex.Instrumentation
{
	/// <summary>
	/// The client's instrumentation logger namespace; callers name it (using ZenlaDex.Instrumentation,
	/// an alias to ZenlaDex.Instrumentation.Logger) but call no member of it.
	/// </summary>
	public static class Logger
	{
	}
}
