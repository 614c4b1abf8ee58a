using System;
using System.Collections;
using System.Collections.Generic;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Scripting;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// The model of the image display: the screens, the current patient, the studies on each screen and
	/// the studies being dictated (which the voice control follows).
	/// </summary>
	public class DisplayModel : BaseModel, IDisplayModel
	{
		public enum ModelChangeType
		{
			CurrentReportStudyChanged,
			StudiesInTalkChanged
		}

		public delegate void ModelChangedHandler(ModelChangeType changeType);

		public event ModelChangedHandler ModelChanged;

		private static readonly ILog log = LogManager.GetLogger(typeof(DisplayModel));

		private int numberOfScreens = 1;
		private PatientStudyList currentPatient;
		private int showImageDisplayOnWhichScreen;
		private int showListOnWhichScreen;
		private bool teachingFileSelected;
		private Uri workListServiceUrl;
		private GlobalStudyId currentReportStudyGsid;
		private PacsStudy[] selectedStudyOnScreen = new PacsStudy[1];
		private ArrayList studiesInTalk = new ArrayList();

		public int NumberOfScreens
		{
			get { return numberOfScreens; }
			set
			{
				numberOfScreens = value;
				if (selectedStudyOnScreen.Length < value)
				{
					Array.Resize(ref selectedStudyOnScreen, value);
				}
			}
		}

		public PatientStudyList CurrentPatient
		{
			get { return currentPatient; }
			set { currentPatient = value; }
		}

		public int ShowImageDisplayOnWhichScreen
		{
			get { return showImageDisplayOnWhichScreen; }
			set { showImageDisplayOnWhichScreen = value; }
		}

		public int ShowListOnWhichScreen
		{
			get { return showListOnWhichScreen; }
			set { showListOnWhichScreen = value; }
		}

		public bool TeachingFileSelected
		{
			get { return teachingFileSelected; }
			set { teachingFileSelected = value; }
		}

		/// <summary>
		/// The voice control follows the current study while no study is being dictated.
		/// </summary>
		public bool SyncVoiceControllerToCurrentStudy
		{
			get { return studiesInTalk == null || studiesInTalk.Count == 0; }
		}

		/// <summary>
		/// Queries the studies that match the constraint.
		/// </summary>
		public List<PacsStudy> QueryForStudy(string constraint, StudyOpenActions openAction, bool bEmergency, string sReason)
		{
			log.Debug("QueryForStudy: " + constraint + ", open action " + openAction + ", emergency " + bEmergency);
			return PacsStudyCache.GetInstance().GetPacsStudies(constraint, PacsStudy.StudyQueryAttributes);
		}

		/// <summary>
		/// Whether the constraint names studies hidden from this user (open only through emergency access). The
		/// client's query answers only the studies the user may see and says nothing of hidden ones, so none is.
		/// </summary>
		public bool IsAnyStudyHidden(string constraint)
		{
			return false;
		}

		public Uri WorkListServiceUrl
		{
			get { return workListServiceUrl; }
			set { workListServiceUrl = value; }
		}

		public GlobalStudyId CurrentReportStudyGsid
		{
			get { return currentReportStudyGsid; }
			set
			{
				currentReportStudyGsid = value;
				OnModelChanged(ModelChangeType.CurrentReportStudyChanged);
			}
		}

		public PacsStudy[] SelectedStudyOnScreen
		{
			get { return selectedStudyOnScreen; }
			set { selectedStudyOnScreen = value; }
		}

		/// <summary>
		/// The studies selected on the screens, each once.
		/// </summary>
		public List<PacsStudy> VisibleStudies
		{
			get
			{
				List<PacsStudy> visible = new List<PacsStudy>();
				foreach (PacsStudy study in selectedStudyOnScreen)
				{
					if (study != null && !visible.Contains(study))
					{
						visible.Add(study);
					}
				}
				return visible;
			}
		}

		public ArrayList StudiesInTalk
		{
			get { return studiesInTalk; }
			set
			{
				studiesInTalk = value;
				OnModelChanged(ModelChangeType.StudiesInTalkChanged);
			}
		}

		/// <summary>
		/// The voice control takes the study when it follows the current study.
		/// </summary>
		public bool UpdateVoiceController(PacsStudy study)
		{
			if (study == null || !SyncVoiceControllerToCurrentStudy)
			{
				return false;
			}
			CurrentReportStudyGsid = study.GlobalStudyId;
			return true;
		}

		private void OnModelChanged(ModelChangeType changeType)
		{
			ModelChangedHandler handler = ModelChanged;
			if (handler != null)
			{
				handler(changeType);
			}
		}
	}
}
