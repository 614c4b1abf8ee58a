using System;
using System.Collections;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Clinical.Web.Services.Proxy;
using ZenlaDex.Clinical.Data;
using System.Web.Services.Protocols;

namespace ZenlaDex.Keywords
{
	/// <summary>
	/// Model for Keywords dialog
	/// </summary>
	public class KeywordsModel
	{
        /// <summary>
        /// studyUid
        /// </summary>
        public string StudyUid
        {
            get { return studyUid; }
            set { studyUid = value; }
        }
        /// <summary>
        /// studyInfoObj
        /// </summary>
        public StudyInfo StudyInfoObj
        {
            // Filled by GetSelectedKeywords and reused by AssociateKeywordsToStudy, so the load
            // has to run before the update.
            get { return studyInfoObj; }
            set { studyInfoObj = value; }
        }

        /// <summary>
        /// Gets the associated Keywords for a selected Study.
        /// </summary>
        /// <returns>ArrayList containing the selected keywords.</returns>
        internal ArrayList GetSelectedKeywords()
        {
            ArrayList selectedKeywords = new ArrayList();
            log.Debug("GetSelectedKeywords(): getting a list of keywords associated to the selected study uid="+studyUid);
            StudyInfoService impaxService = null;
            try
            {
                // A new proxy is created per call, using the default login session and the
                // configured URL, and it is disposed in finally.
                impaxService = new StudyInfoService(LoginSessionManager.GetDefaultSession());
                impaxService.Url =
                    ApplicationConfiguration.Current.GetUri("StudyInfoService").ToString();
                IdType identifier = new IdType();
                identifier.IdText = studyUid;
				// Only keywords are requested. The result replaces any earlier StudyInfoObj.
				studyInfoObj = impaxService.GetStudyPartially(identifier, new StudyProperty [] { StudyProperty.Keywords });
                // A missing study or missing keywords give an empty list.
                if(studyInfoObj != null && studyInfoObj.Keywords != null)
                {
                    selectedKeywords = new ArrayList(studyInfoObj.Keywords);
                }
                return selectedKeywords;
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "could not load associated keywords for study uid = " + studyUid + " with url " + 
                    ApplicationConfiguration.Current.GetUri("StudyInfoService").ToString(),
                    true, true);
                // A failure is logged and gives an empty list; the cached study is cleared, so a
                // later save fails instead of updating a stale study.
                studyInfoObj = null;
                return new ArrayList();
            }
            finally
            {
                if (impaxService!=null)
                    impaxService.Dispose();
            }
        }


        /// <summary>
        /// Associates a list of keywords to a study.
        /// </summary>
        /// <param name="keywordsToAssociate">the new/old keywords to associate.</param>
        internal void AssociateKeywordsToStudy(ArrayList keywordsToAssociate)
        {
            log.Debug("AssociateKeywordsToStudy(): associating selected keywords to study; uid=" + studyUid);
            StudyInfoService impaxService = null;
            try
            {
                impaxService = new StudyInfoService(LoginSessionManager.GetDefaultSession());
                impaxService.Url =
                    ApplicationConfiguration.Current.GetUri("StudyInfoService").ToString();
                IdType identifier = new IdType();
                identifier.IdText = studyUid;
                // Elements must be strings to be copied into the string array.
                string[] keywordsAssociated = new string[keywordsToAssociate.Count];
                keywordsToAssociate.CopyTo(keywordsAssociated);
                // The cached study's keywords become exactly this list, so the argument is the
                // full set and not only the additions.
                studyInfoObj.Keywords = keywordsAssociated;
                impaxService.UpdateKeywords(studyInfoObj);
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown, so the caller learns of the failure.
                ExceptionLogger.LogException(e, "AssociateKeywordsToStudy(): could not associate keywords",
                    true, true);
                throw;
            }
            finally
            {
                if (impaxService!=null)
                    impaxService.Dispose();
            }
        }

        /// <summary>
        /// Add a list of new system keywords
        /// </summary>
        /// <param name="systemKeywords">list of system keywords to add.</param>
        internal void AddSystemKeywords(ArrayList systemKeywords) 
        {
			log.Debug("AddSystemKeywords(): adding new system keywords");

			// An empty list returns before any service call. A null list throws.
			if (systemKeywords.Count <= 0) {
				if (log.IsDebugEnabled) { log.Debug("AddSystemKeywords():  cannot add empty list of system keywords."); }
				return;
			}
			
			// check for nulls or 0-length keywords in the arraylist.  This is not expected, but handled just in case.
			ArrayList sanitized = new ArrayList();
			// Each element is cast to string, so the list may hold only strings or nulls.
			foreach(string keyword in systemKeywords){
				if(keyword!=null && keyword.Length > 0){
					sanitized.Add(keyword);
				}
			}
			if (sanitized.Count <= 0) {
				if (log.IsDebugEnabled) { log.Debug("AddSystemKeywords():  keyword list had elements, but they were all null or empty."); }
				return;
			}
			
			// The service takes a string array holding only the non-empty keywords.
			string[] keywords = new string[sanitized.Count];
			for (int i = 0; i < sanitized.Count; i++)
				keywords[i] = sanitized[i].ToString();

			AdminConfigService adminConfigService = null;
			try {
				adminConfigService = new AdminConfigService(LoginSessionManager.GetDefaultSession());
				adminConfigService.Url = ApplicationConfiguration.Current.GetUri("AdminConfigService").ToString();

				adminConfigService.AddAssocKeywords(keywords);
			} catch (Exception e) {
				ExceptionLogger.LogException(e, "AddSystemKeywords(): failed to add keywords.", true, true);
			} finally {
				if (adminConfigService!=null)
					adminConfigService.Dispose();
			}
        }

        /// <summary>
        /// Delete a list of new system keywords
        /// </summary>
        /// <param name="systemKeywords">list of system keywords to delete.</param>
        internal void DeleteSystemKeywords(ArrayList systemKeywords) 
        {
			log.Debug("DeleteSystemKeywords(): delete system keywords");
			
	        // Same input rules as AddSystemKeywords: an empty list or all-blank entries return
	        // without calling the service.
	        if(systemKeywords.Count <= 0) {
		        if (log.IsDebugEnabled) { log.Debug("DeleteSystemKeywords():  cannot remove empty list of system keywords."); }
		        return;
	        }
			
			// check for nulls or 0-length keywords in the arraylist.  This is not expected, but handled just in case.
	        ArrayList sanitized = new ArrayList();
	        foreach(string keyword in systemKeywords){
		        if(keyword!=null && keyword.Length > 0){	
			        sanitized.Add(keyword);
		        }
	        }
	        if (sanitized.Count <= 0) {
		        if (log.IsDebugEnabled) { log.Debug("DeleteSystemKeywords():  keyword list had elements, but they were all null or empty."); }
		        return;
	        }
			
			string[] keywords = new string[sanitized.Count];
			for (int i = 0; i < sanitized.Count; i++)
				keywords[i] = sanitized[i].ToString();

			AdminConfigService adminConfigService = null;
			try {
				adminConfigService = new AdminConfigService(LoginSessionManager.GetDefaultSession());
				adminConfigService.Url = ApplicationConfiguration.Current.GetUri("AdminConfigService").ToString();
				adminConfigService.DeleteAssocKeywords(keywords);
			} catch (Exception e){
				ExceptionLogger.LogException(e, "DeleteSystemKeywords(): failed to remove keywords.", true, true);
			} finally {
				if (adminConfigService!=null)
					adminConfigService.Dispose();
			}
        }
		#region Private Fields
        private string studyUid;
        private StudyInfo studyInfoObj;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Keywords.KeywordsModel");
		#endregion
	}
}
