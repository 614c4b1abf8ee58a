namespace IMAPI2.Interop {
	#region IFileSystemImage Interface

	/// <summary>
	/// Builds the file system image written to a disc. Only the members the burn code calls are
	/// declared.
	/// </summary>
	public interface IFileSystemImage {
		IFsiDirectoryItem Root { get; }

		FsiFileSystems FileSystemsToCreate { get; set; }

		/// <summary>
		/// Sets the image limits (size, file systems) for the given media.
		/// </summary>
		void ChooseImageDefaultsForMediaType(IMAPI_MEDIA_PHYSICAL_TYPE value);

		IFileSystemImageResult CreateResultImage();
	}

	#endregion
}
