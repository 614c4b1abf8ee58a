using System;

namespace Reporting
{
	internal class StringFunctions
	{
        private static Quatenex.Dalmetro.Common.ReportingComponent.Logging log = Quatenex.Dalmetro.Common.ReportingComponent.Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(StringFunctions));



		/// <summary>
		/// This function replaces all Enters in a string by Line feeds.
		/// This should be used before displaying a non wrapping string
		/// in a textbox.
		/// </summary>
		/// <param name="sPSourceString">The string wherein to replace the enters
		/// by line feeds.</param>
		/// <returns>A string that can be displayed in a text box without loosing every enters.</returns>
		public static string ReplaceEntersByLineFeeds( string sPSourceString )
		{
			// Replaces each CR with CRLF. A string that already holds "\r\n" becomes "\r\r\n", so
			// only pass text with bare CRs.
			if (sPSourceString == null) 
			{
				throw new System.ArgumentNullException("sPSourceString");
			}
            //enter = ASCII 13
            int temp = 13;
            char hulp = (char)temp;
            char[] cause = new char[1];
            cause.SetValue(hulp, 0);
			string temp2 = new string(cause);
            return( sPSourceString.Replace( temp2, "\r\n" ) );
		}

		/// <summary>
		/// This function removes all line feeds from a word document string
		/// (i.e. RTF-file). Try not to have any line feed in a word document
		/// string since Word can not always process the document anymore.
		/// </summary>
		/// <param name="sPSourceString">The string wherein to remove all
		/// line feeds. Normally this is the content of an RTF- document.</param>
		/// <returns>An RTF that does not contain any line feeds.</returns>
		public static string RemoveLineFeeds( string sPSourceString )
		{
			if (sPSourceString == null) 
			{
				throw new System.ArgumentNullException("sPSourceString");
			}
            // Character 10 is LF. Only LF is removed, so any CR is kept.
            int temp = 10;
            char hulp = (char)temp;
            char[] cause = new char[1];
            cause.SetValue(hulp, 0);
			string temp2 = new string(cause);
			return( sPSourceString.Replace( temp2, "" ) );
		}

		/// <summary>
		/// This function removes all 0-termination 'chars' from a word document string
		/// (i.e. RTF-file). Try not to have any 0-termination 'chars' in a word document
		/// string since Word can not always process the document anymore.
		/// </summary>
		/// <param name="sPSourceString">The string wherein to remove all
		/// 0-termination 'chars'. Normally this is the content of an RTF- document.</param>
		/// <returns>An RTF that does not contain any  0-termination 'chars'.</returns>
		public static string RemoveNullTerminationChar( string sPSourceString )
		{
            log._logger.Debug("Begin RemoveNullTerminationChar");
			if (sPSourceString == null) 
			{
				throw new System.ArgumentNullException("sPSourceString");
			}
            // Character 0 is NUL. Also used against the TextArea null characters that break the
            // blob tag search in ExtractBody.
            int temp = 0;
            char hulp = (char)temp;
            char[] cause = new char[1];
            cause.SetValue(hulp, 0);
			string temp2 = new string(cause);
            return( sPSourceString.Replace( temp2, "" ) );
		}
		
	}
}
