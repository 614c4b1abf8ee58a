using System.IO;

namespace Quatenex.Healthcare.Impax.Integrations
{
    /// <summary>
    /// Configureation function to store a given stream in the database
    /// </summary>
    public interface IImport
    {
        /// <summary>
        /// Stores the given image
        /// </summary>
        /// <param name="stream">
        /// The stream to store. This is a DICOM image
        /// </param>
        void StoreObject(Stream stream);
    }
}
