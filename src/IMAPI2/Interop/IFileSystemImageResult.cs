using System.Runtime.InteropServices.ComTypes;

namespace IMAPI2.Interop {
	#region IFileSystemImageResult Interface

	/// <summary>
	/// The finished file system image.
	/// </summary>
	public interface IFileSystemImageResult {
		/// <summary>
		/// The image data, passed to IDiscFormat2Data.Write.
		/// </summary>
		IStream ImageStream { get; }
	}

	#endregion
}
