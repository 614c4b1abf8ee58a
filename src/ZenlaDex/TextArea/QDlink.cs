using System;
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// P/Invoke declarations for qdlink.dll. The class cannot be constructed and only holds static
	/// externs. No calling convention or charset is given, so DllImport defaults apply.
	/// </summary>
	internal sealed class QDlink
	{
		/// <summary>
		/// The private constructor prevents instances.
		/// </summary>
		private QDlink()
		{
		}

		//+	Function		: QDLINK_SetConnectParam_520()
		//+	Description		: Enriches QDlink connection parameters with database, login, password and user options. Id of the user logging in (if any) will be made available to all queries.
		//+	Input parameters: database - [I/-] contains database to connect to
		//+ user     - [I/-] user for login the database (if NULL, last used login will be used)
		//+ password - [I/-] password for login the database (if NULL, last used password will be used)
		//+ role     - [I/-] role of the user (0:none; 1:assistant; 2:radiologist)
		//+ department - [I/-] default department of the user
		//+	Output parameters: 
		//+	Return value	: SUCCESS, FAILURE
		[DllImport("qdlink.dll")] internal static extern int QDLINK_SETCONNECTPARAM_520(string database, string user, string password, int role, int department);

		//+	Function		: QDLINK_AddApplication()
		//+	Description		: Register executable application, at which QDlink will send patient, study and pointer info in parallel with any speech reporting notifications, within the current login session only.
		//+	Input parameters: type - [I/-] specifies type of application (see QDAPPLICATION_TYPE_LIST in qdlink.h)
		//+ tag  - [I/-] unique identifier of the application, e.g. "CADWorkstation"
		//+ path - [I/-] a full path to the executable file
		//+ args - [I/-] command line arguments (-1 logs; -2 patid; -3 reportid; -4 ridx; -5 ix; -6 iy; -7 iz; -8 modality; -9 bodypart; -10 studydescription; -11 seriesdescription; -12 institution; -13 accessionnumber; -14 seriesnumber; -15 instancenumber; -16 laterality; -17 acquisitiondate; -18 acquisitiontime)
		//+ unique - [I/-] specifies if there should be a single instance of the application
		//+ appendId - [I/-] specifies if QD-link window identifier will be added to argument when relaying
		//+	Output parameters: 
		//+	Return value	: application ID (> 0), FAILURE (0)
		[DllImport("qdlink.dll")] internal static extern int QDLINK_ADDAPPLICATION(int type, string tag, string path, string args, bool unique, bool appendId);

		//+	Function		: QDLINK_FindAppPath()
		//+	Description		: Searches an executable for one of internally supported applications and registers it with QD
		//+	NOTE			: Use this if the target is an internally supported application (for example, ilumina) and you don't know the path
		//+					: WRNGTOOL.EXE is added with a "-f" argumenty;  ILUMINA.EXE is added with "-all" argument
		//+					: Uses general tree scanning algorithm to look for applications specified in the QDAPPLICATION_PATH_LIST
		//+	NOTE			: also works for IVS and AMIGO
		//+ Input parameters: type - [I/-] specifies type of application (see QDAPPLICATION_TYPE_LIST in qdlink.h)
		//+ path - [I/O] path, relative to the logical root (like "C:\Program Files"); must point to the location where application is being searched for; will return with the found application path appended
		//+ args - [I/-] command line arguments (-1 logs; -2 patid; -3 reportid; -4 ridx; -5 ix; -6 iy; -7 iz; -8 modality; -9 bodypart; -10 studydescription; -11 seriesdescription; -12 institution; -13 accessionnumber; -14 seriesnumber; -15 instancenumber; -16 laterality; -17 acquisitiondate; -18 acquisitiontime)
		//+	Output parameters: 
		//+	Return value	: SUCCESS, FAILURE
		[DllImport("qdlink.dll")] internal static extern int QDLINK_FIND_APP_PATH(int type, System.Text.StringBuilder path, string args);

		//+	Function		: QDLINK_AddExecutable()
		//+	Description		: Registers currently running application by the task manager handle (HWND) with QD
		//+	NOTE			: Use this if the target is internally supported application for which the handle can be easily obtained (dr. view; paint)
		//+ NOTE			: The handle is usually the Window handle with GDI32 functions returning bitmaps
		//+ Input parameters: handle - [I/-] windows handle of the application
		//+	Output parameters: ((QDAPPLICATION_TYPE_REF*) addinfo).pathFound - TRUE for the supported applications for which the args field was filled in internally
		//+	Return value	: application ID (> 0), FAILURE
		[DllImport("qdlink.dll")] internal static extern int QDLINK_ADDEXECUTABLE(IntPtr handle);

		//+	Function		: QDLINK_RemoveApplication()
		//+	Description		: Unregister an application with QD
		//+ NOTE			: Removes application from the relay list
		//+	Return value	: SUCCESS, FAILURE
		[DllImport("qdlink.dll")] internal static extern int QDLINK_REMOVEAPPLICATION(int id);

		//+	Function		: QDLINK_GotoApplication()
		//+	Description		: Send a request for application content to the QDlink. If a message provided, it will be sent to the active control.
		//+	NOTE			: If the application is brought to foreground by passing bActivate = true, the DLL will schedule SG update.
		//+ Input parameters: id - [I/-] id of the application obtained by QDLINK_ADDAPPLICATION or QDLINK_AddExecutable
		//+ Msg - [I/-] a message to send to the active control after the application is confirmed to be updated, NULL if none
		//+ wParam - [I/-] = WParam of the message
		//+ lParam - [I/-] = LParam of the message
		//+ bActivate - [I/-] TRUE will bring the application to foreground by setting focus to it, FALSE - keep focus and push to background
		//+	Output parameters: none
		//+	Return value	: SUCCESS, FAILURE
		[DllImport("qdlink.dll")] internal static extern int QDLINK_GOTOAPPLICATION(int id, int Msg, int wParam, int lParam, bool bActivate);

		//+	Function		: QDLINK_GetAutoTexts()
		//+ Description		: Get patient and exam information for a specific patient and a specific exam (thru ImpAX)
		//+ Input parameters: patient: [I/-] patient table id
		//+ report: [I/-] report table id of the user (string NULL for applications accessing today's only isTodaysNotW list)
		//+ autotexts: [I/O] pointer to the returned string of concatenated (|) patient and exam record entries; NULL if not needed (the returned string will be available with QDLINK_GetAutoTextResponse
		//+ NOTE			:   The autotexts contains the following LongStrings (in that order):
		//+ patlastname, patotherh, patfirstname, patmiddlename, patsex, patage, patbirthdate, patsocial, patid, pathl7patient, patheight, patweight, current_patient_id, reportid, exam_record_id, history_patient_id, exaccessionnumber, exprocedure, uidor, patncomments, lockexam, long_exam_desc, modality, pathl7, comapply, uidoi, afternn, expexaminationdate, expexaminationtime, patpregnant, address1, address2, homephone, updatetime, pathl7created, uidst1, cita, citaa, citac, citaevent, tracker, pathl7from, allergy, studyinstanceuid, isedited, ordering_physician, issigned, reviewing_physician1, reviewing_physician2, laterality, imagesrouted, ismittarbeit, certainity, isTodaysNotW, isCongested, patcomments, isRC, reporter, signer, assistant, speech
		[DllImport("qdlink.dll")] internal static extern int QDLINK_GETAUTOTEXTS(int patient, int report, string autotexts);

		//+	Function		: QDLINK_GetAutoTextResponse()
		//+	Description		: Retrieves dynamically allocated concatenated patient and exam strings obtained by QDLINK_GetAutotexts()
		//+	Input parameters: none
		//+	Output parameters: none
		//+	Return value	: Patient and exam record string (all inclusive) or NULL if error
		//+ NOTE			: Sets internally allocated string pointer to NULL so the next call will return NULL (for thread safety)
		[DllImport("qdlink.dll")] internal static extern IntPtr QDLINK_GETAUTOTEXTRESPONSE();

		//+ Function		: QDLINK_SetImpaxConnectParam()
		//+ Description		: Enriches QDlink connection parameters with database, login, password and user options. Id of the user logging in (if any) will be made available to all queries. 
		//+ Input parameters: database - [I/O] contains database to connect to
		//+ user     - [I/-] user for login the database (if NULL, last used login will be used)
		//+ Output parameters: in case of no connection - first entry in DSN type selection combo box
		//+ Return value	: none
		[DllImport("qdlink.dll")] internal static extern void QDLINK_SETIMPAXCONNECTPARAM(string database, string user);

		//+	Function		: QDLINK_FindAppTag()
		//+	Description		: Return the ID of an application regiestered with QD-link under a specific tag
		//+ Input parameters: a tag under which the applicaiton is regiestered
		//+	Return value	: an application ID > 0 (to search the application record use QDLINK_GetResponsePPS)
		//+ Output parameters: 0 - not found
		[DllImport("qdlink.dll", EntryPoint = "QDLINK_FIND_APP_TAG")] private static extern int QDLINK_FIND_APP_TAG_ID(string tag);

		internal static IntPtr QDLINK_FIND_APP_TAG(string tag)
		{
			return new IntPtr(QDLINK_FIND_APP_TAG_ID(tag));
		}
	}
}
