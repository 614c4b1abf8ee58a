/*
 * Writes performance records through the log4net logger named "PerformanceLogger", one record per
 * begin, step or end of a timed client transaction. The logging methods fill one shared set of
 * ThreadContext properties: date, session TUID, transaction TUID, event type, action, info fields,
 * transaction type and duration. They then emit an event with no message, and its level decides
 * whether it passes the logger's threshold. TUIDs are a prefix built once in the static
 * constructor plus an atomically incremented sequence number. Begin methods keep the current TUID
 * in static fields so later step and end calls carry it. A nested helper holds begin state for
 * some actions and writes both records only when End runs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using log4net;
using log4net.Util;
using System.Management;
using ZenlaDex.Pacs.Instrumentation;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Enables client side logging of events required for client side performance calculations.
	/// </summary>
	public class ClientPerformanceLogger
	{
		// Minimum available info
		public const string UNINITIALIZED_SESSION_TUID = "0000000000-00000000-0";
		// the extra elements are appended to the log
		private const string kDurationPropertyName = "DurationInMS";
		// non-standard log levels used to force the log to be output in a particular way
		private const int kLogLevelNone = 0;
		/// <summary>
		/// Warn, error and fatal all share the value 3, so LogLevel reports 3 for any of them and
		/// LogCurrentContext writes all three at Fatal.
		/// </summary>
		private const int kLogLevelError = 3;
		private const int kLogLevelInfo = 6;
		private const int kLogLevelDebug = 7;
		private const int kLogLevelFatal = 3;
		private const int kLogLevelWarn = 3;
		// Performance logger
		private static readonly ILog sPerfLog = LogManager.GetLogger("PerformanceLogger");
		// Used for performance calculation - TUIDs of generic transactions by type, and the
		// unique identifier per session, assigned when the application start is logged.
		private static readonly Hashtable sGenericTUIDTable = new Hashtable();
		/// <summary>
		/// Stamped on every record; it keeps the placeholder until ApplicationStartBegin assigns a
		/// freshly generated TUID, and as a public field other code can also replace it.
		/// </summary>
		public static string SessionTuid = UNINITIALIZED_SESSION_TUID;
		/// <summary>
		/// Built once by GenerateTUIDPrefix in the static constructor and prepended to every
		/// generated TUID.
		/// </summary>
		protected static string sTUIDPrefix;
		// from 1..n within each session, next to be assigned within UID blocks
		private static long sSequenceNumber;
		// performance transaction helpers
		#region Performance Transaction Helpers
		private static readonly PerformanceLoggerHelper openTextArea = new PerformanceLoggerHelper(ActionType.OPEN_TEXTAREA, TransactionType.Worklist);
		/// <summary>
		/// Each helper instance holds the state of one in-flight transaction for its action, so a
		/// second Begin before End overwrites the first and only the latest pair is written.
		/// </summary>
		private static readonly PerformanceLoggerHelper cyclePatient = new PerformanceLoggerHelper(ActionType.CYCLE_PATIENT, TransactionType.Worklist);
		private static readonly PerformanceLoggerHelper searchPatient = new PerformanceLoggerHelper(ActionType.SEARCH_PATIENT, TransactionType.Worklist);

		/// <summary>
		/// The text area helpers are begun with the shared text area TUID, whereas the worklist
		/// helpers and auto-navigation draw a fresh TUID on each Begin.
		/// </summary>
		private static readonly PerformanceLoggerHelper saveReport = new PerformanceLoggerHelper(ActionType.SAVE_REPORT, TransactionType.TextArea);
		private static readonly PerformanceLoggerHelper validateReport = new PerformanceLoggerHelper(ActionType.VALIDATE_REPORT, TransactionType.TextArea);
		private static readonly PerformanceLoggerHelper onlineDictation = new PerformanceLoggerHelper(ActionType.START_ONLINE_DICTATION, TransactionType.TextArea);
		private static readonly PerformanceLoggerHelper navigateToNextStudy = new PerformanceLoggerHelper(ActionType.AUTO_NAVIGATE_TO_NEXT_STUDY, TransactionType.TextArea);
		#endregion
		/// <summary>
		/// TUID of the latest LogOpenStudyBegin; reused by the image step and LogOpenStudyEnd, and
		/// by all text area records once copied into sTextAreaTUID.
		/// </summary>
		private static string sOpenStudyTUID;
		/// <summary>
		/// When true, LogOpenStudyImageDisplayedStep writes nothing.
		/// </summary>
		private static bool sNavigate = false;
		private static string sCycleTUID;
		private static string sPerfLoginTUID;
		private static string appStartTuid;
		/// <summary>
		/// Zero means no start is pending, and ApplicationStartEnd then writes its record without a
		/// duration.
		/// </summary>
		private static long applicationStartTimestampPrecisionTickCount;
		private static string initializeTuid;
		/// <summary>
		/// Set by InitializeSetNumberOfWorklists and read only when InitializeEnd builds its info
		/// field; it is not reset between initializations.
		/// </summary>
		private static int numWorklists;
		private static long initializeTimestampPrecisionTickCount;
		/// <summary>
		/// Null until a text area begin copies sOpenStudyTUID into it; every text area step and end
		/// method returns silently while it is null.
		/// </summary>
		private static string sTextAreaTUID;

		/// <summary>
		/// Computes the TUID prefix before any static member is used, so even the first
		/// GenerateTUID has its MAC and time parts.
		/// </summary>
		static ClientPerformanceLogger()
		{
			GenerateTUIDPrefix();
		}

		/// <summary>
		/// Emits an event with a null message; the properties placed in ThreadContext just before
		/// travel with it. Level 3 writes at Fatal, which passes unless the logger is off. Level 6
		/// writes at Info and 7 at Debug, and any other value, including 0, writes nothing.
		/// </summary>
		private static void LogCurrentContext(int inLogLevel)
		{
			switch (inLogLevel)
			{
				case kLogLevelFatal:
					sPerfLog.Fatal(null);
					break;
				case kLogLevelInfo:
					sPerfLog.Info(null);
					break;
				case kLogLevelDebug:
					sPerfLog.Debug(null);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Returns the property's text, or defaultIfNotFound when the key is missing or holds null.
		/// </summary>
		private static string GetThreadContextProperty(string key, string defaultIfNotFound = "")
		{
			if (ThreadContext.Properties[key] == null) return defaultIfNotFound;
			return ThreadContext.Properties[key].ToString();
		}

		/// <summary>
		/// Maps the level constants to names; 3 yields "FATAL" even when it came from the warn or
		/// error case, and any unknown value yields "NONE".
		/// </summary>
		private static string GetLogLevelString(int inLogLevel)
		{
			switch (inLogLevel)
			{
				case kLogLevelFatal:
					return "FATAL";
				case kLogLevelInfo:
					return "INFO";
				case kLogLevelDebug:
					return "DEBUG";
				default:
					return "NONE";
			}
		}

		/// <summary>
		/// Returns the DescriptionAttribute text of an enum value and falls back to the member name
		/// when the member has none. For example, ActionType.SAVE_REPORT gives "SAVE_REPORT", while
		/// TransactionType.kTransactionType_NULL, which has no attribute, gives
		/// "kTransactionType_NULL". A null value returns an empty string.
		/// </summary>
		public static string GetEnumValueDescription(object value)
		{
			string description = string.Empty;
			if (value != null)
			{
				Type type = value.GetType();

				try
				{
					// For a number outside the enum, such as (ActionType)99, GetName returns null
					// and GetField(null) throws ArgumentNullException, giving an empty string; a
					// value that is not an enum makes GetName throw ArgumentException, giving
					// value.ToString().
					description = Enum.GetName(type, value);

					FieldInfo fi = type.GetField(description);

					object[] attrs = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
					DescriptionAttribute attr = null;

					// Only the first matching attribute is used, and inherited attributes are not
					// searched because the lookup passes false.
					if (attrs.Length > 0)
					{
						attr = (DescriptionAttribute)attrs[0];
					}

					if (attr != null)
					{
						description = attr.Description;
					}
				}
				catch (ArgumentNullException)
				{
					description = string.Empty;
				}
				catch (ArgumentException)
				{
					description = value.ToString();
				}
			}

			return description;
		}

		/// <summary>
		/// Reports the most verbose level enabled on the performance logger, checked from Debug
		/// downward; a logger at Info gives 6, one at Warn or Error gives 3, and one that is off
		/// gives 0.
		/// </summary>
		public static int LogLevel
		{
			get
			{
				if (sPerfLog.IsDebugEnabled)
				{
					return kLogLevelDebug;
				}
				if (sPerfLog.IsInfoEnabled)
				{
					return kLogLevelInfo;
				}
				if (sPerfLog.IsWarnEnabled)
				{
					return kLogLevelWarn;
				}
				if (sPerfLog.IsErrorEnabled)
				{
					return kLogLevelError;
				}
				if (sPerfLog.IsFatalEnabled)
				{
					return kLogLevelFatal;
				}
				return kLogLevelNone;
			}
		}

		/// <summary>
		/// True whenever any level from Fatal upward is enabled, that is whenever LogLevel is not
		/// 0.
		/// </summary>
		public static bool IsEnabled()
		{
			return LogLevel > kLogLevelNone;
		}

		#region PerformanceLoggerHelper, ActionType and TransactionType definitions
		/// <summary>
		/// The Description text of each member is what GetEnumValueDescription writes into the
		/// Action property; records with no particular action use the first member, which writes
		/// "(null)".
		/// </summary>
		public enum ActionType
		{
			[Description("(null)")]
			kActionType_NULL,
			[Description("ImageDisplayed")]
			ImageDisplayed,
			[Description("IATicketRequest")]
			IATicketRequest,
			[Description("IdentityAgentInitialize")]
			IdentityAgentInitialize,
			[Description("IdentityAgentFinalize")]
			IdentityAgentFinalize,
			[Description("Ready")]
			Ready,
			[Description("START_TO_LOGIN")]
			START_TO_LOGIN,
			[Description("LOGIN_TO_WORKLIST")]
			LOGIN_TO_WORKLIST,
			[Description("TEXT_AREA_INIT")]
			TEXT_AREA_INIT,
			[Description("TEXT_AREA_END")]
			TEXT_AREA_END,
			[Description("PRIORS_DISPLAY_BEGIN")]
			PRIORS_DISPLAY_BEGIN,
			[Description("PRIORS_DISPLAY_END")]
			PRIORS_DISPLAY_END,
			[Description("PRIORS_DISPLAY_STEP")]
			PRIORS_DISPLAY_STEP,
			[Description("REPORT_INFO_BEGIN")]
			REPORT_INFO_BEGIN,
			[Description("REPORT_INFO_STEP")]
			REPORT_INFO_STEP,
			[Description("REPORT_INFO_END")]
			REPORT_INFO_END,
			[Description("ORDER_INFO_BEGIN")]
			ORDER_INFO_BEGIN,
			[Description("ORDER_INFO_END")]
			ORDER_INFO_END,
			[Description("PATIENT_INFO_BEGIN")]
			PATIENT_INFO_BEGIN,
			[Description("PATIENT_INFO_END")]
			PATIENT_INFO_END,
			[Description("STUDY_INFO_BEGIN")]
			STUDY_INFO_BEGIN,
			[Description("STUDY_INFO_END")]
			STUDY_INFO_END,
			[Description("SAVE_REPORT")]
			SAVE_REPORT,
			[Description("VALIDATE_REPORT")]
			VALIDATE_REPORT,
			[Description("START_ONLINE_DICTATION")]
			START_ONLINE_DICTATION,
			[Description("AUTO_NAVIGATE_TO_NEXT_STUDY")]
			AUTO_NAVIGATE_TO_NEXT_STUDY,
			[Description("OPEN_TEXTAREA")]
			OPEN_TEXTAREA,
			[Description("CYCLE_PATIENT")]
			CYCLE_PATIENT,
			[Description("SEARCH_PATIENT")]
			SEARCH_PATIENT,
		};

		/// <summary>
		/// SetLogContext and FillLogProperties store the enum value itself in the Transaction
		/// property, not its Description text.
		/// </summary>
		public enum TransactionType
		{
			/// <summary>
			/// Has no Description attribute, so GetEnumValueDescription would return the member
			/// name for it.
			/// </summary>
			kTransactionType_NULL,
			[Description("Query")]
			Query,
			[Description("Worklist")]
			Worklist,
			[Description("TextArea")]
			TextArea,
			[Description("OpenStudy")]
			OpenStudy,
			[Description("Generic")]
			Generic,
			[Description("Login")]
			Login,
			[Description("AppStart")]
			AppStart,
			[Description("Initialize")]
			Initialize,
			[Description("Cycle")]
			Cycle,
		};

		/// <summary>
		/// Times one action of one transaction type. Begin only records the start tick, TUID, date
		/// and info fields, and End writes the stored begin record followed by an end record
		/// carrying the elapsed milliseconds. Nothing is written if End is never called, and
		/// because the instances are static each holds one open action for the whole process.
		/// </summary>
		class PerformanceLoggerHelper : IDisposable
		{
			private readonly ActionType mAction;
			private readonly TransactionType mTransaction;
			/// <summary>
			/// Zero marks that no Begin is pending; End checks it together with mTUID before
			/// writing anything.
			/// </summary>
			private long mStartTimestampPrecisionTickCount = 0; 
			private string mTUID = null;
			private string mEventType;
			private string mInfoFields;
			private string mLogDate;

			private const string kLogDateName = "LogDate";
			private const string kSessionTUIDName = "SessionTuid";
			private const string kTUIDName = "Tuid";
			private const string kEventTypeName = "EventType";
			private const string kActionName = "Action";
			private const string kInfoFieldsName = "InfoFields";
			private const string kTransactionName = "Transaction";

			public PerformanceLoggerHelper(ActionType inAction, TransactionType inTransaction)
			{
				mAction = inAction;
				mTransaction = inTransaction;
			}

			/// <summary>
			/// Uses a freshly generated TUID, unlike the text area wrappers, which pass the shared
			/// text area TUID through the three-argument overload.
			/// </summary>
			public void Begin(Timestamp inTimestamp)
			{
				Begin(inTimestamp, null, GenerateTUID());
			}
			public void Begin(Timestamp inTimestamp, string infoFields)
			{
				Begin(inTimestamp, infoFields, GenerateTUID());
			}
			public void Begin(Timestamp inTimestamp, string inInfoFields, string inTUID)
			{
				// Kept as a tick count and rebuilt into a Timestamp in End to compute the
				// duration.
				mStartTimestampPrecisionTickCount = inTimestamp.PrecisionTickCount;
				mTUID = inTUID;
				mEventType = GetEnumValueDescription(ZenlaDex.Logging.Action.Begin);
				// Date and time are formatted here because the begin record is only written later,
				// inside End.
				mLogDate = inTimestamp.ToDateString("yyyy.MM.dd") + "|" + inTimestamp.ToTimeString("HH:mm:ss.fff");
				mInfoFields = inInfoFields;
			}

			public void End(Timestamp inTimestamp)
			{
				End(inTimestamp, null);
			}

			/// <summary>
			/// Writes the begin and end records under the same TUID on the calling thread, then
			/// clears the thread's properties and mTUID, so a repeated End without a new Begin
			/// writes nothing. If Begin received a null TUID, as the text area wrappers pass when
			/// no study TUID is known, End returns without writing.
			/// </summary>
			public void End(Timestamp inTimestamp, string inInfoFields)
			{
				/* nothing to log if current TUID or start time is unknown */
				if ((mTUID == null) || (mStartTimestampPrecisionTickCount == 0)) return;

				// first log the begin of the transaction
				FillLogProperties();
				// The begin record goes out with DurationInMS cleared by FillLogProperties.
				FlushLog();

				// now set the log for the end of the transaction and flush
				mLogDate = inTimestamp.ToDateString("yyyy.MM.dd") + "|" + inTimestamp.ToTimeString("HH:mm:ss.fff");
				// Only event type, date and info fields change for the end record; TUID, action
				// and transaction stay the same, which pairs the two records.
				mEventType = GetEnumValueDescription(ZenlaDex.Logging.Action.End);
				mInfoFields = inInfoFields;
				FillLogProperties();

				// The duration must be set after FillLogProperties, which clears DurationInMS. For
				// example, if ElapsedTimeInMilliseconds returns 250, the end record carries
				// DurationInMS "250", formatted with the invariant culture.
				using (Timestamp startTimestamp = new Timestamp(mStartTimestampPrecisionTickCount))
				{
					long duration = inTimestamp.ElapsedTimeInMilliseconds(startTimestamp);
					ThreadContext.Properties[kDurationPropertyName] = duration.ToString(CultureInfo.InvariantCulture);
				}
				// Clearing the tick count, together with mTUID cleared below, makes any second End
				// return at the guard.
				mStartTimestampPrecisionTickCount = 0;
				FlushLog();

				// clear the logging state after the end of the transaction has been logged
				ClearPerformanceActionState();
			}

			private void FlushLog()
			{
				ClientPerformanceLogger.LogCurrentContext(kLogLevelFatal);
			}

			/// <summary>
			/// Nulls every property this helper sets, so later records on the same thread do not
			/// inherit stale values.
			/// </summary>
			private void ClearPerformanceActionState()
			{
				ThreadContext.Properties[kLogDateName] = null;
				ThreadContext.Properties[kSessionTUIDName] = null;
				ThreadContext.Properties[kTUIDName] = null;
				ThreadContext.Properties[kEventTypeName] = null;
				ThreadContext.Properties[kActionName] = null;
				ThreadContext.Properties[kInfoFieldsName] = null;
				ThreadContext.Properties[kTransactionName] = null;
				ThreadContext.Properties[kDurationPropertyName] = null;

				// With mTUID null, the guard in End rejects any further End until the next Begin.
				mTUID = null;
			}

			private void FillLogProperties()
			{
				ThreadContext.Properties[kLogDateName] = mLogDate;
				ThreadContext.Properties[kSessionTUIDName] = SessionTuid;
				ThreadContext.Properties[kTUIDName] = mTUID;
				ThreadContext.Properties[kEventTypeName] = mEventType;
				ThreadContext.Properties[kActionName] = mAction;
				ThreadContext.Properties[kInfoFieldsName] = mInfoFields;
				ThreadContext.Properties[kTransactionName] = mTransaction;
				// Cleared so a begin record never carries a duration left over from an earlier
				// record on the thread; End sets it again afterwards for the end record.
				ThreadContext.Properties[kDurationPropertyName] = null;
			}

			public void Dispose()
			{

			}

		}
		#endregion

		#region Generic Helper methods

		/// <summary>
		/// Resolves the action enum to its Description text and forwards to the string overload;
		/// LogCycleStep, LoginStep and the generic methods call that overload directly with free
		/// text.
		/// </summary>
		private static void SetLogContext(Timestamp inTimestamp, string inTUID, string inMethodTUID, string inEvent, TransactionType inTransaction, ActionType inAction, string inInfoFields)
		{
			SetLogContext(inTimestamp, inTUID, inMethodTUID, inEvent, inTransaction, GetEnumValueDescription(inAction), inInfoFields);
		}

		/// <summary>
		/// Overwrites every performance property on the current thread, including MethodTuid, and
		/// clears DurationInMS, so the log call that follows on this same thread sees only this
		/// record's values.
		/// </summary>
		private static void SetLogContext(Timestamp inTimestamp, string inTUID, string inMethodTUID, string inEvent, TransactionType inTransaction, string inAction, string inInfoFields)
		{
			ThreadContext.Properties["LogDate"] = inTimestamp.ToDateString("yyyy.MM.dd") + "|" + inTimestamp.ToTimeString("HH:mm:ss.fff");
			ThreadContext.Properties["SessionTuid"] = SessionTuid;
			ThreadContext.Properties["Tuid"] = inTUID;
			ThreadContext.Properties["MethodTuid"] = inMethodTUID;
			ThreadContext.Properties["EventType"] = inEvent;
			ThreadContext.Properties["Action"] = inAction;
			ThreadContext.Properties["InfoFields"] = inInfoFields;
			ThreadContext.Properties["Transaction"] = inTransaction;
			// Any duration must be set after this call, as ApplicationStartEnd and InitializeEnd
			// do.
			ThreadContext.Properties[kDurationPropertyName] = null;
		}

		/// <summary>
		/// Generates a prefix consisting of the MAC address of the first IP-enabled network 
		/// adapter (without ':' separators and leading zeros) and the number of seconds 
		/// since 1970-01-01 UTC in hexadecimal, each followed by '-'.
		/// </summary>
		private static void GenerateTUIDPrefix()
		{
			sTUIDPrefix = null;
			string localIPAddress = null;
			try
			{
				ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
				ManagementObjectCollection moc = mc.GetInstances();
				// Takes the first IP-enabled adapter whose MacAddress is non-empty, removes the
				// colons, strips leading zeros and stops looking.
				foreach (ManagementObject mo in moc)
				{
					if (((bool)mo["IPEnabled"]))
					{
						localIPAddress = mo["MacAddress"].ToString();
						if (localIPAddress.Length != 0)
						{
							localIPAddress = localIPAddress.Replace(":", "").TrimStart('0');
							break;
						}
					}
				}
				if (!string.IsNullOrEmpty(localIPAddress))
					sPerfLog.Debug("GenerateTUIDPrefix: mac address is " + localIPAddress);
			}
			catch (Exception ex)
			{
				sPerfLog.Error("GenerateTUIDPrefix: cannot get mac address", ex);
			}
			// Reached only when no MacAddress value was read, for example when no adapter is
			// IP-enabled or the query threw first; the prefix then starts with "UNKNOWN_MAC".
			if (localIPAddress == null)
			{
				localIPAddress = "UNKNOWN_MAC";
				sPerfLog.Error("GenerateTUIDPrefix: no MAC address found, defaulting to '" + localIPAddress + "'");
			}
			// Seconds since the Unix epoch in UTC, truncated to int and printed in upper-case hex;
			// 4096 seconds, for example, would appear as "1000". Because this is fixed at startup,
			// TUIDs from separate runs on one machine differ in this part.
			TimeSpan ts = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0);
			// The result has the form "<mac>-<hex seconds>-"; GenerateTUID appends the sequence
			// number, so the seventh TUID would read "<mac>-1000-7" in the example above.
			sTUIDPrefix = string.Format("{0}-{1:X}-", localIPAddress, (int)ts.TotalSeconds);
		}

		/// <summary>
		/// Every call consumes a sequence number, so TUIDs generated within one process are
		/// distinct.
		/// </summary>
		public static string GenerateTUID()
		{
			return sTUIDPrefix + GetNextSequenceNumber();
		}

		/// <summary>
		/// Interlocked.Increment gives concurrent callers different numbers; the counter starts at
		/// 0, so the first TUID ends in "1", and it is not reset when a new session TUID is
		/// assigned.
		/// </summary>
		protected static string GetNextSequenceNumber()
		{
			return Interlocked.Increment(ref sSequenceNumber).ToString(CultureInfo.InvariantCulture);
		}
		#endregion

		#region Transaction-specific methods
		/// <summary>
		/// Uses the caller's query ID as the TUID, so the begin and end records pair only if
		/// LogQueryEnd receives the same ID.
		/// </summary>
		public static void LogQueryBegin(Timestamp inTimestamp, string inQueryID)
		{
			SetLogContext(
				inTimestamp,
				inQueryID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Query,
				ActionType.kActionType_NULL,
				null);

			LogCurrentContext(kLogLevelFatal);
		}

		public static void LogQueryEnd(Timestamp inTimestamp, string inQueryID, int inGridItemsCount)
		{
			// For example, 42 grid items produce the info field "gridItems=42".
			string info = "gridItems=" + inGridItemsCount;
			SetLogContext(
				inTimestamp,
				inQueryID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Query,
				ActionType.kActionType_NULL,
				info);

			LogCurrentContext(kLogLevelFatal);
		}

		public static void LogWorklistBegin(Timestamp inTimestamp, string inTUID, string inQueryID, string inAETitle, string workListType)
		{
			// The caller supplies the TUID that pairs begin and end; the info field reads like
			// "aeTitle=A;queryId=Q;workListType=T", and the end record adds a leading "count=n;".
			string info = "aeTitle=" + inAETitle + ";queryId=" + inQueryID + ";workListType=" + workListType;
			SetLogContext(
				inTimestamp,
				inTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Worklist,
				ActionType.kActionType_NULL,
				info);

			LogCurrentContext(kLogLevelFatal);
		}

		public static void LogWorklistEnd(Timestamp inTimestamp, string inTUID, string inQueryID, int inCount, string inAETitle, string workListType)
		{
			string info = "count=" + inCount + ";aeTitle=" + inAETitle + ";queryId=" + inQueryID + ";workListType=" + workListType; ;
			SetLogContext(
				inTimestamp,
				inTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Worklist,
				ActionType.kActionType_NULL,
				info);

			LogCurrentContext(kLogLevelFatal);
		}

		/// <summary>
		/// These wrappers forward to the openTextArea helper; nothing is written at Begin, and both
		/// records appear when the matching End runs.
		/// </summary>
		public static void WorkListOpenTextAreaBegin(Timestamp inTimestamp)
		{
			openTextArea.Begin(inTimestamp);
		}

		public static void WorkListOpenTextAreaBegin(Timestamp inTimestamp, string inInfoFields)
		{
			openTextArea.Begin(inTimestamp, inInfoFields);
		}

		public static void WorkListOpenTextAreaEnd(Timestamp inTimestamp)
		{
			openTextArea.End(inTimestamp);
		}

		public static void WorkListOpenTextAreaEnd(Timestamp inTimestamp, string inInfoFields)
		{
			openTextArea.End(inTimestamp, inInfoFields);
		}

		public static void WorkListCyclePatientBegin(Timestamp inTimestamp)
		{
			cyclePatient.Begin(inTimestamp);
		}

		public static void WorkListCyclePatientBegin(Timestamp inTimestamp, string inInfoFields)
		{
			cyclePatient.Begin(inTimestamp, inInfoFields);
		}

		public static void WorkListCyclePatientEnd(Timestamp inTimestamp)
		{
			cyclePatient.End(inTimestamp);
		}

		public static void WorkListCyclePatientEnd(Timestamp inTimestamp, string inInfoFields)
		{
			cyclePatient.End(inTimestamp, inInfoFields);
		}

		public static void WorkListSearchPatientBegin(Timestamp inTimestamp)
		{
			searchPatient.Begin(inTimestamp);
		}

		public static void WorkListSearchPatientBegin(Timestamp inTimestamp, string inInfoFields)
		{
			searchPatient.Begin(inTimestamp, inInfoFields);
		}

		public static void WorkListSearchPatientEnd(Timestamp inTimestamp)
		{
			searchPatient.End(inTimestamp);
		}

		public static void WorkListSearchPatientEnd(Timestamp inTimestamp, string inInfoFields)
		{
			searchPatient.End(inTimestamp, inInfoFields);
		}

		/// <summary>
		/// Read only by LogOpenStudyImageDisplayedStep, where true suppresses the image-displayed
		/// record.
		/// </summary>
		public static bool Navigate
		{
			get { return sNavigate; }
			set { sNavigate = value; }
		}

		/// <summary>
		/// Replaces sOpenStudyTUID with a new TUID; the next text area begin copies it into
		/// sTextAreaTUID, so the text area records join this study.
		/// </summary>
		public static void LogOpenStudyBegin(Timestamp inTimestamp, string infoFields)
		{
			sOpenStudyTUID = GenerateTUID();
			SetLogContext(
				inTimestamp,
				sOpenStudyTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.OpenStudy,
				ActionType.kActionType_NULL,
				infoFields);

			LogCurrentContext(kLogLevelFatal);
		}

		public static void LogOpenStudyBegin(Timestamp inTimestamp)
		{
			sOpenStudyTUID = GenerateTUID();
			SetLogContext(
				inTimestamp,
				sOpenStudyTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.OpenStudy,
				ActionType.kActionType_NULL,
				null);

			LogCurrentContext(kLogLevelFatal);
		}


		/// <summary>
		/// Reuses sOpenStudyTUID without clearing it, so later image steps and text area calls
		/// still carry it; if no open-study begin has run, the TUID is null.
		/// </summary>
		public static void LogOpenStudyEnd(Timestamp inTimestamp, string infoFields)
		{
			SetLogContext(
				inTimestamp,
				sOpenStudyTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.OpenStudy,
				ActionType.kActionType_NULL,
				infoFields);

			LogCurrentContext(kLogLevelFatal);
		}

		/// <summary>
		/// Writes a Step with action ImageDisplayed under the current open-study TUID unless
		/// Navigate is true.
		/// </summary>
		public static void LogOpenStudyImageDisplayedStep(Timestamp inTimestamp, string inInfoFields)
		{
			if (!sNavigate)
			{
				SetLogContext(
					inTimestamp,
					sOpenStudyTUID,
					null,
					GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
					TransactionType.OpenStudy,
					ActionType.ImageDisplayed,
					inInfoFields);

				LogCurrentContext(kLogLevelFatal);
			}
		}

		/// <summary>
		/// Starts a new cycle TUID; LogCycleStep and LogCycleEnd use whatever TUID the last call
		/// here left behind.
		/// </summary>
		public static void LogCycleBegin(Timestamp inTimestamp)
		{
			sCycleTUID = GenerateTUID();
			SetLogContext(
				inTimestamp,
				sCycleTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Cycle,
				ActionType.kActionType_NULL,
				null);

			LogCurrentContext(kLogLevelFatal);
		}

		/// <summary>
		/// The step name is written verbatim as the Action value, with no Description lookup.
		/// </summary>
		public static void LogCycleStep(Timestamp inTimestamp, string inStep)
		{
			SetLogContext(
				inTimestamp,
				sCycleTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.Cycle,
				inStep,
				null);

			LogCurrentContext(kLogLevelFatal);
		}

		public static void LogCycleEnd(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sCycleTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Cycle,
				ActionType.kActionType_NULL,
				null); 

			LogCurrentContext(kLogLevelFatal);
		}

		/// <summary>
		/// Keeps one open TUID per type name in sGenericTUIDTable and logs at Info, so generic
		/// records appear only when Info or Debug is enabled.
		/// </summary>
		public static void LogGenericBegin(Timestamp inTimestamp, string inType)
		{
			// The TUID is drawn before the empty-type check, so a null or empty type still
			// advances the sequence while writing nothing.
			string new_key = GenerateTUID();
			if (inType == null || inType.Equals(""))
			{
				return;
			}
			// A repeated begin for the same type replaces the stored TUID, so the earlier begin
			// can no longer be closed.
			if (!sGenericTUIDTable.Contains(inType))
			{
				sGenericTUIDTable.Add(inType, new_key);
			}
			else
			{
				sGenericTUIDTable[inType] = new_key;
			}
			SetLogContext(
				inTimestamp,
				new_key,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Generic,
				inType,
				null);

			LogCurrentContext(kLogLevelInfo);
		}

		/// <summary>
		/// Logs the end under the TUID stored for the type and removes the entry; an unknown, null
		/// or empty type writes nothing, and so does a second end for the same type.
		/// </summary>
		public static void LogGenericEnd(Timestamp inTimestamp, string inType)
		{
			if (inType == null || inType.Equals(""))
			{
				return;
			}
			if (!sGenericTUIDTable.Contains(inType))
			{
				return;
			}
			string method_key = (string)sGenericTUIDTable[inType];
			sGenericTUIDTable.Remove(inType);
			SetLogContext(
				inTimestamp,
				method_key,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Generic,
				inType,
				null);

			LogCurrentContext(kLogLevelInfo);
		}

		/// <summary>
		/// Steps for a type with no open begin are still written, under the literal TUID
		/// "NULL.TUID", so they are kept but unpaired; otherwise the step carries the open TUID
		/// with generic_info as its info field.
		/// </summary>
		public static void LogGenericEventStep(Timestamp inTimestamp, string inType, string generic_info)
		{
			if (inType == null || inType.Equals("") || !sGenericTUIDTable.Contains(inType))
			{
				SetLogContext(
					inTimestamp,
					"NULL.TUID",
					null,
					GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
					TransactionType.Generic,
					inType,
					generic_info);

				LogCurrentContext(kLogLevelInfo);
				return;
			}
			string method_key = (string)sGenericTUIDTable[inType];
			string key = generic_info;
			SetLogContext(
				inTimestamp,
				method_key,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.Generic,
				inType,
				key);

			LogCurrentContext(kLogLevelInfo);
		}
		#endregion

		#region Login
		/// <summary>
		/// Each login method calls sPerfLog.Fatal directly, which has the same effect as
		/// LogCurrentContext(kLogLevelFatal). All of them carry sPerfLoginTUID, so LoginBegin must
		/// run first, or the records carry a null TUID or the previous login's TUID.
		/// </summary>
		public static void LoginBegin(Timestamp inTimestamp)
		{
			sPerfLoginTUID = GenerateTUID();
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Login,
				ActionType.kActionType_NULL,
				null);

			sPerfLog.Fatal(null);
		}

		/// <summary>
		/// The ticket request and identity agent pairs are sub-intervals of the login, told apart
		/// by their Action value within the same login TUID.
		/// </summary>
		public static void LoginIATicketRequestStart(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Login,
				ActionType.IATicketRequest,
				null);

			sPerfLog.Fatal(null);
		}

		public static void LoginIATicketRequestEnd(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Login,
				ActionType.IATicketRequest,
				null);

			sPerfLog.Fatal(null);
		}

		public static void LoginIdentityAgentInitializeStart(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Login,
				ActionType.IdentityAgentInitialize,
				null);

			sPerfLog.Fatal(null);
		}

		public static void LoginIdentityAgentInitializeEnd(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Login,
				ActionType.IdentityAgentInitialize,
				null);

			sPerfLog.Fatal(null);
		}

		public static void LoginIdentityAgentFinalizeStart(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Login,
				ActionType.IdentityAgentFinalize,
				null);

			sPerfLog.Fatal(null);
		}

		public static void LoginIdentityAgentFinalizeEnd(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Login,
				ActionType.IdentityAgentFinalize,
				null);

			sPerfLog.Fatal(null);
		}

		/// <summary>
		/// Marks the ready point as a Step rather than an end; only LoginEnd closes the login.
		/// </summary>
		public static void LoginReady(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.Login,
				ActionType.Ready,
				null);

			sPerfLog.Fatal(null);
		}

		/// <summary>
		/// The step name goes verbatim into Action.
		/// </summary>
		public static void LoginStep(Timestamp inTimestamp, string inStep)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.Login,
				inStep,
				null);

			sPerfLog.Fatal(null);
		}

		/// <summary>
		/// sPerfLoginTUID is not cleared, so login steps logged after this still use the finished
		/// login's TUID.
		/// </summary>
		public static void LoginEnd(Timestamp inTimestamp)
		{
			SetLogContext(
				inTimestamp,
				sPerfLoginTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Login,
				ActionType.kActionType_NULL,
				null);

			sPerfLog.Fatal(null);
		}
		#endregion

		#region Application Start, Initialize, Worklist
		/// <summary>
		/// Starts a new session: SessionTuid takes one TUID and the start transaction the next.
		/// With the counter at 0, the session TUID ends in "-1" and the start TUID in "-2", and
		/// every later record carries this SessionTuid.
		/// </summary>
		public static void ApplicationStartBegin(Timestamp inTimestamp)
		{
			SessionTuid = GenerateTUID();

			appStartTuid = GenerateTUID();
			// Kept so ApplicationStartEnd can compute the start-to-login duration.
			applicationStartTimestampPrecisionTickCount = inTimestamp.PrecisionTickCount;
			SetLogContext(
				inTimestamp,
				appStartTuid,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.AppStart,
				ActionType.START_TO_LOGIN,
				null);

			sPerfLog.Fatal(null);
		}

		public static void ApplicationStartEnd(Timestamp inTimestamp)
		{
			// Without a pending start nothing is written.
			if (appStartTuid == null) return;

			SetLogContext(
				inTimestamp,
				appStartTuid,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.AppStart,
				ActionType.START_TO_LOGIN,
				null);

			// The duration is set after SetLogContext because that call clears DurationInMS; a
			// zero tick count means the start time is unknown, and the end record then goes out
			// without a duration.
			if (applicationStartTimestampPrecisionTickCount != 0)
			{
				using (Timestamp startTimestamp = new Timestamp(applicationStartTimestampPrecisionTickCount))
				{
					long duration = inTimestamp.ElapsedTimeInMilliseconds(startTimestamp);
					ThreadContext.Properties[kDurationPropertyName] = duration.ToString(CultureInfo.InvariantCulture);
					applicationStartTimestampPrecisionTickCount = 0;
				}
			}

			sPerfLog.Fatal(null);
			// Clearing makes any further ApplicationStartEnd return at the guard until
			// ApplicationStartBegin runs again.
			appStartTuid = null;
		}

		/// <summary>
		/// Same pattern as the application start, covering login to worklist: stores a TUID and a
		/// tick count for InitializeEnd.
		/// </summary>
		public static void InitializeBegin(Timestamp inTimestamp)
		{
			initializeTuid = GenerateTUID();
			initializeTimestampPrecisionTickCount = inTimestamp.PrecisionTickCount;
			SetLogContext(
				inTimestamp,
				initializeTuid,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.Initialize,
				ActionType.LOGIN_TO_WORKLIST,
				null);

			sPerfLog.Fatal(null);
		}

		/// <summary>
		/// May be called at any time before InitializeEnd; the last value set is the one that end
		/// reports.
		/// </summary>
		public static void InitializeSetNumberOfWorklists(int inNumWorklists)
		{
			numWorklists = inNumWorklists;
		}

		public static void InitializeEnd(Timestamp inTimestamp)
		{
			if (initializeTuid == null) return;

			// For example, 3 worklists give "numberOfWorklist=3".
			string info = "numberOfWorklist=" + numWorklists;

			SetLogContext(
				inTimestamp,
				initializeTuid,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.Initialize,
				ActionType.LOGIN_TO_WORKLIST,
				info);

			// Same ordering as ApplicationStartEnd: the duration is set after SetLogContext, and
			// the tick count is reset so it is used only once.
			if (initializeTimestampPrecisionTickCount != 0)
			{
				using (Timestamp startTimestamp = new Timestamp(initializeTimestampPrecisionTickCount))
				{
					long duration = inTimestamp.ElapsedTimeInMilliseconds(startTimestamp);
					ThreadContext.Properties[kDurationPropertyName] = duration.ToString(CultureInfo.InvariantCulture);
					initializeTimestampPrecisionTickCount = 0;
				}
			}

			sPerfLog.Fatal(null);

			initializeTuid = null;
		}
		#endregion

		#region Text Area info
		/// <summary>
		/// Afterwards the text area step and end methods write nothing, and text area begins leave
		/// sTextAreaTUID null until LogOpenStudyBegin supplies a new study TUID.
		/// </summary>
		public static void ResetTextAreaOpenstudyTUIDs()
		{
			sTextAreaTUID = null;
			sOpenStudyTUID = null;
		}

		public static void TextAreaBegin(Timestamp inTimestamp, string inInfoFields)
		{
			// The condition amounts to the two TUIDs differing, so whenever an open-study TUID
			// exists the text area TUID becomes it. With no open study, the previous text area
			// TUID is kept, and the begin record is written even if that TUID is null.
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.TextArea,
				ActionType.kActionType_NULL,
				inInfoFields);
			// Fatal level, so the text area begin is written whenever logging is on, while the
			// detailed steps below use Info.
			LogCurrentContext(kLogLevelFatal);
		}

		public static void TextAreaInitBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Begin),
				TransactionType.TextArea,
				ActionType.TEXT_AREA_INIT,
				inInfoFields);
			LogCurrentContext(kLogLevelFatal);
		}

		public static void TextAreaInitEnd(Timestamp inTimestamp, string inInfoFields)
		{
			// Requires a prior text area begin that set sTextAreaTUID; the end carries action
			// TEXT_AREA_END to pair with TEXT_AREA_INIT.
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.End),
				TransactionType.TextArea,
				ActionType.TEXT_AREA_END,
				inInfoFields);

			LogCurrentContext(kLogLevelFatal);
		}

		/// <summary>
		/// Despite the method name, the record's event type is Step, and the BEGIN and END actions
		/// mark the interval; at Info level it is written only when Info or Debug is enabled.
		/// </summary>
		public static void TextAreaPriorsDisplayBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.PRIORS_DISPLAY_BEGIN,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaPriorsDisplayStep(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.PRIORS_DISPLAY_STEP,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaPriorsDisplayEnd(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.PRIORS_DISPLAY_END,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		/// <summary>
		/// The report, order and study info methods follow the same form: silent without a text
		/// area TUID, and written as Info-level Steps whose action names the point reached.
		/// </summary>
		public static void TextAreaReportInfoBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.REPORT_INFO_BEGIN,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaReportInfo(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.REPORT_INFO_STEP,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaReportInfoEnd(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.REPORT_INFO_END,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaOrderInfoBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.ORDER_INFO_BEGIN,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaOrderInfoEnd(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.ORDER_INFO_END,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaStudyInfoBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.STUDY_INFO_BEGIN,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}

		public static void TextAreaStudyInfoEnd(Timestamp inTimestamp, string inInfoFields)
		{
			if (sTextAreaTUID == null)
				return;

			SetLogContext(
				inTimestamp,
				sTextAreaTUID,
				null,
				GetEnumValueDescription(ZenlaDex.Logging.Action.Step),
				TransactionType.TextArea,
				ActionType.STUDY_INFO_END,
				inInfoFields);
			LogCurrentContext(kLogLevelInfo);
		}


		/// <summary>
		/// Syncs the text area TUID with the open study, then hands it to the saveReport helper; if
		/// both are null, the helper's End later writes nothing for this save.
		/// </summary>
		public static void TextAreaSaveReportBegin(Timestamp inTimestamp)
		{
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			saveReport.Begin(inTimestamp, null, sTextAreaTUID);
		}

		public static void TextAreaSaveReportBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			saveReport.Begin(inTimestamp, inInfoFields, sTextAreaTUID);
		}

		/// <summary>
		/// Writes both the save begin and end records, with DurationInMS, during this call.
		/// </summary>
		public static void TextAreaSaveReportEnd(Timestamp inTimestamp)
		{
			saveReport.End(inTimestamp);
		}

		public static void TextAreaSaveReportEnd(Timestamp inTimestamp, string inInfoFields)
		{
			saveReport.End(inTimestamp, inInfoFields);
		}

		/// <summary>
		/// Same TUID sync as the save-report begin, then hands the TUID to the validateReport
		/// helper.
		/// </summary>
		public static void TextAreaValidateReportBegin(Timestamp inTimestamp)
		{
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			validateReport.Begin(inTimestamp, null, sTextAreaTUID);
		}

		public static void TextAreaValidateReportBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			validateReport.Begin(inTimestamp, inInfoFields, sTextAreaTUID);
		}

		public static void TextAreaValidateReportEnd(Timestamp inTimestamp)
		{
			validateReport.End(inTimestamp);
		}

		public static void TextAreaValidateReportEnd(Timestamp inTimestamp, string inInfoFields)
		{
			validateReport.End(inTimestamp, inInfoFields);
		}

		/// <summary>
		/// Same TUID sync as the save-report begin, then hands the TUID to the onlineDictation
		/// helper.
		/// </summary>
		public static void TextAreaOnlineDictationBegin(Timestamp inTimestamp)
		{
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			onlineDictation.Begin(inTimestamp, null, sTextAreaTUID);
		}

		public static void TextAreaOnlineDictationBegin(Timestamp inTimestamp, string inInfoFields)
		{
			if (sOpenStudyTUID != null)
			{
				// If textareaTUID is not set or it's not the same as the openStudyTUID,
				// use the latest openStudyTUID from LogOpenStudyBegin
				if ((sTextAreaTUID == null) || ((sTextAreaTUID != null) && (!sTextAreaTUID.Equals(sOpenStudyTUID))))
				{
					sTextAreaTUID = sOpenStudyTUID;
				}
			}

			onlineDictation.Begin(inTimestamp, inInfoFields, sTextAreaTUID);
		}

		public static void TextAreaOnlineDictationEnd(Timestamp inTimestamp)
		{
			onlineDictation.End(inTimestamp);
		}

		public static void TextAreaOnlineDictationEnd(Timestamp inTimestamp, string inInfoFields)
		{
			onlineDictation.End(inTimestamp, inInfoFields);
		}

		/// <summary>
		/// Unlike the other text area actions, auto-navigation draws a fresh TUID rather than using
		/// the study TUID.
		/// </summary>
		public static void TextAreaAutoNavigateToNextStudyBegin(Timestamp inTimestamp)
		{
			navigateToNextStudy.Begin(inTimestamp);
		}

		public static void TextAreaAutoNavigateToNextStudyBegin(Timestamp inTimestamp, string inInfoFields)
		{
			navigateToNextStudy.Begin(inTimestamp, inInfoFields);
		}

		public static void TextAreaAutoNavigateToNextStudyEnd(Timestamp inTimestamp)
		{
			navigateToNextStudy.End(inTimestamp);
		}

		public static void TextAreaAutoNavigateToNextStudyEnd(Timestamp inTimestamp, string inInfoFields)
		{
			navigateToNextStudy.End(inTimestamp, inInfoFields);
		}
		#endregion
	}
}
