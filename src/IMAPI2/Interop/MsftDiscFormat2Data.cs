namespace IMAPI2.Interop {
	/// <summary>
	/// The data writer object as the code names it (created as MsftDiscFormat2DataClass): the
	/// writer and its progress events.
	/// </summary>
	public interface MsftDiscFormat2Data : IDiscFormat2Data, DiscFormat2Data_Events {
	}
}
