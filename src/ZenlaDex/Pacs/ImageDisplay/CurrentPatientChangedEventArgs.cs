/*
 * Carries a patient-change notification as a timestamp, event context, the patient's study list, a
 * pending study and two flags, all set once by the public constructor and read-only to other code
 * afterwards.
 */
using System;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Instrumentation;


namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// EventArgs that gets sent out on CurrentPatientChanged events from
	/// the display.
	/// </summary>
	public class CurrentPatientChangedEventArgs : EventArgs
	{
		public Timestamp Timestamp
		{
			get;
			private set;
		}

		public EventContext Context
		{
			get;
			private set;
		}

		public PatientStudyList Patient
		{
			get;
			private set;
		}

		public PacsStudy PendingSelectedStudy
		{
			get;
			private set;
		}

		public bool CurrentStudyChanged
		{
			get;
			private set;
		}

		public bool UpdateDefaultOperationMode
		{
			get;
			private set;
		}

		/// <summary>
		/// Keeps callers from building an instance with every property left at its default.
		/// </summary>
		private CurrentPatientChangedEventArgs()
		{
		}

		/// <summary>
		/// Values are stored exactly as passed, with no null or consistency checks.
		/// </summary>
		public CurrentPatientChangedEventArgs(Timestamp timestamp, EventContext context, PatientStudyList patient, PacsStudy pendingSelectedStudy, bool currentStudyChanged,bool updateDefaultOperationMode)
		{
			Timestamp = timestamp;
			Context = context;
			Patient = patient;
			PendingSelectedStudy = pendingSelectedStudy;
			CurrentStudyChanged = currentStudyChanged;
			UpdateDefaultOperationMode = updateDefaultOperationMode;

		}
	}
}
