using System;

namespace ZenlaDex.Ris.Framework
{
	public class Report : ZenlaDex.Framework.WorkListItem, IReport
	{
		public delegate void SignoffChanged ( Report report );
		public event SignoffChanged signoffChanged;

		public delegate void ReportRejected ( Report report );
		public event ReportRejected reportRejected;

		public const string		ReportUidAttribute					= "report.report_uid";
		public const string		ReportStatusAttribute				= "report.report_status";
		public const string		CorrespStudyUidAttribute			= "report.study_instance_uid";
		public const string		ReportPatientNameAttribute			= "report.patient_name";
		public const string		ReportPatientIdAttribute			= "report.patient_id";

		/// <summary>
		/// Only kept in memory; it is not stored in Attributes like the uid properties.
		/// </summary>
		private		bool		signedOff							= false;

		/// <summary>
		/// Attribute: report uid ("report.report_uid")
		/// </summary>
		public string ReportUid
		{
			get
			{
				return Attributes[ReportUidAttribute] as string;
			}
			set
			{
				Attributes[ReportUidAttribute] = value;
			}
		}

		/// <summary>
		/// Attribute: uid of the corresponding study ("report.study_instance_uid")
		/// </summary>
		public string CorrespStudyUid
		{
			get
			{
				return Attributes[CorrespStudyUidAttribute] as string;
			}
			set
			{
				Attributes[CorrespStudyUidAttribute] = value;
			}
		}

		/// <summary>
		/// Gets/sets whether the report is signed off; setting it raises signoffChanged.
		/// </summary>
		public bool SignedOff
		{
			get
			{
				return signedOff;
			}
			set
			{
				// The event is raised on every set, even when the value is unchanged.
				signedOff = value;
				
				// send event
				if ( signoffChanged != null )
					signoffChanged(this);
			}
		}

		/// <summary>
		/// If report is loaded, and the correcting physician disaproves
		/// the reject the report.
		/// </summary>
		public void		RejectReport()
		{
			// send event
			if ( reportRejected != null )
				reportRejected(this);
		}
		
		/// <summary>
		/// Reports are currently not displayable in a browser view
		/// </summary>
		public override bool IsDisplayable
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// This returns 0 when ReportUid has not been set.
		/// </summary>
		public override int GetHashCode()
		{
			return ReportUid == null ? 0 : ReportUid.GetHashCode();
		}

		/// <summary>
		/// Two reports are equal when their ReportUid values match, which fits GetHashCode.
		/// Anything that is not a Report falls back to reference equality.
		/// </summary>
		public override bool Equals( object obj )
		{
			Report other = obj as Report;
			if( other != null )
				return( this.ReportUid == other.ReportUid );
			else
				return base.Equals (obj);
		}

	    public override ZenlaDex.Clinical.Data.GlobalStudyId GlobalStudyId
		{
			get
			{
				// Without a study uid, null is returned and no GlobalStudyId is built.
				if( this.CorrespStudyUid !=null )
					return( new ZenlaDex.Clinical.Data.GlobalStudyId() { StudyUid = this.CorrespStudyUid } );
				else
					return null;
			}
		}
	}
}
