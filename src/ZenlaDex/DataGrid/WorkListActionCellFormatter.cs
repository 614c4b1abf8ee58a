/*
 * Decides what the worklist's View column shows for one row: an icon, a tooltip, and a ViewState
 * value that the worklist later reads to pick the action to run. FormatActionCell first resolves
 * the row's data item to a PacsStudy, an availability value and an authorization flag. It then
 * tries a fixed order of early exits: teaching file folder, RIS-only, not authorized, unsupported
 * DICOM objects, report. Otherwise it branches on availability, storage location, whether a
 * retrieve is running, and the ViewState the cell already holds. Icons are loaded once into static
 * fields that every call shares.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using log4net;
using ZenlaDex.Framework;


namespace ZenlaDex.DataGrid
{
	/// <summary>
	/// A helper class for formatting the action cell in the worklist.  This class examines
	/// the state of the study being displayed and then sets the appropriate action icon.  It
	/// also installs a tooltip text that describes what action the action icon will perform.
	/// </summary>
	public class WorkListActionCellFormatter
	{
		/// <summary>
		/// Each icon is created once, when the type is first used, and is reused for every painted
		/// cell, so no call allocates images; every one passes Color.Cyan to GetBitmap.
		/// </summary>
		static readonly Image inViewImage = ImpaxGraphics.GetBitmap( "BMP_show_in_view.bmp",
			Color.Cyan );

		static readonly Image viewableImage = ImpaxGraphics.GetBitmap("bmp_show.bmp", Color.Cyan);
		static readonly Image nearlineImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_NEARLINE", 22, 22, Color.Cyan);
		/// <summary>
		/// Uses the same bitmap resource and size as nearlineImage, so rows in HSM locations and
		/// nearline locations draw the same icon.
		/// </summary>
		static readonly Image hsmImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_NEARLINE", 22, 22, Color.Cyan);
		static readonly Image pacsImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_PACS", 22, 22, Color.Cyan);
        static readonly Image offlineImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_OFFLINE", 22, 22, Color.Cyan);
		static readonly Image prepareImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_PREPARE", 22, 22, Color.Cyan);
		static readonly Image notInViewRetrievingImage = ImpaxGraphics.GetBitmap("BMP_NOT_IN_VIEW_RETRIEVING", 20, 20, Color.Cyan);
		static readonly Image inViewRetrievingImage = ImpaxGraphics.GetBitmap("BMP_IN_VIEW_RETRIEVING", 20, 20, Color.Cyan);
		static readonly Image nearlineRetrieveImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_RETRIEVING_NEARLINE", 22, 22, Color.Cyan);
		/// <summary>
		/// Same resource as nearlineRetrieveImage, so an HSM retrieve in progress looks like a
		/// nearline retrieve in progress.
		/// </summary>
		static readonly Image hsmRetrieveImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_RETRIEVING_NEARLINE", 22, 22, Color.Cyan);
		static readonly Image pacsRetrieveImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_RETRIEVING_PACS", 22, 22, Color.Cyan);
		static readonly Image offlineRetrieveImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_RETRIEVING_OFFLINE", 22, 22, Color.Cyan);
		static readonly Image preparingImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_PREPARING", 22, 22, Color.Cyan);
		static readonly Image unavailableImage = ImpaxGraphics.GetBitmap("BMP_STUDY_LOCATION_UNAVAILABLE", 22, 22, Color.Cyan);
        static readonly Image unsupportedImage = ImpaxGraphics.GetBitmap("BMP_STUDY_UNSUPPORTED", 22, 22, Color.Cyan);
		static readonly Image teachingFileFolderImage = ImpaxGraphics.GetBitmap( "BMP_folder_closed.bmp", Color.Cyan );
		/// <summary>
		/// Same resource as pacsImage; it is shown for remote studies that need a retrieve when
		/// none is running and no viewed state is held.
		/// </summary>
		static readonly Image remoteRetrieveImage = ImpaxGraphics.GetBitmap( "BMP_STUDY_LOCATION_PACS", 22, 22, Color.Cyan );
		static readonly Image reportUnreadImage = ImpaxGraphics.GetBitmap("BMP_REPORT_UNREAD", 22, 22, Color.Cyan);
		static readonly Image reportReadImage = ImpaxGraphics.GetBitmap("BMP_REPORT_READ", 22, 22, Color.Cyan);
		/// <summary>
		/// RIS-only rows swap between these two depending on whether the row is selected, so the
		/// icon follows the selection highlight.
		/// </summary>
		static readonly Image risOnlyImageSelected = ImpaxGraphics.GetBitmap("BMP_risOnlyExamSelected.bmp", 22, 22, Color.Cyan);
		static readonly Image risOnlyImage = ImpaxGraphics.GetBitmap("BMP_risOnlyExam.bmp", 22, 22, Color.Cyan);

		/// <summary>
		/// Public, so other code can use these two priors-filter icons; FormatActionCell itself
		/// never assigns them.
		/// </summary>
		public static readonly Image relevantPriorsFiltered = ImpaxGraphics.GetBitmap("BMP_filter_priors_on.bmp", Color.Cyan);
		public static readonly Image relevantPriorsNotFiltered = ImpaxGraphics.GetBitmap("BMP_filter_priors_off.bmp", Color.Cyan);


		private static readonly ILog log = LogManager.GetLogger(typeof(WorkListActionCellFormatter));
		/// <summary>
		/// Determine if the study is a "teaching file" type study.  Currently the only type of this
		/// study we support is a TeachingFileFolder.
		/// </summary>
		/// <param name="study">The study being checked to see if it's a TeachingFileFolder</param>
		/// <returns>
		/// true if the study is a TeachingFileFolder, false otherwise.
		///</returns>
		/// <exception cref="">
		/// No exceptions are thrown from this method.
		/// </exception>
		public static bool IsTeachingFileFolder(PacsStudy study)
		{
			// The as cast yields null for any study type other than TeachingFileStudy, and for a
			// null study, so those cases return false instead of throwing.
			TeachingFileStudy tfs = study as TeachingFileStudy;
			return tfs != null && tfs.IsFolder;
		}


        /// <summary>
        /// Adjust the action cell appropriately for a row in the WorkList.  This method will determine
        /// the status of the study and then set the appropriate flags on the cell (image to display, toolTip, and value).
        /// The value is a ViewState value, which the WorkList command code will examine when the user presses enter
        /// or selects a particular cell/row so it knows what action to take.
        /// </summary>
        /// <param name="ea">Data about the event</param>
        /// <param name="studyRetrieveManager">Interface to study retrieve</param>
        /// <param name="loginSessionStore">The login session used for authorization</param>
        /// <exception cref="">
        /// No exceptions are explicitly thrown from this method.
        /// </exception>
        public static void FormatActionCell(WrappedDataGridCellPaintQueryEventArgs ea, 
            IStudyRetrieveManager studyRetrieveManager, ILoginSessionStore loginSessionStore, List<string> viewedStudies)
        {
            
            // Only the View column is formatted; any other column, or a row with no data item, is
            // left exactly as the grid supplied it.
            if (ea.ColumnName != "View" || ea.DataItem == null)
            {
                return;
            }

            bool isReport = false;
            PacsStudy study;
            StudyAvailability avail;
            bool authorized;

            // A StudyListItem is always treated as authorized and takes its availability from the
            // list item, not from the study object.
            if (ea.DataItem is StudyListItem)
            {
                StudyListItem sli = (StudyListItem)ea.DataItem;
                isReport = sli.IsReport;
                GlobalStudyId gsid = sli.StudyInfo.GlobalStudyId;
                // A cached PacsStudy is reused when the cache holds this global study id;
                // otherwise a new one is built from the item's StudyInfo just for this paint and
                // is not added to the cache.
                study = PacsStudyCache.GetInstance().Contains(gsid) ? PacsStudyCache.GetInstance().GetPacsStudy(gsid) : new PacsStudy(sli.StudyInfo);
                avail = sli.Availability;
                authorized = true;
            }
            else if (ea.DataItem is PacsStudy)
            {
                study = (PacsStudy)ea.DataItem;
                avail = study.Availability;
                // A bare PacsStudy row is checked against the login session for the view-study
                // right on its own study.
                authorized = loginSessionStore.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.VIEW_STUDY", study);
            }
            else
            {
                // Any other data item type leaves the cell untouched.
                return;
            }

            // Teaching file folders and RIS-only studies are handled before the authorization
            // check, so they get their icon and value even when the user lacks the view right.
            if (IsTeachingFileFolder(study))
            {
                ea.CellImage = teachingFileFolderImage;
                ea.CellValue = ViewState.OpenTeachingFileStudy;
                ea.CellToolTip = LR.GetString("LR_OPEN_TEXT");
                return;
            }
            else if (study.IsRisOnly)
            {
                // the ris only study is not in the pacs, disable the hotlink action
                ea.CellValue = ViewState.RisOnly;
                ea.CellImage = ea.IsSelected ? risOnlyImageSelected : risOnlyImage;
                ea.CellToolTip = LR.GetString("LR_OPEN_TEXT");

                return;
            }

            // Remote studies that still need a retrieve and studies on CD bypass the right check.
            // Example: a PacsStudy row that is Available, not on CD, with IsAuthorizedForStudy
            // returning false, stops here with NotAuthorized.
            if (avail != StudyAvailability.RemoteNeedsRetrieve
                && !study.StudyIsOnCD 
                && !authorized)
            {
                // this is not a remote study and not from a CD, but we don't have the "view study" right
                // for this study'site.
                ea.CellImage = unsupportedImage;
                ea.CellValue = ViewState.NotAuthorized;
                ea.CellToolTip = LR.GetString("LR_NOT_AUTHORIZED");
                return;
            }

            // Checked after authorization, so an unauthorized study that also has unsupported
            // objects shows NotAuthorized, not this state.
            if (study.HasUnsupportedDicomObjects)
            {
                ea.CellImage = unsupportedImage;
                ea.CellValue = ViewState.HasUnsupportedDicomObjects;
                ea.CellToolTip = LR.GetString("LR_UNSUPPORTED_DICOM_IMAGE");
                return;
            }
            // Reports return before any retrieve or location logic, so a report row never shows a
            // retrieving icon.
            if (isReport)
            {
                // Read or unread is decided by the study UID in viewedStudies; a null list shows
                // every report as unread.
                if(viewedStudies != null && viewedStudies.Contains(study.GlobalStudyId.StudyUid))
                    ea.CellImage = reportReadImage;
                else
                    ea.CellImage = reportUnreadImage;
                ea.CellValue = ViewState.Report;
                ea.CellToolTip = LR.GetString("LR_VIEW_REPORT");
                return;
            }

            // important to determine retrieving before checking for nearline/offline/pacs locations because
            // if the location has not yet added to the AMS yet retrieving will be false and the image will not
            // be updated in the search results panel
            bool isRetrieving = studyRetrieveManager.IsRetrieving(study);
            // BestLocation is only consulted for Available studies; the other availability cases
            // ignore it.
            StudyLocation loc = study.BestLocation;

            // The cell's current value is the ViewState left by an earlier paint or by the
            // worklist. It lets ViewableInView and Viewable persist across repaints rather than
            // being derived from the study. A value that is not a ViewState counts as Blank.
            ViewState state = ViewState.Blank;
            if (ea.CellValue is ViewState)
                state = (ViewState)ea.CellValue;
            
            log.Debug("FormatActionCell: viewState: " + state);

            // Inside most cases, a running retrieve swaps in a retrieving icon and sets
            // ViewState.Retrieving. The value then reverts on a later paint once IsRetrieving
            // turns false.
            switch (avail)
            {
                case StudyAvailability.Available:
                    // For available studies the best storage location selects the icon pair. With
                    // no retrieve running, the value names the storage a retrieve would come from;
                    // while one runs it becomes Retrieving.
                    switch (loc)
                    {
                        case StudyLocation.HSM1:
                        case StudyLocation.HSM2:
                        case StudyLocation.HSM3:
                        case StudyLocation.HSM4:
                        case StudyLocation.HSM5:
                        case StudyLocation.HSM6:
                        case StudyLocation.HSM7:
                        case StudyLocation.HSM8:
                            // Example: a study whose best location is HSM3 shows nearlineImage
                            // with Retrieving_nearline when IsRetrieving is false, and
                            // nearlineRetrieveImage with Retrieving when it is true.
                            if (!isRetrieving)
                            {
                                ea.CellValue = ViewState.Retrieving_nearline;
                                ea.CellImage = nearlineImage;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVE_IMAGES_FROM_NEARLINE_STORAGE");
                            }
                            else
                            {
                                ea.CellImage = nearlineRetrieveImage;
                                ea.CellValue = ViewState.Retrieving;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                            }
                            break;
                        case StudyLocation.PACS2:
                        case StudyLocation.PACS1:
                            if (!isRetrieving)
                            {
                                ea.CellValue = ViewState.Retrieving_pacs;
                                ea.CellImage = pacsImage;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVE_IMAGES_FROM_PACS");
                            }
                            else
                            {
                                ea.CellImage = pacsRetrieveImage;
                                ea.CellValue = ViewState.Retrieving;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                            }
                            break;
                        case StudyLocation.CICAHSM1:
                        case StudyLocation.CICAHSM2:
                            if (!isRetrieving)
                            {
                                ea.CellValue = ViewState.Retrieving_hsm;
                                ea.CellImage = hsmImage;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVE_IMAGES_FROM_NEARLINE_STORAGE");
                            }
                            else
                            {
                                ea.CellImage = hsmRetrieveImage;
                                ea.CellValue = ViewState.Retrieving;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                            }
                            break;
                        case StudyLocation.OFFLINE1:
                        case StudyLocation.OFFLINE2:
                            if (!isRetrieving)
                            {
                                ea.CellImage = offlineImage;
                                ea.CellValue = ViewState.Retrieving_offline;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVE_IMAGES_FROM_OFFLINE_STORAGE");
                            }
                            else
                            {
                                ea.CellImage = offlineRetrieveImage;
                                ea.CellValue = ViewState.Retrieving;
                                ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                            }
                            break;
                        // Any other location ignores isRetrieving: the cell keeps ViewableInView
                        // if it already holds it, and otherwise is marked OfflineNotAvailable with
                        // the unavailable icon.
                        default:
                            if (state == ViewState.ViewableInView)
                            {
                                ea.CellImage = inViewImage;
                                ea.CellValue = state;
                                ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                            }
                            else
                            {
                                ea.CellValue = ViewState.OfflineNotAvailable;
                                ea.CellToolTip = LR.GetString("LR_IMAGES_UNAVAILABLE");
                                ea.CellImage = unavailableImage;
                            }
                            break;
                    }
                    break;
                // Unavailable studies offer the prepare action while idle, and show the preparing
                // icon with Retrieving while a retrieve runs.
                case StudyAvailability.Unavailable:
                    if (!isRetrieving)
                    {
                        ea.CellImage = prepareImage;
                        ea.CellValue = ViewState.Retrieving_prepare;
                        ea.CellToolTip = LR.GetString("LR_RETRIEVE_WEB_VERSIONS_OF_IMAGES");
                    }
                    else
                    {
                        ea.CellImage = preparingImage;
                        ea.CellValue = ViewState.Retrieving;
                        ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                    }
                    break;
                case StudyAvailability.NeedsRetrieve:
                    // Only a remote study being retrieved gets the retrieving icon here. A
                    // non-remote study with a retrieve running falls through to the state checks
                    // below, like an idle one.
                    if (isRetrieving && study.IsRemote)
                    {
                        ea.CellImage = notInViewRetrievingImage;
                        ea.CellValue = ViewState.Retrieving;
                        ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                    }
                    else
                    {
                        if (state == ViewState.ViewableInView)
                        {
                            ea.CellImage = inViewImage;
                            ea.CellValue = state;
                            ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                        }
                        else if (state == ViewState.Viewable)
                        {
                            ea.CellImage = viewableImage;
                            ea.CellValue = state;
                            ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                        }
                        else
                        {
                            // The image is cleared rather than set, so YellowPDF rows carry no
                            // icon from this formatter.
                            ea.CellImage = null;
                            ea.CellValue = ViewState.YellowPDF;
                            ea.CellToolTip = LR.GetString("LR_OPEN_IMAGES");
                        }
                    }
                    break;
                case StudyAvailability.ReadyForViewing:
                    // No retrieve check for ready studies: an earlier ViewableInView or Viewable
                    // state is kept, and otherwise the PACS icon offers to open the images.
                    if (state == ViewState.ViewableInView)
                    {
                        ea.CellImage = inViewImage;
                        ea.CellValue = state;
                        ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                    }
                    else if (state == ViewState.Viewable)
                    {
                        ea.CellImage = viewableImage;
                        ea.CellValue = state;
                        ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                    }
                    else
                    {
                        ea.CellImage = pacsImage;
                        ea.CellValue = ViewState.PacsImage;
                        ea.CellToolTip = LR.GetString("LR_OPEN_IMAGES");
                    }
                    break;
                case StudyAvailability.NotInView:
                    // Every branch here checks isRetrieving, so a running retrieve overrides even
                    // a held viewed state. Example: state Viewable with isRetrieving true gives
                    // inViewRetrievingImage and Retrieving.
                    if (state == ViewState.ViewableInView)
                    {
                        if (!isRetrieving)
                        {
                            ea.CellImage = inViewImage;
                            ea.CellValue = state;
                            ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                        }
                        else
                        {
                            ea.CellImage = inViewRetrievingImage;
                            ea.CellValue = ViewState.Retrieving;
                            ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                        }
                    }
                    else if (state == ViewState.Viewable)
                    {
                        if (!isRetrieving)
                        {
                            ea.CellImage = viewableImage;
                            ea.CellValue = state;
                            ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                        }
                        else
                        {
                            ea.CellImage = inViewRetrievingImage;
                            ea.CellValue = ViewState.Retrieving;
                            ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                        }
                    }
                    else
                    {
                        // With no viewed state, an idle study gets YellowPDF and no image, while a
                        // retrieving one gets the not-in-view retrieving icon.
                        if (!isRetrieving)
                        {
                            ea.CellImage = null;
                            ea.CellValue = ViewState.YellowPDF;
                            ea.CellToolTip = LR.GetString("LR_OPEN_IMAGES");
                        }
                        else
                        {
                            ea.CellImage = notInViewRetrievingImage;
                            ea.CellValue = ViewState.Retrieving;
                            ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                        }
                    }
                    break;
                case StudyAvailability.RemoteNeedsRetrieve:
                    // Unlike NotInView, the retrieve check comes first, so a running retrieve wins
                    // over any held state.
                    if (!isRetrieving)
                    {
                        if (state == ViewState.ViewableInView)
                        {
                            ea.CellImage = inViewImage;
                            ea.CellValue = state;
                            ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                        }
                        else if (state == ViewState.Viewable)
                        {
                            ea.CellImage = viewableImage;
                            ea.CellValue = state;
                            ea.CellToolTip = LR.GetString("LR_IMAGES_BEING_VIEWED");
                        }
                        else
                        {
                            ea.CellImage = remoteRetrieveImage;
                            ea.CellValue = ViewState.Retrieving_remote;
                            ea.CellToolTip = LR.GetString("LR_REMOTE");
                        }
                    }
                    else
                    {
                        ea.CellImage = notInViewRetrievingImage;
                        ea.CellValue = ViewState.Retrieving;
                        ea.CellToolTip = LR.GetString("LR_RETRIEVING_IMAGES");
                    }
                    break;
                // Any availability value not listed above is shown as unavailable, the same as an
                // Available study at an unlisted location with no in-view state.
                default:
                    ea.CellImage = unavailableImage;
                    ea.CellValue = ViewState.OfflineNotAvailable;
                    ea.CellToolTip = LR.GetString("LR_IMAGES_UNAVAILABLE");
                    break;
            }
        }
	}
}
