/*
 * Singleton that reads and writes the user's reporting preferences through UserPreferences, each
 * addressed by a group name and an entry name. Most boolean getters return false when the entry is
 * missing. bool.Parse throws on any text other than "True" or "False" (case-insensitive). Setters
 * store value.ToString(), so booleans are written as "True"/"False" and read back correctly.
 * RetrieveWordEmbeddedSettings copies the EmbeddedWordPreferences entry into the shared
 * EmbeddedReportingModel once per call. SynchronizeOption reads the same entry again each time it
 * is queried.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
	public class EmbeddedReportingProfile
	{
		/// <summary>
		/// The private constructor makes this field the only instance.
		/// </summary>
		public static readonly EmbeddedReportingProfile Instance = new EmbeddedReportingProfile();
		private static readonly ILog log = LogManager.GetLogger(typeof(EmbeddedReportingProfile));

		private const bool IsStationSpecific = true;
		/// <summary>
		/// Passed as the last argument to UserPreferences. Every call here passes false (ZoomLevel
		/// passes the literal).
		/// </summary>
		private const bool IsNotStationSpecific = false;

		private EmbeddedReportingProfile()
		{
		}
		public bool AutomaticCycleToNextReport
		{
			get
			{
				// Returns null when the user_flags entry has never been stored, which gives false.
				var userFlags = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplayGeneral", "user_flags", IsNotStationSpecific);
				if (userFlags == null)
					return false;
				var userFlagsDoc = XDocument.Parse(userFlags.OuterXml);
				// Descendants searches every depth, so a strict_worklist_logic element nested
				// anywhere under user_flags counts. ActiveWorkList, by contrast, looks only at
				// direct children.
				var values = userFlagsDoc.Descendants("strict_worklist_logic").Select(xelement => xelement.Value);
				// Only the first match is used. XmlConvert.ToBoolean accepts "true", "false", "1"
				// and "0" and throws on anything else. Example:
				// <user_flags><strict_worklist_logic>1</strict_worklist_logic></user_flags> gives
				// true.
				return 0 < values.Count() && XmlConvert.ToBoolean(values.First());
			}
		}		
		
		public bool SkipReportingOptionsDialog
		{
            get
            {
                // Logs the accessor name, such as get_SkipReportingOptionsDialog. The reflection
                // call is skipped when info logging is off.
                if (log.IsInfoEnabled) { log.Info(MethodBase.GetCurrentMethod().Name); }

                XmlElement epref = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogDoNotShowDialog", IsNotStationSpecific);
                return (null != epref && bool.Parse(epref.InnerText));
            }
            set
            {
                if (log.IsInfoEnabled) { log.Info(MethodBase.GetCurrentMethod().Name); }

                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportOptionsDialogDoNotShowDialog", value.ToString(), IsNotStationSpecific);
                // Changing this option also clears IsInteractiveInitialised on the shared model.
                // The SkipEOLDialog setter does not do this.
                EmbeddedReportingContext.Instance.EmbeddedReportingModel.IsInteractiveInitialised = false;
            }
		}

        public bool SkipEOLDialog
		{
            get
            {
                if (log.IsInfoEnabled) { log.Info(MethodBase.GetCurrentMethod().Name); }

                const string ep = "EOLDialogDoNotShowDialog";
                XmlElement epref = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", ep, IsNotStationSpecific);
                return (null != epref && bool.Parse(epref.InnerText));
            }
            set
            {
                if (log.IsInfoEnabled) { log.Info(MethodBase.GetCurrentMethod().Name); }

                const string ep = "EOLDialogDoNotShowDialog";
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", ep, value.ToString(), IsNotStationSpecific);
            }
		}
        /// <summary>
        /// Read-only. This class never writes the OutOfSyncDialogSignoffDoNotShow entry.
        /// </summary>
        public bool SkipOutOfSyncDialogSignoff
        {
            get
            {
                if (log.IsInfoEnabled) { log.Info(MethodBase.GetCurrentMethod().Name); }

                XmlElement epref = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "OutOfSyncDialogSignoffDoNotShow", IsNotStationSpecific);
                return (null != epref && bool.Parse(epref.InnerText));
            }
        }
        public bool ActiveWorkList
        {
            get
            {
                XmlElement userFlags = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplayGeneral", "user_flags", IsNotStationSpecific);
                if (userFlags != null)
                {
                    // Scans only the direct children of user_flags and returns the value of the
                    // first one named active_worklist. If no such child exists, the result is
                    // false.
                    foreach (XmlElement e in userFlags)
                    {
                        if (e.Name == "active_worklist")
                            return XmlConvert.ToBoolean(e.InnerText);
                    }
                }
                return false;
            }
        }
        public int ZoomLevel
        {
            get
            {
                // Returns 0 when no zoom entry exists. int.Parse throws on non-numeric text.
                // ReportZoomSize is the setter for this same entry.
                int zoomSize = 0;
                XmlElement zoom = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportPanelZoomSize", false);
                if (null != zoom)
                {
                        zoomSize = int.Parse(zoom.InnerText);
                }
                return zoomSize;
            }
        }
        /// <summary>
        /// Fills six flags from the EmbeddedWordPreferences children, then writes all six to the
        /// shared model after the loop. Flags that are absent or unparsable therefore go back to
        /// their defaults on every call. Unknown child names are ignored, and for a repeated name
        /// the last parsable value wins. PrintViewMode is written only when a viewEmbeddedWord
        /// child exists or the whole entry is missing. Otherwise it keeps its earlier value.
        /// </summary>
        public void RetrieveWordEmbeddedSettings()
        {
            EmbeddedReportingModel prefModel = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
            string prefString;

            // Defaults used when the child is absent or its text fails bool.Parse.
            bool assignToReportingRadiologist = false;
            bool popupReportRemark = true;
            bool reportRemarkOnSendBack = false;
            bool insertAddendumAbovePreviousAddendum = true;
            bool insertAddendumStatusLineAtTop = true;
            bool showStandardTexts = false;

            XmlNode embeddedWordPreferences = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "EmbeddedWordPreferences", IsNotStationSpecific);
            if (embeddedWordPreferences != null)
            {
                foreach (XmlNode xn in embeddedWordPreferences)
                {
                    switch (xn.Name)
                    {
                        case ("viewEmbeddedWord"):
                            prefString = xn.InnerText;
                            // Only the exact text "viewEmbeddedWordPrint" turns print view on. Any
                            // other text, including an empty one, turns it off.
                            switch (prefString)
                            {
                                case "viewEmbeddedWordPrint":
                                    prefModel.PrintViewMode = true;
                                    break;
                                default:
                                    prefModel.PrintViewMode = false;
                                    break;
                            }
                            break;

                        case ("assignToReportingRadiologist"):
                            try
                            {
                                // On parse failure the error is logged and the flag keeps its
                                // default or earlier value. One bad entry does not stop the
                                // remaining children from being read.
                                assignToReportingRadiologist = bool.Parse(xn.InnerText);
                            }
                            catch (Exception exc)
                            {
                                log.Error("RetrieveWordEmbeddedSettings",exc);
                            }
                            break;

                        case ("popupReportRemark"):
                            try
                            {
                                popupReportRemark = bool.Parse(xn.InnerText);
                            }
                            catch (Exception exc)
                            {
                                log.Error("RetrieveWordEmbeddedSettings",exc);

                            }
                            break;

                        case ("reportRemarkOnSendBack"):
                            try
                            {
                                reportRemarkOnSendBack = bool.Parse(xn.InnerText);
                            }
                            catch (Exception exc)
                            {
                                log.Error("RetrieveWordEmbeddedSettings",exc);
                            }
                            break;

                        case ("insertAddendumAbovePreviousAddendum"):
                            try
                            {
                                insertAddendumAbovePreviousAddendum = bool.Parse(xn.InnerText);
                            }
                            catch (Exception exc)
                            {
                                log.Error("RetrieveWordEmbeddedSettings",exc);
                            }
                            break;

                        case ("insertAddendumStatusLineAtTop"):
                            try
                            {
                                insertAddendumStatusLineAtTop = bool.Parse(xn.InnerText);
                            }
                            catch (Exception exc)
                            {
                                log.Error("RetrieveWordEmbeddedSettings",exc);
                            }
                            break;

                        case ("showStandardTexts"):
                            try
                            {
                                showStandardTexts = bool.Parse(xn.InnerText);
                            }
                            catch (Exception exc)
                            {
                                log.Error("RetrieveWordEmbeddedSettings",exc);
                            }
                            break;
                    }
                }
            }
            else
            {
                prefModel.PrintViewMode = false;
            }
            // Written after the loop so every flag is assigned exactly once, whether or not its
            // child was present.
            prefModel.AssignToReportingRadiologist = assignToReportingRadiologist;
            prefModel.PopupReportRemark = popupReportRemark;
            prefModel.ReportRemarkOnSendBack = reportRemarkOnSendBack;
            prefModel.InsertAddendumAbovePreviousAddendum = insertAddendumAbovePreviousAddendum;
            prefModel.InsertAddendumStatusLineAtTop = insertAddendumStatusLineAtTop;
            prefModel.ShowStandardTexts = showStandardTexts;
        }

        /// <summary>
        /// Returns int.MinValue when the entry is missing or unparsable. Callers can test for that
        /// value to tell that no position has been stored.
        /// </summary>
        public int FinishReportDialogPositionX
        {
            get
            {
                XmlElement epref = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "FinishReportDialogPositionX", IsNotStationSpecific);
                if (null != epref)
                {
                    try { return int.Parse(epref.InnerText); }
                    catch (Exception exc) { log.Error("GetDefaultPositionX: ", exc); }
                }
                return int.MinValue; // just something
            }
            set
            {
                const string ep = "FinishReportDialogPositionX";
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", ep, value.ToString(), IsNotStationSpecific);
            }
        }
        /// <summary>
        /// Same pattern as FinishReportDialogPositionX: int.MinValue when missing or unparsable.
        /// </summary>
        public int FinishReportDialogPositionY
        {
            get
            {
                XmlElement epref = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "FinishReportDialogPositionY", IsNotStationSpecific);
                if (null != epref)
                {
                    try
                    {
                        return int.Parse(epref.InnerText);
                    }
                    catch (Exception exc)
                    {
                        log.Error("GetDefaultPositionY: ", exc);
                    }
                }
                return int.MinValue; // just something
            }
            set
            {
                const string ep = "FinishReportDialogPositionY";
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", ep, value.ToString(), IsNotStationSpecific);
            }
        }
        /// <summary>
        /// Stored in the same sticky group as the dialog flags. It is false until first set.
        /// </summary>
        public bool EraseToEnd
        {
            get
            {
                if (log.IsInfoEnabled) { log.Info(MethodBase.GetCurrentMethod().Name); }

                XmlElement epref = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "EraseToEnd", IsNotStationSpecific);
                return (null != epref && bool.Parse(epref.InnerText));
            }
            set
            {
                if (log.IsInfoEnabled) { log.Info(MethodBase.GetCurrentMethod().Name); }

                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "EraseToEnd", value.ToString(), IsNotStationSpecific);
            }
        }
       /// <summary>
       /// Write-only counterpart of ZoomLevel. Both use the ReportPanelZoomSize entry.
       /// </summary>
       public int ReportZoomSize
        {
            set
            {
                UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportPanelZoomSize", value.ToString(), IsNotStationSpecific);
            }
        }
        /// <summary>
        /// Decision order: missing entry gives OnceADay; missing syncNever gives OnceADay even if
        /// syncAtLogon is true; syncNever true gives Never; otherwise syncAtLogon true gives
        /// EachLogin, and anything else gives OnceADay. Example: syncNever "False" with syncAtLogon
        /// "True" gives EachLogin.
        /// </summary>
        public SynchronizeOption SynchronizeOption
        {
            get
            {
                XmlNode wordEmbeddedPreferencesNode = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "EmbeddedWordPreferences", IsNotStationSpecific);
                if (wordEmbeddedPreferencesNode != null)
                {
                    // SelectSingleNode with a bare name matches a direct child element of that
                    // name.
                    XmlNode syncNode = wordEmbeddedPreferencesNode.SelectSingleNode("syncNever");
                    if (syncNode == null)
                    {
                        return SynchronizeOption.OnceADay;
                    }
                    if (bool.Parse(syncNode.InnerText))
                    {
                        return SynchronizeOption.Never;
                    }

                    syncNode = wordEmbeddedPreferencesNode.SelectSingleNode("syncAtLogon");
                    if (syncNode == null)
                    {
                        return SynchronizeOption.OnceADay;
                    }
                    if (bool.Parse(syncNode.InnerText))
                    {
                        return SynchronizeOption.EachLogin;
                    }
                }
                return SynchronizeOption.OnceADay;
            }
        }
	}
}
