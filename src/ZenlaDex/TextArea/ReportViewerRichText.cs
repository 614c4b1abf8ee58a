using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using log4net;
using ReportBodyFormat = ZenlaDex.Clinical.Data.Report.ReportBodyFormat;


namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Summary description for ReportViewerRichText.
	/// </summary>
	public class ReportViewerRichText : ReportControl
	{
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.ReportViewerRichText");

		private RichTextBox     richTextBox;
		
		/// <summary>
		/// Create new instance of ReportViewerRichText.
		/// </summary>
		public ReportViewerRichText()
		{
			log.Debug("ReportViewerRichText(): creating rich text box report control");
	
			this.richTextBox            = new RichTextBox();
			this.richTextBox.Multiline  = true;
			this.richTextBox.BorderStyle= BorderStyle.None;
			this.richTextBox.Dock       = DockStyle.Fill;
			this.richTextBox.BackColor  = CooperColors.Black;
			this.richTextBox.ForeColor  = CooperColors.Grey4;
            this.richTextBox.TabIndex   = 0;
			this.richTextBox.Text       = "";
			this.richTextBox.ReadOnly   = true;

			this.Controls.Add(this.richTextBox);		
		}
		
		/// <summary>
		/// Show the specified report and reset the current position.
		/// </summary>
		/// 
		public override void ShowReport(string report, ReportBodyFormat format, int reportKey, int patientKey, Boolean forceToRefresh)
		{
			// Sanity check, report is not allowed to be null.
			if (report == null)
			{
				log.Error("ShowReport(): report is null");
				return;
			}
			log.Debug("ShowReport(): showing report");
				
            try
            {
			    // Clearing first leaves no selection behind, so the colors and fonts set for the
			    // previous report do not carry over into the new one.
			    ClearContents();

                if( format == ReportBodyFormat.RTF )
			    {																	
                    this.richTextBox.Rtf = report;
			    }
			    else
			    {
				    this.richTextBox.Text = report;
			    }
											            											
			    ChangeTextColor(CooperColors.Grey4);
				
			    // Override any explicit font settings.
			    this.SetFont(this.richTextBox.Font);
				
  			    richTextBox.SelectionStart = 0;
			    richTextBox.SelectionLength = 0;

			    AdjustRightMargin();
            }
            catch (Exception e) 
            {
                // Only the report key goes into the log message.
                ExceptionLogger.LogException(e, "could not load report with key: "+ reportKey, true, true);
            }
        }

		/// <summary>
		/// Reset the right margin to fit the output area by first expanding the margin and after
		/// that clearing the setting. In this way the RichTextBox reformats the internal buffer
		/// (which is not accessible directly because we do not want 'text' as output, but
		/// formatted 'rtf'.
		/// </summary>
		/// 
		private void AdjustRightMargin()
		{
			// Both assignments are needed: a positive margin followed by 0 forces the control to
			// rewrap the text to its current width.
			richTextBox.RightMargin = 1;			// Set a max width, any positive number will do
			richTextBox.RightMargin = 0;			// Clear the explicit width, this will format the text to fit the control		
		}

		/// <summary>
		/// Clear the specified report.
		/// Note: there must be no selection present when something new is loaded
		///       or the set colors will be used for the new report also!
		/// </summary>
		/// 
		public override void ClearContents()
		{
			log.Debug("ClearContents(): clearing report contents");
			
            try
            {
				//
				// Remove all text,
				//  in this way there will be no text

				if (richTextBox != null)
				{
					richTextBox.Clear();
				}
			}
			catch (Exception e)
			{
                ExceptionLogger.LogException(e, "could not clear rich text box.", true, false);
			}
		}

        /// <summary>
        /// Notifies the report control to handle an error when installing the report
        /// </summary>
        public override void HandleError()
        {
            log.Debug("HandleError(): display error text");

            this.richTextBox.Text = LR.GetString("LR_FAILED_REPORT_DISPLAY");
            ChangeTextColor(CooperColors.Grey4);
        }

		/// <summary>
		/// Change text color of non-locked text to the specified text color.
		/// </summary>
		/// 
		public override void ChangeTextColor(Color textColor)
		{
			log.Debug("ChangeTextColor(): changing color: " + textColor.ToString());
			// When SelectAll yields nothing, the code falls back to coloring each line found in
			// the text; lines containing "beginprotect" are skipped and keep their color.
			richTextBox.SelectAll();
            if (richTextBox.SelectionLength == 0)
            {
                log.Debug("ChangeTextColor(): Selection returned length of 0, process line per line");
                string initialData = richTextBox.Text;
                int sPointer = 0;
                string[] arrayLines = initialData.Split('\n');
                foreach (string item in arrayLines)
                {
                    if ((item.ToString().IndexOf("beginprotect") < 0) || (item.ToString().Length == 0))
                    {
                        log.Debug("ChangeTextColor(): valid line to change the color.");
                        // Searching from sPointer, the end of the previous match, keeps repeated
                        // identical lines mapped to their own positions in order.
                        int index = this.richTextBox.Find(item.ToString(), sPointer, RichTextBoxFinds.MatchCase);
                        if (index >= 0)
                        {
                            log.Debug("ChangeTextColor(): valid selected text in the line to change the color.");
                            sPointer = index;
                            this.richTextBox.Select(sPointer, item.ToString().Length);
                            sPointer = sPointer + item.ToString().Length;
                            this.richTextBox.SelectionColor = textColor;
                        }
                    }
                    else
                    {
                        log.Debug("ChangeTextColor(): beginprotect or empty line found."); 
                    }
                }
            }
            else
            {
                this.richTextBox.SelectionColor = textColor;		      	
            }
		}

		/// <summary>
		/// Open a PrintDocument and print the report.
		/// </summary>
		/// 
		public override Boolean Print(string text, ReportBodyFormat format)
		{
			try 
			{
				if( format == ReportBodyFormat.RTF )
				{
					// Convert the RTF to plain text before printing.
                    using( RichTextBox rtf = new RichTextBox() )
					{
					    // Printing always uses plain text, so RTF formatting is dropped from the
					    // printout.
					    rtf.Rtf = text;
					    text = rtf.Text;
					}
				}
								
				using (PlainTextPrintDocument printDoc = new PlainTextPrintDocument(text, new Font(this.Font.Name, 10.0f)))
				{
					using (PrintDialog printDialog = new PrintDialog())
					{
						printDialog.Document = printDoc;
						// Returns true even when the user cancels the dialog; false only when an
						// exception occurs.
						if (printDialog.ShowDialog(ViewRegistry.Instance.TextAreaView) == DialogResult.OK)
						{
							printDoc.Print();
						}
					}
				}

				return true;
			} 
			catch (Exception e) 
			{
				ExceptionLogger.LogException(e, "Print(): ", true);
				return false;
			}
		}

		/// <summary>
		/// Set the font of the report viewer.
		/// </summary>
		public override void SetFont(Font newFont)
		{
			// Save the new font selected
			this.Font = newFont;
            // Applies the font the same way ChangeTextColor applies the color, including the
            // per-line fallback that skips "beginprotect" lines.
            this.richTextBox.SelectAll();
            if (this.richTextBox.SelectionLength == 0)
            {
                log.Debug("SetFont(): Selection returned length of 0, process line per line");
                string initialData = this.richTextBox.Text;
                int sPointer = 0;
                string[] arrayLines = initialData.Split('\n');
                foreach (string item in arrayLines)
                {
                    if ((item.ToString().IndexOf("beginprotect") < 0) || (item.ToString().Length == 0))
                    {
                        log.Debug("SetFont(): valid line to change the font.");        
                        int index = this.richTextBox.Find(item.ToString(), sPointer, RichTextBoxFinds.MatchCase);
                        if (index >= 0)
                        {
                            log.Debug("SetFont(): valid selected text in the line to change the font.");        
                            sPointer = index;
                            this.richTextBox.Select(sPointer, item.ToString().Length);
                            sPointer = sPointer + item.ToString().Length;
                            this.richTextBox.Font = newFont;
                        }
                    }
                    else
                    {
                        log.Debug("SetFont(): beginprotect or empty line found.");   
                    }
                }
            }
            else
            {
                this.richTextBox.Font = newFont;
            }
            
            // But select next font on deselected place
            this.richTextBox.SelectionFont = new Font(newFont.Name, newFont.Size);

            // Set index to current position
			this.richTextBox.SelectionStart = 0;
			this.richTextBox.SelectionLength = 0;
		}

		public override string GetText(ReportBodyFormat format)
		{
			if (format == ReportBodyFormat.RTF)
			{
				return this.richTextBox.Rtf;
			}

			return this.richTextBox.Text;
		}
	}
}
