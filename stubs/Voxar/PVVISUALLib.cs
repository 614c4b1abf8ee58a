// Stand-in for Voxar 3D's COM type library PVVISUALLib (the PACS integration object of the Voxar 3D program, another
// program that is not here): the interfaces and enumerations the client's Voxar integration uses, and a plain
// integration object that keeps the event sinks it is given and the images it is asked to load.
using System.Collections.Generic;

namespace PVVISUALLib
{
    public enum eImageImportGetImageType
    {
        GET_DICOM_HEADER = 0,
        GET_PIXEL_DATA = 1
    }

    public enum eEndian
    {
        DEFAULT_ENDIAN = 0
    }

    public enum eDicomEncoding
    {
        DEFAULT_ENCODING = 0
    }

    public enum eImageImportWarnings
    {
        WARN_IMAGE_LOAD_MISMATCHED_IMAGES = 1,
        WARN_IMAGE_LOAD_OVERLAPPING_SCANS = 2,
        WARN_IMAGE_LOAD_SEPARATE_SCANS_WITH_OVERLAP_OR_SPACE = 3,
        WARN_IMAGE_LOAD_MODIFIED_IMAGES = 4,
        WARN_IMAGE_LOAD_COMPARISON_INVALID_PATIENT = 5,
        WARN_IMAGE_LOAD_COPLANAR = 6
    }

    /// <summary>Events of the integration object (a capture made in Voxar 3D, Voxar 3D closing).</summary>
    public interface IPvPacsIntegrationEvents
    {
        void OnCapture(object dicomImage, bool isSelectionState);
        void OnExiting(uint ending);
    }

    /// <summary>Callbacks Voxar 3D makes while it imports images: the image data it needs, load warnings.</summary>
    public interface IPvImageImporterEvents
    {
        void GetImage(string uid, eImageImportGetImageType pixelDataRequired, out object dicomImage, out bool includesMetaHeader, out eEndian endian, out eDicomEncoding dicomEncoding);
        void OnWarning(uint description, object detail, out bool proceed);
    }

    /// <summary>The PACS integration object of Voxar 3D.</summary>
    public interface IPvPacsIntegration
    {
        void Advise(object sink, string interfaceId, int kind, out int cookie);
        void UnAdvise(int cookie);
        void LoadImages(string[] imageUids, bool activate);
        void LoadLiveImage(string imageUid, bool activate);
    }

    /// <summary>
    /// The integration object: keeps the sinks it is advised of and the images it is asked to load (with no Voxar 3D
    /// behind it, it shows none).
    /// </summary>
    public class PvPacsIntegrationClass : IPvPacsIntegration
    {
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        private int nextCookie = 1;

        /// <summary>The images Voxar 3D was asked to load, the latest last.</summary>
        public List<string> LoadedImageUids { get; } = new List<string>();

        public void Advise(object sink, string interfaceId, int kind, out int cookie)
        {
            cookie = nextCookie++;
            sinks[cookie] = sink;
        }

        public void UnAdvise(int cookie)
        {
            sinks.Remove(cookie);
        }

        public void LoadImages(string[] imageUids, bool activate)
        {
            lock (LoadedImageUids)
                LoadedImageUids.AddRange(imageUids);
        }

        public void LoadLiveImage(string imageUid, bool activate)
        {
            lock (LoadedImageUids)
                LoadedImageUids.Add(imageUid);
        }
    }
}
