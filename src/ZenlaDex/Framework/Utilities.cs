using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using log4net;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework.Formatting;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Licensing.DistributedLMServer.Core;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Helpers the client's parts share: the platform check at start, the display formats of DICOM
	/// data (dates, times, names, ages...), and small conversions.
	/// </summary>
	public static class Utilities
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Utilities));

		/// <summary>
		/// What a work list asks of the cycle button.
		/// </summary>
		public enum CycleButtonRequestTypes
		{
			ClearCycleWorklist
		}

		/// <summary>
		/// How a DICOM person name (Last^First^Middle^Prefix^Suffix) is shown.
		/// </summary>
		public enum FormatNameOption
		{
			/// <summary>Every part, last name first: "Last, First, Middle, Prefix, Suffix".</summary>
			Complete,
			/// <summary>Every part, first name first: "Prefix First Middle Last Suffix".</summary>
			CompleteFirstToLast,
			/// <summary>"First Last".</summary>
			FirstLast,
			/// <summary>"First M. Last".</summary>
			FirstMiddleInitialLast,
			/// <summary>"First Middle Last".</summary>
			FirstMiddleLast,
			/// <summary>"Last First".</summary>
			LastFirst,
			/// <summary>"Last, First".</summary>
			LastComma
		}

		#region Platform

		/// <summary>
		/// True on the platforms the client runs on: Windows NT 6.1 (Windows 7) or later, and Unix
		/// under Mono, where the Windows calls the client makes go to the build's stand-ins.
		/// </summary>
		public static bool CanIRunOnThisOs()
		{
			OperatingSystem os = Environment.OSVersion;
			switch (os.Platform)
			{
				case PlatformID.Win32NT:
					return os.Version >= new Version(6, 1);
				case PlatformID.Unix:
					return Type.GetType("Mono.Runtime") != null;
				default:
					return false;
			}
		}

		/// <summary>
		/// Tells the user the operating system is not supported.
		/// </summary>
		public static void DisplayUnsupportedOsMessageBox()
		{
			log.Error("DisplayUnsupportedOsMessageBox: unsupported operating system " + Environment.OSVersion);
			MessageBox.Show(LR.GetString("LR_UNSUPPORTED_OS"), LR.GetString("LR_ERROR_OCCURRED"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#endregion

		#region Display formats

		/// <summary>
		/// A DICOM date (yyyyMMdd) as a short date of the current culture; other text unchanged.
		/// </summary>
		public static string FormatDate(string dicomDate)
		{
			if (string.IsNullOrEmpty(dicomDate))
				return string.Empty;

			DateTime date;
			string trimmed = dicomDate.Trim();
			if (trimmed.Length >= 8 && DateTime.TryParseExact(trimmed.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return date.ToShortDateString();
			return dicomDate;
		}

		/// <summary>
		/// A DICOM time (HHmm, HHmmss or HHmmss.ffffff) as a short time of the current culture;
		/// other text unchanged.
		/// </summary>
		public static string FormatTime(string dicomTime)
		{
			if (string.IsNullOrEmpty(dicomTime))
				return string.Empty;

			TimeSpan time;
			if (TryParseDicomTime(dicomTime, out time))
				return FormatTime(DateTime.Today.Add(time));
			return dicomTime;
		}

		/// <summary>
		/// The time of day as a short time of the current culture.
		/// </summary>
		public static string FormatTime(DateTime dateTime)
		{
			return dateTime.ToShortTimeString();
		}

		/// <summary>
		/// A DICOM person name shown complete, last name first.
		/// </summary>
		public static string FormatName(string dicomName)
		{
			if (string.IsNullOrEmpty(dicomName))
				return string.Empty;
			return new DicomNameFormatter().Format(dicomName);
		}

		/// <summary>
		/// A DICOM person name shown as the option says.
		/// </summary>
		public static string FormatName(string dicomName, FormatNameOption option)
		{
			if (string.IsNullOrEmpty(dicomName))
				return string.Empty;

			// Only the single byte group of the name is shown.
			string name = dicomName.Split('=')[0];
			string[] parts = name.Split('^');
			string last = Part(parts, 0), first = Part(parts, 1), middle = Part(parts, 2), prefix = Part(parts, 3), suffix = Part(parts, 4);

			switch (option)
			{
				case FormatNameOption.CompleteFirstToLast:
					return Join(" ", prefix, first, middle, last, suffix);
				case FormatNameOption.FirstLast:
					return Join(" ", first, last);
				case FormatNameOption.FirstMiddleInitialLast:
					return Join(" ", first, middle.Length > 0 ? middle.Substring(0, 1) + "." : string.Empty, last);
				case FormatNameOption.FirstMiddleLast:
					return Join(" ", first, middle, last);
				case FormatNameOption.LastFirst:
					return Join(" ", last, first);
				case FormatNameOption.LastComma:
					return Join(", ", last, first);
				default:
					return FormatName(dicomName);
			}
		}

		/// <summary>
		/// The raw value shown in the format of its data type.
		/// </summary>
		public static string FormatData(DataTypes dataType, string rawData)
		{
			return FormatData(dataType, string.Empty, rawData);
		}

		/// <summary>
		/// The raw value of the attribute shown in the format of its data type.
		/// </summary>
		public static string FormatData(DataTypes dataType, string attributeName, string rawData)
		{
			if (rawData == null)
				return string.Empty;

			switch (dataType)
			{
				case DataTypes.Name:
					return FormatName(rawData);
				case DataTypes.Date:
					return FormatDate(rawData);
				case DataTypes.Time:
					return FormatTime(rawData);
				case DataTypes.Sex:
					return new DicomSexFormatter().Format(rawData);
				case DataTypes.Age:
					return new AgeFormatter().Format(rawData);
				case DataTypes.DicomAge:
					return new DicomAgeFormatter().Format(rawData);
				case DataTypes.PacsStatusCode:
					return new PacsStudyStatusFormatter().Format(rawData);
				case DataTypes.UnixDateTime:
				case DataTypes.DateTimeVerified:
					// study.date_time_verified holds the verification time in Unix seconds.
					return new UnixTimestampFormatter().Format(rawData);
				case DataTypes.LossyCompressedStatus:
					return new LossyCompressedFormatter().Format(rawData);
				case DataTypes.Priority:
					return new StudyPriorityFormatter().Format(rawData);
				default:
					return rawData;
			}
		}

		/// <summary>
		/// An age in days as the largest whole unit (years, months, weeks or days).
		/// </summary>
		public static string ConvertAgeForDisplay(int days)
		{
			return new AgeFormatter().Format(days.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// An age in the unit (hours, days, weeks, months, years) in days.
		/// </summary>
		public static int ConvertAgeToDays(DateUnit unit, int value)
		{
			switch (unit)
			{
				case DateUnit.Hours: return value / 24;
				case DateUnit.Weeks: return value * 7;
				case DateUnit.Months: return value * 30;
				case DateUnit.Years: return value * 365;
				default: return value;
			}
		}

		/// <summary>
		/// True when the age range in days is exactly one whole unit, as ConstraintUtilities
		/// writes an "age is" range (for example 5 years is 1825 to 2190 days).
		/// </summary>
		public static bool IsThisAnExactAgeMatch(int ageMin, int ageMax, int unitInDays)
		{
			return unitInDays > 0 && ageMin % unitInDays == 0 && ageMax == ageMin + unitInDays;
		}

		/// <summary>
		/// The age part of an age constraint shown in words. A range ("col >= min AND col &lt;= max")
		/// shows its single whole unit when exact (for example "5 years"), else "min - max"; a
		/// single value is a number of days.
		/// </summary>
		public static string FormatAgeConstraint(string constraint, bool isRange, bool isExactAge)
		{
			if (!isRange)
				return ConvertAgeForDisplay(Convert.ToInt32(constraint.Trim(), CultureInfo.InvariantCulture));

			int posMin = constraint.IndexOf(">=", StringComparison.Ordinal);
			int posAnd = constraint.IndexOf(" AND ", StringComparison.Ordinal);
			int posMax = constraint.IndexOf("<=", StringComparison.Ordinal);
			int ageMin = Convert.ToInt32(constraint.Substring(posMin + 2, posAnd - posMin - 2).Trim(), CultureInfo.InvariantCulture);
			int ageMax = Convert.ToInt32(constraint.Substring(posMax + 2).Trim(), CultureInfo.InvariantCulture);
			if (isExactAge)
			{
				if (IsThisAnExactAgeMatch(ageMin, ageMax, 365))
					return (ageMin / 365) + " " + LR.GetString("LR_YEARS");
				if (IsThisAnExactAgeMatch(ageMin, ageMax, 30))
					return (ageMin / 30) + " " + LR.GetString("LR_MONTHS");
				if (IsThisAnExactAgeMatch(ageMin, ageMax, 7))
					return (ageMin / 7) + " " + LR.GetString("LR_WEEKS");
			}
			return ConvertAgeForDisplay(ageMin) + " - " + ConvertAgeForDisplay(ageMax);
		}

		/// <summary>
		/// The text cut to at most maxLines lines and maxLength characters, "..." marking a cut.
		/// </summary>
		public static string ConstrainString(string text, int maxLines, int maxLength)
		{
			if (string.IsNullOrEmpty(text))
				return text ?? string.Empty;

			bool cut = false;
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			if (lines.Length > maxLines)
			{
				Array.Resize(ref lines, maxLines);
				cut = true;
			}
			string result = string.Join(Environment.NewLine, lines);
			if (result.Length > maxLength)
			{
				result = result.Substring(0, maxLength);
				cut = true;
			}
			return cut ? result + "..." : result;
		}

		/// <summary>
		/// A size in bytes in megabytes with the given number of decimals, "MB" appended.
		/// </summary>
		public static string FormatBytesToMB(long bytes, int decimals)
		{
			double megabytes = bytes / (1024.0 * 1024.0);
			return Math.Round(megabytes, decimals).ToString("N" + decimals, CultureInfo.CurrentCulture) + " MB";
		}

		/// <summary>
		/// The list item with its commas turned into DICOM name separators (carets), in the casing given.
		/// </summary>
		public static string ReplaceCommasWithCarets(string text, CharacterCasing casing)
		{
			if (text == null)
				return null;

			string result = text.Replace(",", "^").Replace(" ", string.Empty);
			switch (casing)
			{
				case CharacterCasing.Upper: return result.ToUpper(CultureInfo.CurrentCulture);
				case CharacterCasing.Lower: return result.ToLower(CultureInfo.CurrentCulture);
				default: return result;
			}
		}

		#endregion

		#region DICOM dates and times

		/// <summary>
		/// The date as a DICOM date (yyyyMMdd).
		/// </summary>
		public static string ConvertDateToDicom(DateTime date)
		{
			return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The DICOM date and time as one DateTime: an empty date gives the time on
		/// DateTime.MinValue, an empty time midnight.
		/// </summary>
		public static DateTime GetDateTimeFromDicom(string dicomDate, string dicomTime)
		{
			DateTime result = DateTime.MinValue;
			if (!string.IsNullOrEmpty(dicomDate) && dicomDate.Trim().Length >= 8)
			{
				DateTime.TryParseExact(dicomDate.Trim().Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
			}
			TimeSpan time;
			if (!string.IsNullOrEmpty(dicomTime) && TryParseDicomTime(dicomTime, out time))
			{
				result = result.Add(time);
			}
			return result;
		}

		/// <summary>
		/// Year, month and day of a DICOM date; they stay unchanged when the date cannot be read.
		/// </summary>
		public static void GetYearMonthDayFromDicomDate(string dicomDate, ref int year, ref int month, ref int day)
		{
			DateTime date;
			if (!string.IsNullOrEmpty(dicomDate) && dicomDate.Trim().Length >= 8
				&& DateTime.TryParseExact(dicomDate.Trim().Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			{
				year = date.Year;
				month = date.Month;
				day = date.Day;
			}
		}

		/// <summary>
		/// A date and time written by the server (round trip or invariant format).
		/// </summary>
		public static DateTime GetDateTimeFromString(string text)
		{
			DateTime result;
			if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
				return result;
			return DateTime.Parse(text, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The client time moved to the application server's clock (by the offset the last login measured).
		/// </summary>
		public static DateTime GetServerOffsetDateTime(DateTime dateTime)
		{
			LoginSession session = LoginSessionManager.GetDefaultSession();
			return session != null ? dateTime.Subtract(session.ClientTimeOffset) : dateTime;
		}

		/// <summary>
		/// True when both are the same calendar day.
		/// </summary>
		public static bool CompareDays(DateTime first, DateTime second)
		{
			return first.Date == second.Date;
		}

		private static bool TryParseDicomTime(string dicomTime, out TimeSpan time)
		{
			time = TimeSpan.Zero;
			string text = dicomTime.Trim().Replace(":", string.Empty);
			int dot = text.IndexOf('.');
			string fraction = dot >= 0 ? text.Substring(dot + 1) : string.Empty;
			if (dot >= 0)
				text = text.Substring(0, dot);
			if (text.Length < 2 || text.Length > 6 || text.Length % 2 != 0)
				return false;

			int hours, minutes = 0, seconds = 0;
			if (!int.TryParse(text.Substring(0, 2), NumberStyles.None, CultureInfo.InvariantCulture, out hours)
				|| (text.Length >= 4 && !int.TryParse(text.Substring(2, 2), NumberStyles.None, CultureInfo.InvariantCulture, out minutes))
				|| (text.Length == 6 && !int.TryParse(text.Substring(4, 2), NumberStyles.None, CultureInfo.InvariantCulture, out seconds)))
				return false;
			if (hours > 23 || minutes > 59 || seconds > 60)
				return false;

			int milliseconds = 0;
			if (fraction.Length > 0)
			{
				int.TryParse((fraction + "000").Substring(0, 3), NumberStyles.None, CultureInfo.InvariantCulture, out milliseconds);
			}
			time = new TimeSpan(0, hours, minutes, Math.Min(seconds, 59), milliseconds);
			return true;
		}

		#endregion

		#region Small conversions and checks

		/// <summary>
		/// Reads a setting's true or false (also 1/0 and yes/no); false when it cannot be read.
		/// </summary>
		public static bool BooleanTryParse(string text, out bool value)
		{
			value = false;
			if (text == null)
				return false;

			switch (text.Trim().ToLowerInvariant())
			{
				case "true":
				case "1":
				case "yes":
					value = true;
					return true;
				case "false":
				case "0":
				case "no":
					value = false;
					return true;
				default:
					return false;
			}
		}

		public static bool IsStringNullOrEmpty(string text)
		{
			return text == null || text.Trim().Length == 0;
		}

		/// <summary>
		/// True when the text is a number.
		/// </summary>
		public static bool IsNumeric(string text)
		{
			double number;
			return !string.IsNullOrEmpty(text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		/// <summary>
		/// True for a TCP port number (1 to 65535).
		/// </summary>
		public static bool IsValidPort(string text)
		{
			int port;
			return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out port) && port > 0 && port <= 65535;
		}

		/// <summary>
		/// True when a process of that name runs on this machine.
		/// </summary>
		public static bool IsProcessRunning(string processName)
		{
			Process[] processes = Process.GetProcessesByName(processName);
			foreach (Process process in processes)
			{
				process.Dispose();
			}
			return processes.Length > 0;
		}

		/// <summary>
		/// True when the status change came from the user of this session (user@domain) on this
		/// station (its host name or one of its addresses).
		/// </summary>
		public static bool SameUser(ZenlaDex.Messaging.PacsClient.StudyStatusChangedMessage message)
		{
			LoginSession session = LoginSessionManager.GetDefaultSession();
			if (message == null || session == null)
				return false;

			string user = session.UserId + "@" + session.Domain;
			if (!string.Equals(user, message.UserNameOfChangeInitiator, StringComparison.OrdinalIgnoreCase))
				return false;

			string host = message.HostnameOfChangeInitiator;
			if (string.Equals(host, System.Net.Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
				return true;
			foreach (System.Net.IPAddress address in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
			{
				if (string.Equals(host, address.ToString(), StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Opens the address in the user's web browser.
		/// </summary>
		public static void LaunchBrowser(string url)
		{
			if (string.IsNullOrEmpty(url))
				return;

			try
			{
				Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
			}
			catch (Exception ex)
			{
				log.Error("LaunchBrowser: could not open " + url, ex);
			}
		}

		/// <summary>
		/// A deep copy of a serializable object.
		/// </summary>
		public static T DeepClone<T>(T source)
		{
			if (ReferenceEquals(source, null))
				return source;

			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}

		/// <summary>
		/// Reads a whole number in the given format; false when it cannot be read.
		/// </summary>
		public static bool Int64TryParse(string text, out long value, IFormatProvider provider)
		{
			return long.TryParse(text, NumberStyles.Integer, provider, out value);
		}

		#endregion

		#region Studies and work lists

		/// <summary>
		/// The study's id from a STUDY element of the viewer's XML (study_ref, study_uid, cluster_id,
		/// capability and signature attributes), as SnapshotUtility reads it.
		/// </summary>
		public static GlobalStudyId GSidFromXML(XmlElement studyElement)
		{
			return new GlobalStudyId
			{
				StudyRef = Int64.Parse(studyElement.GetAttribute("study_ref"), CultureInfo.InvariantCulture),
				StudyUid = studyElement.GetAttribute("study_uid"),
				ClusterId = studyElement.GetAttribute("cluster_id"),
				Capability = studyElement.GetAttribute("capability"),
				Signature = studyElement.GetAttribute("signature")
			};
		}

		/// <summary>
		/// The priority code stored in study.study_priority_id: HIGH, SLA, MED or LOW.
		/// </summary>
		public static string MapStudyPriorityToString(StudyPriority priority)
		{
			return priority.ToString().ToUpperInvariant();
		}

		/// <summary>
		/// The priority of a study.study_priority_id code; an empty or unknown code is medium, the
		/// priority an empty code is written as.
		/// </summary>
		public static StudyPriority MapStringToStudyPriority(string priorityId)
		{
			StudyPriority priority;
			if (!string.IsNullOrEmpty(priorityId) && Enum.TryParse(priorityId.Trim(), true, out priority))
				return priority;
			return StudyPriority.Med;
		}

		/// <summary>
		/// The search a work list type runs: RIS lists search the RIS, teaching file lists the
		/// teaching files, secondary capture lists by UID; every other list searches the PACS.
		/// </summary>
		public static SearchTypes GetSearchType(WorkListTypes workListType)
		{
			switch (workListType)
			{
				case WorkListTypes.ImpaxRis:
				case WorkListTypes.ImpaxRisLocalSearch:
				case WorkListTypes.ImpaxRisUserSearch:
				case WorkListTypes.RisStandardInterpretation:
				case WorkListTypes.RisScheduled:
				case WorkListTypes.RisUser:
					return SearchTypes.Ris;
				case WorkListTypes.TeachingFile:
					return SearchTypes.TeachingFiles;
				case WorkListTypes.SecondaryCaptureSearch:
					return SearchTypes.ByUID;
				default:
					return SearchTypes.Pacs;
			}
		}

		/// <summary>
		/// The study comments as one text in the site's study comments format (private comments
		/// marked %PRIVATE%).
		/// </summary>
		public static string MakeStudyCommentsString(ZenlaDex.Clinical.Data.Comment[] comments)
		{
			return new CommentSerializerBasic(ApplicationConfiguration.Current.StudyCommentsFormat).Serialize(comments);
		}

		/// <summary>
		/// A priority grouping filter made fit for the grid's study table, where
		/// study.date_time_verified holds the verification time in Unix seconds as text (empty when
		/// not verified): where the column is compared with a number or tested for null ("verified"
		/// is "> 0", "not verified" is "is null or = 0"), it is read as a number, empty text
		/// counting as 0. Comparisons with text stay as they are.
		/// </summary>
		public static string FormatDateTimeVerifiedConstraint(string constraint)
		{
			if (string.IsNullOrEmpty(constraint))
				return constraint;
			return Regex.Replace(constraint, Regex.Escape(PacsStudy.DateTimeVerifiedAttribute) + @"(?=\s*(?:[<>=!]+\s*-?\d|is\s+(?:not\s+)?null))",
				"Convert(IIF(LEN(" + PacsStudy.DateTimeVerifiedAttribute + ") = 0, '0', " + PacsStudy.DateTimeVerifiedAttribute + "), 'System.Int64')",
				RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Fills a finder combo with "any", the current user (and unclaimed for the reading
		/// physician) on name columns, the user's finder favourites of the attribute, and "Edit...",
		/// then selects "any".
		/// </summary>
		public static void FillInAFavouriteCombo(ComboBox combo, string attributeClass, string attributeName, string anyValue)
		{
			string column = attributeClass + "." + attributeName;
			combo.BeginUpdate();
			combo.Items.Clear();
			combo.DisplayMember = "DisplayValue";
			combo.ValueMember = "Value";
			combo.Items.Add(anyValue);
			if (column == "study.operator_name" || column == "study.name_of_physicians_reading_study"
				|| column.StartsWith("study.performing_physician_name") || column.StartsWith("study.requesting_physician")
				|| column.StartsWith("study.referring_physician_name"))
			{
				combo.Items.Add(new NameValueComboItem(ConstraintTokens.CurrentUserToken, LR.GetString("LR_CURRENT_USER")));
				if (column == "study.name_of_physicians_reading_study")
					combo.Items.Add(new NameValueComboItem("[UNCLAIMED]", LR.GetString("LR_UNCLAIMED")));
			}
			foreach (IFavouriteItemValue favourite in FinderFavourites.Instance.GetFinderFavouriteValuesForAttribute(attributeClass, attributeName))
			{
				if (favourite.Value.Length > 0)
					combo.Items.Add(favourite);
			}
			combo.Items.Add(new NameValueComboItem(LR.GetString("LR_EDIT") + "...", LR.GetString("LR_EDIT") + "..."));
			combo.SelectedIndex = 0;
			combo.EndUpdate();
		}

		#endregion

		#region Station, licences and reports

		/// <summary>
		/// The splash picture of the login window (small) or of the start-up progress window
		/// (large).
		/// </summary>
		public static Bitmap GetLoginBitmap(bool loginWindow)
		{
			return ImpaxGraphics.GetBitmap(loginWindow ? ImpaxGraphics.JPEG_SPLASH_BLUE_SMALL : ImpaxGraphics.JPEG_SPLASH_BLUE_LARGE);
		}

		/// <summary>
		/// A station log level name (Error, Info, Debug, None) as the image viewer's level number;
		/// any other name is Error, the station's default.
		/// </summary>
		public static int ConvertMtkLogLevel(string logLevel)
		{
			switch ((logLevel ?? string.Empty).Trim().ToUpperInvariant())
			{
				case "NONE": return 0;
				case "INFO": return 6;
				case "DEBUG": return 7;
				default: return 3;
			}
		}

		/// <summary>
		/// The licence name in the user's language: a localizable name ("en-US,en-GB:Name^fr-FR:Nom")
		/// gives the text of the UI culture, else of en-US; any other name is shown as it is.
		/// </summary>
		public static string LocalizeLicenseName(string licenseName)
		{
			try
			{
				string localized = LicenseLocalizer.Localize(licenseName, CultureInfo.CurrentUICulture.Name)
					?? LicenseLocalizer.Localize(licenseName, "en-US");
				if (localized != null)
					return localized;
			}
			catch (Exception)
			{
				// not a localizable name
			}
			return licenseName;
		}

		/// <summary>
		/// The base station type of a licence name: the text before its first option delimiter.
		/// </summary>
		public static string GetBaseStationType(string licenseName)
		{
			int index = licenseName.IndexOf(LicenseLocalizer.optionDelimiter, StringComparison.Ordinal);
			return index >= 0 ? licenseName.Substring(0, index).Trim() : licenseName;
		}

		/// <summary>
		/// A Word (.doc) report body, base64 encoded, converted to RTF; the converter works on a
		/// temporary file in the given folder.
		/// </summary>
		public static string ConvertDocToRtf(string base64Doc, string tempFolder)
		{
			return new ZenlaDex.DocConverter.DocToRtfConverter().ConvertDocToRtf(base64Doc, tempFolder);
		}

		/// <summary>
		/// The report body with its conclusions added at the end, each on a paragraph of its own.
		/// </summary>
		public static string GetReportWithConclusions(string reportBody, ReportBodyFormat format, string[] conclusions)
		{
			if (conclusions == null || conclusions.Length == 0)
				return reportBody;

			StringBuilder text = new StringBuilder();
			foreach (string conclusion in conclusions)
			{
				if (format == ReportBodyFormat.RTF)
					text.Append(@"\par ").Append(EscapeRtf(conclusion));
				else
					text.Append("\r\n").Append(conclusion);
			}
			if (format != ReportBodyFormat.RTF)
				return reportBody + text;

			int end = reportBody.LastIndexOf('}');
			return end < 0 ? reportBody + text : reportBody.Insert(end, text.ToString());
		}

		private static string EscapeRtf(string text)
		{
			StringBuilder rtf = new StringBuilder();
			foreach (char c in text ?? string.Empty)
			{
				if (c == '\\' || c == '{' || c == '}')
					rtf.Append('\\').Append(c);
				else if (c == '\n')
					rtf.Append(@"\line ");
				else if (c == '\r')
					continue;
				else if (c > 127)
					rtf.Append(@"\u").Append((int)(short)c).Append('?');
				else
					rtf.Append(c);
			}
			return rtf.ToString();
		}

		#endregion

		private static string Part(string[] parts, int index)
		{
			return index < parts.Length ? parts[index].Trim() : string.Empty;
		}

		private static string Join(string separator, params string[] parts)
		{
			StringBuilder result = new StringBuilder();
			foreach (string part in parts)
			{
				if (string.IsNullOrEmpty(part))
					continue;
				if (result.Length > 0)
					result.Append(separator);
				result.Append(part);
			}
			return result.ToString();
		}
	}
}
