/*
 * Marks or clears the current user as the reading physician on the studies being edited, then
 * announces the change. Each method resolves the model's study UIDs through PacsStudyCache and
 * writes the physician attribute on each study found. It then publishes a single
 * ClaimOrUnclaimStudiesEvent carrying every study that succeeded. Lookup or update errors are
 * logged, and only the affected study is skipped.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
	public class ClaimOrUnclaimStudiesController : AbstractEmbeddedReportingController
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ClaimOrUnclaimStudiesController));

		private readonly ZenlaDex.Framework.IEventAggregator eventAggregator;

		/// <summary>
		/// Uses the application-wide MainEventAggregator; the other constructor accepts any
		/// aggregator instead.
		/// </summary>
		public ClaimOrUnclaimStudiesController()
			: this(MainEventAggregator.Instance)
		{
		}

		public ClaimOrUnclaimStudiesController(IEventAggregator eventAggregator)
		{
			this.eventAggregator = eventAggregator;
		}

		public void ClaimForReporting()
		{
			// Nothing happens unless the model enables assignment to the reporting radiologist,
			// there are study UIDs, and the default session has a non-empty user name.
			if (!Model.AssignToReportingRadiologist)
				return;

			string[] eds = Model.EditingStudyUIDs;
			if (eds == null)
				return;

			string user = LoginSessionManager.GetDefaultSession().UserName;
			if (string.IsNullOrEmpty(user))
				return;

			List<PacsStudy> studies = new List<PacsStudy>();

			foreach (string uid in eds)
			{
				GlobalStudyId gsId = new GlobalStudyId();
				gsId.StudyUid = uid;
				PacsStudy study = null;
				try
				{
					// Each UID is wrapped in a GlobalStudyId with only StudyUid set. Only the four
					// listed attributes are requested from the cache.
					study = PacsStudyCache.GetInstance().GetPacsStudy(gsId, new string[] { "patient.patient_id", "patient.patient_name", "study.study_date", "study.study_description" });
				}
				catch (Exception what)
				{
					log.Error(MethodBase.GetCurrentMethod().Name, what);
				}
				if (study == null)
					continue;

				try
				{
					// Overwrites the attribute if present or adds it otherwise, so each study ends
					// up with exactly one reading-physician entry.
					if (study.Attributes.Contains("study.name_of_physicians_reading_study"))
						study.Attributes["study.name_of_physicians_reading_study"] = user;
					else
						study.Attributes.Add("study.name_of_physicians_reading_study", user);

					studies.Add(study);
				}
				catch (Exception what)
				{
					log.Error(MethodBase.GetCurrentMethod().Name, what);
					continue;
				}
			}
			if (studies.Count > 0)
			{
				// No event is published when every lookup failed or returned null.
				this.eventAggregator.Publish<ClaimOrUnclaimStudiesEvent>(new ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim.Claim, studies, LoginSessionManager.GetDefaultSession().UserName));
			}
		}

		/// <summary>
		/// Mirrors ClaimForReporting but writes an empty reading physician and does not require a
		/// logged-in user name.
		/// </summary>
		public void UnclaimForReporting()
		{
			if (!Model.AssignToReportingRadiologist)
				return;

			string[] eds = Model.EditingStudyUIDs;
			if (eds == null)
				return;

			List<PacsStudy> studies = new List<PacsStudy>();

			foreach (string uid in eds)
			{
				GlobalStudyId gsId = new GlobalStudyId();
				gsId.StudyUid = uid;
				PacsStudy study = null;
				try
				{
					study = PacsStudyCache.GetInstance().GetPacsStudy(gsId, new string[] { "patient.patient_id", "patient.patient_name", "study.study_date", "study.study_description" });
				}
				catch (Exception what)
				{
					log.Error(MethodBase.GetCurrentMethod().Name, what);
				}
				if (study == null)
					continue;

				try
				{
					if (study.Attributes.Contains("study.name_of_physicians_reading_study"))
						study.Attributes["study.name_of_physicians_reading_study"] = "";
					else
						study.Attributes.Add("study.name_of_physicians_reading_study", "");

					studies.Add(study);
				}
				catch (Exception what)
				{
					log.Error(MethodBase.GetCurrentMethod().Name, what);
					continue;
				}
			}
			if (studies.Count > 0)
			{
				// The event carries an empty user name for the unclaim case.
				this.eventAggregator.Publish<ClaimOrUnclaimStudiesEvent>(new ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim.Unclaim, studies, ""));
			}
		}
	}
}
