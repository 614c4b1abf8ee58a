// Stand-in for TalkStation, the dictation and reporting program behind the TalkStation COM classes (coclass
// CApplication, reached through CConnectorClass.TSApp). Mono creates a [ComImport] class through ole32's
// CoCreateInstance and no TalkStation is installed here, so CApplicationClass is this plain class with the
// members the viewer's integration (ZenlaDex.VoiceReporting.Integration.Controller) uses. It keeps the user
// logged on, the orders of the open report and their status, records every call in Calls, and raises the
// events the integration waits for: AppStateChanged on log on and log off, ReportStateChangedEx when a report
// opens, closes or is signed, SignOffOccurrence and SendToCorrectionistOccurrence.
using System;
using System.Collections.Generic;

namespace Interop.TalkStation
{
    public class CApplicationClass
    {
        private readonly List<string> orders = new List<string>();
        private readonly Dictionary<string, string> orderStatus = new Dictionary<string, string>();
        private int reportNumber;
        private string reportId = "";

        /// <summary>
        /// The calls made to this TalkStation, in order ("Logon user server", "NewReport \A", ...).
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public event __CApplication_ActionIssuedEventHandler ActionIssued;
        public event __CApplication_AppStateChangedEventHandler AppStateChanged;
        public event __CApplication_DictationModeEventHandler __CApplication_Event_DictationMode;
        public event __CApplication_ReportStateChangedExEventHandler ReportStateChangedEx;
        public event __CApplication_SpeechMicButtonUpEventHandler SpeechMicButtonUp;
        public event __CApplication_SignOffOccurrenceEventHandler SignOffOccurrence;
        public event __CApplication_StartDictationOccurrenceEventHandler StartDictationOccurrence;
        public event __CApplication_StopDictationOccurrenceEventHandler StopDictationOccurrence;
        public event __CApplication_SendToCorrectionistOccurrenceEventHandler SendToCorrectionistOccurrence;
        public event __CApplication_HasFocusOccurrenceEventHandler HasFocusOccurrence;
        public event __CApplication_LostFocusOccurrenceEventHandler LostFocusOccurrence;
        public event __CApplication_ClearOccurrenceEventHandler ClearOccurrence;
        public event __CApplication_DiscardOccurrenceEventHandler DiscardOccurrence;

        internal bool Terminated { get; private set; }

        /// <summary>
        /// TalkStation's state (tsAppStates): 0 starting up, 1 log on window, 2 dictation window.
        /// </summary>
        public int AppState { get; private set; } = (int) tsAppStates.tsLogon;

        public string UserID { get; private set; } = "";

        public string Server { get; private set; } = "";

        public string PatientID { get; private set; } = "";

        public bool Visible { get; set; }

        public bool AlwaysOnTop { get; set; }

        public int WindowState { get; set; }

        public bool ContinuousReco { get; set; }

        public bool IntegrationState { get; set; }

        public bool AllowLogOff { get; set; } = true;

        public bool AutoSaveReports { get; set; }

        public bool AutoCreateTempOrders { get; set; }

        public bool HasTempOrder
        {
            get { return false; }
        }

        public int CountOrders
        {
            get { lock (orders) return orders.Count; }
        }

        /// <summary>
        /// The order at a 1-based index of the open report; "" outside the list.
        /// </summary>
        public string get_Order(int qIndex)
        {
            lock (orders) return qIndex >= 1 && qIndex <= orders.Count ? orders[qIndex - 1] : "";
        }

        /// <summary>
        /// "NA" for an order TalkStation does not know.
        /// </summary>
        public string get_OrderStatus(string strOrderNumber)
        {
            string status;
            lock (orders) return orderStatus.TryGetValue(strOrderNumber ?? "", out status) ? status : "NA";
        }

        public string get_ReportStatus(string strOrder = "")
        {
            string status;
            lock (orders) return orderStatus.TryGetValue(strOrder ?? "", out status) ? status : "";
        }

        public int Logon(string strUserID, string strPassword, string strServer)
        {
            Record("Logon " + strUserID + " " + strServer);
            UserID = strUserID;
            Server = strServer;
            SetAppState(tsAppStates.tsDictation);
            return 0;
        }

        public int LogOff(bool bAutoLogoff = false)
        {
            Record("LogOff " + bAutoLogoff);
            Close();
            UserID = "";
            SetAppState(tsAppStates.tsLogon);
            return 0;
        }

        /// <summary>
        /// Opens a new report for the orders (separated by "\" or "/").
        /// </summary>
        public int NewReport(string strOrderNumbers)
        {
            Record("NewReport " + strOrderNumbers);
            Open(strOrderNumbers, true);
            return 0;
        }

        public int OpenReport(string strOrderNumber)
        {
            Record("OpenReport " + strOrderNumber);
            Open(strOrderNumber, false);
            return 0;
        }

        public int AddOrders(string strOrderNumbers)
        {
            Record("AddOrders " + strOrderNumbers);
            Open(strOrderNumbers, false);
            return 0;
        }

        public int CloseCurrentReport()
        {
            Record("CloseCurrentReport");
            Close();
            return 0;
        }

        public int SignCurrentReport(string strPassword = "")
        {
            Record("SignCurrentReport");
            SetStatus("Complete");
            RaiseReportState(tsReportStates.tsSigned);
            SignOffOccurrence?.Invoke();
            Close();
            return 0;
        }

        public int SendToCorrectionist()
        {
            Record("SendToCorrectionist");
            string list;
            lock (orders) list = string.Join(",", orders);
            SetStatus("Pending-Correction");
            SendToCorrectionistOccurrence?.Invoke(list);
            Close();
            return 0;
        }

        public void Terminate()
        {
            Record("Terminate");
            orders.Clear();
            UserID = "";
            AppState = (int) tsAppStates.tsStartUp;
            Terminated = true;
        }

        private void Record(string call)
        {
            lock (Calls) Calls.Add(call);
        }

        private void SetAppState(tsAppStates state)
        {
            int value = (int) state;
            AppState = value;
            AppStateChanged?.Invoke(ref value);
        }

        private void Open(string orderNumbers, bool newReport)
        {
            lock (orders)
            {
                if (newReport || orders.Count == 0)
                {
                    orders.Clear();
                    reportId = (++reportNumber).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                foreach (string order in orderNumbers.Split(new[] { '\\', '/', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!orders.Contains(order)) orders.Add(order);
                    orderStatus[order] = "Pending";
                }
            }
            RaiseReportState(tsReportStates.tsOpened);
        }

        private void Close()
        {
            bool wasOpen;
            lock (orders)
            {
                wasOpen = orders.Count > 0;
                orders.Clear();
            }
            if (wasOpen) RaiseReportState(tsReportStates.tsNothing);
        }

        private void SetStatus(string status)
        {
            lock (orders)
            {
                foreach (string order in orders) orderStatus[order] = status;
            }
        }

        private void RaiseReportState(tsReportStates state)
        {
            int value = (int) state;
            string id = reportId;
            ReportStateChangedEx?.Invoke(ref value, ref id);
        }
    }
}
