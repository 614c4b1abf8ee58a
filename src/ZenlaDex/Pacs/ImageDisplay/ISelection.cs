using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using ZenlaDex.Clinical.Data;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void SelectionEventHandler();

    public enum SelectionModeEnum
    {
        IMAGE = 2401,
        SERIES = 2402,
        STUDY = 2403,
        /// <summary>
        /// The values after STUDY continue automatically from 2404, so inserting a member shifts
        /// every value after it.
        /// </summary>
        SELECTED_IMAGES,
        KEY_IMAGES,
        KEY_IMAGES_LANRATIX,
        // Names the display (054) and the viewer (066) use: the same modes under their other names, and the modes
        // of the viewer's own selections.
        Image = IMAGE,
        Series = SERIES,
        Study = STUDY,
        STUDY_SCOPE = STUDY,
        SelectedImages = SELECTED_IMAGES,
        KeyImages = KEY_IMAGES,
        ACTIVE_IMAGE = 2410,
        ACTIVE_STUDY,
        SINGLE_IMAGE_SELECTED,
        KEY_IMAGE_INFO,
        SM_BY_CODE_TITLE_VALUE_OR_KOSD_REF,
        SequenceSelectionMode
    }

    //
    // Interface for Selection class
    //
    public interface ISelection
    {
        event SelectionEventHandler SelectionComplete;

        //
        // Front door requirement methods
        //

        void StartSelectionMode();
        /// <summary>
        /// Completion is reported through SelectionComplete.
        /// </summary>
        void EndSelectionMode();

        string GetActiveImageUID();

        // This method is __deprecated__ and no longer supported.
        // Use getSelectionXML() instead
        string[] GetSelectedImagesUIDs();

        /// <summary>
        /// Both are keyed by image UID.
        /// </summary>
        byte[] GetHeader(string ImageUID);
        byte[] GetPixelData(string ImageUID);
        
        // This method is __deprecated__ and no longer supported.
        // Use ExportSelectionToClipboard() instead.
        void StartRegionSelectionMode();

        IHistogram GetHistogram();

        string PatientName
        {
            get;
        }

        string PatientId
        {
            get;
        }

        string StudyUid
        {
            get;
        }

        SelectionModeEnum SelectionMode
        {
            get;
            set;
        }

        /// <summary>
        /// The XML returned by this function will contain all the object UIDs.
        /// If the selection is an image <Image_uid\>
        /// </summary>
        string getSelectionXML();

        /// <summary>
        /// Returns the selection expressed at the given granularity instead of the current mode.
        /// </summary>
        String getSelectionXML(SelectionModeEnum mode);

        /// <summary>
        /// selectionXML will contain all object UIDs and geometry info (scaling, rotation, and translation).
        /// Note that force_uncompressed and key_object_uid nodes will not be present.
        /// </summary>
        string getSelectionDescriptionXML(SelectionModeEnum mode);

        /// <summary>
        /// This always returns the descriptionXML for the currently selected (not marked up) imgs/series/study.
        /// </summary>
        string getSelectionDescriptionXML();

        void ExportSelectionToJpeg(
            String JpegPath,
            int iScalingPercentage,
            ImageCodecInfo encoder,
            EncoderParameters encoderParams);

        void ExportKeyImageToJpeg(GlobalStudyId globalStudyId, Int64 keyObjectRef,
            String JpegPath,
            int iScalingPercentage,
            ImageCodecInfo encoder,
            EncoderParameters encoderParams);

        void ExportSelectionToAvi(
            String AviPath, 
            int iFrameWidth,
            int iFrameHeight, 
            int iFrameRate);

       // This method was written under the assumption that it would be called by the portal, 
       // but it has never been used and doesn't work.
       [return:MarshalAs(UnmanagedType.U1)] bool ExportSelectionToClipboard();

        // KinComment uses this function.
       [return:MarshalAs(UnmanagedType.U1)] bool HighlightSelectedWidget();
    }
}
