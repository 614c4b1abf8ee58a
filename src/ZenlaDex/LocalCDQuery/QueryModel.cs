using System;
using System.IO;
using System.Collections;
using System.Resources;
using System.Globalization;
using System.Reflection;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.LocalCDQuery
{
	/// <summary>
	/// Summary description for QueryModel. 
	/// Queries the DICOMDIR of a local CD and returns the studies
	/// as a list of result rows.
	/// </summary>
	public class QueryModel
	{
		
		/// <summary>
		/// This file name is joined onto DicomDirLocation to build the path that is opened.
		/// </summary>
		private const string DicomDirName			= ("DICOMDIR");

		public string DicomDirLocation {
			set{
				dicomDirLocation = value;
			}
		}

		private string dicomDirLocation = "";
		/// <summary>
		/// The capability is created on the first row built and then reused for every study this
		/// model returns.
		/// </summary>
		private string CdStudyCapability = "";

		public QueryModel()
		{
		}

		public System.Collections.ArrayList QueryLocalCD() 
		{
			//---------------------------------------------------------------
			//get a list of column names and data formats, and other meta
			//information much as we use in the query to clc_nt. 
			//we must pass through the metadata service to maintain the
			//metadata cache
			//---------------------------------------------------------------
			log.Debug("QueryLocalCD(): Retrieving data dictionary info for the columns we're retrieving");
			string[] cols = {
						 "patient.patient_name"
						,"patient.patient_id"
						,"study.study_date"
						,"study.study_time"
						,"study.accession_number"
						,"study.study_description"
						,"study.study_uid"
						,"study.study_id"
						,"study.modality"
						,"study.num_images"
						,"study_location.best_location"
					};
			
			// If the metadata call fails, this list is empty and the DICOMDIR is never opened. The
			// result then holds only the header rows.
			ArrayList columns = loadColumnInformation(cols);

			System.Collections.ArrayList results = new System.Collections.ArrayList();

			if (columns.Count != 0)
			{
				using (DicomDirQuery localCDQuery = new DicomDirQuery())
				{
					String path = Path.Combine(dicomDirLocation, DicomDirName);
					if (localCDQuery.Initialize(path))
					{
						Uri dtkuri = ApplicationConfiguration.GetServiceUri("WorkListMetaDataWebService");
						localCDQuery.DataDictionaryUri = dtkuri;

						results = localCDQuery.RetrieveStudies();
						localCDQuery.ShutDown();
					}
				}
			}
			// This is also logged when the disc reads correctly but holds no studies.
			if (results.Count == 0)
			{
				log.Error("QueryLocalCD(): Unable to query CD, returning a blank result set.");
			}

			System.Collections.ArrayList standardResult = new System.Collections.ArrayList();

			// The output layout is row 0 = {0L, time stamp}, row 1 = column names, row 2 = column
			// types, then one row per study. With 11 columns, rows 1 and 2 each have 12 entries,
			// the last being GSID.
			standardResult.AddRange(buildResultHeaders(columns));

			foreach(CDQueryResults studyResult in results)
			{
				standardResult.Add(buildResultRow(studyResult, columns));
			}


			return standardResult;
		}
		/// <summary>
		/// <p>Makes a list of column names (COL1, COL2..., GSID) and a list of their types.
		/// Puts them into a list after a row holding the current time stamp.</p>
		/// </summary>
		/// <param name="columns">
		/// <p>Arraylist of DtkQueryColumnInfo objects describing the columns required by this query.</p>
		/// </param>
		/// <returns></returns>
		private System.Collections.ArrayList buildResultHeaders(ArrayList columns)
		{
			System.Collections.ArrayList convertedResults = new System.Collections.ArrayList();

			object[] resultType = {0L, DateTime.Now};

			convertedResults.Add(resultType);

			object[] nameRow = new object[columns.Count + 1];
			object[] typeRow = new object[columns.Count + 1];
			int ctr = 0;
			// Column order follows the service's reply, not the order of the requested names.
			foreach(DtkQueryColumnInfo col in columns)
			{
				nameRow[ctr] = col.AttributeClass + "." + col.AttributeName;
				typeRow[ctr] = col.DicomType;
				ctr++;
			}
			nameRow[ctr] = "GSID";
			typeRow[ctr] = "dicom_string";

			ctr++;
			convertedResults.Add(nameRow);
			convertedResults.Add(typeRow);

			return convertedResults;
		}

		private object[] buildResultRow(CDQueryResults studyResult, System.Collections.ArrayList columns)
		{
			// The extra slot at the end holds the study identifier that matches the GSID header.
			object[] returnValue = new object[columns.Count + 1];
			int ctr = 0;
			foreach(DtkQueryColumnInfo col in columns)
			{
				// Invariant-culture lower-casing keeps the match independent of the user's locale.
				// Names the switch does not know become empty strings.
				string columnName = col.AttributeClass.ToLower(CultureInfo.InvariantCulture) + "." + 
									col.AttributeName.ToLower(CultureInfo.InvariantCulture);
				switch (columnName)
				{
					case "patient.patient_name":
						returnValue[ctr] = studyResult.patientName;
						break;
					case "patient.patient_id":
						returnValue[ctr] = studyResult.patientId;
						break;
					case "study.study_date":
						returnValue[ctr] = studyResult.studyDate;
						break;
					case "study.study_time":
						returnValue[ctr] = studyResult.studyTime;
						break;
					case "study.accession_number":
						returnValue[ctr] = studyResult.accessionNumber;
						break;
					case "study.study_description":
                        returnValue[ctr] = studyResult.studyDescription;
						break;
					case "study.study_uid":
						returnValue[ctr] = studyResult.studyUid;
						break;
					case "study.study_id":
						returnValue[ctr] = studyResult.studyId;
						break;
					case "study.modality":
						returnValue[ctr] = studyResult.modality;
						break;
					case "study.num_images":
						// The count is stored as a string, like the other DICOMDIR fields.
						returnValue[ctr] = studyResult.imageCount.ToString();
						break;
					case "study_location.best_location":
						// Every study is marked as located on the current disc, whatever the
						// DICOMDIR says.
						returnValue[ctr] = StudyLocation.FullyCd;
						break;
					default:
						log.Debug("buildResultRow(): Element: " + columnName + " not in DICOMDIR, returning blank.");
						returnValue[ctr] = "";
						break;
				}
				ctr++;
			}

			if (CdStudyCapability == String.Empty)
			{
				CdStudyCapability = LoginSessionManager.CreateCdCapability();
			}
			//Instead of the GSID at the end, we'll be using a GlobalStudyId struct
			GlobalStudyId globalStudyId = new GlobalStudyId();

			// These studies have no database reference (StudyRef 0). The study UID and the CD
			// capability identify them.
			globalStudyId.ClusterId = "LOCALCLUSTER";
			globalStudyId.StudyRef = 0;
			globalStudyId.StudyUid = studyResult.studyUid;
			globalStudyId.Capability = CdStudyCapability;

			// This cell holds a GlobalStudyId struct, not a string.
			returnValue[ctr] = globalStudyId;
			ctr++;

			return returnValue;
		}
		
		/// <summary>
		/// Asks the service for information about the columns we're using in the 
		/// query, as this cannot be determined from the DICOMDIR.
		/// </summary>
		/// <param name="columnsToRetrieve"></param>
		/// <returns></returns>
		private ArrayList loadColumnInformation(string[] columnsToRetrieve)
		{
			System.Collections.ArrayList columns = new System.Collections.ArrayList();
			ZenlaDex.Pacs.Data.DataDictionaryData[] dictionaryData = new ZenlaDex.Pacs.Data.DataDictionaryData[0];

			using (Pacs.Web.Services.Proxy.WorkListMetaDataService wlmetadataProxy = new ZenlaDex.Framework.Services.WorklistMetaDataService())
			{
				try
				{
					dictionaryData = wlmetadataProxy.GetEntityInformation(columnsToRetrieve);

					foreach (DataDictionaryData dictData in dictionaryData)
					{
						DtkQueryColumnInfo col = new DtkQueryColumnInfo();
						// Only the first DataDictionary entry of each reply is used. A reply with
						// no entries throws, and that exception is caught below.
						col.AttributeClass = dictData.DataDictionary[0].Class;
						col.AttributeName = dictData.DataDictionary[0].Name;
						col.DicomTag = dictData.DataDictionary[0].DicomTag;
						col.DicomType = dictData.DataDictionary[0].DataFormat;
						columns.Add(col);
					}
				}
				catch (Exception e)
				{
					ExceptionLogger.LogException(e, "loadColumnInformation(): Unable to get the data dictionary information from", true);
					// Any failure discards the columns gathered so far, so the caller never works
					// with a partial column set.
					columns.Clear();
				}
			}

			return columns;
		}

		#region log4net

		/// <summary>
		/// Logger instance using Log4Net framework.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion
	}

	/// <summary>
	/// Summary description for DtkQueryColumnInfo.
	/// </summary>
	internal sealed class DtkQueryColumnInfo
	{
		internal string		AttributeClass;
		internal string		AttributeName;
		internal string		DicomType;
		internal int		DicomTag;

		public DtkQueryColumnInfo()
		{
		}
	}

	/// <summary>
	/// Summary description for CDQueryResults.
	/// </summary>
	public sealed class CDQueryResults
	{
		internal sealed class DicomTags
		{
			public const int PatientName				= 0x00100010;
			public const int PatientId					= 0x00100020;
			public const int StudyDate					= 0x00080020;
			public const int StudyTime					= 0x00080030;
			public const int AccessionNumber			= 0x00080050;
			public const int StudyUid					= 0x0020000D;
			public const int StudyId					= 0x00200010;
			public const int Modality					= 0x00080060;
			public const int StudyDescription 		    = 0x00081030;

			private DicomTags(){}
		}

		public string patientName;
		public string patientId;
		public string studyDate;
		public string studyTime;
		public string accessionNumber;
		public string studyUid;
		public string studyId;
		public string modality;
		public int    imageCount;
		public string studyDescription;

		public CDQueryResults()
		{
		}
	}
}
