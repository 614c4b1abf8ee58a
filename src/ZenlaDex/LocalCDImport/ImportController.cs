/*
 * Imports one DICOM study from a CD by reading the drive's DICOMDIR through the native DTK handle
 * API and sending each image it references to the DicomScuService over HTTP. Initialize must
 * succeed first: it loads the attribute dictionary, starts DTK and reads the DICOMDIR.
 * TransmitStudyFromCD then walks the directory record tree depth first, saving patient, study and
 * series attributes into one build record and keeping the image and other records that sit under
 * the requested study UID in dirrecArray. SendStudy loads each kept file, copies the saved
 * attributes into it, writes it to a temporary file and posts it, asking the user whether to
 * continue when an image fails. Dispose, also reached through ShutDown, frees every DTK handle,
 * shuts DTK down and deletes the temporary file.
 */
using System;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;

using ZenlaDex.LanguageResources;


using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data.Utility;
using ZenlaDex.Pacs.Data.NonDatabase;
using ZenlaDex.Pacs.Data.Http;

namespace ZenlaDex.LocalCDImport
{
	/// <summary>
	/// Owns native DTK handles (the DICOMDIR object, the records kept in dirrecArray, per-image
	/// DDOs), so a new controller must be disposed even if Initialize fails part way.
	/// </summary>
	public class ImportController : IDisposable
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// constants
		/// </summary>

		private const int PatientIdTag = 0x00100020;
		/// <summary>
		/// Both tags are packed as group &lt;&lt; 16 | element: PatientIdTag is DICOM (0010,0020)
		/// Patient ID and this is (0008,0050) Accession Number; GetPIDandAccFromDDO reads both from
		/// the patient build record.
		/// </summary>
		private const int AccessionNumberTag = 0x00080050;

		/// <summary>
		/// Holds the same text as ATTR_CLASS_PATIENT; the record-type switch and the patient-only
		/// filter use this name, and entity classes are uppercased with the invariant culture
		/// before they are compared with these constants.
		/// </summary>
		private const String PATIENT_ATTRIBUTE_CLASS = "PATIENT";
		private const String ATTR_CLASS_PATIENT = "PATIENT";
		private const String ATTR_CLASS_STUDY = "STUDY";
		private const String ATTR_CLASS_SERIES = "SERIES";

		/// <summary>
		/// methods
		/// </summary>
		public bool Initialize(String CDDrive, IProgressCallback progressCallbackIn)
		{
			// A second call leaves all state as it is, so the drive and progress callback from the
			// first call stay in use even though this returns true.
			if (bInitialized)
			{
				log.Error("Initialize(): Object already initialized");
				return true;
			}

			// Clears any earlier "ignore all errors" choice, so DoAbort prompts again on the first
			// failure.
			bContinueOnError = false;
			progressCallback = progressCallbackIn;
			cdDrive = CDDrive;

			// Created before any ShutDown below, because Dispose calls ClearDirrecArray, which
			// iterates this list.
			this.dirrecArray = new List<int>();
			
			
			//Get entity information
			using (WorklistMetaDataService metaDataService = new WorklistMetaDataService())
			{
				try
				{
					// Class names are fetched in lowercase; StoreAttributes matches only PATIENT,
					// STUDY and SERIES after uppercasing, so study_location entries are never
					// stored into the build record, but the copy methods, which ignore class,
					// still handle them.
					this.entityInformation = metaDataService.GetEntityInformationByClass(new[] {
						"patient",
						"series",
						"study",
						"study_location" });
				}
				catch (Exception e)
				{
					ExceptionLogger.LogException(e, "Unable to get Entity information: ", true);
					return false;
				}
			}

			// An empty dictionary returns false before DTK is started, so there is nothing for
			// ShutDown to release yet.
			if (this.entityInformation.Length == 0)
			{
				return false;
			}

			dataEntityList = new List<DataEntity>();
			{
			    // Flattens every dictionary row of every entity into a DataEntity and drops rows
			    // whose DicomTag is 0, so each kept entity has a real tag to read and write.
			    var entities = from entity in this.entityInformation
			                   from row in entity.DataDictionary
			                   where row.DicomTag != 0
			                   select new DataEntity
			                       {
			                           Class = row.Class, Name = row.Name, DicomTag = row.DicomTag, DataType = row.Type
			                       };
			    dataEntityList.AddRange(entities);
			}

			//Initialize DTK
			log.Debug("Initialize(): Initializing DTK");
			// CDDrive is joined with a backslash here and at the referenced file path in
			// SendStudy, so "E:" gives "E:\DICOMDIR"; a value that already ends in a separator
			// would produce a doubled one.
			DicomDirPath = CDDrive + "\\DICOMDIR";
			if (!File.Exists(DicomDirPath))
			{
				log.Error("Initialize(): " + DicomDirPath + " does not exist.");
				ShutDown();
				return false;
			}

			// DtkStarted is set right after a successful startup, so every later failure path
			// reaches DTK.shutdown through ShutDown.
			if (DTK.startup() != DTK.SUCCESS)
			{
				log.Error("Initialize(): Unable to startup DTK.");
				ShutDown();
				return false;
			}
			DtkStarted = true;

			// A handle value of 0 means "none"; it is reset to 0 on failure so Dispose skips
			// free_dicomdir for a handle that was never allocated.
			int RC = DTK.alloc_dicomdir(ref this.dicomDirObject);
			if (RC != DTK.SUCCESS)
			{
				log.Error("Initialize(): " + "Unable to allocate DicomDir object. Return code is: " + RC);
				this.dicomDirObject = 0;
				ShutDown();
				return false;
			}

			int loop;
			// Up to three read attempts one second apart; the sleep also follows the third
			// failure, so a DICOMDIR that never reads costs about three seconds before the error.
			for (loop = 1; loop <= 3; ++loop)
			{
				RC = DTK.read_dicomdir(this.dicomDirObject, this.DicomDirPath);
				if (RC == DTK.SUCCESS)
					break;
				log.Debug("Initialize(): " + "Read attempt: " + loop + " of 3 failed. DTK return code is: " + RC);
				Thread.Sleep(1000);
			}

			if (RC != DTK.SUCCESS)
			{
				log.Error("Initialize():  " + "Unable to open DICOMDIR. Last DTK return code is: " + RC);
				ShutDown();
				return false;
			}

			log.Debug("Initialize(): " + "DTK initialized.");
			// Both temp names are cleared, so Dispose deletes nothing until FixImage has set
			// tempDCMFile.
			this.tempDCMFile = "";
			this.tempDCMFile2Send = "";
			bInitialized = true;

			return true;
		}

		/// <summary>
		/// A zero handle is ignored, and a successful free zeroes it, so freeing twice is harmless;
		/// on a DTK failure the handle keeps its value and the caller still holds it.
		/// </summary>
		private void FreeDirectoryRecord(ref int dirRecord)
		{
			if (dirRecord == 0)
				return;

			int RC = DTK.free_directory_record(dirRecord);
			if (RC != DTK.SUCCESS)
			{
				log.Error("FreeDirectoryRecord: " + "Couldn't free dir record object " + dirRecord + ".  DTK code is: " + RC);
				return;
			}
			dirRecord = 0;
		}

		/// <summary>
		/// Throws instead of returning the code, so a failed allocation anywhere inside the walk
		/// ends up in the catch block of TransmitStudyFromCD.
		/// </summary>
		private void AllocateDirectoryRecord(ref int dirRecord)
		{
			int RC = DTK.alloc_directory_record(ref dirRecord);
			if (RC != DTK.SUCCESS)
			{
				string msg = "Failed to allocate directory record. DTK return code is " + RC;
				log.Error("AllocateDirectoryRecord: " + msg);
				throw new Exception(msg);
			}
		}
	  
		/// <summary>
		/// Depth-first walk: the record itself is handled first, and only when that returns SUCCESS
		/// or NOT_PRESENT are its child records visited, each through a recursive call with the
		/// same shared build record and study UID.
		/// </summary>
		private void WalkDirrec(int dicomDirRecord, ref int dicomBuildObject, String studyUID)
		{
			int RC = ProcessDicomDirForTransmit(dicomDirRecord, ref dicomBuildObject, studyUID);
			if (RC == DTK.SUCCESS || RC == DTK.NOT_PRESENT)
			{
				int directoryRecord = 0;
				AllocateDirectoryRecord(ref directoryRecord);

				// Each over_directory_record call fills the handle with the next child; a
				// non-success return ends the loop.
				while (DTK.over_directory_record(dicomDirRecord, directoryRecord) == DTK.SUCCESS)
				{
					WalkDirrec(directoryRecord, ref dicomBuildObject, studyUID);
					// Children kept in dirrecArray must stay alive for SendStudy, so they are not
					// freed here and a fresh handle is allocated for the next child instead of
					// reusing the kept one.
					if (!this.dirrecArray.Contains(directoryRecord))
					{
						FreeDirectoryRecord(ref directoryRecord);
					}
					AllocateDirectoryRecord(ref directoryRecord);
				}

				// Frees the handle allocated for the child read that ended the loop, unless that
				// value was kept.
				if (!this.dirrecArray.Contains(directoryRecord))
				{
					FreeDirectoryRecord(ref directoryRecord);
				}
			}
		}

		/// <summary>
		/// Returns true only when the user answers No, which aborts the study. Ignore sets
		/// bContinueOnError so this and every later call return false without a dialog; any other
		/// answer continues past this one failure. The progress button is disabled while the modal
		/// dialog is open.
		/// </summary>
		bool DoAbort(String msg)
		{
			if (bContinueOnError)
				return false;

			progressCallback.EnableButton(false);
			ContinueImportForm dlgContinue = new ContinueImportForm();
			dlgContinue.MessageLabel = msg;
			DialogResult result = dlgContinue.ShowDialog();
			dlgContinue.Dispose();
			if (result == DialogResult.No)
			{
				progressCallback.EnableButton(true);
				return true;
			}
			else if (result == DialogResult.Ignore)
			{
				bContinueOnError = true;
			}
			progressCallback.EnableButton(true);
			return false;
		}

		/// <summary>
		/// Returns false only after an exception, including "Aborted" when SendStudy stops; a study
		/// UID that is not on the disc leaves dirrecArray empty and returns true.
		/// </summary>
		public bool TransmitStudyFromCD(String studyUID)
		{
			
			int dicomBuildObject = 0;
			int dicomDirRecord = 0;

			this.bTransmitStudyFound = false;

			try
			{
				if (!bInitialized)
					throw new Exception("ImportController not initialized.");

				// dicomDirRecord is reused as the cursor for every top-level DICOMDIR record; the
				// walk reads from it but never frees it.
				AllocateDirectoryRecord(ref dicomDirRecord);

				//be sure to reset the Dicom Dir
				if (DTK.reset_dicomdir(this.dicomDirObject) != DTK.SUCCESS)
				{
					log.Error("TransmitStudyFromCDUnable to reset Dicom Dir.");
					throw new Exception("Unable to reset Dicom Dir");
				}

				progressCallback.SetStatusLabel(LR.GetString("LR_SEARCHING_FOR_IMAGES") + "...");

				int RC;
				// Frees records kept from an earlier call before new ones are collected.
				this.ClearDirrecArray();
				// Stops after the first top-level record whose subtree yields at least one kept
				// record, or when over_dicomdir returns 13; other codes are fatal. The build
				// record then still holds the attributes of the last PATIENT record walked.
				while (this.dirrecArray.Count == 0)
				{
					RC = DTK.over_dicomdir(dicomDirObject, dicomDirRecord);
					if (RC == 13)
					{
						break;
					}
					else if (RC != DTK.SUCCESS)
					{
						log.Error("TransmitStudyFromCDUnable to iterate over dicomdir. code is " + RC);
						this.ShutDown();
						throw new Exception("Unable to iterate over dicomdir. code is " + RC);
					}
					this.WalkDirrec(dicomDirRecord, ref dicomBuildObject, studyUID);
				}

				if (dirrecArray.Count == 0)
				{
					return true;
				}
				// dicomBuildObject is passed as the patient source for SendStudy's patient ID,
				// accession number and patient attribute copy.
				if (!SendStudy(dirrecArray, dicomBuildObject))
				{
					log.Error("TransmitStudyFromCDImport aborted. Entire study not sent.");
					ShutDown();
					throw new Exception("Aborted");
				}
			}
			catch (Exception e)
			{
				ExceptionLogger.LogException(e, "Unable to transmit study. ", true);
				progressCallback.SetError(LR.GetString("LR_CD_IMPORT_FAILED"));
				//wait a bit so that the use can read the error before setting module to inactive
				for (int nLoop = 0; nLoop <= 600 && !progressCallback.IsAborting; ++nLoop)
				{
					Thread.Sleep(500);
				}
				ShutDown();
				return false;
			}
			finally
			{
				// After ShutDown has cleared DtkStarted the handles are not freed here, since DTK
				// has already been shut down.
				if (this.DtkStarted)
				{
					this.FreeDirectoryRecord(ref dicomBuildObject);
					this.FreeDirectoryRecord(ref dicomDirRecord);
				}
			}
			return true;
		}

		/// <summary>
		/// Dispatches one directory record by its type. PATIENT starts a new build record; STUDY
		/// decides through bTransmitStudyFound whether the following records belong to the wanted
		/// study; SERIES, IMAGE and other types are used only while that flag is set. The flag
		/// changes only at STUDY records.
		/// </summary>
		private int ProcessDicomDirForTransmit(int dicomDirRecord, ref int dicomBuildObject, String studyUID)
		{
			// 128 / 8 + 1 = 17 characters, room for a 16-character record type and its terminator.
			StringBuilder recType = new StringBuilder(128 / 8 + 1);
			int RC = DTK.get_directory_record_type(dicomDirRecord, recType, 128 / 8 + 1);
			if (RC != DTK.SUCCESS)
			{
				log.Error("ProcessDicomDirForTransmit:  Error getting directory record type, code is " + RC);
				return RC;
			}

			String recordType = recType.ToString();
			log.Debug("ProcessDicomDirForTransmit:  Processing record type: " + recordType);

			switch (recordType)
			{
				// Each patient gets a fresh build record, so attributes of one patient never carry
				// over to the next; the old one is freed first.
				case PATIENT_ATTRIBUTE_CLASS:
					FreeDirectoryRecord(ref dicomBuildObject);
					AllocateDirectoryRecord(ref dicomBuildObject);
					RC = StoreAttributes(dicomDirRecord, dicomBuildObject, ATTR_CLASS_PATIENT);
					break;
				case ATTR_CLASS_STUDY:
					RC = ProcessStudyDir(dicomDirRecord, dicomBuildObject, studyUID);
					break;
				case ATTR_CLASS_SERIES:
					// For skipped records RC keeps the SUCCESS from the type read, so the walk
					// still descends into their children.
					if (!this.bTransmitStudyFound)
						break;
					RC = StoreAttributes(dicomDirRecord, dicomBuildObject, ATTR_CLASS_SERIES);
					break;
				case "IMAGE":
					if (!this.bTransmitStudyFound)
						break;
					ProcessImageDir(dicomDirRecord, dicomBuildObject);
					break;
				// A non-image record under the wanted study is kept only if it names a referenced
				// file, since SendStudy needs a file to load.
				default:
					if (this.bTransmitStudyFound)
					{
						ProcessObjectDir(dicomDirRecord, dicomBuildObject);
					}
					break;
			}
			if (RC != DTK.SUCCESS && RC != DTK.NOT_PRESENT)
			{
				log.Error("ProcessDicomDirForTransmit:  Error Processing " + recordType + ", error code is " + RC);
			}

			return RC;
		}

		/// <summary>
		/// Example: wanted "1.2.3"; a study record holding "1.2.4" clears the flag and its series
		/// and images are skipped, while a later one holding "1.2.3" sets it and stores its study
		/// attributes. On a failed read the error code is returned unless the UID still matches, in
		/// which case the StoreAttributes code replaces it.
		/// </summary>
		private int ProcessStudyDir(int dicomDirRecord, int dicomBuildObject, String studyUID)
		{
			StringBuilder studyUIDBuf = new StringBuilder(64 + 1);
			int RC = DTK.get_string(dicomDirRecord, DTK.STUDY_INSTANCE_UID_TAG, studyUIDBuf, 64 + 1);
			if (RC != DTK.SUCCESS)
			{
				log.Error("ProcessStudyDirUnable to get STUDY_UID_TAG as string.");
			}
			String studyInstanceUID = studyUIDBuf.ToString();
			if (studyInstanceUID == studyUID)
			{
				this.bTransmitStudyFound = true;
				RC = StoreAttributes(dicomDirRecord, dicomBuildObject, ATTR_CLASS_STUDY);
			}
			else
			{
				this.bTransmitStudyFound = false;
			}

			return RC;
		}

		/// <summary>
		/// The copy runs with the record as destination and the build record as source, so saved
		/// patient, study and series values overwrite elements the record already holds.
		/// </summary>
		private void ProcessObjectDir(int dicomDirRecord, int dicomBuildObject)
		{
			CopySavedAttributesIntoImageObject(dicomDirRecord, dicomBuildObject);

			StringBuilder refFilePath = new StringBuilder(128 + 1);
			int RC = DTK.get_string(dicomDirRecord, DTK.DTK_REFERENCED_FILE_ID_TAG, refFilePath, 128 + 1);
			if (RC == DTK.SUCCESS)
			{
				this.dirrecArray.Add(dicomDirRecord);
			}
		}

		/// <summary>
		/// Kept without checking for a referenced file; SendStudy throws for that image later if
		/// the file ID is missing.
		/// </summary>
		private void ProcessImageDir(int dicomDirRecord, int dicomBuildObject)
		{
			CopySavedAttributesIntoImageObject(dicomDirRecord, dicomBuildObject);

			this.dirrecArray.Add(dicomDirRecord);

			log.Info("ProcessImageDir: " + "Dirrec object successfully marked for transmission.");
		}

		/// <summary>
		/// The destination element is removed first, so when the source lacks the tag the
		/// destination ends without it rather than keeping a value from an earlier patient or
		/// study; the result is the set_long code, or the get_long code when the read fails.
		/// </summary>
		private int StoreAttributeLong(DataEntity entity, int source, int destination)
		{
			//Remove what's already there in case it's longer than any new value
			DTK.remove_element(destination, entity.DicomTag);

			UInt32 temp = 0;
			int RC = DTK.get_long(source, entity.DicomTag, ref temp);
			if (RC != DTK.SUCCESS)
			{
				switch (RC)
				{
					case DTK.NOT_PRESENT:
						log.Debug("StoreAttributeLong: Long attribute not present in dirrec object. Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
						break;
					default:
						log.Error("StoreAttributeLong: Error getting long attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
						break;
				}
			}
			else
			{
				return DTK.set_long(destination, entity.DicomTag, temp);
			}
			return RC;
		}

		/// <summary>
		/// Same remove, read, set order as StoreAttributeLong; values are read into a 256-character
		/// buffer.
		/// </summary>
		private int StoreAttributeString(DataEntity entity, int source, int destination)
		{
			//Remove what's already there in case it's longer than any new value
			DTK.remove_element(destination, entity.DicomTag);

			StringBuilder temp = new StringBuilder(256);
			int RC = DTK.get_string(source, entity.DicomTag, temp, (UInt32)256);
			if (RC != DTK.SUCCESS)
			{
				switch (RC)
				{
					case DTK.NOT_PRESENT:
						log.Debug("StoreAttributeString: String attribute not present in dirrec object. Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
						break;
					default:
						log.Error("StoreAttributeString: Error getting string attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
						break;
				}
			}
			else
			{
				return DTK.set_string( destination, entity.DicomTag, temp.ToString());
			}
			return RC;
		}

		/// <summary>
		/// Stores only entities of the given class and stops at the first error other than
		/// NOT_PRESENT; the returned code is that of the last entity handled, so a NOT_PRESENT from
		/// the last one is returned even when earlier ones succeeded.
		/// </summary>
		private int StoreAttributes(int source, int destination, String attClass)
		{
			int RC = DTK.SUCCESS;
			foreach (var entity in dataEntityList)
			{
				// The compare uses ToUpper with the invariant culture, like the ToUpper on
				// DataType below.
				if (entity.Class.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != attClass)
					continue;

				switch (entity.DataType.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
					case "LONG":
						RC = StoreAttributeLong(entity, source, destination);
						break;

					case "STRING":
						RC = StoreAttributeString(entity, source, destination);
						break;

					// Data types other than LONG and STRING are neither read nor written.
					default:
						RC = DTK.SUCCESS;	// non-data attributes
						break;
				}
				if (RC != DTK.SUCCESS && RC != DTK.NOT_PRESENT)
				{
					log.Error("StoreAttributes: Error setting attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
					break;
				}
			}

			return RC;
		}

		/// <summary>
		/// Overwrites imageDDO's value only when imageDDO already holds the tag and dataFromDirrec
		/// holds a different value; an element missing from either side returns that code and
		/// nothing is added.
		/// </summary>
		int CopySavedStringAttribute(DataEntity entity, int imageDDO, int dataFromDirrec)
		{
			 StringBuilder attBefore = new StringBuilder(256);
			 StringBuilder attAfter = new StringBuilder(256);
			  int RC = DTK.get_string(imageDDO, entity.DicomTag, attBefore, (UInt32)256);
			  if (RC != DTK.SUCCESS)
			  {
					switch (RC)
					{
						 case DTK.NOT_PRESENT:
							break;

						default:
							log.Error("CopySavedStringAttribute: Error getting string attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class + ", code is: " + RC);
							break;
					}
					return RC;
			  }

			  RC = DTK.get_string(dataFromDirrec, entity.DicomTag, attAfter, (UInt32)256);
			  if (RC != DTK.SUCCESS)
			  {
					switch (RC)
					{
						 case DTK.NOT_PRESENT:
							log.Debug("CopySavedStringAttribute: Cannot get string attribute from dirrec object. Attribute is: '" + entity.Name + "' Class is: " + entity.Class);
							break;
						 default:
							log.Error("CopySavedStringAttribute: Error getting string attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
							break;
					}
					return RC;
			  }

			  // Equal values are left alone, so nothing is rewritten when the source already
			  // matches.
			  if (attAfter.ToString() != attBefore.ToString())
			  {
					RC = DTK.set_string(imageDDO, entity.DicomTag, attAfter.ToString());
					if (RC != DTK.SUCCESS)
					{
						 log.Error("CopySavedStringAttribute: Error setting number into object.  Attribute is : '" + entity.Name + "'  code is: " + RC);
						 return RC;
					}
			  }

			  return DTK.SUCCESS;
		}

		/// <summary>
		/// Long counterpart of CopySavedStringAttribute: both sides must hold the tag, a differing
		/// source value replaces the destination one, and the no-change or replaced path returns 0.
		/// </summary>
		int CopySavedLongAttribute(DataEntity entity, int imageDDO, int dataFromDirrec)
		{
			UInt32 attBefore = 0;
			UInt32 attAfter = 0;
			int RC = DTK.get_long(imageDDO, entity.DicomTag, ref attBefore);
			if (RC != DTK.SUCCESS)
			{
				switch (RC)
				{
					case DTK.NOT_PRESENT:
						log.Debug("CopySavedLongAttribute: Cannot get long attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class);
						break;
					default:
						log.Error("CopySavedLongAttribute: Error getting long attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
						break;
				}
				return RC;
			}

			RC = DTK.get_long(dataFromDirrec, entity.DicomTag, ref attAfter);
			if (RC != DTK.SUCCESS)
			{
				switch (RC)
				{
					case DTK.NOT_PRESENT:
						log.Debug("CopySavedLongAttribute: Cannot get long attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class);
						break;

					default:
						log.Error("CopySavedLongAttribute: Error getting long attribute from dirrec object.  Attribute is: '" + entity.Name + "' Class is: " + entity.Class + "  code is: " + RC);
						break;
				}
				return RC;
			}

			if (attAfter != attBefore)
			{
				log.Debug("CopySavedLongAttribute: Replacing value of: " + attBefore 
					+ " with " + attAfter + " because newer data was found in the dirrec." 
					+ "  Name is : " + entity.Name + " class is: " + entity.Class );
				RC = DTK.set_long(imageDDO, entity.DicomTag, attAfter);
				if (RC != DTK.SUCCESS)
				{
					log.Error("CopySavedLongAttribute: Error setting number into object.  Attribute is : '" + entity.Name + "'  code is: " + RC);
					return RC;
				}
			}

			return 0;
		}

		/// <summary>
		/// Runs over every entity whatever its class, copying into imageDDO from dataFromDirrec. It
		/// is called both with a directory record as destination and the build record as source
		/// during the walk, and with the loaded image as destination and its directory record as
		/// source in SendStudy. Errors are logged and the loop goes on to the next entity.
		/// </summary>
		void CopySavedAttributesIntoImageObject(int imageDDO, int dataFromDirrec)
		{
			 int RC = DTK.SUCCESS;

			 foreach (var entity in dataEntityList)
			 {
				  switch (entity.DataType.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				  {
						case "LONG":
							RC = CopySavedLongAttribute(entity, imageDDO, dataFromDirrec);
							break;

						case "STRING":
							RC = CopySavedStringAttribute(entity, imageDDO, dataFromDirrec);
							break;

						default:
							break;
				  }
				  switch (RC)
				  {
						case DTK.SUCCESS:
							break;

						case DTK.NOT_PRESENT:
							break;

						default:
							log.Error("CopySavedAttributesIntoObject: Unable to Copy Saved Attribute of type: " + entity.DataType + ", code: " + RC);
							break;
				  }
			 }
		}

		/// <summary>
		/// Same copy restricted to PATIENT entities; SendStudy calls it with the build record as
		/// source so patient values win over those from the image's own record.
		/// </summary>
		void CopySavedPatientAttributesIntoImageObject(int imageDDO, int dataFromDirrec)
		{
			int RC = DTK.SUCCESS;

			foreach (var entity in dataEntityList.Where(e => e.Class.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == PATIENT_ATTRIBUTE_CLASS))
			{
				switch (entity.DataType.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
					case "LONG":
						RC = CopySavedLongAttribute(entity, imageDDO, dataFromDirrec);
						break;

					case "STRING":
						RC = CopySavedStringAttribute(entity, imageDDO, dataFromDirrec);
						break;

					default:
						break;
				}
				switch (RC)
				{
					case DTK.SUCCESS:
						break;

					case DTK.NOT_PRESENT:
						break;

					default:
						log.Error("CopySavedPatientAttributesIntoImageObject: Unable to Copy Saved Attribute of type: " + entity.DataType + ", code: " + RC);
						break;
				}
			}
		}

		/// <summary>
		/// DTK return codes are ignored here; a failed read leaves that output empty.
		/// </summary>
		private void GetPIDandAccFromDDO(out String patientID, out String accNum, int dicomDirRecord)
		{
			StringBuilder ds = new StringBuilder(64 + 1);
			// The read is limited to 128 / 8 + 1 = 17 characters, which fits the 16-character
			// Accession Number limit, while the builder has room for 65.
			DTK.get_string(dicomDirRecord, AccessionNumberTag, ds, 128/8 + 1);
			accNum = ds.ToString();

			// The buffer is emptied first, so a failed read returns an empty patient ID.
			ds.Length = 0;
			DTK.get_string(dicomDirRecord, PatientIdTag, ds, 64 + 1);
			patientID = ds.ToString();
		}

		/// <summary>
		/// Fills imageDDO from the file and returns the read code; the station-name read is only
		/// for the debug log and its result is not checked.
		/// </summary>
		int GetImageDDO(string filePath, int imageDDO)
		{
			int RC = DTK.read_ddo_smart(imageDDO, filePath);
			if (RC != DTK.SUCCESS)
			{
				log.Error("GetImageDDO: Couldn't fill image DDO from file:" + filePath);
				return RC;
			}

			StringBuilder stationName = new StringBuilder(128/8 + 1);
			DTK.get_string(imageDDO, DTK.DTK_STATION_NAME_TAG, stationName, 128/8 + 1);	

			log.Debug("GetImageDDO: Station name after dtk_read_ddo_smart: " + stationName);

			return RC;
		}
		
		/// <summary>
		/// Reads the SOP class UID from the file meta header of the loaded DDO. Returns the DTK
		/// code on a read failure, 1 when the read succeeds but the value is empty, and SUCCESS
		/// otherwise.
		/// </summary>
		private static int GetSopClassUidFromImageDDO(int imageDDO, StringBuilder SOPClassUID)
		{
			int nRC = DTK.copy_meta_sop_class_uid(imageDDO, SOPClassUID, 64+1);	

			if (nRC != DTK.SUCCESS)
			{
				switch (nRC)
				{
					case DTK.NOT_PRESENT:
						log.Error("GetSopClassUidFromImageDDO: sop_class_uid does not exist in cd file.  Cannot proceed with retrieve without having a valid sop class uid");
						break;

					default:
						log.Error("GetSopClassUidFromImageDDO: Could not get sop_class_uid from file on cd.  Cannot proceed with retrieve without having a valid sop class uid");
						break;
				}
			}
			else if (SOPClassUID.Length == 0)
			{
				log.Error("GetSopClassUidFromImageDDO: Could not get sop_class_uid from file on cd.  Cannot proceed with retrieve without having a valid sop class uid");
				return 1;
			}
			else
			{
				log.Debug("GetSopClassUidFromImageDDO: Successfully found sop class uid value of: " + SOPClassUID + " in file on cd");
			}

			return nRC;
		}

		/// <summary>
		/// Returns the root of the fixed drive (DriveType 3) with the most free space, such as
		/// "C:\\" ("/" under Mono), or "" when there is none.
		/// </summary>
		private String EmptiestLocalDrive()
		{
			// maxFree starts at 0 and only a strictly larger value wins, so drives with no free
			// space are never chosen and on a tie the first drive listed is kept.
			UInt64 maxFree = 0;
			String emptiest = "";

			foreach (string diskName in Directory.GetLogicalDrives())
			{
				DriveInfo disk = new DriveInfo(diskName);
				if (IsFixedDrive(disk))
				{
					 UInt64 freespace = System.Convert.ToUInt64(disk.TotalFreeSpace, CultureInfo.InvariantCulture);
					 if (freespace > maxFree)
					 {
						  maxFree = freespace;
						  emptiest = diskName;
					 }
				}
			}
			log.DebugFormat("{0} using drive {1} for temporary storage, since it has the most free space - {2} bytes", "EmptiestLocalDrive:", emptiest, maxFree);
			return emptiest;
		}

		private static bool IsFixedDrive(DriveInfo disk)
		{
			return disk.DriveType == DriveType.Fixed;
		}

		/// <summary>
		/// Writes a corrected copy of the file to temp.dcm in tempDir and reloads ddoImage from it;
		/// any earlier temp.dcm is deleted first. Both failures throw, and SendStudy counts them as
		/// one failed image.
		/// </summary>
		private void FixImage(LosslessJpegFixer losslessJpegFixer, String filePath, int ddoImage, String tempDir)
		{
			this.tempDCMFile = tempDir + "\\temp.dcm";
			File.Delete(this.tempDCMFile);
			LosslessJpegFixCode fixCode = losslessJpegFixer.FixLosslessJpegFile(filePath, this.tempDCMFile);
			if (fixCode == LosslessJpegFixCode.Error)
			{
				throw new Exception("The following file could not be fixed: " + filePath);
			}
			log.Debug("FixImage: Fixed JPEG Image. Fix type is: " + fixCode);

			int RC = DTK.read_ddo_smart(ddoImage, this.tempDCMFile);
			if (RC != DTK.SUCCESS)
			{
				 throw new Exception("Couldn't fill image DDO from file:" + this.tempDCMFile);
			}
			
			StringBuilder stationName = new StringBuilder(128/8 + 1);
			DTK.get_string(ddoImage, DTK.DTK_STATION_NAME_TAG, stationName, 128/8 + 1);

			log.Debug("FixImage: Station name after dtk_read_ddo: " + stationName);
		}

		/// <summary>
		/// The second parameter is the patient build record from TransmitStudyFromCD. Each record
		/// in dirrecArray is loaded, merged with the saved attributes and posted; per-image
		/// failures go through DoAbort and are counted. Returns false when the user aborts, true
		/// otherwise.
		/// </summary>
		private bool SendStudy(IList<int> dirrecArray, int dicomDirRecord)
		{
		
			if (dirrecArray.Count == 0)
			{
				throw new Exception("Study not found.");
			}
			
			// Drive roots from GetLogicalDrives end in a separator, so "D:\" gives
			// "D:\temp\cd_import".
			String hdDrive = EmptiestLocalDrive();
			String tempDir = hdDrive + "temp\\cd_import";
			
			// the drive was empty
			if (hdDrive.Length == 0)
			{
				log.Error("SendStudy: Unable to find fixed drive for temporary image storage.");
				throw new Exception("Unable to find fixed drive for temporary image storage.");
			}
			
			if (!Directory.Exists(tempDir))
				Directory.CreateDirectory(tempDir);

			// get PID and Accnum from dicomDirRecord
			string patientID;
			string accNum;
			// Taken once from the patient build record, so a FailedStudy report names the patient
			// of the whole study.
			GetPIDandAccFromDDO(out patientID, out accNum, dicomDirRecord);

			progressCallback.SetMaximum(dirrecArray.Count);
			progressCallback.SetStatusLabel("");

			int failCount = 0;
			int imageCount = 0;

			// ddoImage starts at 0 in each pass so the catch blocks free only a DDO allocated in
			// that pass.
			foreach (int dirrec in dirrecArray)
			{
				int ddoImage = 0;
				try
				{
					if (this.progressCallback.IsAborting)
					{
						return false;
					}
					
					++imageCount;

					//Let the progress caller know what the target image count is
					//  also increment the image count
					String imageLabel = LR.GetString("LR_IMAGE_IMPORT_PROGRESS_COUNT", imageCount.ToString(CultureInfo.InvariantCulture), dirrecArray.Count.ToString(CultureInfo.InvariantCulture));
					progressCallback.SetImageLabel(imageLabel);

					// create image ddo
					int RC = DTK.alloc_ddo(ref ddoImage);
					if (RC != DTK.SUCCESS)
					{
						 log.Error("SendStudy: Couldn't allocate DTK image DDO. DTK error is : " + RC);
						 throw new Exception("Couldn't allocate DTK image DDO. DTK error is : " + RC);
					}
				  
					StringBuilder refFileName = new StringBuilder(128+1);
					RC = DTK.get_string(dirrec, DTK.DTK_REFERENCED_FILE_ID_TAG, refFileName, 128+1);
					if (RC != DTK.SUCCESS)
					{
						 log.Error("SendStudy: Couldn't get referenced file name. DTK error is: " + RC);
						 throw new Exception("Couldn't get referenced file name. DTK error is: " + RC);
					}

					String refFilePath = refFileName.ToString();
					String filePath = this.cdDrive + "\\" + refFilePath;

					StringBuilder recTypeSB = new StringBuilder(16+1);
					RC = DTK.get_directory_record_type(dirrec, recTypeSB, 16+1);
					if (RC != DTK.SUCCESS)
					{
						 log.Error("SendStudy: Couldn't get the record type. DTK error is: " + RC);
						 throw new Exception("Couldn't get the record type. DTK error is: " + RC);
					}

					LosslessJpegFixer losslessJpegFixer = new LosslessJpegFixer();
					Boolean bHasCompressionBug = false;
					// Only IMAGE records are checked for the lossless JPEG bug, which needs the
					// file already loaded; other record types skip the check and are loaded once
					// by GetImageDDO.
					if (recTypeSB.ToString() == "IMAGE")
					{
						RC = DTK.read_ddo_smart(ddoImage, filePath);
						if (RC != DTK.SUCCESS)
						{
							 log.Error("SendStudy: Couldn't fill image DDO from file:" + filePath + ". DTK error is: " + RC );
							 throw new Exception("Couldn't fill image DDO from file: " + filePath + ". DTK error is: " + RC);
						}
						bHasCompressionBug = losslessJpegFixer.HasCompressionBug(refFilePath, ddoImage);
					}

					// An IMAGE without the bug is read a second time by GetImageDDO into the same
					// DDO.
					if (bHasCompressionBug)
					{
						FixImage(losslessJpegFixer, filePath, ddoImage, tempDir);
					}
					else
					{
						RC = GetImageDDO(filePath, ddoImage);
						if (RC != DTK.SUCCESS)
						{
							 string errmsg = "Unable to get Image DDO from file.  File name is: " + refFilePath + ", DTK Code is: " + RC;
							 throw new Exception(errmsg);
						}
					}

					// The image's own directory record is applied first and the patient build
					// record second, so patient values have the last word.
					CopySavedAttributesIntoImageObject(ddoImage, dirrec);

					CopySavedPatientAttributesIntoImageObject(ddoImage, dicomDirRecord);

					StringBuilder referencedSopClassUidFromImageDDO = new StringBuilder(64+1);
					// The SOP class UID comes from the record's referenced SOP class tag, or from
					// the file meta header when that tag is empty or absent; the image fails if
					// neither gives a value.
					RC = DTK.get_string(dirrec, DTK.DTK_REFERENCED_SOP_CLASS_UID_IN_FILE_TAG, referencedSopClassUidFromImageDDO, 64+1);
					if (RC == DTK.SUCCESS)
					{
						 if (referencedSopClassUidFromImageDDO.Length == 0)
						 {
							  if (GetSopClassUidFromImageDDO(ddoImage, referencedSopClassUidFromImageDDO) != DTK.SUCCESS)
							  {
									String errmsg = "Could not get DTK_REFERENCED_SOP_CLASS_UID_IN_FILE_TAG from ddo.  File name is: " + refFilePath;
									throw new Exception(errmsg);
							  }
						 }
						 else
						 {
							  log.Debug("SendStudy: Successfully got DTK_REFERENCED_SOP_CLASS_UID_IN_FILE_TAG value of :" + referencedSopClassUidFromImageDDO + " from ddo.");
						 }
					}
					else
					{
						 if (GetSopClassUidFromImageDDO(ddoImage, referencedSopClassUidFromImageDDO) != DTK.SUCCESS)
						 {
							  String errmsg = "Could not get DTK_REFERENCED_SOP_CLASS_UID_IN_FILE_TAG from ddo.  " +
									"File name is: " + refFilePath + ", DTK Code is: " + RC;
							  throw new Exception(errmsg);
						 }
						 if (referencedSopClassUidFromImageDDO.Length == 0)
						 {
							  String errmsg = "DTK_REFERENCED_SOP_CLASS_UID_IN_FILE_TAG from ddo is 0 length.  " + 
									"File name is: " + refFilePath + ", DTK Code is: " + RC;
							  throw new Exception(errmsg);
						 }
					}

					// Checked again just before posting so an abort during the load does not send
					// one more image.
					if (progressCallback.IsAborting)
					{
						DTK.free_ddo(ddoImage);
						return false;
					}

					//perform the transmission
					PostDicomMessage(ddoImage, tempDir);

					DTK.free_ddo(ddoImage);

					progressCallback.Increment(1);
				}
				catch (NegotiationException negEx)
				{
					ExceptionLogger.LogException(negEx, "SendStudy: ", true);
					DTK.free_ddo(ddoImage);
					if (DoAbort(LR.GetString("LR_FAILED_TO_IMPORT_STUDY_IMAGE") + ". " + LR.GetString("LR_UNSUPPORTED_DICOM_IMAGE")))
					{
						return false;
					}
					++failCount;
					progressCallback.Increment(1);
				}
				catch (Exception e)
				{
					ExceptionLogger.LogException(e, "SendStudy: ", true);
					DTK.free_ddo(ddoImage);
					if (DoAbort(LR.GetString("LR_FAILED_TO_IMPORT_STUDY_IMAGE")))
					{
						return false;
					}
					++failCount;
					progressCallback.Increment(1);
				}
			}

			// post the result
			if (failCount > 0)
			{
				 // Failures the user chose to skip are reported once per study with the count.
				 progressCallback.FailedStudy(patientID, accNum, failCount);
			}
			return true;
		}

		/// <summary>
		/// Writes the DDO to temp2.dcm and streams it to the DicomScuService in a POST, then reads
		/// the XML DicomScuResponse. Code 0 is success, 20563 throws NegotiationException, 273 is
		/// only logged, and any other code throws.
		/// </summary>
		private void PostDicomMessage(int ddoImage, String tempDir)
		{
			this.tempDCMFile2Send = tempDir + "\\temp2.dcm";
			// Clears any temp2.dcm left behind by an earlier post that threw before its own
			// delete.
			File.Delete(this.tempDCMFile2Send);

			var RC = DTK.write_ddo(ddoImage, this.tempDCMFile2Send);
			if (RC != DTK.SUCCESS)
			{
				 log.ErrorFormat("{0} error writing DDO to {1}. DTK Code is {2}. Aborting.", "PostDicomMessage:", tempDCMFile2Send, RC);
				 throw new Exception("unable to create temporary file to store DDO");
			}

			string seq = ClientPerformanceLogger.GenerateTUID();
			using (log4net.ThreadContext.Stacks["NDC"].Push(seq))
			{
			    System.Uri serviceAddress = ApplicationConfiguration.GetServiceUri("DicomScuService");

			    System.Net.HttpWebRequest httpRequest = (System.Net.HttpWebRequest) System.Net.WebRequest.Create(serviceAddress);
			    // With write buffering off, ContentLength must be set before GetRequestStream; it
			    // is taken from the file size below so the body streams from disk without being
			    // held in memory.
			    httpRequest.AllowWriteStreamBuffering = false;
			    // One hour, 3,600,000 ms, to allow for large images.
			    httpRequest.Timeout = (int) TimeSpan.FromHours(1).TotalMilliseconds;
			    httpRequest.Method = "POST";
			    httpRequest.Headers.Add("ZenlaDex", LoginSessionManager.GetDefaultSession().GetAuthenticationTicket());
			    // Example ID: "20240131093005123-" followed by the request's hash code; it ties
			    // the client log lines for this post together.
			    string httpRequestId = String.Format("{0:yyyyMMddHHmmssfff}-{1}", DateTime.Now, httpRequest.GetHashCode());
			    httpRequest.Headers.Add("Quatenex-Http-Request-Id", httpRequestId);
			    httpRequest.Headers.Add("ZenlaDex-Sequence", seq);

			    FileInfo fi = new FileInfo(this.tempDCMFile2Send);
			    httpRequest.ContentLength = fi.Length;
			    log.InfoFormat("{0} Performance: Posting DICOM object using Request ID {1}. Object size is {2}",
			        "PostDicomMessage:", httpRequestId, fi.Length);

			    using (Stream requestStream = httpRequest.GetRequestStream())
			    using (FileStream fileStream = new FileStream(this.tempDCMFile2Send, FileMode.Open))
			    {
			        fileStream.CopyTo(requestStream);
			    }

			    // GetResponse throws on an HTTP error status, which SendStudy treats as a failed
			    // image; temp2.dcm is then left for the next call to delete.
			    System.Net.WebResponse response = httpRequest.GetResponse();

			    byte[] bResult = new byte[1024];
			    // Reads of up to 1024 bytes are repeated until the stream ends, so a longer or
			    // split XML reply is kept whole.
			    StringBuilder resultBuilder = new StringBuilder();
			    Stream responseStream = response.GetResponseStream();
			    int charsRead;
			    while ((charsRead = responseStream.Read(bResult, 0, bResult.Length)) > 0)
			    {
			        resultBuilder.Append(Encoding.ASCII.GetString(bResult, 0, charsRead));
			    }
			    string result = resultBuilder.ToString();
			    response.Close();
			    log.InfoFormat("{0} Performance: Posting {1} complete", "PostDicomMessage:", httpRequestId);

			    File.Delete(this.tempDCMFile2Send);

			    using (StringReader stringReader = new StringReader(result))
			    using (XmlReader xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit })
			    {
			        System.Xml.Serialization.XmlSerializer serializer =
			            new System.Xml.Serialization.XmlSerializer(typeof (DicomScuResponse));
			        DicomScuResponse scuResponse = (DicomScuResponse) serializer.Deserialize(xmlReader);
			        // Only these response codes are told apart; their meaning is set by the
			        // service.
			        switch (scuResponse.Code)
			        {
			            case 0:
			                break;
			            case 20563:
			                throw new NegotiationException(scuResponse.Description);
			            case 273:
			                log.Error("PostDicomMessage: " + scuResponse.Description);
			                break;
			            default:
			                string msg = "Failed to store image, " + scuResponse.Description;
			                throw new Exception(msg);
			        }
			    }
			}
		}

		/// <summary>
		/// Public so a caller can release the kept records early; any record freed here must not be
		/// used by SendStudy afterwards.
		/// </summary>
		public void ClearDirrecArray()
		{
			foreach (int dirrec in this.dirrecArray)
			{
				int RC = DTK.free_directory_record(dirrec);
				if (RC != DTK.SUCCESS)
				{
					 log.Error("ClearDirrecArray(): Unable to deallocate DicomDir object, error code is " + RC);
				}
			}
			this.dirrecArray.Clear();
		}

		void ShutDown()
		{
			Dispose();
		}

		/// <summary>
		/// Releases in reverse order of Initialize: kept records, the DICOMDIR object, DTK itself,
		/// then temp.dcm. bInitialized is cleared, so Initialize may be called again.
		/// </summary>
		public void Dispose()
		{
			ClearDirrecArray();

			if (this.dicomDirObject != 0)
			{
				try
				{
					int RC = DTK.free_dicomdir(this.dicomDirObject);
					if (RC != DTK.SUCCESS)
					{
						 log.Error("Dispose(): Unable to deallocate DicomDir object. DTK return code is " + RC);
					}
					this.dicomDirObject = 0;
				}
				catch (Exception e)
				{
					ExceptionLogger.LogException(e, "Unable to deallocate DicomDir object. ", true);
				}
			}
			if (this.DtkStarted)
			{
				DTK.shutdown();
				this.DtkStarted = false;
			}
			// Only temp.dcm from FixImage is deleted here; PostDicomMessage deletes temp2.dcm
			// itself after a successful post.
			if (!String.IsNullOrEmpty(this.tempDCMFile))
			{
				try
				{
					File.Delete(this.tempDCMFile);
				}
				catch (Exception e)
				{
					ExceptionLogger.LogException(e, "Dispose(): Unable to delete temporary dicom file. ", true);
				}
			}
			this.bInitialized = false;
		}

		/// <summary>
		/// members
		/// </summary>
		String tempDCMFile;
		String tempDCMFile2Send;
		/// <summary>
		/// Set and cleared only at STUDY records by ProcessStudyDir; it decides whether SERIES,
		/// IMAGE and other records are used.
		/// </summary>
		bool bTransmitStudyFound = false;
		ZenlaDex.Pacs.Data.DataDictionaryData[] entityInformation;
		/// <summary>
		/// One attribute of the data dictionary: its class, name, DICOM tag and a type text that
		/// selects long or string handling.
		/// </summary>
		private class DataEntity
		{
			public String Class;
			public String Name;
			public int DicomTag;
			public string DataType;
		};
		List<ImportController.DataEntity> dataEntityList;

		/// <summary>
		/// DTK handle of the loaded DICOMDIR; 0 means none is allocated.
		/// </summary>
		int dicomDirObject;
		bool DtkStarted = false;
		bool bInitialized = false;
		String cdDrive;
		String DicomDirPath;
		/// <summary>
		/// Directory record handles kept for sending; they stay allocated until ClearDirrecArray
		/// frees them.
		/// </summary>
		List<int> dirrecArray = null;
		/// <summary>
		/// Set when the user chooses Ignore in DoAbort; later image failures are then skipped
		/// without a prompt.
		/// </summary>
		bool bContinueOnError = false;
		IProgressCallback progressCallback;
	}
}
