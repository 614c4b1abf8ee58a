namespace IMAPI2.Interop {
	#region IDiscFormat2DataEventArgs Interface

	/// <summary>
	/// Progress passed as the args of the DiscFormat2Data Update event. Sector numbers are
	/// logical block addresses on the media.
	/// </summary>
	public interface IDiscFormat2DataEventArgs {
		/// <summary>
		/// First sector written by this write.
		/// </summary>
		int StartLba { get; }

		/// <summary>
		/// Number of sectors this write covers.
		/// </summary>
		int SectorCount { get; }

		/// <summary>
		/// Last sector written so far.
		/// </summary>
		int LastWrittenLba { get; }

		IMAPI_FORMAT2_DATA_WRITE_ACTION CurrentAction { get; }
	}

	#endregion
}
