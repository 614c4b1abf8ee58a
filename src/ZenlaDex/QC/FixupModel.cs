/*
 * Carries out QC study corrections by calling a study-ops web service: merge, fixup to an order,
 * quick fixup, split with or without an order, segment, and routing of the resulting studies. The
 * constructor receives the service and a login session store used for permission checks, and takes
 * the study cache from the PacsStudyCache singleton. Most operations catch every exception, log it
 * through ExceptionLogger, and return a status value such as Failed or TimedOut instead of
 * throwing. Fixup parameters are built from a PacsStudy's column data by BuildFixUpStudyParams.
 * HasUncloneableObjects reports whether a split or segment would leave study comments or other
 * objects uncopied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework.Services;
using System.Timers;
using System.Threading;
using Timer = System.Timers.Timer;


namespace ZenlaDex.QC
{
	public class FixupModel : ZenlaDex.Framework.BaseModel
	{
		/// <summary>
		/// A SOP class UID prefix. HasUncloneableObjects leaves objects whose SOP class UID starts
		/// with this prefix out of its count.
		/// </summary>
		private const string CcObjectBase = "1.2.124.113532.3500.";
		private readonly IQcStudyOpsWebService studyOpsWebService;
		private readonly ILoginSessionStore authorizer;
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.QC.FixupModel");

		/// <summary>
		/// Settable, so a different cache can replace the singleton that the constructor assigns.
		/// </summary>
		public IPacsStudyCache PacsStudyCache { get; set; }

		public FixupModel(IQcStudyOpsWebService studyOpsWebService, ILoginSessionStore loginSessionStore)
		{
			this.studyOpsWebService = studyOpsWebService;
			authorizer = loginSessionStore;

			PacsStudyCache = ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance();
		}

		public GlobalAeId GetHisAeTitle(PacsStudy study)
		{
			// If the service call throws, name stays null, so the returned GlobalAeId holds the
			// study's cluster id with a null AeTitle; callers must check AeTitle.
			string name = null;
			try
			{
				log.Debug("GetHisAeTitle: fetching broker for study with uid: " + study.GlobalStudyId.StudyUid);
				name = studyOpsWebService.GetHisAeTitle(study.GlobalStudyId);
				log.Debug("GetHisAeTitle: found broker name: " + name);
			}
			catch (Exception ex)
			{
				log.Error("GetHisAeTitle: could not fetch broker", ex);
			}

			GlobalAeId aeId = new GlobalAeId { ClusterId = study.GlobalStudyId.ClusterId, AeTitle = name };
			return aeId;
		}

		/// <summary>
		/// Same as BuildColumnsForPacsQuery plus study.requested_procedure_id and
		/// study.scheduled_procedure_step_id (15 columns against 13). BuildFixUpStudyParams reads
		/// both of these columns.
		/// </summary>
		public string[] BuildColumnsForRisQuery()
		{
			string[] attributeNamesForRisQuery = new string[] {
				"patient.patient_id",
				"patient.global_patient_id",
				"study.accession_number",
				"patient.patient_name",
				"study.modality",
				"study.study_description",
				"study.study_date",
				"study.study_time",
				"study.study_uid",
				"study.date_time_verified",
				"study.station_name",
				"study.num_images",
				"study.requested_procedure_id",
				"study.scheduled_procedure_step_id",
				"study.requesting_service"
			};
			return attributeNamesForRisQuery;
		}

		public string[] BuildColumnsForPacsQuery()
		{
			string[] attributeNamesForPacsQuery = new string[] {
				"patient.patient_id",
				"patient.global_patient_id",
				"study.accession_number",
				"patient.patient_name",
				"study.modality",
				"study.study_description",
				"study.study_date",
				"study.study_time",
				"study.study_uid",
				"study.date_time_verified",
				"study.station_name",
				"study.num_images",
				"study.requesting_service"
			};
			return attributeNamesForPacsQuery;
		}

		internal MergeStatus PerformMerge(GlobalStudyId[] studiesToMerge, GlobalStudyId studyToMergeInto)
		{
			MergeStatus mergeStatus;
			try
			{
				log.Debug("PerformMerge: merging: " + studiesToMerge.Length + "studies into study with uid: " + studyToMergeInto.StudyUid);
				GlobalStudyId result = studyOpsWebService.MergeStudies(studiesToMerge, studyToMergeInto);
				// A null id from the service counts as Failed; any non-null id counts as Success.
				mergeStatus = result != null ? MergeStatus.Success : MergeStatus.Failed;
			}
			catch (SoapProxyBaseException ex)
			{
                // Only a SOAP timeout gives TimedOut. Every other SOAP or general exception gives
                // Failed.
                if (ex.ExceptionType == SoapProxyBaseException.ExceptionTypes.TimeOut)
                {
                    ExceptionLogger.LogException(ex, "PerformMerge: The perform merge call to the app server has timed out.", true, true);
                    mergeStatus = MergeStatus.TimedOut;
                }
                else
                {
                    ExceptionLogger.LogException(ex, "PerformMerge: The perform merge call threw a SoapProxyBaseException and failed to complete the merge.", true, true);
                    mergeStatus = MergeStatus.Failed;
                }
			}
			catch (Exception ex)
			{
                ExceptionLogger.LogException(ex, "PerformMerge: The perform merge threw an exception", true, true);
				mergeStatus = MergeStatus.Failed;
			}

			return mergeStatus;
		}

		internal FixUpStudyStatus PerformFixup (PacsStudy source, PacsStudy destination)
		{
			try
			{
				// Plain fixup requires the FIXUP_SEGMENT_AND_SPLIT permission alone, while
				// PerformQuickFixup also accepts QUICK_FIX. If the user lacks it, this only logs
				// and returns Failed, with no dialog.
				if (authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.QC.FIXUP_SEGMENT_AND_SPLIT"))
				{
					log.Debug("PerformFixup: fixing up study with uid: " + source.GlobalStudyId.StudyUid + " to order with uid: " + destination.GlobalStudyId.StudyUid);
					return studyOpsWebService.FixUpStudy(source.GlobalStudyId, BuildFixUpStudyParams(destination));
				}
				else
				{
					log.Error("PerformFixup: not authorized to fixup");
				}
			}
			catch(Exception ex)
			{
				ExceptionLogger.LogException(ex, "PerformFixup: could not fix up study", true, true);
			}

			return FixUpStudyStatus.Failed;
		}

		internal FixUpStudyStatus PerformQuickFixup(PacsStudy study)
		{
			try
			{
				if (IsAllowedToFixup())
				{
					// The destination is the same study, read again from the cache with the
					// requesting_service column requested, so the study is fixed up against its
					// own patient and order data.
					PacsStudy destinationStudy = PacsStudyCache.GetPacsStudy(study.GlobalStudyId, new string[] { "study.requesting_service" });
					return studyOpsWebService.FixUpStudy(study.GlobalStudyId, BuildFixUpStudyParams(destinationStudy));
				}
				else
				{
					// An unauthorized user gets a modal dialog with no owner; execution then falls
					// through to return Failed.
					GenericDialog.Show(null, LR.GetString("LR_NOT_AUTHORIZED"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "PerformQuickFixup: could not quick fix", true, true);
			}

			return FixUpStudyStatus.Failed;
		}

		private static FixUpStudyParams BuildFixUpStudyParams(Pacs.Framework.PacsStudy study)
		{
			// `as string ?? ""` turns a null or non-string value into an empty string, so the
			// service never receives null for these three fields or for AccessionNumber. PatientID
			// and PatientName are passed as they are.
			string requestedProcedureId = study.ColumnData["study.requested_procedure_id"] as string ?? "";
			string scheduledProcedureStepId = study.ColumnData["study.scheduled_procedure_step_id"] as string ?? "";
			string requestingService = study.ColumnData["study.requesting_service"] as string ?? "";

			FixUpStudyParams fixupStudyParams = new FixUpStudyParams()
			{
				PatientID = study.PatientId.PatientId,
				PatientName = study.PatientName,
				AccessionNumber = study.AccessionNumber ?? "",
				RequestedProcedureId = requestedProcedureId,
				ScheduledProcedureStepId = scheduledProcedureStepId,
				RequestingService = requestingService
			};
			return fixupStudyParams;
		}

		/// <summary>
		/// Either permission is enough; PerformQuickFixup uses this check.
		/// </summary>
		private bool IsAllowedToFixup()
		{
			return authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.QC.FIXUP_SEGMENT_AND_SPLIT")  || authorizer.IsAuthorized("ZENLADEX.PACS_CLIENT.QC.QUICK_FIX");
		}

		/// <summary>
		/// The request is passed through unchanged. Errors map the same way as in PerformMerge: a
		/// timeout gives TimedOut, anything else gives Failed.
		/// </summary>
		internal FixUpStudyStatus PerformSplit(PacsStudy study, SegmentSplitStudy request)
		{
			try
			{
				log.Debug("PerformSplit: splitting study with uid: " + study.GlobalStudyId.StudyUid + ", to study/order with uid: " + request.StudyUID);
				return studyOpsWebService.SplitStudy(study.GlobalStudyId, request);
			}
			catch (SoapProxyBaseException ex)
			{
				if (SoapProxyBaseException.ExceptionTypes.TimeOut == ex.ExceptionType)
				{
					ExceptionLogger.LogException(ex, "PerformSplitStudy threw a TimeOut exception", true, true);
					return FixUpStudyStatus.TimedOut;
				}
				else
				{
					ExceptionLogger.LogException(ex, "PerformSplitStudy threw a SoapProxyBaseException", true, true);
					return FixUpStudyStatus.Failed;
				}
			}
			catch (Exception ex)
			{
                ExceptionLogger.LogException(ex, "PerformSplitStudy threw an exception", true, true);
				return FixUpStudyStatus.Failed;
			}
		}

		internal FixUpStudyStatus PerformSplitNewStudy(PacsStudy currentStudy, PacsStudy newStudy, long[] objectRefs)
		{
			try
			{
				log.Debug("PerformSplitNewStudy: splitting study with uid: " + newStudy.GlobalStudyId.StudyUid + " to a new study with patient id: " + newStudy.PatientId.PatientId +
					", patient name: " + newStudy.PatientName + ", accession number: " + newStudy.ColumnData["study.accession_number"]);

                // The new study's demographics and order data come from its column data. Any value
                // that is not a string becomes null through `as`. The objects in objectRefs are
                // split out of currentStudy.
                SegmentSplitStudyNoOrder request = new SegmentSplitStudyNoOrder(
					newStudy.PatientId.PatientId,
					newStudy.ColumnData["study.accession_number"] as string,
					newStudy.PatientName,
					newStudy.ColumnData["patient.patient_birth_date"] as string,
					newStudy.ColumnData["study.study_description"] as string,
					newStudy.ColumnData["patient.patient_sex"] as string,
					newStudy.ColumnData["study.referring_physician_name"] as string,
					newStudy.ColumnData["study.specialty"] as string,
					newStudy.ColumnData["study.body_part"] as string,
					objectRefs);

				return studyOpsWebService.SplitStudyNoOrder(currentStudy.GlobalStudyId, request);
			}
			catch (SoapProxyBaseException ex)
			{
				if (SoapProxyBaseException.ExceptionTypes.TimeOut == ex.ExceptionType)
				{
					ExceptionLogger.LogException(ex, "SplitStudyNoOrder threw a TimeOut exception", true, true);
					return FixUpStudyStatus.TimedOut;
				}
				else
				{
					ExceptionLogger.LogException(ex, "SplitStudyNoOrder threw a SoapProxyBaseException", true, true);
					return FixUpStudyStatus.Failed;
				}
			}
			catch (Exception ex)
			{
                ExceptionLogger.LogException(ex, "SplitStudyNoOrder threw an exception", true, true);
				return FixUpStudyStatus.Failed;
			}
		}

		/// <summary>
		/// All segment requests go to the service in one call and share a single status.
		/// </summary>
		internal FixUpStudyStatus PerformSegment(PacsStudy study, SegmentSplitStudy[] requests)
		{
			try
			{
				log.Debug("PerformSegment: segmenting study with uid: " + study.GlobalStudyId.StudyUid);
				return studyOpsWebService.SplitSegment(study.GlobalStudyId, requests);
			}
			catch (SoapProxyBaseException ex)
			{
				if (SoapProxyBaseException.ExceptionTypes.TimeOut == ex.ExceptionType)
				{
					ExceptionLogger.LogException(ex, "SplitSegment threw a TimeOut exception", true, true);
					return FixUpStudyStatus.TimedOut;
				}
				else
				{
					ExceptionLogger.LogException(ex, "SplitSegment threw a SoapProxyBaseException", true, true);
					return FixUpStudyStatus.Failed;
				}
			}
			catch (Exception ex)
			{
                ExceptionLogger.LogException(ex, "SplitSegment threw an exception", true, true);
				return FixUpStudyStatus.Failed;
			}
		}

        internal NonDisplayableObjectElement[] GetNonDisplayableObjects(GlobalStudyId gsid)
        {
            // Returns null when the service call throws, so callers must handle null as well as an
            // empty array.
            NonDisplayableObjectElement[] result = null;

            try
            {
                log.Debug("GetNonDisplayableObjects: getting non-displayable objects");
                result = studyOpsWebService.GetNonDisplayableObjects(gsid);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetNonDisplayableObjects: could not call study ops service for non-displayable objects", true, true);
            }

            return result;
        }

		public bool HasUncloneableObjects(GlobalStudyId gsid)
		{
			// Study comments are checked first and count as uncloneable, because a split or
			// segment does not copy them; when they exist, the service is not called.
			if (HasStudyComments(gsid))
			{
				log.DebugFormat("HasUncloneableObjects: Study '{0}' has study comments, which are not copied during a split/segment.", gsid.StudyUid);
				return true;
			}

			List<NonDisplayableObjectElement> nonDisplayableObjects = null;

			try
			{
				log.Debug("HasUncloneableObjects: Getting uncloneable objects");
				nonDisplayableObjects = studyOpsWebService.GetUncloneableObjects(gsid);
			}
			catch (Exception ex)
			{
				ExceptionLogger.LogException(ex, "HasUncloneableObjects: could not call StudyOps web service for uncloneable objects", true, true);
			}

            // If the service call failed or returned null, the result is false, which treats the
            // study as having nothing uncloneable.
            if (nonDisplayableObjects == null)
            {
                return false;
            }

            log.Debug("HasUncloneableObjects: Found " + nonDisplayableObjects.Count + " total uncloneable objects");

			// For example, three uncloneable objects, two of which have SOP class UIDs starting
			// with CcObjectBase, give a count of 1, so the method returns true.
			int nonCCObjectsCount = nonDisplayableObjects.Count(element => (!element.SopClassUid.StartsWith(CcObjectBase)));

			log.DebugFormat("HasUncloneableObjects: Found {0} uncloneable objects that are not CC Objects.  These objects will not be copied during a split/segment.", nonCCObjectsCount);

            return nonCCObjectsCount > 0;
		}

		private bool HasStudyComments(GlobalStudyId gsid)
		{
			// Reads the serialized study_comments attribute through the cache and deserializes it.
			// The result is true only when at least one comment comes back.
			PacsStudy study = PacsStudyCache.GetPacsStudy(gsid, new string[] { "study.study_comments" });

			string studyComments = study.Attributes["study.study_comments"] as string;
			Comment[] comments = new CommentDeserializer().Deserialize(studyComments);

			return comments != null && comments.Any();
		}


		/// <summary>
		/// Route processed studies
		/// </summary>
		/// <param name="requests">processed studies</param>
		/// <param name="startingStudy">optional starting study which might have been routed</param>
		/// <returns>True if succeeded</returns>
		public bool RouteProcessedStudies(SegmentSplitStudy[] requests, PacsStudy startingStudy)
		{
			// Starts as true, so an empty requests array with a null startingStudy returns true
			// without calling the service.
			bool routeSuccessful = true;

			log.Debug("RouteProcessedStudies: attempting to route " + requests.Length + " studies");

			try
			{
				foreach (SegmentSplitStudy split in requests)
				{
					// Because && short-circuits, no further studies are routed once a call returns
					// false. For example, with requests A, B and C, if B returns false then C and
					// the starting study are never routed, and the result is false.
					routeSuccessful = routeSuccessful && studyOpsWebService.RouteStudy(split.StudyUID);
				}

				// The starting study is routed last, and only when one is given.
				if (startingStudy != null)
				{
					routeSuccessful = routeSuccessful && studyOpsWebService.RouteStudy(startingStudy.GlobalStudyId.StudyUid);
				}
			}
			catch (Exception ex)
			{
                ExceptionLogger.LogException(ex, "RouteProcessedStudies: could not segment", true, true);
				// An exception from any RouteStudy call stops the loop and makes the whole result
				// false, even if earlier studies were already routed.
				routeSuccessful = false;
			}

			return routeSuccessful;
		}

	}
}
