/*
 * Maps worklist column keys to the format objects that turn raw values into display text,
 * registering each pair with the DefaultWorkListHandlerProvider base. Each format is built once
 * and shared by every key that uses it. Many fields are registered under more than one spelling: a
 * table-qualified snake_case name, a qualified PascalCase name and sometimes a bare name. This
 * lets the same handler serve whichever form a query returns.
 */
using System;

using ZenlaDex.Framework;
using ZenlaDex.Framework.Handlers;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.DataGrid
{
	public class Impax6WorkListHandlerProvider : DefaultWorkListHandlerProvider
	{
		/// <summary>
		/// Empty constructor, recreates the format connections of the Impax 6.x Worklists
		/// </summary>
		public Impax6WorkListHandlerProvider() : base()
		{
			// Data Type Worklist Format - string
			DataTypesWorkListFormat DataTypeString = new DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes.String);
			// Patient, physician and operator names all share the one String-typed format.
			RegisterHandler("patient.patient_name",					DataTypeString);
			RegisterHandler("study.referring_physician_name",		DataTypeString);
			RegisterHandler("study.performing_physician_name",		DataTypeString);
			RegisterHandler("study.PerformingPhysician",			DataTypeString);
			RegisterHandler("study.requesting_physician",			DataTypeString);
			RegisterHandler("study.name_of_physicians_reading_study",	DataTypeString);
			RegisterHandler("study.operator_name",					DataTypeString);
			RegisterHandler("report.patient_name",					DataTypeString);

			// Data Type Worklist Format - DateTime
			DataTypesWorkListFormat DataTypeDateTime = new DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes.Date);
			// StudyDate appears three ways: study.study_date, study.StudyDate and bare StudyDate;
			// the patient birth date uses the same Date format.
			RegisterHandler("study.study_date",						DataTypeDateTime);
			RegisterHandler("study.StudyDate",						DataTypeDateTime);
			RegisterHandler("StudyDate",							DataTypeDateTime);
			RegisterHandler("patient.patient_birth_date",			DataTypeDateTime);

			// Data Type Worklist Format - Time
			DataTypesWorkListFormat DataTypeTime = new DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes.Time);
			// Study time follows the same three-spelling pattern as the study date, with a
			// Time-typed format.
			RegisterHandler("study.study_time",						DataTypeTime);
			RegisterHandler("study.StudyTime",						DataTypeTime);
			RegisterHandler("StudyTime",							DataTypeTime);


			// PriorityID Worklist Format
			DataTypesWorkListFormat DataTypePriorityID = new DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes.Priority);
			// The Priority data type is registered for both the bare and the study-qualified
			// PriorityID key. study.study_priority_id uses a separate StudyPriorityWorkListFormat
			// further down.
			RegisterHandler("PriorityID", DataTypePriorityID);
			RegisterHandler("study.PriorityID", DataTypePriorityID);



			// Data Type Worklist Format - uint
			DataTypesWorkListFormat DataTypeUInt = new DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes.Integer);
			// The sort order and study reference are both shown through the Integer data type.
			RegisterHandler("static_study.sort_order",				DataTypeUInt);
			RegisterHandler("study.study_ref",						DataTypeUInt);

			// Identity Worklist Format - returns passed value through standard Object.ToString() method
			IdentityWorkListFormat IdentityFormat = new IdentityWorkListFormat();
			// The study UID and patient ID get no type conversion.
			RegisterHandler("study.study_uid",						IdentityFormat);
			RegisterHandler("patient.patient_id",					IdentityFormat);

			// Data Type Worklist Format - patient sex
			DataTypesWorkListFormat DataTypeSex = new DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes.Sex);
			RegisterHandler("patient.patient_sex",					DataTypeSex);

			// The lossy-compression status is shown through the yes/no data type.
			DataTypesWorkListFormat DataTypeYesNo = new DataTypesWorkListFormat(ZenlaDex.Pacs.Framework.DataTypes.DATATYPE_YESNO);
			RegisterHandler("study.lossy_compressed_status",		DataTypeYesNo);

			PacsStatusWorkListFormat PacsStatusFormat = new PacsStatusWorkListFormat();
			// One PacsStatus format object serves three keys: study.status, PacsStatus and
			// study.PacsStatus.
			RegisterHandler("study.status",							PacsStatusFormat);
			RegisterHandler("PacsStatus",							PacsStatusFormat);
			RegisterHandler("study.PacsStatus",						PacsStatusFormat);

			StudyPriorityWorkListFormat StudyPriorityFormat = new StudyPriorityWorkListFormat();
			RegisterHandler("study.study_priority_id",				StudyPriorityFormat);

			ReportStatusWorkListFormat ReportStatusFormat = new ReportStatusWorkListFormat();
			RegisterHandler("report.report_status",					ReportStatusFormat);

			AgeInDaysWorkListFormat AgeFormat = new AgeInDaysWorkListFormat();
			RegisterHandler("study_location_view.age_at_study",		AgeFormat);

			RankWorkListFormat RankFormat = new RankWorkListFormat();
			RegisterHandler("Rank",									RankFormat);

			// These three timestamp columns share the static UnixDateTimeWorkListFormat.Instance
			// instead of a new object.
			RegisterHandler("study.date_time_protected_expires", UnixDateTimeWorkListFormat.Instance);
			RegisterHandler("study.DateTimeProtectionExpires", UnixDateTimeWorkListFormat.Instance);
			RegisterHandler("study.date_time_created", UnixDateTimeWorkListFormat.Instance);

			HisRisVerifiedWorkListFormat HisRisVerifiedFormat = new HisRisVerifiedWorkListFormat();
			RegisterHandler("study.date_time_verified",				HisRisVerifiedFormat);

			SignedOffWorkListFormat SignedoffFormat = new SignedOffWorkListFormat();
			RegisterHandler("SignOff",								SignedoffFormat);

			TransmittedWorkListFormat TransmittedFormat = new TransmittedWorkListFormat();
			RegisterHandler("study_location_view.num_pacs_objects",	TransmittedFormat);

			PatientLinkWorkListFormat PatientLinkFormat = new PatientLinkWorkListFormat();
			RegisterHandler("client_fill_in.patient_link",			PatientLinkFormat);
		}
	}
}
