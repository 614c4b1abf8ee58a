/*
 * Two thin models read and write the inherited taskData: PatientInfoBarModel reports loaded
 * patient data and the shown study, and StudyModel adds load checks, property access by enum name,
 * attachment sets and keyword updates. The properties return false or null when taskData is null,
 * but the pass-through methods need it to be set.
 */
using System.Collections;
using ZenlaDex.Pacs.Data.RIS;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Instrumentation;



namespace ZenlaDex.TextArea
{
	#region PatientInfoBarModel
	public class PatientInfoBarModel: BaseTaStudyDetailsModel
	{
		public PatientInfoBarModel() : base()
		{
		}

		public bool PatientDataLoaded
		{
			get
			{
				// With no task data assigned yet the answer is false; otherwise loaded means
				// ShownPatientInfo is set.
				if(taskData == null) return false;
				return(taskData.ShownPatientInfo != null);
			}
		}

		public Clinical.Data.StudyInfo ShownStudyInfo
		{
			get
			{
				if(taskData == null) return null;
				return taskData.ShownStudyInfo;
			}
		}

		public TaUseContexts GetUseContextForShownStudy(bool verifyAndCorrect)
		{
			return taskData.GetUseContextForShownStudy(verifyAndCorrect);
		}
	}

	#endregion

	#region StudyModel
	public class StudyModel : BaseTaStudyDetailsModel
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.TextArea.StudyModel");

		public bool DataLoaded
		{
			get
			{
				// All three must hold, so shown study info without a shown study UID still gives
				// false.
				return ((taskData != null) && (taskData.ShownStudyInfo != null) && (taskData.ShownStudyUid != null));
			}
		}

		public bool StudyDataLoaded
		{
			get
			{
				if (taskData == null) return false;
				return taskData.StudyLoaded;
			}
		}

		public object RetrieveStudyProperty(Clinical.Data.StudyProperty prop)
		{
			// The enum member's name is the lookup key into the StudyInfo source object.
			return RetrieveValue(TaskData.SourceObjects.StudyInfo, prop.ToString());
		}

		public void PersistStudyProperty(Clinical.Data.StudyProperty prop)
		{
			taskData.PersistStudyProperty(prop.ToString());
		}

		public void PersistStudyProperty(Clinical.Data.StudyProperty prop, Clinical.Data.StudyInfo studyInfo)
		{
			taskData.PersistStudyProperty(prop.ToString(), studyInfo);
		}

		public Hashtable GetAttachmentSets()
		{
			Clinical.Data.StudyInfo studyInfo = taskData != null ? taskData.ShownStudyInfo : null;
			// Null, not an empty table, means no attachments: missing study info, a null array and
			// a zero-length array all end here.
			if (studyInfo == null || studyInfo.GenericAttachments == null || studyInfo.GenericAttachments.Length == 0)
				return null;
			return AttachmentSet.CreateAttachmentSets(studyInfo.GenericAttachments);
		}

		public TaUseContexts GetUseContextForShownStudy(bool verifyAndCorrect)
		{
			return taskData.GetUseContextForShownStudy(verifyAndCorrect);
		}

		public Clinical.Data.StudyInfo ShownStudyInfo
		{
			get
			{
				if(taskData == null) return null;
				return taskData.ShownStudyInfo;
			}
		}

		public void SetStudyKeywords(string[] newValue)
		{
			if (log.IsInfoEnabled) log.Info("ClientPerformance, begin SetStudyKeywords(): ");
			// When StudyLoaded is false, nothing is set or persisted and only the begin and end
			// lines are logged.
			if (this.StudyDataLoaded)
			{
				taskData.ShownStudyInfo.Keywords = newValue;
				// Runs after the assignment, so ShownStudyInfo already holds newValue when this
				// property is persisted.
				this.PersistStudyProperty(Clinical.Data.StudyProperty.UpdateStudyKeywords);
			}
			if (log.IsInfoEnabled) log.Info("ClientPerformance, end SetStudyKeywords(): ");
		}

		public IWorkListItem WorkListItem
		{
			get
			{
				return taskData.WorkListItem;
			}
		}
	}
	#endregion
}
