using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

using ZenlaDex;
using ZenlaDex.Xml;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data.Report;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
	using Word = Microsoft.Office.Interop.Word;

	/// <summary>
	/// Summary description for WordReportControl.
	/// </summary>
	public class WordReportControl : WinWordControl, IReportControl
	{
		public static readonly string VIEW_MODE_FULL = "ViewModeFull";
		public static readonly string VIEW_MODE_BODY = "ViewModeBody";
		public static readonly string VIEW_MODE_CONCLUSION = "ViewModeConclusion";
		public static readonly string BODY_BOOKMARK = "BODY";
		public static readonly string CONCLUSION_BOOKMARK = "CONCLUSION";
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WordReportControl));
		// due to report compose issues with MVF the bookmark name was changed from 'Rapport' to 'REPORTBEGIN'
		protected static readonly string[] StartBookmarkAlternates = new string[] { "REPORTBEGIN", "BEGIN" };
		protected static readonly string[] ConclusionAlternates = new string[] { "Conclusion", "Conclusie", "Sammanfattning", "Johtopäätös", "Conclusión", "Conclusão" };
		protected static readonly int WIDTH_WORD_VERTICAL_SCROLLBAR = 20;

		protected static ProtectionForm protectionForm = null;

		protected static string _tempDirectory; // full path to local temp directory
		protected static string extraAutotextParameters;

		protected bool isClosingProtectionForm = false;

		// reportFileTable keeps track of reports displayed in this WordReportControl
		// the key of this table is the report key that's tied to the ShowReport call
		// the value is the tempfile name assigned to this particular report
		// this list is maintained as long as the current patient remains the same, there is no need
		// to keep loading these reports from the IMPAX database again because we already have them available in media.
		// Once the patient changes we destroy the cache and load reports from the database again
		protected Hashtable reportFileTable; // maintains a list of reports displayed in this wordcontrol

		protected int currentPatientReports = 0; // identifies patient with reports currently displayed in the control;

		public OnPatientKeyMismatch onPatientKeyMismatch;

		public WordReportControl() : base()
		{
			reportFileTable = new Hashtable();
			this.SizeChanged += new EventHandler(OnSizeChanged);
			this.LocationChanged += new EventHandler(OnSizeChanged);

			if (_tempDirectory == null)
			{
				_tempDirectory = TaskData.Instance.RisParameters.TempPath;
			}
		}

		#region IReportControl Members

		/// <summary>
		/// Shows the text in the word screen
		/// </summary>
		/// <param name="report">report content to display</param>
		/// <param name="format">the format in which the report content is stored</param>
		public void ShowReport( string report, ReportBodyFormat format, int reportKey, int patientKey, bool forceRefresh)
		{
			if (log.IsDebugEnabled)
				log.Debug("Enter WordReportControl.ShowReport()");

			// save current screenupdating value
			bool oldScreenUpdatingMode = WordAppScreenUpdating;
			// Screen updating is turned off for the whole load and restored at the end, even if
			// an exception escapes.
			WordAppScreenUpdating = false;
			try
			{
			
			// if patient changes, clear the contents of the control
			// flush the reportKey-tempFile table and remove embedded documents
			if (patientKey != 0 && currentPatientReports != patientKey)
			{
				if (currentPatientReports != 0)
				{
					ClearContents();
				}
				currentPatientReports = patientKey;
			}

			// determine the temp file name to be opened/saved/whatever
			string tempFile;
			// Only positive keys are cached. Keys of zero or below always get a fresh temp file.
			if (reportFileTable.ContainsKey(reportKey) && reportKey > 0)
			{
				// the report was shown before, we reuse the filename
				tempFile = (string)reportFileTable[reportKey];

				// CloseFile removes this report's entry from reportFileTable. That removal is what
				// lets the Add below succeed without a duplicate-key exception, so keep the order.
				if (forceRefresh)
				{
					// we close the current file
					CloseFile(tempFile);

					// and then add the report to the reporting table again
					reportFileTable.Add(reportKey, tempFile);

					// save new report to the temp file
					SaveFileToTempFolder(tempFile,format,report);

				}
			}
			else
			{
				// new report. we generate a new temp file name and put it in the reportFileTablw list
				tempFile = MakeNewTempFileName(format);

				//eForm reports don't have a reportKey
                if (reportKey > 0)
                {
                    // Reports without a key (eForms) are never cached, so each display writes a
                    // new temp file.
                    reportFileTable.Add(reportKey, tempFile);
                }

				// save report to the temp file, this will overwrite any existing temp file with the same name
				SaveFileToTempFolder(tempFile,format,report);
			}

			// show the report
			ShowReport(tempFile);
			}
			finally
			{
			WordAppScreenUpdating = oldScreenUpdatingMode;
			}
			if (log.IsDebugEnabled)
				log.Debug("Leave WordReportControl.ShowReport()");
		}

		/// <summary>
		/// Save text to temp file
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="text"></param>
		public static void SaveFileToTempFolder(string fileName, ReportBodyFormat format, string report)
		{
			if (log.IsDebugEnabled)
				log.Debug("Enter WordReportControl.SaveFileToTempFolder()");

			byte[] bytearray;

			switch (format)
			{
				case ReportBodyFormat.PlainText:
					string newReport = report.Replace("\n", System.Environment.NewLine);
					// Plain text gets platform line endings first. Rich text and the default case
					// are written as UTF-8 unchanged, and MsWordBase64 is decoded to raw bytes. A
					// malformed base64 string throws FormatException before the file is created.
					bytearray = System.Text.ASCIIEncoding.UTF8.GetBytes(newReport);
					break;
				case ReportBodyFormat.RTF:
					bytearray= System.Text.ASCIIEncoding.UTF8.GetBytes(report);
					break;
				case ReportBodyFormat.Base64EncodedDOC:
					bytearray = System.Convert.FromBase64String(report);
					break;
				default:
					bytearray = System.Text.ASCIIEncoding.UTF8.GetBytes(report);
					break;
			}

			// write report
			using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
			{
				fs.Write(bytearray, 0, bytearray.Length);
				fs.Close();
			}

			if (log.IsDebugEnabled)
				log.Debug("Leave WordReportControl.SaveFileToTempFolder()");
		}

		public void ShowReport(byte[] report, bool updateAutoTexts, int reportKey, int patientKey)
		{
			// if patient changes, clear the contents of the control
			// flush the reportKey-tempFile table and remove embedded documents
			if (patientKey != 0 && patientKey != -1 && currentPatientReports != patientKey)
			{
				if (currentPatientReports != 0)
				{
					ClearContents();
				}
				currentPatientReports = patientKey;
			}

			// determine the temp file name to be opened/saved/whatever
			string tempFile;
			// A cached key reuses the existing temp file, and the incoming bytes are ignored.
			// Callers must remove the key first (RemoveReportFromCacheTable) to show new content.
			if (reportFileTable.ContainsKey(reportKey))
			{
				// the report was shown before, we reuse the filename
				tempFile = (string)reportFileTable[reportKey];
			}
			else
			{
				// new report. we generate a new temp file name and put it in the reportFileTablw list
				tempFile = MakeNewTempFileName(ReportBodyFormat.DOC);
				reportFileTable.Add(reportKey, tempFile);

				// save report to the temp file, this will overwrite any existing temp file with the same name
				using (System.IO.FileStream fs = new System.IO.FileStream(tempFile, System.IO.FileMode.Create))
				{
					fs.Write(report, 0, report.Length);
					fs.Close();
				}
			}

			// show the report
			ShowReport(tempFile);

		}

		/// <summary>
		/// removes all open winword documents from the WinWordControl
		/// </summary>
		public virtual void ClearContents()
		{
			if (log.IsDebugEnabled)
				log.Debug("Enter WordReportControl::ClearContents");
			reportFileTable.Clear();
			// Documents are enumerated from the Word instance, so Word is restarted first if it is
			// gone.
			if (!ReportingComponentResolver.BasicReporting.IsWordRunning() || wordApplication == null)
				RestartWord();
			foreach (Word._Document doc in documents)
			{
				string filename = doc.FullName;
				// Only .doc and .rtf documents are closed and deleted. Others stay open. Delete
				// failures are logged so that the remaining documents are still processed.
				if (filename.ToLower().EndsWith(".doc") || filename.ToLower().EndsWith(".rtf"))
				{
					object saveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
					doc.Close(ref saveChanges, ref oMissing, ref oMissing);
					// delete the word doc
					try
					{
						System.IO.File.Delete(filename);
					}
					catch (Exception e)
					{
						log.Error("WordReportControl::ClearContents", e);
					}
				}
			}

			// set the color back to black so that it can never show anything before we show something
			this.BackColor = CooperColors.Black;

			log.Debug("Leave WordReportControl::ClearContents");
		}

		/// <summary>
		/// removes (if it exists) the reportKey-tempfile entry from the reportCacheTable.
		/// This causes future calls to ShowReport to re-retrieve the report from the database.
		/// </summary>
		/// <param name="reportKey"></param>
		public virtual void RemoveReportFromCacheTable(int reportKey)
		{
			if( reportFileTable.ContainsKey(reportKey) )
				reportFileTable.Remove(reportKey);
		}

		/// <summary>
		/// Removes the open winword documents from the WinWordControl
		/// </summary>
		/// <param name="filename">name of the document to close</param>
		public void CloseFile(string filename)
		{
			// remove filename from the list of loaded files
			IEnumerator i = reportFileTable.GetEnumerator();
			// Only the first entry with this file name is removed, and the loop breaks right away
			// because the Hashtable cannot be modified while it is being enumerated.
			while (i.MoveNext())
			{
				DictionaryEntry de = (DictionaryEntry)i.Current;
				if ((string)de.Value == filename)
				{
					reportFileTable.Remove(((DictionaryEntry)i.Current).Key);
					break;
				}
			}

			foreach (Word._Document doc in documents)
			{
				// File names are compared without regard to case, because Word may report a
				// different casing.
				if (doc.FullName.ToUpper() == filename.ToUpper())
				{
                    // Marking the attached template as saved keeps Word from prompting to save
                    // template changes while the document closes.
                    Word.Template attachedTemplate = doc.AttachedTemplate as Word.Template;
					if (attachedTemplate != null)
						attachedTemplate.Saved = true;
					object saveChanges = Word.WdSaveOptions.wdDoNotSaveChanges;
					doc.Close(ref saveChanges, ref oMissing, ref oMissing);
				}
			}
		}

		// this functionality doesn't work with word reporting
		public void HandleError()
		{
			throw ExceptionFactory<NotImplementedException>.CreateNew();
		}

		/// <summary>
		/// Change the text color in the word document
		/// </summary>
		/// <param name="textColor"></param>
		public void ChangeTextColor(System.Drawing.Color textColor)
		{
		}

		public virtual bool Print(bool askForPrinter, Microsoft.Office.Interop.Word.Document printDoc, int reportKey, int patientKey)
		{
			PrinterSettings printerSettings = null;

			if (!askForPrinter)
			{
				if (log.IsInfoEnabled) log.Info("Not Asking for printer, retrieving default printer settings");
				// A new PrintDocument carries the system default printer.
				printerSettings = new PrintDocument().PrinterSettings; // use the default printer settings
			}
			else
			{
				if (log.IsInfoEnabled) log.Info("Asking for printer , retrieving default printer settings");
				ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.PrintDialogEx printDialog = new ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.PrintDialogEx();
				printDialog.AllowSelection = false;
				// The dialog must be topmost or it can open behind the fullscreen window.
				printDialog.TopMost = true; // needed for the fullscreen mode
				printDialog.Document = new PrintDocument(); // get default printer
				printDialog.HandlePrintEvent = null;// cancel previous handler

				// If the dialog is cancelled, printerSettings stays null and the method returns
				// false without printing.
				if (printDialog.ShowDialog() == DialogResult.OK)
				{
					printerSettings = printDialog.Document.PrinterSettings; // use the options explicitly asked in the printdialog
				}

			}
			if (log.IsInfoEnabled && printerSettings != null) log.Info("printing to " + printerSettings.PrinterName);

			try
			{
				if (printerSettings != null)
				{
					// update the "status autotext" to reflect the state of the report when printing.

					if ( reportKey > 0 && patientKey > 0 )
					{
						// Only call UpdateAutoTexts when the report is opened from a print job.
						// When the Word application has no active document, it produces an empty printed page.
						// This happens when your are here in case of single click printing.
						// Here we're sure a document is already opened from onprint event.
						if (this.ActiveDocument == null && printDoc != null)
						{
							this.ActiveDocument = printDoc;
							this.UpdateAutoTexts(patientKey, reportKey);
							this.ActiveDocument = null;
						}
						else
							this.UpdateAutoTexts(patientKey, reportKey);
					}
					// run extra printing macro's
					ReportingComponentResolver.BasicReporting.ExecuteMacro("BeforePrint");

					// AfterPrint runs only when printing succeeded. A failed print falls through
					// and returns false.
					if (ReportingComponentResolver.ImpaxSpecific.PrintExistingDocument(printerSettings))
					{
						ReportingComponentResolver.BasicReporting.ExecuteMacro("AfterPrint");
						return true;
					}
				}
				else return false;
			}
			catch (Exception e)
			{
				log.Error("Failed to print document",e);
				return false;
			}

			return false;
		}

		public virtual bool Print(string text, ReportBodyFormat format)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region	IWordControl methods

		public void SetFont(Font font)
		{
			throw new NotImplementedException();
		}

		public int ZoomLevel
		{
			get
			{
				// 100 is returned whenever there is no document or Word throws.
				int zoom = 100;
				try
				{
					if (this.ActiveDocument != null)
						zoom = this.ActiveDocument.ActiveWindow.View.Zoom.Percentage;
				}
				catch (Exception e)
				{
					log.Error("Failed to get zoom level", e);
				}
				return zoom;
			}
			set
			{
				try
				{
					// Zero or negative values are ignored. After zooming, the selection is
					// scrolled back into view so the cursor stays visible.
					if (this.ActiveDocument != null && value > 0)
					{
						Word.Window window = this.ActiveDocument.ActiveWindow;
						window.View.Zoom.Percentage = value;
						object correctScrolling = true;
						window.ScrollIntoView(window.Selection.Range, ref correctScrolling);
					}
				}
				catch (Exception e)
				{
					log.Error("Failed to set zoom level", e);
				}
			}
		}

		public string GetText(ReportBodyFormat format)
		{
			// Since this method is not used by Word, there is no need to implement it here.
			throw ExceptionFactory<NotImplementedException>.CreateNew();
		}

		#endregion

		/// <summary>
		/// Handle the loading of the locking form
		/// </summary>
		public void ManageProtectionForm()
		{
			try
			{
				if( ViewRegistry.Instance.ApplicationForm != null )
				{
					if (MustShowProtectionForm)
					{
						// The flag is cleared before showing so that ProtectionFormClosing cancels
						// any close the user starts.
						isClosingProtectionForm = false;
						if (protectionForm == null)
						{
							protectionForm = new ProtectionForm(this);
							// Owned by the application form so it stays above it and minimizes
							// with it.
							ViewRegistry.Instance.ApplicationForm.AddOwnedForm(protectionForm);

							protectionForm.Closing += new CancelEventHandler(ProtectionFormClosing);
						}

						ResizeProtectionForm();
						protectionForm.Show();
						// set focus on protection form
						protectionForm.Focus();
						// Focus alone may not bring the form above the embedded Word window, so
						// the foreground window is set explicitly.
						WinWordControl.SetForegroundWindow(protectionForm.Handle);
					}
					else
					{
						isClosingProtectionForm = true;
						HideProtectionForm();
					}
				}
			}
			catch (Win32Exception e)
			{
				log.Error("ManageProtectionForm(): ", e);
			}
			catch (Exception e)
			{
				log.Error("ManageProtectionForm(): ", e);
			}
		}

		public void HideProtectionForm()
		{
			try
			{
				// The flag must be set before Close, or ProtectionFormClosing would cancel it.
				isClosingProtectionForm = true;
				try
				{
					if (protectionForm != null)
					{
						protectionForm.Close();
						protectionForm.Dispose();
					}
				}
				catch (Exception e)
				{
					log.Error(e.ToString());
				}
			}
			finally
			{
				// Always cleared, even if Close or Dispose throws, so the next
				// ManageProtectionForm builds a new form.
				protectionForm = null;
			}
		}

		#region Autotext

		public bool UpdateAutoTexts(int patientKey, int reportKey)
		{
			return UpdateAutoTexts(patientKey, reportKey, this.wordApplication, IsUnlinkingAutoTextNeeded(), this.onPatientKeyMismatch);
		}

		/// <summary>
		/// Returns true when the template has no autotexts or the update succeeded. Returns false
		/// when the user cancels a retry, when the patient keys mismatch, or when any exception
		/// occurs.
		/// </summary>
		public static bool UpdateAutoTexts(int patientKey, int reportKey, Microsoft.Office.Interop.Word._Application wordApplication, bool unlinkNeeded, OnPatientKeyMismatch onPatientKeyMismatch)
		{
			Stopwatch sw = new Stopwatch();
			sw.Start();

			Stopwatch swAutoText = null;

			// only use this if we are debugging
			if (log.IsDebugEnabled)
				swAutoText = new Stopwatch();

			// Unprotect the document if the document was protected
			bool shouldReprotect = false;
			string autoTextResponse = "";
			try
			{
				Word.WdProtectionType wp;
				if (wordApplication.ActiveDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
				{
					wp = wordApplication.ActiveDocument.ProtectionType;
					UnprotectWord(false, wordApplication.ActiveDocument);
					// Form-field protection is not restored afterwards. Every other protection
					// type is restored as comment-only protection in the finally block.
					shouldReprotect = (wp != Word.WdProtectionType.wdAllowOnlyFormFields);
				}

				UnlockAutoTexts(wordApplication);

				// get the autotexts from the docs
				// determine tag
				string docAutoTexts = ReportingComponentResolver.ImpaxSpecific.GetTemplateAutoTexts(
					unlinkNeeded,
					TaskData.Instance.RisParameters.PatientAutotextDynamic);

                if (string.IsNullOrEmpty(docAutoTexts))
                {
                    if (log.IsDebugEnabled)
                        log.Debug(LanguageResources.LR.GetString("LR_ERROR_AUTOTEXTS") + " Or it's an MVF report.");
                    // This early return still goes through the finally block, so protection is
                    // restored.
                    return true;
                }

				bool isFirstTry = true;
				if (TaskData.Instance.RisParameters.UseAutotextPackage)
				{
					// The first empty response is retried without asking. After that, every empty
					// response prompts the user to retry or cancel.
					while (string.IsNullOrEmpty(autoTextResponse))
					{
						if (log.IsDebugEnabled)
						{
							log.Debug(string.Format("{0} TIMING AUTOTEXT: *** START USE WEB SERVICE *** {0}", Environment.NewLine));
							swAutoText.Start();
						}
						autoTextResponse = TaskData.Instance.GetAutoTexts(patientKey, reportKey, GetExtraAutotextParameters(), docAutoTexts);

						// Bare "\n" become "\r\n", and a doubled "\r" collapses, so existing
						// "\r\n" pairs do not end up as "\r\r\n".
						autoTextResponse = autoTextResponse.Replace("\n", "\r\n").Replace("\r\r", "\r");

						if (log.IsDebugEnabled)
						{
							swAutoText.Stop();
							log.Debug(string.Format("{0} TIMING AUTOTEXT: *** END USE WEB SERVICE *** EXECUTION TIME {1} ms {0}", Environment.NewLine, swAutoText.Elapsed.TotalMilliseconds));
						}

						if (!isFirstTry && string.IsNullOrEmpty(autoTextResponse))
						{
							GenericDialog.GenericDialogResult rslt = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
								LanguageResources.LR.GetString("LR_ERROR_DO_RETRY"),
								LanguageResources.LR.GetString("LR_ERROR"),
								GenericDialog.GenericDialogButtons.RetryCancel, true);
							if (rslt == GenericDialog.GenericDialogResult.Cancel)
							{
								// Return false if we would not retry or couldn't retry
								return false;
							}
						}
						else
						{
							// If the patient keys mismatch let update autotexts method return false and
							// let handling of this issue be done by delegate in WordReportingController.
							if (autoTextResponse == "MISMATCH")
							{
								GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
									LanguageResources.LR.GetString("LR_ATEXTGEN_MISMATCH"),
									LanguageResources.LR.GetString("LR_ERROR"),
									GenericDialog.GenericDialogButtons.OK, true);
								if (onPatientKeyMismatch != null)
									onPatientKeyMismatch();
								return false;
							}

							// Check if the number of delimiters in response matches the number of delimiters in request
							// After that we don't have a response equal to null...
							if (!IsResultCountMatch(docAutoTexts, autoTextResponse))
							{
								GenericDialog.GenericDialogResult rslt = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
									LanguageResources.LR.GetString("LR_ERROR_DO_RETRY"),
									LanguageResources.LR.GetString("LR_ERROR"),
									GenericDialog.GenericDialogButtons.RetryCancel, true);
								if (rslt == GenericDialog.GenericDialogResult.Cancel)
								{
									//Return false if we would not retry or couldn't retry
									return false;
								}
								else
								{
									// let's try again to get a proper response as we didn't have the proper amount of results
									autoTextResponse = "";
								}
							}
						}

						isFirstTry = false;
					}
				}
				else
				{
					while (string.IsNullOrEmpty(autoTextResponse))
					{
						if (log.IsDebugEnabled)
						{
							log.Debug(string.Format("{0} TIMING AUTOTEXT: *** START USE ATEXTGEN *** {0}", Environment.NewLine));
							swAutoText.Start();
						}
						// The request and the response are separate native calls. The response
						// pointer is read as an ANSI string.
						QDlink.QDLINK_GETAUTOTEXTS(patientKey, reportKey, docAutoTexts);

						// Get the response.
						IntPtr lpStr = QDlink.QDLINK_GETAUTOTEXTRESPONSE();
						autoTextResponse = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(lpStr);
						if (log.IsDebugEnabled)
						{
							swAutoText.Stop();
							log.Debug(string.Format("{0} TIMING AUTOTEXT: *** END USE ATEXTGEN *** EXECUTION TIME {1} ms {0}", Environment.NewLine, swAutoText.Elapsed.TotalMilliseconds));
						}
						// if the response is empty, show an error.

						if (!isFirstTry && string.IsNullOrEmpty(autoTextResponse))
						{
							GenericDialog.GenericDialogResult rslt = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
								LanguageResources.LR.GetString("LR_ERROR_DO_RETRY"),
								LanguageResources.LR.GetString("LR_ERROR"),
								GenericDialog.GenericDialogButtons.RetryCancel, true);
							if (rslt == GenericDialog.GenericDialogResult.Cancel)
							{
								// Return false if we would not retry or couldn't retry
								return false;
							}
						}
						else
						{
							// If the patient keys mismatch let update autotexts method return false and
							// let handling of this issue be done by delegate in WordReportingController.
							if (autoTextResponse == "MISMATCH")
							{
								GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
									LanguageResources.LR.GetString("LR_ATEXTGEN_MISMATCH"),
									LanguageResources.LR.GetString("LR_ERROR"),
									GenericDialog.GenericDialogButtons.OK, true);
								if (onPatientKeyMismatch != null)
									onPatientKeyMismatch();
								return false;
							}

						}
						isFirstTry = false;
					}
				}
							
				// count number of "value sets"
				int modelCount = CharCount(autoTextResponse, "[/#]");

				object autoTextList = docAutoTexts;
				object autoTextValues = autoTextResponse;
				object valueSetCount = modelCount;
				object unlinkAutoTexts = unlinkNeeded;
				object dynamicAge = TaskData.Instance.RisParameters.PatientAutotextDynamic;
				// The argument order must match the UpdateAutoTexts macro's parameters. The
				// remaining slots are filled with oMissing to reach Run's 30 arguments.
				object lockUpdate = true;

				// update the autotexts before the word document gets loaded
				wordApplication.Run("UpdateAutoTexts",
					ref autoTextList,				// AutotextList
					ref autoTextValues,				// Autotext Values
					ref valueSetCount,
					ref unlinkAutoTexts,			// Unlink Autotexts
					ref dynamicAge,					// dynamic age
					ref lockUpdate,					// lock update
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing);
			}
			catch (Exception ex)
			{
				log.Error("response = " + autoTextResponse + "; ", ex);
				return false;
			}
			finally
			{
				// Runs on every exit path, including the early returns, so the document is never
				// left unprotected after a successful unprotect.
				if (shouldReprotect)
					ProtectWord(wordApplication.ActiveDocument);
			}

			sw.Stop();

			log.Debug("UpdateAutoText VBA timing: " + sw.ElapsedMilliseconds);

			return true;
		}

		protected bool LockAutoTexts()
		{
			log.Debug("Enter Locking Autotexts");
			try
			{
				wordApplication.Run("LockAutoTexts",
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
				return true;
			}
			catch (Exception ex)
			{
				log.Error("Could not lock the autotexts", ex);
				return false;
			}
			finally
			{
				log.Debug("Exit Locking Autotexts");
			}
		}

		/// <summary>
		/// Must run before the macro rewrites the autotext list. UpdateAutoTexts calls it after
		/// unprotecting.
		/// </summary>
		protected bool UnlockAutoTexts()
		{
			return UnlockAutoTexts(this.wordApplication);
		}

		protected static bool UnlockAutoTexts(Microsoft.Office.Interop.Word._Application wordApplication)
		{
			log.Debug("Enter Unlocking Autotexts");

			try
			{
				wordApplication.Run("UnlockAutoTexts",
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
				return true;
			}
			catch (Exception ex)
			{
				log.Error("Could not lock the autotexts", ex);
				return false;
			}
			finally
			{
				log.Debug("Exit Unlocking Autotexts");
			}
		}

		/// <summary>
		/// Check if the number of delimiters in response matches the number of delimiters in request
		/// </summary>
		/// <param name="sLAutoTexts">String containing autotext properties</param>
		/// <param name="response">String with return values from backend that need to get updated in the autotexts</param>
		private static bool IsResultCountMatch(string sLAutoTexts, string response)
		{
			if (String.IsNullOrEmpty(response) || string.IsNullOrEmpty(sLAutoTexts))
			{
				return false;
			}

			// The request is counted by comma-separated names, and the response by
			// "[/#]"-separated values. For example, "A,B,C" matches "x[/#]y[/#]z" because both
			// give 3.
			int SLWordCount = sLAutoTexts.Split(",".ToCharArray()).Length;
			int AIWordCount = SplitByString(response, "[/#]").Length;

			bool resultCountMatch = (SLWordCount == AIWordCount);
			return resultCountMatch;
		}


		/// <summary>
		/// Deze function works the same as the Split operator (from the string/String class
		/// but can use a string to split, which the vanilla split operator can't
		/// </summary>
		/// <param name="testString">String to split</param>
		/// <param name="split">string to delimit by</param>
		/// <returns>An array of strings</returns>
		private static string[] SplitByString(string testString, string split)
		{
			// Holds the string indices of the delimiters
			int[] splitIndices = new int[ testString.Length + 1 ];
			int splitIndicesIndex = 0;
			int escapeIndex = 0;
			int currentSplitIndex;

			// Loop over the entire testString, locating the string index
			// of every delimiter occurrence
			while( escapeIndex < testString.Length )
			{
				// returns the index of the first occurence of split within testString starting at escapeIndex
				currentSplitIndex = testString.IndexOf( split, escapeIndex );

				// If split was found in testString, save its index
				// in the splitIndices array, and skip over it...
				if( currentSplitIndex != -1 )
				{
					splitIndices[splitIndicesIndex++] = currentSplitIndex;
					// Searching resumes after the whole delimiter, so overlapping occurrences are
					// not counted here, unlike in CharCount.
					escapeIndex = currentSplitIndex + split.Length;
				}
					// Otherwise, you are done searching for delimiter occurrences
					// once the testString was completely searched
				else
				{
					escapeIndex = testString.Length;
				}
			}

			string[] result = new string[ splitIndicesIndex + 1 ];

			// If there are zero or one split characters in testString...
			if( splitIndicesIndex == 1 || splitIndicesIndex == 0 )
			{
				result[0] = testString;
			}
			else
			{
				--splitIndicesIndex;

				// Add everything up to the first delimiter as an entry...
				result[0] = testString.Substring( 0, splitIndices[0] );

				// Add everything after the first delimiter and before the last delimiter as entries...
				for( int i = 0; i < splitIndicesIndex; ++i )
				{
					result[i + 1] = testString.Substring( splitIndices[i] + split.Length, splitIndices[i + 1] - splitIndices[i] - split.Length );
				}

				// Add everything after the last delimiter as an entry...
				result[splitIndicesIndex + 1] = testString.Substring( splitIndices[splitIndicesIndex] + split.Length );
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Autotexts are unlinked only for a new report, a dictation started from no report, or a
		/// validated report viewed while the typed/online controller is initializing.
		/// </summary>
		private static bool IsUnlinkingAutoTextNeeded()
		{
			return EmbeddedReportingContext.Instance.CurrentState is NoReportState
				|| (EmbeddedReportingContext.Instance.CurrentState is AudioWizardState && EmbeddedReportingContext.Instance.CurrentState.PreviousState is NoReportState)
				|| (EmbeddedReportingContext.Instance.CurrentState is ViewValidatedReportState && Controllers.TypedOrOnlineController.IsInitializing);
		}

		public void NavigateToBookMark(string mark)
		{
			// The requested bookmark wins. The alternates are tried only when it is missing.
			if (SetCursorOn(mark))
				return;

			bool oldScreenUpdatingMode = WordAppScreenUpdating;

			if (mark == WordReportControl.BODY_BOOKMARK)
			{
				bool found = false;
				// Stops at the first start bookmark found, in array order.
				for (int i = 0; i < StartBookmarkAlternates.Length && !found; ++i)
					found = SetCursorOn(StartBookmarkAlternates[i]);

				if (found)
					return;
			}
			else if (mark == WordReportControl.CONCLUSION_BOOKMARK)
			{
				// Searching the content requires the document to be unprotected, and it is
				// protected again right after if it was protected before.
				bool wasProtected = this.ActiveDocument != null && this.ActiveDocument.ProtectionType != Word.WdProtectionType.wdNoProtection;
				this.UnprotectWord(false);
				WordAppScreenUpdating = false;

				bool conclusionBookmarkFound = false;
				for (int i = 0; !conclusionBookmarkFound && i < ConclusionAlternates.Length; ++i)
				{
					conclusionBookmarkFound = GoToString(ConclusionAlternates[i]);
				}

				if (wasProtected)
					this.ProtectWord();

				// With no conclusion heading in any language, the cursor falls back to the body.
				if (!conclusionBookmarkFound)
				{
					//go to body
					this.NavigateToBookMark(BODY_BOOKMARK);
				}

				WordAppScreenUpdating = oldScreenUpdatingMode;
			}
		}

		public bool HasActiveDocument
		{
			get { return this.ActiveDocument != null; }
		}

		public bool IsVisible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		protected virtual bool MustShowProtectionForm
		{
			get
			{
				// Shown only while an edit control is recording on an open document, and never in
				// the original-report or prior tabs.
				return this is Views.IAReportEditControl &&
					HasActiveDocument &&
					((Views.IAReportEditControl)this).IsCurrentlyRecording &&
					!(EmbeddedReportingContext.Instance.CurrentState is AbstractViewOriginalReportTabOrPriorState);
			}
		}

		protected string MakeNewTempFileName(ReportBodyFormat format)
		{
			return MakeNewTempFileName(_tempDirectory, format);
		}

		public static string MakeNewTempFileName(string tempDir, ReportBodyFormat format)
		{
			// The directory is created on demand. GUID names keep temp files from colliding.
			if (!Directory.Exists(tempDir))
			{
				Directory.CreateDirectory(tempDir);
			}
			
			string tempFile;

			// if the format is in word format, we use .doc extension, otherwise .rtf
			if (format == ReportBodyFormat.DOC || format == ReportBodyFormat.Base64EncodedDOC)
			{
				tempFile = String.Format("{0}.DOC", Guid.NewGuid());
			}
			else
			{
				tempFile = String.Format("{0}.RTF", Guid.NewGuid());
			}

			return Path.Combine(tempDir, tempFile);
		}

		/// <summary>
		/// Loads an filename and keeps track of all loaded files
		/// </summary>
		/// <returns>True if document was already open, false if it was not open before calling this method</returns>
		protected bool OpenDocument(string fileName, bool navigateToBookmark)
		{
			log.Debug("Enter WordReportControl::OpenDocument");
			bool isDocumentAlreadyOpen = false;

			bool unprotect = false;
			try
			{
				// Everything after this runs only for a newly opened document. A reopen keeps its
				// cursor and settings.
				isDocumentAlreadyOpen = OpenFile(fileName);

				if (!isDocumentAlreadyOpen && this.ActiveDocument != null)
				{
					this.NavigateToBookMark(BODY_BOOKMARK);

					try
					{
						// A failure to read the template is logged but does not stop the rest of
						// the setup.
						Word.Template attachedTemplate = (Word.Template)ActiveDocument.AttachedTemplate;
						if (attachedTemplate != null)
							EmbeddedReportingContext.Instance.EmbeddedReportingModel.WordTemplate = attachedTemplate.FullName;
					}
					catch (Exception e)
					{
						log.Error("WordReportControl::OpenDocument", e);
					}

					ReportingComponentResolver.ImpaxSpecific.InitExistingWordApplication(ActiveDocument.Application);

					PutWindowHandleToWord();

					// if protection is enabled, unprotect the document so we don't
					// see any error messages upon navigation to bookmarks etc.
					if (TaskData.Instance.RisParameters.ProtectDocument)
					{
						if (ActiveDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
						{
							this.UnprotectWord(false);
							unprotect = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				log.Error("WordReportControl::OpenDocument", e);
			}
			finally
			{
				if (unprotect)
					this.ProtectWord();
			}

			if (this.ActiveDocument == null)
				return false;

			// navigate only when document is newly opened
			if (isDocumentAlreadyOpen == false)
			{
				// Sticky user preference for the view. Without it, the view defaults to the body.
				System.Xml.XmlElement currentView = Framework.UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "ReportPanelSelectedView", false);

				if (navigateToBookmark)
				{
					string view = VIEW_MODE_BODY;

					if (currentView != null)
						view = currentView.InnerText;

					if (view == VIEW_MODE_FULL)
						NavigateToBegin();
					else if (view == VIEW_MODE_CONCLUSION)
						NavigateToBookMark(CONCLUSION_BOOKMARK);
					else
						NavigateToBookMark(BODY_BOOKMARK);
				}
			}

			log.Debug("Leave WordReportControl::OpenDocument");
			return isDocumentAlreadyOpen;
		}

		/// <summary>
		/// Moves the cursor to the start of the document.
		/// </summary>
		public void NavigateToBegin()
		{
			try
			{
				object unit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
				object extend = Microsoft.Office.Interop.Word.WdMovementType.wdMove;

				if (this.ActiveDocument != null)
					this.wordApplication.Selection.HomeKey(ref unit, ref extend);
			}
			catch (Exception e)
			{
				log.Error("Failed to navigate to begin of document", e);
			}
		}

		protected void PutWindowHandleToWord()
		{
			//  Make current handle available for macro
			try
			{
				object vHandle = this.Handle;
				wordApplication.Run("PutPanelHandle", ref vHandle, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
			}
			catch (Exception e)
			{
				// Site dot does not support this function. 
				log.Error("Failed to set handle in Site.Dot. Please update Site.Dot to RIS 551SU2.", e);
			}
		}

		public void ProtectWord()
		{
			bool oldscreenupdatingmode = wordApplication.ScreenUpdating;
			try
			{
				wordApplication.ScreenUpdating = false;

				if (wordApplication.Documents.Count > 0)
				{
					ProtectWord(wordApplication.ActiveDocument);
				}
			}
			catch (Exception e)
			{
				log.Error("ProtectWord", e);
			}
			finally
			{
				wordApplication.ScreenUpdating = oldscreenupdatingmode;
			}
		}

		public static void ProtectWord(Microsoft.Office.Interop.Word._Document document)
		{
			// Unprotected documents and form-field-protected documents both end up with
			// comment-only protection. Other protection types are left untouched.
			if (document != null && document.ProtectionType == Word.WdProtectionType.wdNoProtection)
			{
				document.Protect(Word.WdProtectionType.wdAllowOnlyComments, ref oMissing, ref oPassword, ref oMissing, ref oMissing);
			}
			else if (document != null && document.ProtectionType == Word.WdProtectionType.wdAllowOnlyFormFields)
			{
				// Form-field protection must be removed before Protect can apply a different type.
				UnprotectWord(true, document);
				document.Protect(Word.WdProtectionType.wdAllowOnlyComments, ref oMissing, ref oPassword, ref oMissing, ref oMissing);
			}
		}

		public void UnprotectWord(bool includeProtectedArea)
		{
			bool oldscreenupdatingmode = wordApplication.ScreenUpdating;
			try
			{
				wordApplication.ScreenUpdating = false;
				UnprotectWord(includeProtectedArea, wordApplication.ActiveDocument);
			}
			catch (Exception e)
			{
				log.Error("UnProtectWord", e);
			}
			finally
			{
				wordApplication.ScreenUpdating = oldscreenupdatingmode;
			}
		}

		public static void UnprotectWord(bool includeProtectedArea, Microsoft.Office.Interop.Word._Document document)
		{
			// Only Unprotect when document is protected or when protection is enabled.
						
			if (document != null && document.ProtectionType != Word.WdProtectionType.wdNoProtection)
			{
				document.Unprotect(ref oPassword);
			}

			// When includeProtectedArea is false and protection is configured, the protected area
			// is re-applied even after unprotecting.
			if (!includeProtectedArea && document != null && TaskData.Instance.RisParameters.ProtectDocument)
			{
				ReportingComponentResolver.ImpaxSpecific.ProtectDocument();
			}
		}

		/// <summary>
		/// Gets open document filename, correctly parses RTF or DOC
		/// </summary>
		/// <returns>RTF or DOC filename</returns>
		protected string GetCurrentFileName()
		{
			// The extension is swapped to match the storage format. For example, "X.IADOC" becomes
			// "X.DOC" when the format is not RTF, or "X.RTF" when it is. Only the file's name is
			// upper-cased: its folder keeps the letters Word names it with.
			string fileName = Path.Combine(ActiveDocument.Path, ActiveDocument.Name.ToUpper());

			if (!EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF)
			{
				if (fileName.EndsWith("IADOC"))
					fileName = fileName.Substring(0, fileName.Length - "IADOC".Length) + "DOC";
				else if (fileName.EndsWith("RTF"))
					fileName = fileName.Substring(0, fileName.Length - "RTF".Length) + "DOC";
			}
			else
			{
				if (fileName.EndsWith("IADOC"))
					fileName = fileName.Substring(0, fileName.Length - "IADOC".Length) + "RTF";
				else if (fileName.EndsWith("DOC"))
					fileName = fileName.Substring(0, fileName.Length - "DOC".Length) + "RTF";
			}

			return fileName;
		}

		private void ShowReport(string fileName)
		{
			log.Debug("Enter WordReportControl.ShowReport()");

			bool visible = this.Visible;
			bool screenupdating = WordAppScreenUpdating;

			try
			{
				// The control is hidden during the load so that intermediate Word states are not
				// drawn. It is restored in finally.
				this.Visible = false;
				WordAppScreenUpdating = false;

				// OpenDocument returns true for an already open document, so zoom, locking and
				// protection are applied only on the first open.
				if (!OpenDocument(fileName, true))
				{
					ZoomLevel = Controllers.EmbeddedReportingProfile.Instance.ZoomLevel;

					// lock the autotexts
					// must be done after document is completely loaded so that UpdateAutoText
					// VBA macro can replace the document.autotextlist.
					LockAutoTexts();

					if (TaskData.Instance.RisParameters.ProtectDocument)
						ReportingComponentResolver.ImpaxSpecific.ProtectDocument();
				}
			}
			catch (Exception e)
			{
				log.Error("WordReportControl.ShowReport()", e);
			}
			finally
			{
				WordAppScreenUpdating = screenupdating;
				this.Visible = visible;
			}

			log.Debug("Leave WordReportControl.ShowReport()");
		}

		protected void OnSizeChanged(Object sender, EventArgs e)
		{
			ResizeProtectionForm();
		}

		private void ResizeProtectionForm()
		{
			if (protectionForm != null)
			{
				protectionForm.Location = this.PointToScreen(new Point(0, 0));
				// The form covers the full width in dictatable states. Otherwise it leaves the
				// Word scrollbar uncovered.
				if (EmbeddedReportingContext.Instance.CurrentState is IDictatable)
					protectionForm.Width = this.Width;
				else
					protectionForm.Width = this.Width - WIDTH_WORD_VERTICAL_SCROLLBAR;
				protectionForm.Height = this.Height;
			}
		}

		private void ProtectionFormClosing(object sender, CancelEventArgs e)
		{
			if (!isClosingProtectionForm)
			{
				e.Cancel = true;
			}
		}

		private bool GoToString(string findText)
		{
			try
			{
				// Selecting the whole content makes the search run from the top of the document.
				// On a match, the selection is left on the found text.
				ActiveDocument.Content.Select();

				Microsoft.Office.Interop.Word.Selection selection = ActiveDocument.Application.Selection;
				object matchCase = false;
				object matchWholeWord = false;
				object matchWildcards = false;
				object matchSoundsLike = false;
				object matchAllWordForms = false;
				object forward = true;
				object wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindStop;
				object findFormat = false;
				object findAndReplace = findText;

				selection.Find.Execute(ref findAndReplace, ref matchCase, ref matchWholeWord, ref matchWildcards,
					ref matchSoundsLike, ref matchAllWordForms, ref forward, ref wrap, ref findFormat, ref oMissing,
					ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);

				return selection.Find.Found;
			}
			catch (Exception e)
			{
				log.Error("GoToString: " + findText, e);
				return false;
			}
		}

		/// <summary>
		/// Counts occurrences of strToCount by cutting the string just past each match start. For
		/// example, "a[/#]b[/#]c" gives 2. The cut is one character, not the full length, so
		/// overlapping matches are also counted.
		/// </summary>
		private static int CharCount(string strSource, string strToCount)
		{
			int count = 0;
			int i = strSource.IndexOf(strToCount);
			while (i != -1)
			{
				count++;
				strSource = strSource.Substring(i + 1);
				i = strSource.IndexOf(strToCount);
			}

			return count;
		}

		/// <summary>
		/// Built once and cached in a static field, so a culture change after the first call is not
		/// reflected.
		/// </summary>
		private static string GetExtraAutotextParameters()
		{
			if (extraAutotextParameters == null)
			{
				StringBuilder sb = new StringBuilder();

				sb.Append("WORKSTATION=");
				sb.Append(System.Windows.Forms.SystemInformation.ComputerName);

				sb.Append(",DATEFORMAT=");
				CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
				// The DATETIMEFORMAT value is the short date pattern, a space, then the rewritten
				// short time pattern.
				sb.Append(cultureInfo.DateTimeFormat.ShortDatePattern); // only short date pattern is supported

				sb.Append(",DATETIMEFORMAT=");
				string timeFormat = cultureInfo.DateTimeFormat.ShortTimePattern;

				// remove 24H support
				if (timeFormat.IndexOf('H') >= 0)
				{
					// For example, "HH:mm" becomes "hhhhhhhh:mm": every 'H' becomes four 'h'.
					timeFormat = timeFormat.Replace("H", "hhhh");
				}
				else
				{
					// For example, "h:mm tt" becomes "hh:mm tt", then "hh:mm" once 't' and the
					// trailing space are removed, and finally "hh:mm AMPM".
					timeFormat = timeFormat.Replace("h", "hh");
				}

				// remove seconds
				timeFormat = timeFormat.ToLower();
				bool useAMPM = false;
				if (timeFormat.IndexOf('t') >= 0)
				{
					useAMPM = true;
					timeFormat = timeFormat.Replace("t", "");
				}

				timeFormat = timeFormat.Replace("s", "");

				// remove trailing space char
				timeFormat = timeFormat.TrimEnd();

				if (useAMPM)
				{
					timeFormat = timeFormat + " AMPM";
				}

				sb.Append(cultureInfo.DateTimeFormat.ShortDatePattern);
				sb.Append(" ");
				sb.Append(timeFormat);

				extraAutotextParameters = sb.ToString();
			}

			return extraAutotextParameters;
		}
	}
}
