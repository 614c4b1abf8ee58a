/*
 * Copies a text file from a given key onward into a second file. ParseDbCheckToolResultFile reads
 * the whole source, trims the front and hands the rest to WriteStringToTempFile, which creates or
 * overwrites the target.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Word;
using Quatenex.Dalmetro.Common.ReportingComponent;
using Microsoft.Win32;
using Microsoft.Office.Core;
using System.Windows.Forms;
namespace Reporting
{
	internal class Misc
	{
        private static Logging log = Logging.GetInstance(LoggingVariables.GetLogTarget(LoggingVariables.IniFileName), LoggingVariables.GetLogLevel(LoggingVariables.IniFileName), typeof(Versioning));


		public Misc()
		{
		}

		public static void WriteStringToTempFile (string textToWrite, string fileName)
		{
			StreamWriter file = null;
			
			// File.CreateText truncates an existing file of that name, so the target ends up
			// holding just textToWrite, written as UTF-8.
			file =  File.CreateText(fileName);
			file.Write(textToWrite);
			file.Close();
		}
		public static void ParseDbCheckToolResultFile(string fileName, string tempFile, string keyToFind)
		{	
			log._logger.Debug("Start parse dbchecktool result file");	
			// The reader is closed before anything is written, so fileName and tempFile may name
			// the same file.
			StreamReader sr = new StreamReader(fileName);
			log._logger.Debug("Read CSV file to string");		
			string temp = sr.ReadToEnd();
			sr.Close();
			log._logger.Debug("Find key in string");
			int iLStart = temp.IndexOf(keyToFind);
			log._logger.Debug("Key find on index: " + iLStart);
			// Keeps the text from one character before the key onward; a key at the start, or no
			// key, keeps all of it.
			temp = temp.Remove(0, Math.Max(iLStart - 1, 0));
			WriteStringToTempFile(temp, tempFile);

			log._logger.Debug("End parse dbchecktool result file");
		}
	}
}
