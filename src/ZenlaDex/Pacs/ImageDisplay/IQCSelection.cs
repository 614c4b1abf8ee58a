using System.Runtime.InteropServices;
 
namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Markers bound a multiline selection: set them, then read the object references for a marker.
    /// </summary>
    public interface IQCSelection
    {

        /// <summary>
        /// set one marker for multiline selection in a QC session
        /// </summary>
        void SetMultiselectMarker(int markerNumber);

        /// <summary>
        /// traverse the objectbuffer and fill vector with image references
        /// </summary>
        long[] GetSelectedObjectRefs(int markerNumber, int addScoutsFlag);


        /// <summary>
        /// start a selection session in the Client to make a selection of multiple
        /// lines. When this function is returning the lines are fore installed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool StartSelection();
    }
}
