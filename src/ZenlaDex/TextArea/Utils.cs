using System;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using log4net;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Collection of useful methods for the text area.
	/// </summary>
	public sealed class Utils
	{
		private Utils()
		{
		}

		/// <summary>
		/// This method is a wrapper that makes the use of switch easier in the text area.
		/// </summary>
		/// <param name="stat">Status to build the report from.</param>
		/// <param name="dateTimeSpecified">Use only the status or append a date</param>
		/// <param name="dateSpec">Date to use if dateTimeSpecified = true</param>
		/// <returns>LR String from status, optionally plus date.</returns>
		public static string StudyStatusToDisplayStringInHeader(PacsStudyStatus stat, bool dateTimeSpecified, DateTime dateSpec)
		{
			string ret = "";
			string date;

			if(dateTimeSpecified)
			{
				// The date uses the current culture's short date plus the framework time format.
				// The leading space separates it from the status text.
				date = " " + dateSpec.ToShortDateString() + " " + Framework.Utilities.FormatTime(dateSpec);
			}
			else
			{
				date = " " + LR.GetString("LR_UNKNOWN_DATE");
			}

			switch(stat)
			{
				case PacsStudyStatus.Approved:
					ret = LR.GetString("LR_APPROVED_ON");
					ret += date;
					break;

				case PacsStudyStatus.Dictated:
					ret = LR.GetString("LR_DICTATED_ON");
					ret += date;
					break;
				// Dictation-started states never get a date appended, even when one is specified.
				case PacsStudyStatus.DictationStarted:
					ret = LR.GetString("LR_DICTATION_STARTED");
					break;

				case PacsStudyStatus.New:
					ret = LR.GetString("LR_NEW_ON");
					ret += date;
					break;

				case PacsStudyStatus.Reported:
					ret = LR.GetString("LR_REPORTED_ON");
					ret += date;
					break;
				case PacsStudyStatus.TraineeDictated:
					ret = LR.GetString("LR_TRAINEE_DICTATED_ON");
					ret += date;
					break;
				case PacsStudyStatus.TraineeDictationStarted:
					ret = LR.GetString("LR_TRAINEE_DICTATION_STARTED");
					break;
				default:
					log.Error("StudyStatusToDisplayStringInHeader(): Unexpected value for StudyStatus = " + stat.ToString());
					// The raw enum name is shown so an unmapped status is still visible in the
					// header.
					ret = LR.GetString("LR_UNKNOWN_STATUS") + " (" + stat.ToString() + ")";
					break;
			}

			return ret;
		}

		#region Logging Support
		/// <summary>
		/// Logger.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.Utils");
		#endregion Logging Support
	}
}
