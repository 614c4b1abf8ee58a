namespace IMAPI2.Interop {
	#region IFsiDirectoryItem Interface

	/// <summary>
	/// A directory in a file system image.
	/// </summary>
	public interface IFsiDirectoryItem {
		/// <summary>
		/// Adds the contents of a folder on disk; with includeBaseDirectory false they go directly
		/// under this directory.
		/// </summary>
		void AddTree(string sourceDirectory, bool includeBaseDirectory);
	}

	#endregion
}
