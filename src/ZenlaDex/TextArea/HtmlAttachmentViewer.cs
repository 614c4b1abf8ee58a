/*
 * Shows one attachment at a time from a sorted list, with previous/next buttons, a position label
 * and a print button above an embedded web browser. UpdateDisplay loads the list and resets the
 * position. OnSelectedIndexChanged then refreshes the buttons and label, re-renders through
 * HtmlAttachmentViewer_Load once the control exists, and may raise ResizeRequest. Rendering parses
 * the attachment's bytes as XML, applies an XSL stylesheet embedded in the assembly, and writes
 * the resulting HTML into the browser document. Only attachments in Xml format are rendered, and
 * position -1 marks an empty list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using System.Net;
using System.Collections;
using System.Globalization;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using System.Reflection;
using log4net;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Summary description for HtmlAttachmentViewer.
    /// </summary>
    public class HtmlAttachmentViewer : System.Windows.Forms.UserControl, IAttachmentViewer
    {
    	/// <summary>
		/// Define an object for logging.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
		
        /// <summary>
        /// Field initializers run before the constructor body, so this value is already set when
        /// InitializeComponent passes it to GuiFonts.NormalRegular for the button fonts.
        /// </summary>
        protected int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;
		
        /// <summary>
        /// Read by position through GetByIndex rather than by key; stays null until UpdateDisplay
        /// is called.
        /// </summary>
        private SortedList attachments;
	protected WebBrowser browser;                                              
        /// <summary>
        /// Zero-based position into attachments, or -1 when the set is empty.
        /// </summary>
        private int indexShownAttachment;
        /// <summary>
        /// True only while UpdateDisplay runs, so loading a new set never raises ResizeRequest;
        /// later navigation can.
        /// </summary>
        private bool suppressResizeRequests;
        #region contect menu
        #endregion contect menu
        #region UI controls
        protected System.Windows.Forms.Panel buttonPanel;
        protected System.Windows.Forms.Panel browserPanel;
        protected CooperButton buttonLeft;
        protected CooperButton buttonRight;
        protected Label labelSelected;
        private System.ComponentModel.Container components = null;
        private ZenlaDex.Framework.CustomToolTip tooltip = null;
        protected CooperButton buttonPrint;
        #endregion
		
        #region Constructor/Destructor
        public HtmlAttachmentViewer()
        {
            InitializeComponent();
            this.Name = "HtmlAttachmentViewer";
            tooltip = new CustomToolTip(ToolTipType.Normal);
            // Reading Handle creates each button's window handle if it does not exist yet, which
            // is why the tooltips are set after InitializeComponent has built the buttons.
            tooltip.SetBalloonText(buttonLeft, buttonLeft.Handle, LR.GetString("LR_PREVIOUS"));
            tooltip.SetBalloonText(buttonRight, buttonRight.Handle, LR.GetString("LR_NEXT"));
            tooltip.SetBalloonText(buttonPrint, buttonPrint.Handle, LR.GetString("LR_PRINT"));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                    components.Dispose();

                // The button images are the bitmaps loaded in InitializeComponent and are disposed
                // here together with the control.
                if(buttonLeft.Image != null)
                    buttonLeft.Image.Dispose();

                if(buttonRight.Image != null)
                    buttonRight.Image.Dispose();
                
                if(buttonPrint.Image != null)
                	buttonPrint.Image.Dispose();
	        
                if(browser != null)
		        	browser.Dispose();
		        
                if (tooltip != null)
                    tooltip.Dispose();
            }

            base.Dispose(disposing);
        }

		#endregion
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.buttonRight = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.labelSelected = new System.Windows.Forms.Label();
            this.buttonLeft = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.buttonPrint = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.browser = new System.Windows.Forms.WebBrowser();
            this.browser.Name  = "browser";
            this.browser.AllowNavigation = true;
            this.browser.Dock = DockStyle.Fill;

            this.browserPanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.browserPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.buttonPanel.Controls.Add(this.buttonLeft);
            this.buttonPanel.Controls.Add(this.labelSelected);
            this.buttonPanel.Controls.Add(this.buttonRight);
            this.buttonPanel.Controls.Add(this.buttonPrint);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.TabIndex = 5;
            // 
            // buttonRight
            // 
            this.buttonRight.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
            this.buttonRight.Font = GuiFonts.NormalRegular(screenIndex);
            this.buttonRight.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
            this.buttonRight.Image = ((System.Drawing.Image)(ImpaxGraphics.GetBitmap("BMP_cyclecontrol-next.bmp", System.Drawing.Color.Cyan)));
            this.buttonRight.Location = new System.Drawing.Point(260, 0);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(24, 24);
            this.buttonRight.TabIndex = 6;
            this.buttonRight.Click += new System.EventHandler(this.OnSelectedIndexPlusOne);
            // 
            // labelSelected
            // 
            this.labelSelected.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
            this.labelSelected.Location = new System.Drawing.Point(24, 0);
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Size = new System.Drawing.Size(236, 24);
            this.labelSelected.TabIndex = 5;
            this.labelSelected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonLeft
            // 
            this.buttonLeft.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
            this.buttonLeft.Font = GuiFonts.NormalRegular(screenIndex);
            this.buttonLeft.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
            this.buttonLeft.Image = ((System.Drawing.Image)(ImpaxGraphics.GetBitmap("BMP_cyclecontrol-prev.bmp", System.Drawing.Color.Cyan)));
            this.buttonLeft.Location = new System.Drawing.Point(0, 0);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new System.Drawing.Size(24, 24);
            this.buttonLeft.TabIndex = 2;
            this.buttonLeft.Click += new System.EventHandler(this.OnSelectedIndexMinusOne);
            // 
            // buttonPrint
            // 
            this.buttonPrint.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey1;
            this.buttonPrint.Font = GuiFonts.NormalRegular(screenIndex);
            this.buttonPrint.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
            this.buttonPrint.Image = ((System.Drawing.Image)(ImpaxGraphics.GetBitmap("bmp_print_report.bmp", System.Drawing.Color.Cyan)));
            this.buttonPrint.Location = new System.Drawing.Point(260, 0);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(24, 24);
            this.buttonPrint.TabIndex = 6;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // browserPanel
            // 
            this.browserPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right;
            this.browserPanel.Controls.Add(this.browser);
            this.browserPanel.Location = new System.Drawing.Point(8, 36);
            this.browserPanel.Name = "browserPanel";
            this.browserPanel.Size = new System.Drawing.Size(516, 192);
            this.browserPanel.TabIndex = 6;
            // 
            // HtmlAttachmentViewer
            // 
            this.Controls.Add(this.browserPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "HtmlAttachmentViewer";
            this.Size = new System.Drawing.Size(532, 236);
            this.Load += new System.EventHandler(this.HtmlAttachmentViewer_Load);
            this.buttonPanel.ResumeLayout(false);
            this.browserPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
        #region Controls
        /// <summary>
        /// Refreshes label, buttons and rendering for the current position without moving it.
        /// </summary>
        public void PrepareSelection()
        {
            this.OnSelectedIndexChanged();
        }

        void OnSelectedIndexMinusOne(object sender, System.EventArgs e)
        {
            // Stops at the first attachment; the refresh still runs when the position does not
            // change.
            if (indexShownAttachment > 0) indexShownAttachment--;
            this.OnSelectedIndexChanged();
        }

        void OnSelectedIndexPlusOne(object sender, System.EventArgs e)
        {
            // Stops at the last attachment, so with three attachments the position never passes 2.
            if (indexShownAttachment < attachments.Count - 1) indexShownAttachment++;
            this.OnSelectedIndexChanged();
        }

        void UpdatePlusMinButtonEnabling()
        {
            // With no attachments all three buttons are disabled, whatever the position.
            if ((attachments == null) || (attachments.Count == 0))
            {	// none to select from
                buttonLeft.Enabled = false;
                buttonRight.Enabled = false;
                buttonPrint.Enabled = false;
                return;
            }
			
            // only the -1 is 'out of range'
            buttonLeft.Enabled = (indexShownAttachment != -1) && (indexShownAttachment != 0);
            // For example, with three attachments at position 2, the left button is enabled, this
            // one is disabled and print stays enabled.
            buttonRight.Enabled = (indexShownAttachment != -1) && (indexShownAttachment != attachments.Count - 1);
            buttonPrint.Enabled = (indexShownAttachment != -1);
        }

        /// <summary>
        /// Rebuilds the label and optionally asks the host to grow. Once the control has been
        /// created it also renders the shown attachment.
        /// </summary>
        void OnSelectedIndexChanged()
        {
            this.UpdatePlusMinButtonEnabling();

            string strLabelText = "";
            if (indexShownAttachment != -1 && 
                attachments != null && 
                attachments.Count > 0)
            {
                // set description
                Attachment shownAttachment = (Attachment)attachments.GetByIndex(indexShownAttachment);
				
                // Position is shown one-based over the total, so position 1 of 3 gives "2/3 ["
                // followed by date and author; the numbers use the invariant culture, the date the
                // current culture.
                strLabelText = (indexShownAttachment+1).ToString(CultureInfo.InvariantCulture) + @"/" + attachments.Count.ToString(CultureInfo.InvariantCulture);
                strLabelText += " [";
                if (shownAttachment.TimestampSpecified)
                {
                    strLabelText += (shownAttachment.Timestamp.ToShortDateString() + " ");
                }
                else
                {
                    strLabelText += (LR.GetString("LR_UNKNOWN_DATE") + " ");
                }
                strLabelText += shownAttachment.Author;
                strLabelText += "]";
            }

            this.labelSelected.Text = strLabelText;

            // Before the control is created the Load event does the first rendering; after that
            // the rendering is called directly here.
            if (this.Created)
                this.HtmlAttachmentViewer_Load(this, EventArgs.Empty);

            if (!this.suppressResizeRequests)
            {
                // The cast is needed because GetPreferedHeight is implemented explicitly; it
                // returns 40, so a request is raised only while the control is shorter than 40.
                int preferedHeigh = ((IAttachmentViewer)this).GetPreferedHeight();
                if (preferedHeigh > this.Height)
                {
                    if(ResizeRequest != null)
                    {
                        this.ResizeRequest(this, new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventArgs(preferedHeigh));
                    }
                }
            }
        }

        bool IAttachmentViewer.CanDisplay(AttachmentFormat format)
        {
            // Only Xml returns true, matching the only format HtmlAttachmentViewer_Load renders.
            switch (format)
            {
                case AttachmentFormat.Other: return false;
                case AttachmentFormat.DOC:     return false;
                case AttachmentFormat.PDF:     return false;
                case AttachmentFormat.TXT: return false;
                case AttachmentFormat.Xml:     return true;
                case AttachmentFormat.JPG:     return false;
                case AttachmentFormat.TIFF:     return false;
                default:                       return false;
            }
        }

        void IAttachmentViewer.UpdateDisplay(AttachmentSet attachmentSet)
        {
            attachments = attachmentSet.Attachments;
			
            // Each new set starts at its first attachment, or at -1 when it is empty.
            if (attachments.Count > 0) indexShownAttachment = 0; else indexShownAttachment = -1;
            this.suppressResizeRequests = true;
            this.OnSelectedIndexChanged();
            this.suppressResizeRequests = false;
        }

        int IAttachmentViewer.GetMinimumHeight()
        {
            return 0;
        }

        int IAttachmentViewer.GetPreferedHeight()
        {
            return 40;
        }

        public string TransformInMemory(XslCompiledTransform transform, string input)
        {
            try
            {
                // On any failure the error is logged and an empty HTML page is returned, so
                // callers always get a string to render.
                StringBuilder outString = new StringBuilder();
                XmlReader xreader = XmlReader.Create(new StringReader(input));
                XmlWriter xwriter = XmlWriter.Create(outString);
                transform.Transform(xreader, xwriter);
                return outString.ToString();
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "TransformInMemory(): could not transform", true, true);
            }
            return "<html><body></body></html>";
        }
        
        public string TransformInMemory(string transform, string input)
        {
            try
            {
                // Compiles the stylesheet text; a load failure is caught here, while transform
                // failures are handled inside the other overload.
                XslCompiledTransform t = new XslCompiledTransform();
                t.Load(XmlReader.Create(new StringReader(transform)));
                return this.TransformInMemory(t,input);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "TransformInMemory(): could not transform", true, true);
            }
            return "<html><body></body></html>";
        }
        
        protected virtual void LoadHtml(string htmlString)
        { 	
        	// Logs the full HTML at debug level before rendering.
        	log.Debug("LoadHtml():  HTML string to render :[" + htmlString + "]");
        	
        	try
        	{
	            this.browser.Show();
	            this.browser.AllowNavigation = true;
	            try
	            {
		            // An existing document is cleared with OpenNew; without one the browser first
		            // navigates to about:blank so there is a document to write into.
		            if(this.browser.Document != null )
		            	this.browser.Document.OpenNew(true);
		            else
		            	this.browser.Navigate("about:blank");
	            }
	            catch(System.UnauthorizedAccessException unAuthEx)
	            {
	            	// When the browser refuses access it is replaced by a fresh instance before
	            	// navigating.
	            	log.Debug("LoadHtml(): Browser locked by another process. Creating a new instance. Handled Exception is:" + unAuthEx.ToString());
	            	CreateNewBrowserControl();
	            	this.browser.Navigate("about:blank");
	            }

	            // Writes the HTML, then forces black background and white text on the document.
	            this.browser.Document.Write(htmlString);
	            this.browser.Document.BackColor = System.Drawing.Color.Black;
	            this.browser.Document.ForeColor = System.Drawing.Color.White;
	            // Removing before adding keeps a single subscription even when the same document
	            // is reused, since delegates to the same method compare equal.
	            this.browser.Document.ContextMenuShowing -= new HtmlElementEventHandler(Document_ContextMenuShowing);
	            this.browser.Document.ContextMenuShowing += new HtmlElementEventHandler(Document_ContextMenuShowing);
         	}
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "LoadHtml(): could not load html. HTML string to render :[" + htmlString + "]", true, true);          	
            }
        }

        /// <summary>
        /// Replaces the browser in the panel with a new one built with the same settings as in
        /// InitializeComponent; the old one is removed and disposed first.
        /// </summary>
        protected void CreateNewBrowserControl()
        {
        	this.browserPanel.Controls.Remove(this.browser);
        	this.browser.Dispose();
        	this.browser = new System.Windows.Forms.WebBrowser();
            this.browser.Name  = "browser";
            this.browser.AllowNavigation = true;
            this.browser.Dock = DockStyle.Fill;
        	this.browserPanel.Controls.Add(this.browser);
	        this.browser.Show();

        }

        protected void NavigateWithTicket(string url)
        {
            // The ticket comes from the default login session.
            LoginSession session = LoginSessionManager.GetDefaultSession();
            string ticket = session.AuthenticationTicket;

            // This request is never sent. It only builds the header block that gets the ticket
            // under the "ZenlaDex" header, passed to Navigate as ASCII text.
            WebRequest newRequest = WebRequest.Create(url);
            newRequest.Headers["ZenlaDex"] = ticket;

            // Null post data makes this a plain navigation; the serialized header block is passed
            // as additional headers.
            this.browser.Navigate(url, "", null, ASCIIEncoding.ASCII.GetString(newRequest.Headers.ToByteArray()));
        }
				
        void Document_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
		    // Cancels the browser's own context menu for the document.
		    e.ReturnValue = false;
        }
  	
        protected virtual void LoadHtml(string xml, string xsl)
        {
            try
            {
                // Errors inside the transform are already turned into an empty page, so this catch
                // only sees failures from rendering.
                string html = this.TransformInMemory(xsl,xml);
                this.LoadHtml(html);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "LoadHtml(): could not load html", true, true);
            }
        }
        
        /// <summary>
        /// Renders the shown attachment when the control loads, and again whenever the selection
        /// changes after that.
        /// </summary>
        private void HtmlAttachmentViewer_Load(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can close them whether or not
            // rendering succeeds.
            Stream res = null;
            StreamReader xsl = null;
            if (attachments == null || attachments.Count==0)
                return;
            try 
            {
                // The 'as' cast yields null for any entry that is not an Attachment, and then
                // nothing is rendered.
                Attachment a = attachments.GetByIndex(this.indexShownAttachment) as Attachment;

                if (a != null && a.Format == AttachmentFormat.Xml)
                {
	                XmlDocument xml = new XmlDocument();
	                // With no resolver, external references such as DTDs are not fetched while
	                // parsing.
	                xml.XmlResolver = null;
	                // The raw bytes are decoded with Encoding.Default before parsing.
	                xml.Load(new StreamReader(new MemoryStream((byte[])a.Item),Encoding.Default));
	                
		            Assembly assembly = Assembly.GetExecutingAssembly();

	                string xsltResourceFile = "qna.xsl";
					// Manifest resource names are namespace-qualified; if the name does not match,
					// the resource stream is null, the StreamReader constructor throws, and the
					// error is caught and logged below.
					string xslResourceFullName = @"ZenlaDex.TextArea.impax_client_textarea_generics." + xsltResourceFile;
	                res = assembly.GetManifestResourceStream(xslResourceFullName);
	                xsl = new System.IO.StreamReader(res);
	                // InnerXml passes the parsed document back as text, which TransformInMemory
	                // parses again.
	                LoadHtml(xml.InnerXml, xsl.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, true);
            }
            finally
            {
                if (xsl != null)
                    xsl.Close();
                if (res != null)
                    res.Close();
            }
        }

        #region OnLayout method
        /// <summary>
        /// Lays the buttons out in a row, each 2 pixels after the previous one: with 24-pixel
        /// buttons and a 236-pixel label, the label starts at 26, the right button at 264 and print
        /// at 290. The browser panel is 10 pixels narrower and 38 shorter than the client area.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout (e);
            this.SuspendLayout();
            this.buttonLeft.Location = new Point(0, 0);
            this.labelSelected.Location = new Point(this.buttonLeft.Right + 2, 0);
            this.buttonRight.Location = new Point(this.labelSelected.Right + 2, 0);
            this.buttonPrint.Location = new Point(this.buttonRight.Right + 2, 0);
            this.buttonPanel.Location = new Point(8, 0);
            this.buttonPanel.Size = new Size(this.ClientSize.Width, this.buttonLeft.Height + 2);
            this.browserPanel.Location = new Point(8, 36);
            this.browserPanel.Size = new Size(this.ClientSize.Width - 10, this.ClientSize.Height - 38);
            this.ResumeLayout();
        }
        #endregion
        #endregion

        #region Print funcions
        
        private void buttonPrint_Click(object sender, System.EventArgs e)
        {
        	try 
            {
                // The wait cursor shows while the print dialog opens, and the finally block
                // restores the default cursor even if printing fails.
                Cursor.Current = Cursors.WaitCursor;
                this.browser.ShowPrintDialog();
            }
            catch (Exception ex) 
            {
            	ExceptionLogger.LogException(ex, "buttonPrint_Click(): could not print", true, true);
      		}
	      	finally      
	      	{
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
     
        /// <summary>
        /// Raised from OnSelectedIndexChanged with the preferred height when that height exceeds
        /// the current one.
        /// </summary>
        public event Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventHandler ResizeRequest;
    }
}
