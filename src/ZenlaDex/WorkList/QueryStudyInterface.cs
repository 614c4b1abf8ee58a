/*
 * Finds studies through a worklist web service and turns the returned table into PacsStudy
 * objects. Each lookup, by study UID or by study ref, is built into a constraint string such as
 * study.study_uid in (...) and reaches the string overload. That overload queries the configured
 * worklist type and, when the configuration enables it, falls back to the TeachingFile list if
 * nothing came back. QueryAndGetResultsAsPacsStudies calls GetAdhocWorklist, and
 * StoreResultsAsPacsStudies maps its header rows and data rows onto PacsStudy fields and column
 * maps. The service proxy is created once in the constructor and shared by every query.
 */
using System;
using System.Collections;
using System.Text;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Pacs.Data;
using System.Collections.Specialized;
using ZenlaDex.Clinical.Data;
using System.Collections.Generic;

namespace ZenlaDex.WorkList
{
    /// <summary>
    /// QueryStudyInterface (Proxy pattern) exposes services provided by ZenlaDex servers.
    /// This is a loop back interface, i.e. methods can be called from within Accubrief
    /// </summary>
    public class QueryStudyInterface : IQueryStudy
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QueryStudyInterface));
        protected WorkListService workListService;
        /// <summary>
        /// This is the list type for the first query. Subclasses can change it because it is
        /// protected.
        /// </summary>
        protected WorkListTypes worklistType = WorkListTypes.PatientStudyOnly;
        
        public QueryStudyInterface()
        {
            // Create the proxy.
            workListService = new WorkListService(LoginSessionManager.GetDefaultSession());
            // Without a configured WorkListWebService URI, the constructor throws, so no instance
            // exists without an endpoint.
            Uri uri = ApplicationConfiguration.Current.GetUri("WorkListWebService");
            if (uri != null)
            {
                workListService.Url = uri.ToString();
            }
            else
            {
                throw new Exception("Missing worklist service URL.");
            }
        }

        /// <summary>
        /// Gets a worklist entry for a single study.
        /// </summary>
        /// <param name="gsid">The study.</param>
        /// <param name="additionalAttributes">Column names.</param>
        public PacsStudy GetPacsStudy(GlobalStudyId gsid, string[] additionalAttributes)
        {
            // The result is null unless exactly one row comes back. Both zero rows and two rows
            // for the same UID give null.
            List<PacsStudy> list = GetPacsStudies(new GlobalStudyId[] { gsid }, additionalAttributes);
            if (list != null && list.Count == 1)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// Gets worklist entries for a list of studies.
        /// </summary>
        /// <param name="gsids">List of studies.</param>
        /// <param name="additionalAttributes">Column names.</param>
        public List<PacsStudy> GetPacsStudies(GlobalStudyId[] gsids, string[] additionalAttributes)
        {
            // Null or empty input returns an empty list without calling the service.
            if (gsids == null || gsids.Length == 0)
            {
                return new List<PacsStudy>();
            }
            // Each UID is double-quoted and the UIDs are joined with commas. For example, UIDs 1.2
            // and 1.3 become "1.2","1.3".
            StringBuilder items = new StringBuilder();
            foreach (GlobalStudyId gsid in gsids)
            {
                if (items.Length > 0)
                    items.Append(",");
                items.Append("\"");
                items.Append(StripQuotes(gsid.StudyUid));
                items.Append("\"");

            }
            // SplitInClause returns only the inner list, possibly with extra ") or ... in ("
            // joins. The outer "in (" and ")" added here complete every chunk.
            string constraint = "study.study_uid in (" + SplitInClause(items.ToString(), "study.study_uid") + ")";
            return GetPacsStudies(constraint, additionalAttributes);
        }

        /// <summary>
        /// Removes double quotes so that a value cannot end its quoted literal in a constraint.
        /// </summary>
        private static string StripQuotes(string value)
        {
            // Null passes through unchanged.
            if (value == null)
                return null;
            return value.Replace("\"", "");
        }

        ///<summary>
        /// Splits IN clause into chunks of 1000 items.
        /// </summary>
        /// <param name="data">comma separated values of in clause.</param>
        public string SplitInClause(string data, string where)
        {
            // Input of 1000 items or fewer is returned as is. Longer input is cut into groups of
            // 1000. For 2500 items: at count 1000, i becomes 2 and the separator is appended. At
            // count 2000, i becomes 3 and the separator is appended again. At 2500 the loop ends
            // with no trailing comma, which gives groups of 1000, 1000 and 500. For 1001 items,
            // the last item forms a group of its own.
            string value = "";
            string[] dataSplited = data.Split(',');

            if (dataSplited.Length > 1000)
            {
                int count = 0;
                int i = 1;
                while (count < dataSplited.Length)
                {
                    value += dataSplited[count];
                    count++;
                    if (count < 1000 * i && count < dataSplited.Length)
                    {
                        value += ",";
                    }
                    else if (count >= 1000*i && count < dataSplited.Length)
                    {
                        i++;
                        value += ") or " + where + " in (";
                    }
                }
            }
            else
            {
                value = data;
            }
            return value;
        }


        /// <summary>
        /// The constraint is built the same way as in GetPacsStudies. The ids are also passed to
        /// the three-argument overload as emergencyGSIDs, which are forwarded to GetAdhocWorklist.
        /// </summary>
        public List<PacsStudy> GetPacsStudiesWithVIP(GlobalStudyId[] gsids, string[] additionalAttributes)
        {
            if (gsids == null || gsids.Length == 0)
            {
                return new List<PacsStudy>();
            }
            StringBuilder items = new StringBuilder();
            foreach (GlobalStudyId gsid in gsids)
            {
                if (items.Length > 0)
                    items.Append(",");
                items.Append("\"");
                items.Append(StripQuotes(gsid.StudyUid));
                items.Append("\"");
            }
            string constraint = "study.study_uid in (" + SplitInClause(items.ToString(), "study.study_uid") + ")";
            return GetPacsStudies(constraint, additionalAttributes, gsids);
        }

        /// <summary>
        /// Gets a worklist entry for a single study.
        /// </summary>
        /// <param name="studyRef">The study ref for the study.</param>
        /// <param name="clusterId">The cluster ID for the study.</param>
        /// <param name="additionalAttributes">Column names.</param>
        public PacsStudy GetPacsStudy(long studyRef, string clusterId, string[] additionalAttributes)
        {
            // The single ref and cluster id are wrapped in arrays. Exactly one returned row is
            // required, as in the UID overload.
            long[] refs = new long[] { studyRef };
            List<PacsStudy> list = 
                GetPacsStudies(refs, 
                    new string[] { clusterId }, additionalAttributes);
            if (list != null && list.Count == 1)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// Gets worklist entries for a list of studies.
        /// </summary>
        /// <param name="studyRefs">List of study refs for the studies.</param>
        /// <param name="clusterIds">List of cluster IDs for the studies.</param>
        /// <param name="additionalAttributes">Column names.</param>
        public List<PacsStudy> GetPacsStudies 
            (long[] studyRefs, string[] clusterIds, string[] additionalAttributes)
        {
            // The two arrays must be non-null, non-empty and equal in length. Otherwise an empty
            // list is returned and no query runs.
            if (studyRefs == null || clusterIds == null 
                || studyRefs.Length != clusterIds.Length 
                || studyRefs.Length == 0)
            {
                return new List<PacsStudy>();
            }
            StringBuilder items = new StringBuilder();
            foreach (long gsid in studyRefs)
            {
                if (items.Length > 0)
                    items.Append(",");
                // Refs are numeric, so they are appended unquoted. This path does not go through
                // SplitInClause.
                items.Append(gsid);
            }
            string constraint = "study.study_ref in (" + items + ")";
            return GetPacsStudies(constraint, additionalAttributes);
        }

        /// <summary>
        /// Gets PacsStudy objects matching the given constraint.
        /// </summary>
        /// <param name="constraint">The where clause for the query.</param>
        /// <param name="additionalAttributes">Column names.</param>
        public List<PacsStudy> GetPacsStudies(string constraint, string[] additionalAttributes)
        {
            // Passing null means no emergency ids are sent to the service.
            return GetPacsStudies(constraint, additionalAttributes, null);
        }

        /// <summary>
        /// Gets PacsStudy objects matching the given constraint.
        /// </summary>
        /// <param name="constraint">The where clause for the query.</param>
        /// <param name="additionalAttributes">Column names.</param>
        public List<PacsStudy> GetPacsStudies(string constraint, string[] additionalAttributes, 
            GlobalStudyId[] emergencyGSIDs)
        {
            // A null constraint returns an empty list instead of a query with no where clause. An
            // empty string is not caught here.
            if (constraint == null)
            {
                log.Debug("GetPacsStudies(): Not running query without constraints!");
                return new List<PacsStudy>();
            }
            string[] attList = additionalAttributes;
            // A null attribute list is replaced by an empty array, so the filtering loop and the
            // service call always get an array.
            if (attList == null)
                attList = new string[0];
            List<PacsStudy> results = 
                QueryAndGetResultsAsPacsStudies(worklistType, constraint, attList, emergencyGSIDs);
            // The TeachingFile list is queried with the same constraint only when the primary list
            // gave null or no rows and the teaching-files setting is on.
            if ((results == null || results.Count == 0) && ApplicationConfiguration.Current.UsingImpaxTeachingFiles)
            {
                results = QueryAndGetResultsAsPacsStudies(WorkListTypes.TeachingFile, constraint, attList, emergencyGSIDs);
            }
            // Parse failures come back as null and are turned into an empty list here, so callers
            // of this overload never see null.
            if (results == null || results.Count == 0)
            {
                results = new List<PacsStudy>();
            }
            return results;
        }

        protected List<PacsStudy> QueryAndGetResultsAsPacsStudies
            (WorkListTypes listType, string constraint, string[] attList, GlobalStudyId[] gsids)
        {
            // The filter builds a new array, so the caller's attribute array is left unchanged.
            if (listType == WorkListTypes.TeachingFile)
            {
                List<string> columns = new List<string>();
                foreach (string attr in attList)
                {
                    if (attr != "client_fill_in.ae_title")
                    {
                        columns.Add(attr);
                    }
                    else
                    {
                        log.Debug("QueryAndGetResultsAsPacsStudies: Don't query for AeTitle in case of Teaching files since they are local.");
                    }
                }
                attList = columns.ToArray();
            }

            // The fourth argument is always null on this path. The emergency ids are passed
            // through unchanged.
            ArrayList workListItems = workListService.GetAdhocWorklist(listType, constraint, attList, null, gsids);
            return StoreResultsAsPacsStudies(workListItems);
        }

        protected List<PacsStudy> StoreResultsAsPacsStudies(ArrayList workListItems)
        {
            // The worklist format is as follows.
            //      (data[])    worklistItemsArray [0]      // Not used.
            //      (string[])  columnNamesArray   [1]      // One name per column.
            //      (string[])  columnTypesArray   [2]      // The type of each column.
            //                                   [3..n]     // A row per study: an array of object data.
            if (workListItems == null || workListItems.Count < 3)
            {
                // Fewer than three entries means the names and types rows are missing. The method
                // returns null, not an empty list.
                log.Error("StoreResultsAsPacsStudies: cannot parse null worklist");
                return null;
            }
            // Entries from index 3 onward are data rows, so Count minus 3 is the study count. It
            // is also used as the list capacity.
            log.Debug("StoreResultsAsPacsStudies: received " + (workListItems.Count - 3) + " items");
            StringCollection columnNamesArray = new StringCollection();
            List<PacsStudy> studies = new List<PacsStudy>(workListItems.Count - 3);
            // Names are read with an "as string" cast, so a non-string entry becomes a null column
            // name.
            object[] namesRow = workListItems[1] as object[];
            if (namesRow == null)
            {
                log.Error("StoreResultsAsPacsStudies: Empty row received, unable to cast row. Return an empty worklist.");
                return null;
            }
            int length;
            for (length = 0; length < namesRow.Length; length++)
            {
                columnNamesArray.Add(namesRow[length] as string);
            }
            object[] typesRow = workListItems[2] as object[];
            if (typesRow == null)
            {
                log.Error("StoreResultsAsPacsStudies: Empty row received, unable to cast row. Return an empty worklist.");
                return null;
            }
            // Types are kept in the same order as the names. Index k in a data row selects both
            // its name and its DataTypes value.
            ArrayList columnTypesArray = new ArrayList(typesRow.Length);
            for (int i = 0; i < typesRow.Length; i++)
            {
                // Server type names are mapped onto DataTypes, and several spellings share one
                // type. An unknown name is logged and gets a null entry, keeping later columns in place.
                switch (typesRow[i] as string)
                {
                    case "dicom_name": columnTypesArray.Add(DataTypes.Name); break;
                    case "dicom_date": columnTypesArray.Add(DataTypes.Date); break;
                    case "dicom_time": columnTypesArray.Add(DataTypes.Time); break;
                    case "System.String":
                    case "string":
                    case "dicom_string":
                    case "dicom_long_string":
                    case "dicom_uid":
                    case "dicom_id": columnTypesArray.Add(DataTypes.String); break;
                    case "long64":
                    case "System.Int64": columnTypesArray.Add(DataTypes.Long); break;
                    case "long":
                    case "System.Int32": columnTypesArray.Add(DataTypes.Integer); break;
                    case "ZenlaDex.Pacs.Data.GlobalFolderId":
                    case "ZenlaDex.Clinical.Data.GlobalStudyId": columnTypesArray.Add(DataTypes.GlobalFolderId); break;
                    default:
                        string msg = "StoreResultsAsPacsStudies: unknown data type: " + typesRow[i];
                        log.Error(msg);
                        columnTypesArray.Add(null);
                        break;
                }
            }
            // Each data row produces one PacsStudy, in server order.
            for (int i = 3; i < workListItems.Count; i++)
            {
                // typesRow is reused here to hold this row's cell values, not column types.
                typesRow = workListItems[i] as object[];

                PacsStudy study = new PacsStudy();
                IDictionary map = study.ColumnData;
                Hashtable dataTypeMap = new Hashtable();
                // Cells are matched to columns by position k, so a row must not have more cells
                // than the names row.
                int k = 0;
                foreach (object ob in typesRow)
                {
                    string key = columnNamesArray[k];
                    // The name is stored on the study and also under its column key in ColumnData.
                    if (key == "patient.patient_name")
                    {
                        study.PatientName = ob.ToString();
                        map["patient.patient_name"] = study.PatientName;
                    }
                    else if (key == "patient.patient_id")
                    {
                        // patient_id and global_patient_id can arrive in either order. Whichever
                        // comes first creates the PatientIdentifier, and the second fills its
                        // other field. The map holds the identifier object under patient_id but
                        // the raw cell under global_patient_id.
                        if (study.PatientId != null)
                            study.PatientId.PatientId = ob.ToString();
                        else
                            study.PatientId = new PatientIdentifier(ob.ToString());
                        map["patient.patient_id"] = study.PatientId;
                    }
                    else if (key == "patient.global_patient_id")
                    {
                        if (study.PatientId != null)
                            study.PatientId.GlobalPatientId = ob.ToString();
                        else
                            study.PatientId = new PatientIdentifier(ob.ToString(), "");
                        if (!map.Contains(columnNamesArray[k]))
                            map.Add(columnNamesArray[k], ob);
                    }
                    else if (key == "study_location.best_location")
                    {
                        // Only string cells are converted, using the invariant culture. For
                        // example, "2" becomes (StudyLocation)2. A non-string cell, including
                        // null, gives 0. A non-numeric string makes Convert.ToInt32 throw.
                        string value1 = ob as string;
                        if (value1 != null)
                            study.BestLocation = (StudyLocation)Convert.ToInt32(ob, System.Globalization.NumberFormatInfo.InvariantInfo);
                        else
                            study.BestLocation = 0;
                        map["study_location.best_location"] = study.BestLocation;
                    }
                    else if (key == "study.status")
                    {
                        // Status is set only on the study and is not added to ColumnData or to the
                        // type map.
                        study.Status = PACSStudyStatusElement.GetElement(ob as string).Status;
                    }
                    else if (key == "GSID")
                    {
                        // The GSID column is used only when the cell really is a GlobalStudyId.
                        // Otherwise the study keeps its default id.
                        GlobalStudyId gsid = ob as GlobalStudyId;
                        if (gsid != null)
                        {
                            study.GlobalStudyId = gsid;
                        }
                    }
                    else
                    {
                        // All other columns go into ColumnData and the type map. If a column name
                        // repeats, the first value and type are kept. An unknown server type is
                        // stored as a null entry.
                        if (!map.Contains(columnNamesArray[k]))
                            map.Add(columnNamesArray[k], ob);
                        if (!dataTypeMap.Contains(columnNamesArray[k]))
                            dataTypeMap.Add(columnNamesArray[k], columnTypesArray[k]);
                    }
                    k++;
                }
                // The type map covers only the generic columns. The specially handled keys above
                // have no type entry.
                study.StudyDataTypes = dataTypeMap;
                studies.Add(study);
            }
            return studies;
        }
    }
}
