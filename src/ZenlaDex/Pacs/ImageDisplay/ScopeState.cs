using System;
using System.Text;

using System.Drawing;

using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Represents the state of the scope feature for DVA Toolbar
    /// </summary>
    public class ScopeState : FeatureState
    {
        /// <summary>
        /// Label for image scope
        /// </summary>
        public static readonly string IMAGE_LABEL
            = LR.GetString("LR_IMAGE");
        /// <summary>
        /// Label for series scope
        /// </summary>
        public static readonly string SERIES_LABEL
            = LR.GetString("LR_SERIES");
        /// <summary>
        /// Label for study scope
        /// </summary>
        public static readonly string STUDY_LABEL
            = LR.GetString("LR_STUDY");
        /// <summary>
        /// Label for key scope
        /// </summary>
        public static readonly string KEY_IMAGES_LABEL
            = LR.GetString("LR_KEY_IMAGES");
        /// <summary>
        /// Label for selected images scope
        /// </summary>
        public static readonly string SELECTED_IMAGES_LABEL
            = LR.GetString("LR_SELECTED_IMAGES");


        /// <summary>
        /// Bitmap for image scope
        /// </summary>
        public static readonly Bitmap IMAGE_BMP
            = ImpaxGraphics.GetBitmap("BMP_IMAGE_SCOPE", Color.Cyan);
        /// <summary>
        /// Bitmap for series scope
        /// </summary>
        public static readonly Bitmap SERIES_BMP
            = ImpaxGraphics.GetBitmap("BMP_SERIES_SCOPE", Color.Cyan);
        /// <summary>
        /// Bitmap for study scope
        /// </summary>
        public static readonly Bitmap STUDY_BMP
            = ImpaxGraphics.GetBitmap("BMP_STUDY_SCOPE", Color.Cyan);
        /// <summary>
        /// Bitmap for key scope
        /// </summary>
        public static readonly Bitmap KEY_IMAGES_BMP
            = ImpaxGraphics.GetBitmap("BMP_IMAGE_SCOPE", Color.Cyan);
        /// <summary>
        /// Bitmap for selected images scope
        /// </summary>
        public static readonly Bitmap SELECTED_IMAGES_BMP
            = ImpaxGraphics.GetBitmap("BMP_IMAGE_SCOPE", Color.Cyan);

        /// <summary>
        /// The base call sets the starting index to Image, a step of 1 and a count of
        /// NumberOfScopes; every index from Image up to NumberOfScopes should get an info in the
        /// body below, or that slot has no bitmap or label.
        /// </summary>
        public ScopeState()
            : base((int)SelectionScopeIndexEnum.Image,
                    1,
                    (int)SelectionScopeIndexEnum.NumberOfScopes,
                    "",
                    -1,
                    null,
                    FeatureAccessMode.STUDY,
                    "")
        {
            // setup infos
            FeatureStateInfo imageInfo
                = new FeatureStateInfo(IMAGE_BMP, IMAGE_BMP,
                                        "BMP_IMAGE_SCOPE", IMAGE_LABEL,
                                        false);
            // Each info uses the same bitmap for both states and passes false as the last
            // argument, so no scope entry differs between its two appearances.
            FeatureStateInfo seriesInfo
                = new FeatureStateInfo(SERIES_BMP, SERIES_BMP,
                                        "BMP_SERIES_SCOPE", SERIES_LABEL,
                                        false);
            FeatureStateInfo studyInfo
                = new FeatureStateInfo(STUDY_BMP, STUDY_BMP,
                                        "BMP_STUDY_SCOPE", STUDY_LABEL,
                                        false);
            // The key and selected image infos reuse the image scope bitmap but carry their own
            // resource names, so the picture and the name passed beside it do not match for these
            // two entries.
            FeatureStateInfo keyInfo
                = new FeatureStateInfo(KEY_IMAGES_BMP, KEY_IMAGES_BMP,
                                        "BMP_KEY_IMAGE_SCOPE", KEY_IMAGES_LABEL,
                                        false);
            FeatureStateInfo selectedInfo
                = new FeatureStateInfo(SELECTED_IMAGES_BMP, SELECTED_IMAGES_BMP,
                                        "BMP_SELECTED_IMAGE_SCOPE", SELECTED_IMAGES_LABEL,
                                        false);

            // set info
            this.SetInfo((int)SelectionScopeIndexEnum.Image, imageInfo);
            // SetInfo is keyed by the enum value, so the order of these calls does not matter, but
            // each index must be set once and match the label it shows.
            this.SetInfo((int)SelectionScopeIndexEnum.Series, seriesInfo);
            this.SetInfo((int)SelectionScopeIndexEnum.Study, studyInfo);
            this.SetInfo((int)SelectionScopeIndexEnum.KeyImages, keyInfo);
            this.SetInfo((int)SelectionScopeIndexEnum.SelectedImages, selectedInfo);
        }

        /// <summary>
        /// Occurs when the scope list changed 
        /// </summary>
        public event EventHandler ScopeListChanged;

        /// <summary>
        /// The index of the current selection scope
        /// </summary>
        public int ScopeIndex
        {
            get
            {
                return m_scopeIndex;
            }
            set
            {
                m_scopeIndex = value;
            }
        }

        /// <summary>
        /// Get the selection scope from the index in the FeatureState
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public static SelectionModeEnum GetSelectionScope(int ix)
        {
            // Maps a FeatureState index to the selection mode it applies to; any index outside the
            // five known scopes falls back to Image instead of throwing, so a stale or out of
            // range index still gives a usable scope.
            switch (ix)
            {
                case (int)SelectionScopeIndexEnum.Image: return SelectionModeEnum.Image;
                case (int)SelectionScopeIndexEnum.Series: return SelectionModeEnum.Series;
                case (int)SelectionScopeIndexEnum.Study: return SelectionModeEnum.Study;
                case (int)SelectionScopeIndexEnum.SelectedImages: return SelectionModeEnum.SelectedImages;
                case (int)SelectionScopeIndexEnum.KeyImages: return SelectionModeEnum.KeyImages;
            }
            return SelectionModeEnum.Image;
        }

        /// <summary>
        /// Return true if the scope can be use
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool IsScopeEnabled(int index)
        {
            // Only KeyImages and SelectedImages can be disabled, and only through the availability
            // flags below; Image, Series, Study and any other index always report enabled.
            switch (index)
            {
                case (int)SelectionScopeIndexEnum.KeyImages: 
                    // Stays false until KeyImagesAvailable is set, so the key images scope starts
                    // disabled.
                    return m_hasKeyImages;
                case (int)SelectionScopeIndexEnum.SelectedImages:
                    return m_hasSelectedImages;
                default: 
                    return true;
            }
        }

        #region Private

        /// <summary>
        /// set to true when key images are available in the presentation
        /// </summary>
        public bool KeyImagesAvailable
        {
            set
            {
                // The flag is stored before the event is raised so handlers that call
                // IsScopeEnabled see the new value; the event fires on every set, even when the
                // value does not change.
                m_hasKeyImages = value;
                // raise the scope list changed event
                if (this.ScopeListChanged != null)
                    this.ScopeListChanged(this, null);
            }
        }

        /// <summary>
        /// set to true when selected images are available in the presentation
        /// </summary>
        public bool SelectedImagesAvailable
        {
            set
            {
                // Same order as for key images: store first, then notify, so a rebuilt scope list
                // reflects this value.
                m_hasSelectedImages = value;
                // raise the scope list changed event
                if (this.ScopeListChanged != null)
                    this.ScopeListChanged(this, null);
            }
        }
        private bool m_hasKeyImages = false;
        private bool m_hasSelectedImages = false;
        /// <summary>
        /// Starts on the Image scope, matching the starting index given to the base class; the
        /// setter does no range check.
        /// </summary>
        private int m_scopeIndex = (int)SelectionScopeIndexEnum.Image;
        #endregion
    }
}
