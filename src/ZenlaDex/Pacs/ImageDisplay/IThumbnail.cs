using System.Drawing;
using System.Runtime.InteropServices;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Raised when an asynchronous bitmap request completes. Fetch the image with
    /// GetCompletedBitmapRequest using the same ID.
    /// </summary>
    public delegate void BitmapArrivedEventHandler(string requestId, int width, int height);

    /// <summary>
    /// Values are not contiguous, and None is 0.
    /// </summary>
    public enum LogLevel
    {
        Error = 3,
        Info  = 6,
        Debug = 7,
        None  = 0
    }

    public enum GetSnapshotType
    {
        Patient =1,
        Worklist=2
    }

    /// <summary>
    /// These values differ from GetSnapshotType, so do not cast between the two.
    /// </summary>
    public enum ShowSnapshotType
    {
        OverwritePatient =3,
        MergeWorklist    =1
    }

    public enum ImageCompressionTypeEnum
    {
        Web =1,
        Original=2,
    }

    public enum StudySortOrder
    {
        LeftToRight = 0,
        RightToLeft = 1,

        // Orders the display reads from the viewer (by date and UID) that no member above means; same numbers as PacsStudy.StudySortOrder
        DATE_AND_TIME_ASCENDING = 2,
        DATE_AND_TIME_DESCENDING = 3,
        LastUIDIsTop = 4,
        LastUIDIsBottom = 5
    }


    //
    // Interface for the Thumbnail Class as defined by the Framework architecture
    //
    public interface IThumbnail
    {
        event BitmapArrivedEventHandler BitmapArrived;


        /// <summary>
        /// The key image is located by study ID and key object reference.
        /// </summary>
        Image GetKeyImageBitmap(ZenlaDex.Clinical.Data.GlobalStudyId globalStudyId, long koRef, int width, int height);

        Image GetCompletedBitmapRequest(string identifier, int width, int height);

        /// <summary>
        /// Both XML strings are passed by reference and filled in on return.
        /// </summary>
        void getImageXML(
            string objectUid,
            int frameNumber,
            ZenlaDex.Clinical.Data.GlobalStudyId globalStudyId,
            ref string selectionXML,
            ref string descriptionXML);
    }

    /// <summary>
    /// Chains crops and translations onto a pending thumbnail request identified by its request ID.
    /// </summary>
    public interface IThumbnailAffineTransform
    {
        //
        // All rectangles passed by reference to native in IThumbnailAffineTransform are 
        // started in uncompressed image coordinates !!!!!!!
        //

        // The addScalingCrop tells the thumbnail processor to scale and crop based on values specified.
        // These initial values are the displayed values that the user sees for a given viewport.
        // The return values are scaling values that tell the user what the scaling factors are of this function.
        // The return values are measured in image pixels.
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddScalingCrop(string identifier,
                            Rectangle originalRoam,
                            Rectangle viewportDimensions,
                            ref Point scaledDimensions,
                            ref Point scaledOffset);

        /// <summary>
        /// Like AddScalingCrop, but scales by the ratio between the image's and the page's pixel
        /// spacing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddTrueSizeCrop(string identifier,
                             double originalPixelSpacing,
                             double pagePixelSpacing,
                             Rectangle originalRoam,
                             Rectangle viewportDimensions,
                             ref Point scaledDimensions,
                             ref Point scaledOffset);

        // The AddTranslation method should take a scaled roam box and translate it by the
        // amount that the content has been changed to the user.  This will give the
        // user the translation that has occured as well.
        [return: MarshalAs(UnmanagedType.U1)]
        bool AddTranslation(string identifier,
                            Rectangle scaledRoamBox,
                            Point scaledImageDimensions,
                            ref Rectangle originalRoamBox);
    }
}
