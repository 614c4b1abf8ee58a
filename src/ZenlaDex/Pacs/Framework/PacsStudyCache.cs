using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using log4net;

namespace ZenlaDex.Pacs.Framework
{

    /// <summary>
    /// A cache of PacsStudy objects.  Use this class to get PACS study instances
    /// that may previously have been retrieved from other parts of the system.  Any
    /// class that derives from PacsStudyInfoControl will use this cache when it renders
    /// study information, which means that carefully querying for study data may be
    /// unnecessary.
    /// </summary>
    /// <remarks>
    /// This class is almost certainly a bit overly conservative on performance.  In any
    /// interactive usage scenarios, the user just can't get data into the system fast enough
    /// for the locking to matter.
    /// </remarks>
    public class PacsStudyCache : IPacsStudyCache
    {
        /// <summary>
        /// Reads and writes are locked, so a read cannot overlap a write from another thread.
        /// </summary>
        private readonly Dictionary<string, PacsStudy> cache = new Dictionary<string, PacsStudy>();

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Framework.PacsStudyCache");

        /// <summary>
        /// A static reference to the pacs study cache, which is only instantiated once during the
        /// application's lifecycle.
        /// </summary>
        private static readonly PacsStudyCache pacsStudyCache = new PacsStudyCache();

        /// <summary>
        /// Delegate type for this class' event definitions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="study"></param>
        public delegate void StudyUpdated(object sender, PacsStudy study);

        /// <summary>
        /// Event marking when a study has been updated or changed.
        /// </summary>
        public event StudyUpdated studyUpdated;

        /// <summary>
        /// The implementation of IQueryStudy to use when querying PACS for missing
        /// or different information.
        /// </summary>
        IQueryStudy queryStudyInterface;

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.QueryStudyInterface"/>
        /// </summary>
        public IQueryStudy QueryStudyInterface
        {
            // Without an interface set, the cache returns only studies it already holds and never
            // queries the archive.
            set { queryStudyInterface = value; }
        }

        private PacsStudyCache()
        {
        }

        /// <summary>
        /// Gets the singleton instance of the study cache.
        /// </summary>
        /// <returns>A reference to the singleton study cache.</returns>
        [DebuggerStepThrough]
        public static PacsStudyCache GetInstance()
        {
            return pacsStudyCache;
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetPacsStudy(GlobalStudyId)"/>
        /// </summary>
        public PacsStudy GetPacsStudy(GlobalStudyId gsid)
        {
            // No extra attributes are asked for, so any cached copy is used as it is.
            return GetPacsStudy(gsid, new string[] { });
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetPacsStudies(GlobalStudyId)"/>
        /// </summary>
        public List<PacsStudy> GetPacsStudies(GlobalStudyId[] gsids)
        {
            return GetPacsStudies(gsids, new string[] { });
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetPacsStudy(GlobalStudyId, string[])"/>
        /// </summary>
        public PacsStudy GetPacsStudy(GlobalStudyId gsid, string[] additionalAttributes)
        {
            // Checked here so a bad id fails with a clear message before the list call, which
            // would otherwise skip it.
            if (gsid == null || gsid.StudyUid == null)
            {
                throw new ArgumentNullException("gsid", "gsid must have valid study uid");
            }

            List<PacsStudy> gsids = GetPacsStudies(new GlobalStudyId[] { gsid }, additionalAttributes);

            // Null when the study is not cached and could not be fetched, or when no query layer
            // is set.
            return gsids.Count > 0 ? gsids[0] : null;
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetPacsStudies(List&lt;GlobalStudyId&gt;, string[])"/>
        /// </summary>
        public List<PacsStudy> GetPacsStudies(List<GlobalStudyId> gsids, string[] additionalAttributes)
        {
            GlobalStudyId[] gsidsArray = gsids.ToArray();

            List<PacsStudy> pacsStudies = GetPacsStudies(gsidsArray, additionalAttributes);

            List<PacsStudy> result = new List<PacsStudy>();

            foreach (PacsStudy pacsStudy in pacsStudies)
            {
                result.Add(pacsStudy);
            }

            return result;
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetPacsStudies(GlobalStudyId[], string[])"/>
        /// </summary>
        public List<PacsStudy> GetPacsStudies(GlobalStudyId[] gsids, string[] additionalAttributes)
        {
            return InternalGetPacsStudies(gsids, additionalAttributes, false);
        }


        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetPacsStudiesWithVIP(GlobalStudyId[], string[])"/>
        /// </summary>
        public List<PacsStudy> GetPacsStudiesWithVIP(GlobalStudyId[] gsids, string[] additionalAttributes)
        {
            return InternalGetPacsStudies(gsids, additionalAttributes, true);
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetCachedPacsStudy"/>
        /// </summary>
        public PacsStudy GetCachedPacsStudy(GlobalStudyId gsid)
        {
            if (gsid == null)
            {
                return null;
            }

            return cachedStudy(gsid.StudyUid);
        }


        /// <summary>
        /// This implementation queries PACS for missing attributes, if necessary.
        /// If testing another application that uses the study cache and you are iterating through multiple
        /// studies, the calls to this method are extremely slow.  For performance purposes so much more
        /// efficient to include whatever attributes you need in the gsids 'additionalAttributes' parameter,
        /// BEFORE you iterate through the studies.  That call to the study cache will pick up the attributes
        /// and will put the pacs studies into the cache with those attributes.  Then you can iterate through
        /// them and quickly grab the study attributes and return fast.
        /// </summary>
        /// <param name="gsids">The global study ID's for which to get studies.  gsids must not be null or empty.</param>
        /// <param name="additionalAttributes"> Additional study attributes needed from the server.</param>
        /// <param name="includeVIPs"> Perform a "Include VIP Studies" query</param>
        /// <returns>Return a List of PacsStudy objects corresponding to the passed-in
        /// gsids.  This method is atomic - it will always return an entire list of PacsStudy
        /// objects or it won't return anything.  This method does not do partial results.</returns>
        private List<PacsStudy> InternalGetPacsStudies(ICollection<GlobalStudyId> gsids, string[] additionalAttributes, bool includeVIPs)
        {
            if (gsids == null || gsids.Count == 0)
            {
                // ArgumentNullException is thrown for an empty list too, not only for null.
                throw new ArgumentNullException("gsids", "gsids must not be null");
            }

            ArrayList studyUidsToQuery = new ArrayList();

            // By default, all of the studies in gsids will get queried.  Repopulate this
            // list with studies that are in the study cache but are missing attributes
            Dictionary<string, PacsStudy> result = new Dictionary<string, PacsStudy>();
            foreach (GlobalStudyId gsid in gsids)
            {
				// Ids without a study UID are dropped, so the result can be shorter than the
				// request.
				if (gsid.StudyUid != null)
				{
	                // see if this study exists in the study cache
	                PacsStudy cachedStudy = this.cachedStudy(gsid.StudyUid);

	                if (cachedStudy != null)
	                {
	                    // put the study in the local result set
	                    result[gsid.StudyUid] = cachedStudy;
	                }
	                else
	                {
	                    // the study didn't exist in the cache, so it still needs to get loaded.
	                    studyUidsToQuery.Add(gsid);
	                }
				}
            }


            // If there's no query layer to get pacs studies, just return whatever we have in
            // the cache.  In this case, some or all of the studies will be returned as "empty"
            // study info controls.
            if (queryStudyInterface == null)
            {
                // The list is built from dictionary values, so its order is not tied to the order
                // of the request.
                return new List<PacsStudy>(result.Values);
            }

            // At this point, some or all of the studies requested have now been loaded
            // into the result map.  Load the rest of them if the attributes that were
            // requested don't exist.
            if (additionalAttributes == null)
            {
                // An empty array here means cached studies are never re-queried, because nothing
                // can be missing.
                additionalAttributes = new string[0];
            }

            // See if any studies are missing attributes
            foreach (PacsStudy study in result.Values)
            {
                if (studyIsMissingAttributes(study, additionalAttributes))
                {
                    // Study is missing attributes, so add it to the list of studies
                    // that need to be got from PACS.
                    studyUidsToQuery.Add(study.GlobalStudyId);
                }
            }

            PacsStudy pacsStudy;

            if (studyUidsToQuery.Count > 0)
            {
                /* Retrieve studies by calling the query interface */

                List<PacsStudy> gettedStudies;

                if (includeVIPs)
                {
                    gettedStudies = queryStudyInterface.GetPacsStudiesWithVIP(
                            (GlobalStudyId[])studyUidsToQuery.ToArray(typeof(GlobalStudyId)),
                            additionalAttributes);
                }
                else
                {
                    gettedStudies = queryStudyInterface.GetPacsStudies(
                            (GlobalStudyId[])studyUidsToQuery.ToArray(typeof(GlobalStudyId)),
                            additionalAttributes);
                }

                // Update the result set with the full studies that were retrieved from the PACS
                foreach (PacsStudy study in gettedStudies)
                {
                    // The cached object is updated in place, so references already held elsewhere
                    // see the new data.
                    result.TryGetValue(study.GlobalStudyId.StudyUid, out pacsStudy);
                    if (pacsStudy == null)
                    {
                        // no cached version - use brand new
                        pacsStudy = study;
                        result[pacsStudy.GlobalStudyId.StudyUid] = pacsStudy;
                    }
                    else
                    {
                        // Has a cached version - update it
                        pacsStudy.Update(study);
                    }

                    // cache it
                    UpdatePacsStudy(pacsStudy);
                }
            }

            // Duplicate UIDs in the request share one dictionary entry, so each appears once in
            // the result.
            return new List<PacsStudy>(result.Values);
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.GetPacsStudies(String, String[])"/>
        /// </summary>
        public List<PacsStudy> GetPacsStudies(string constraint, string[] additionalAttributes)
        {
            if (String.IsNullOrEmpty(constraint))
            {
                // Empty strings are refused too, so no query is made without a constraint.
                throw new ArgumentNullException("constraint", "constraint must be supplied");
            }

            List<PacsStudy> studies = new List<PacsStudy>();

            if (queryStudyInterface != null)
            {
                studies = queryStudyInterface.GetPacsStudies(constraint, additionalAttributes);
            }

            return studies;
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.UpdatePacsStudy"/>
        /// </summary>
        public void UpdatePacsStudy(PacsStudy study)
        {
            if (study == null || study.GlobalStudyId == null)
            {
                throw new ArgumentNullException("study", "UpdatePacsStudy: study and gsid must not be null");
            }

            string studyInstanceUid = study.GlobalStudyId.StudyUid;

            if (String.IsNullOrEmpty(studyInstanceUid))
            {
                log.Warn("UpdatePacsStudy: The study uid is empty - this won't end well.");
                return;
            }

            // Keeps the cached copy when the new study has no patient name but the old one did;
            // the new study is then dropped entirely and no event fires.
            if (cachedStudy(studyInstanceUid) != null &&                         // we already have this uid mapped
                String.IsNullOrEmpty(study.PatientName) &&                      // new study doesn't have a patient name                
                !String.IsNullOrEmpty(cachedStudy(studyInstanceUid).PatientName)) // heretofore there was a patient name
            {
                // then don't erase the patient name
                log.Debug("UpdatePacsStudy: Don't erase patient name for cached study with StudyUid: " + studyInstanceUid);
                return;
            }

            lock (cache)
            {
                // Replaces the stored object, so holders of the old reference keep stale data.
                cache[studyInstanceUid] = study;
            }

            // fire the study updated event.
            if (studyUpdated != null)
            {
                // The event fires outside the lock, so a handler can call back into the cache
                // without blocking on it.
                studyUpdated(this, study);
            }
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.UpdatePacsStudies"/>
        /// </summary>
        public void UpdatePacsStudies(List<PacsStudy> studies)
        {
            if (studies == null || studies.Count == 0)
            {
                throw new ArgumentNullException("studies", "studies must not be null, and must have at least one element");
            }

            foreach (PacsStudy study in studies)
            {
                // Each study is stored on its own; a null study throws part way through, after the
                // studies before it are already stored.
                UpdatePacsStudy(study);
            }
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.Contains"/>
        /// </summary>
        public bool Contains(GlobalStudyId gsid)
        {
            if (gsid == null || gsid.StudyUid == null)
            {
                throw new ArgumentNullException("gsid", "gsid must have valid study uid");
            }

            lock (cache)
            {
                return cache.ContainsKey(gsid.StudyUid);
            }
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.Cleanup"/>
        /// </summary>
        public void Cleanup()
        {
            lock (cache)
            {
                // Only the map is emptied; study objects already handed out stay valid for their
                // holders.
                cache.Clear();
            }
        }


        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.QueryForStudyAttributes"/>
        /// </summary>
        public PacsStudy QueryForStudyAttributes(GlobalStudyId gsid, String[] additionalAttributes)
        {
            if (gsid == null || gsid.StudyUid == null)
            {
                throw new ArgumentNullException("gsid", "gsid must have valid study uid");
            }

            if (additionalAttributes == null || additionalAttributes.Length == 0)
            {
                throw new ArgumentNullException("additionalAttributes", "additionalAttributes must be supplied");
            }

            PacsStudy cachedStudy = this.cachedStudy(gsid.StudyUid);

            if (queryStudyInterface != null)
            {
                try
                {
                    // query the study based on the gsid and return array list
                    PacsStudy queriedStudy = queryStudyInterface.GetPacsStudy(gsid, additionalAttributes);

                    if (queriedStudy == null)
                    {
                        // A failed query keeps the cached study, which may lack the requested
                        // attributes.
                        return cachedStudy;
                    }

                    if (cachedStudy == null)
                    {
                        cachedStudy = queriedStudy;
                    }
                    else
                    {
                        cachedStudy.Update(queriedStudy);
                    }

                    UpdatePacsStudy(cachedStudy);

                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so the caller gets the cached study, or
                    // null, unchanged.
                    log.Error("QueryForStudyAttributes(): Error querying study " + gsid.StudyUid + " for attributes " + String.Join(", ", additionalAttributes), ex);
                }
            }

            return cachedStudy;
        }

        /// <summary>
        /// <see cref="ZenlaDex.Pacs.Framework.IPacsStudyCache.QueryForMultipleStudiesAndAttributes"/>
        /// </summary>
        public List<PacsStudy> QueryForMultipleStudiesAndAttributes(GlobalStudyId[] gsids, String[] additionalAttributes)
        {
            List<PacsStudy> studies = new List<PacsStudy>();

            if (gsids == null || gsids.Length == 0)
            {
                throw new ArgumentNullException("gsids", "must have at least 1 gsid.");
            }

            if (additionalAttributes == null || additionalAttributes.Length == 0)
            {
                throw new ArgumentNullException("additionalAttributes", "additionalAttributes must be supplied");
            }

            int currentIndex = 0;

            if (queryStudyInterface != null)
            {
                try
                {
                    // query the study based on the gsid and return array list
                    List<PacsStudy> queriedStudies = queryStudyInterface.GetPacsStudies(gsids, additionalAttributes);

                    PacsStudy cachedStudy;

                    foreach (PacsStudy queriedStudy in queriedStudies)
                    {
                        cachedStudy = this.cachedStudy(queriedStudy.GlobalStudyId.StudyUid);

                        if (cachedStudy == null)
                        {
                            cachedStudy = queriedStudy;
                        }
                        else
                        {
                            cachedStudy.Update(queriedStudy);
                        }

                        UpdatePacsStudy(cachedStudy);

                        // Studies processed before an error are still returned, so the result can
                        // be partial.
                        studies.Add(cachedStudy);

                        // Counts studies processed so the log can name the entry where the failure
                        // happened.
                        currentIndex++; // Used for reporting where errors occur
                    }
                }
                catch (Exception ex)
                {
                    // currentIndex counts returned studies, not positions in gsids, so when the
                    // two differ the logged UID may be the wrong one, or this line can throw when
                    // the index runs past the end of gsids.
                    log.Error("QueryForMultipleStudiesAndAttributes(): Error querying study " + gsids[currentIndex].StudyUid + " for attributes " + String.Join(", ", additionalAttributes), ex);
                }
            }

            return studies;
        }

        /// <summary>
        /// Determines whether the given study is missing any attributes in the given
        /// collection of attribute names.
        /// </summary>
        /// <param name="study">The PacsStudy to check.</param>
        /// <param name="attributesToCheck">The attributes to verify exist on the study.</param>
        /// <returns>True if the study is missing at least one attribute, false otherwise.</returns>
        private static bool studyIsMissingAttributes(IStudy study, IEnumerable<string> attributesToCheck)
        {
            foreach (string attribute in attributesToCheck)
            {
                // Presence is tested by attribute name alone, so an attribute stored with an empty
                // value counts as present.
                if (!study.ColumnData.Contains(attribute))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the PacsStudy by study instance uid from the cache.  Returns null if the
        /// study does not exist.
        /// </summary>
        /// <param name="studyUid">The study instance uid to get the study for.</param>
        /// <returns>The PacsStudy for the given study uid, null if it does not exist.</returns>
        [DebuggerStepThrough]
        private PacsStudy cachedStudy(string studyUid)
        {
            // Null and empty UIDs return null, because a Dictionary throws on a null key.
            if (String.IsNullOrEmpty(studyUid))
            {
                return null;
            }
            PacsStudy ps;
            lock (cache)
            {
                cache.TryGetValue(studyUid, out ps);
            }

            return ps;
        }
    }

}
