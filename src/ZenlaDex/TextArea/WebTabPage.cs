/*
 * A tab page that hosts a WebSearch browser and builds its URL from the study being shown.
 * NavigateWebSearch picks the custom or engine URL and turns the configured study or patient
 * attributes into '+'-joined search terms. It fills bracketed placeholders from the cached PACS
 * study and navigates only when the URL changed and the configuration is enabled. Events from the
 * inner WebSearch are raised again from this tab. SearchConfiguration must be assigned before a
 * navigation can produce anything other than a blank page.
 */
using System;
using System.Windows.Forms;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

using log4net;

namespace ZenlaDex.TextArea
{
    public class WebTabPage : Crownwood.Magic.Controls.TabPage
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.WebTabPage");

        public delegate void ConfigSaved(object sender);
        public event KeyEventHandler OnKeyDown;
        public event NavigateWeb navigateWeb;
        public event ConfigSaved configSaved; 

        /// <summary>
        /// Used for navigateWeb. Listeners receive this tab as sender.
        /// </summary>
        public delegate void NavigateWeb(object sender);

        private WebSearch webSearch;
        /// <summary>
        /// The last URL sent to the browser. It suppresses reloading the same page.
        /// </summary>
        private string lastUrl;

        private SearchConfiguration  searchConfiguration;

        /// <summary>
        /// Identity of the web tab (the TabUid of its search configuration).
        /// </summary>
        public Guid Uid { get; set; }

        /// <summary>
        /// Whether the user may drag this tab to another position.
        /// </summary>
        public bool AllowDragReorder { get; set; }

        public SearchConfiguration SearchConfiguration
        {
            get { return searchConfiguration; }
            set
            {
                // The value must not be null. HideConfigureButton is written onto the passed
                // object itself, so other holders of the same configuration see it. It is false
                // only for users authorized to configure the search.
                searchConfiguration = value;
                if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.SMART_SEEK_CONFIGURE"))
                    searchConfiguration.HideConfigureButton = false;
                else
                    searchConfiguration.HideConfigureButton = true;
                webSearch.SearchConfiguration = searchConfiguration;
            }
        }

        public WebTabPage(): base()
        {
            // The handlers are attached before Initialize so no event from setup is lost.
            webSearch = new WebSearch();
            webSearch.navigateWeb += new WebSearch.NavigateWeb(webSearch_navigateWeb);
            webSearch.configSaved += new WebSearch.ConfigSaved(webSearch_configSaved);
            webSearch.OnKeyDown += new KeyEventHandler(webSearch_OnKeyDown);
            webSearch.Dock = DockStyle.Fill;
            webSearch.Initialize();
            this.Controls.Add(webSearch);
        }

        public void NavigateWebSearch(StudyInfo shownStudyInfo, TabLoadOptions loadOption)
        {
            // With no configuration, or no study unless loading Home, the tab shows a blank page.
            // This happens even when the configuration is disabled.
            if (webSearch.SearchConfiguration == null  || (shownStudyInfo == null && loadOption != TabLoadOptions.Home))
            {
                webSearch.Navigate("about:blank");
                lastUrl = "about:blank";
                return;
            }

            string url;

            // A custom engine is recognized by comparing its display name with the localized
            // "LR_CUSTOM" text.
            if (webSearch.SearchConfiguration.SearchEngineDisplayName ==  LR.GetString("LR_CUSTOM"))
                url = webSearch.SearchConfiguration.CustomUrl;
            else
                url = webSearch.SearchConfiguration.SearchEngineUrl;

            string[] searchAttributes = webSearch.SearchConfiguration.SearchAttributes;
            string[] ignoreWords = webSearch.SearchConfiguration.IgnoreWords;

            // With no attributes, a custom URL still gets one empty attribute so it can load
            // without terms. A standard engine gets a blank page instead.
            if (searchAttributes == null || searchAttributes.Length == 0)
            {
                if (webSearch.SearchConfiguration.SearchEngineDisplayName == LR.GetString("LR_CUSTOM"))
                    searchAttributes = new String[]{""};   // one iteration for CUSTOM url without searchterms
                else
                {
                    log.Debug("NavigateWebSearch()no search attributes for standard search");
                    url = "about:blank";
                }
            }

            // && binds tighter than ||, so this reads as: null, or (empty and not custom).
            if (searchAttributes == null || searchAttributes.Length == 0 && webSearch.SearchConfiguration.SearchEngineDisplayName != LR.GetString("LR_CUSTOM"))
            {
                log.Debug("NavigateWebSearch()no search attributes");
                url = "about:blank";
            }

            // A null ignore list becomes one empty word, which the length check below skips.
            if (ignoreWords == null)
                ignoreWords = new String[] { "" };  // one iteration

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (shownStudyInfo != null && searchAttributes != null)
            {
                for (int i=0; i < searchAttributes.Length; i++)
                {
                    // Reads the attribute from the study. If that gives null or empty text and an
                    // order exists, it falls back to the order's patient.
                    object value = TaskDataUtil.GetProperty(shownStudyInfo, searchAttributes[i]);
                    if (shownStudyInfo.Order != null)
                    {
                        if (value == null || value.ToString().Length == 0)
                            value = TaskDataUtil.GetProperty(shownStudyInfo.Order.Patient, searchAttributes[i]);
                    }

                    if (value != null)
                    {
                        string s = value.ToString();
                        s = s.ToLower();
                        // Removal is a plain substring replace on lowercased text, so an ignore
                        // word also disappears inside longer words. Example: "Chest PA" with
                        // ignore word "pa" becomes "chest ", which is escaped to "chest%20" and
                        // then "chest+".
                        for (int k=0;k<ignoreWords.Length;k++)
                        {
                            if (ignoreWords[k].Length > 0)
                                s = s.Replace(ignoreWords[k].ToLower(),"");
                        }

                        if (s.Length > 0)
                        {
                            if (sb.Length > 0)
                                sb.Append("+");
                            // EscapeDataString turns spaces into %20, and these are then changed
                            // to '+' to form query-style terms.
                            sb.Append(Uri.EscapeDataString(s).Replace("%20", "+"));
                        }
                    }
                }
            }

            if (sb.Length > 0)
            {
                // EscapeDataString leaves '-' and '_' as they are. This step turns them into '+',
                // so "x-ray" becomes "x+ray".
                sb.Replace("-", " ");
                sb.Replace("_", " ");
                sb.Replace(" ", "+");
            }

            // [SEARCH_TERMS] is replaced even when no terms were built, leaving it empty.
            url = url.Replace("[SEARCH_TERMS]", sb.ToString());

            if (shownStudyInfo != null)
            {
                // Only these attribute names are requested from the cache. ReplaceTag finds only
                // attributes in this list, so a new tag needs its attribute added here too.
                PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(shownStudyInfo.GlobalStudyId,
                    new string[] { "patient.patient_id", "patient.other_patient_ids", "patient.global_patient_id", "study.accession_number", "patient.patient_name",
                            "study.department_visit_number", "study.referring_physician_name", "study.requesting_physician",
                            "study.performing_physician_name", "study.name_of_physicians_reading_study",
                            "study.modality", "study_location_view.age_at_study", "study.body_part" , "patient.patient_sex" });

                if (pacsStudy != null)
                {
                    // Each identity placeholder is escaped. A missing value becomes an empty
                    // string.
                    if (url.IndexOf("[PATIENT_ID]") > -1)
                    {
                        string s = "";
                        if (pacsStudy.PatientId != null)
                        {
                            s = pacsStudy.PatientId.PatientId;
                            if (s == null) s = "";
                        }
                        url = url.Replace("[PATIENT_ID]", Uri.EscapeDataString(s));
                    }

                    if (url.IndexOf("[GLOBAL_PATIENT_ID]") > -1)
                    {
                        string s = "";
                        if (pacsStudy.PatientId != null && pacsStudy.PatientId.GlobalPatientId != null)
                        {
                            s = pacsStudy.PatientId.GlobalPatientId;
                            if (s == null) s = "";
                        }
                        url = url.Replace("[GLOBAL_PATIENT_ID]", Uri.EscapeDataString(s));
                    }

                    if (url.IndexOf("[PATIENT_NAME]") > -1)
                    {
                        string s = "";
                        if (pacsStudy.PatientName != null)
                            s = pacsStudy.PatientName;
                        url = url.Replace("[PATIENT_NAME]", Uri.EscapeDataString(s));
                    }

                    if (url.IndexOf("[STUDY_UID]") > -1)
                    {
                        string s = "";
                        if (pacsStudy.GlobalStudyId.StudyUid != null)
                            s = pacsStudy.GlobalStudyId.StudyUid;
                        url = url.Replace("[STUDY_UID]", Uri.EscapeDataString(s));
                    }

                    // The remaining placeholders come from the study's attribute table through
                    // ReplaceTag.
                    url = ReplaceTag(url, "[OTHER_PATIENT_IDS]", "patient.other_patient_ids", pacsStudy);
                    url = ReplaceTag(url, "[ACCESSION_NUMBER]", "study.accession_number", pacsStudy);
                    url = ReplaceTag(url, "[DEPARTMENT_VISIT_NUMBER]", "study.department_visit_number", pacsStudy);
                    url = ReplaceTag(url, "[REFERRING_PHYSICIAN]", "study.referring_physician_name", pacsStudy);
                    url = ReplaceTag(url, "[REQUESTING_PHYSICIAN]", "study.requesting_physician", pacsStudy);
                    url = ReplaceTag(url, "[PERFORMING_PHYSICIAN]", "study.performing_physician_name", pacsStudy);
                    url = ReplaceTag(url, "[PHYSICIAN_READING_STUDY]", "study.name_of_physicians_reading_study", pacsStudy);
                    url = ReplaceTag(url, "[MODALITY]", "study.modality", pacsStudy);
                    url = ReplaceTag(url, "[PATIENT_AGE]", "study_location_view.age_at_study", pacsStudy);
                    url = ReplaceTag(url, "[BODY_PART]", "study.body_part", pacsStudy);
                    url = ReplaceTag(url, "[PATIENT_SEX]", "patient.patient_sex", pacsStudy);
                }
            }

            // Logged before [USER_ID] and [PASSWORD] are filled, so the log still shows those
            // placeholders.
            log.Debug("NavigateWebSearch()navigating using url: " + url);

            if (url.IndexOf("[USER_ID]") > -1)
                url = url.Replace("[USER_ID]", LoginSessionManager.GetDefaultSession().UserId);

            // The login password is not put into a URL (it would reach the page, its logs and the history): the placeholder is left empty.
            if (url.IndexOf("[PASSWORD]") > -1)
                url = url.Replace("[PASSWORD]", "");

            // only refresh page if url has been changed
            if (url != lastUrl && webSearch.SearchConfiguration.Enabled)
            {
                // lastUrl changes only when the browser navigates. While the configuration is
                // disabled, the next enabled call still loads the page.
                lastUrl = url;
                webSearch.Navigate(url);
            } 
        }

        /// <summary>
        /// Replaces every occurrence of the tag with the escaped attribute value. A missing
        /// attribute, or one that is not a string, gives an empty value. The URL is returned
        /// unchanged when the tag is absent.
        /// </summary>
        private string ReplaceTag(string url, string tag, string attribute, PacsStudy study)
        {
            if (url.IndexOf(tag) > -1)
            {
                string s = "";
                if (study.Attributes.Contains(attribute))
                {
                    s = study.Attributes[attribute] as String;
                    if (s == null) s = "";
                }
                url = url.Replace(tag, Uri.EscapeDataString(s));
            }

            return url;
        }
        
        /// <summary>
        /// Raised again with this tab as sender, so listeners can tell which tab navigated.
        /// </summary>
        private void webSearch_navigateWeb(object sender)
        {
            if (this.navigateWeb != null)
                this.navigateWeb(this);
        }

        private void webSearch_configSaved(object sender)
        {
            if (this.configSaved != null)
                this.configSaved(this);
        }

        /// <summary>
        /// Unlike the other two events, this passes on the original sender, which is the WebSearch
        /// control.
        /// </summary>
        private void webSearch_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (this.OnKeyDown != null)
                this.OnKeyDown(sender, e);
        }

        /// <summary>
        /// When disposing, it disposes the hosted WebSearch and drops this tab's own event
        /// subscribers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (webSearch != null) webSearch.Dispose();
                navigateWeb = null;
                configSaved = null;
                OnKeyDown = null;
            }
            base.Dispose(disposing);
        }
    }
}
