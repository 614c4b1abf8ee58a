#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using ZenlaDex.Authentication.Common;
using ZenlaDex.DirectoryServices;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Data;
using log4net;

#endregion

using System.Security.Cryptography.X509Certificates;

namespace ZenlaDex.Authentication
{
    /// <summary>
    /// Summary description for SmartCardCertificateSelector.
    /// </summary>
    public class SmartCardCertificateSelector : Form, ISmartCardCertificateSelector
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SmartCardCertificateSelector));

        /// <summary>
        /// List of X509 certificates.
        /// </summary>
        private readonly X509CertificateCollection certificateList;

        private Button okButton;
        private Button cancelButton;
        private Button refreshButton;
        private SizeableListView listView;
        private Label message;

        /// <summary>
        /// The chosen certificate.
        /// </summary>
        public X509Certificate Certificate 
        {
            get;
            private set;
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SmartCardCertificateSelector(ISmartCardUtilities smartCardUtilities)
        {
            #region Required for Windows Form Designer support

            InitializeComponent();

            #endregion

            // Read once; later refreshes do not reassign this field.
            certificateList = smartCardUtilities.MyCertificates;

            // Must follow InitializeComponent, which creates the buttons and label styled here,
            // and precede populateListView, because setupListView creates listView.
            layoutForm();

            populateListView();
        }


        /// <summary>
        /// Layout the certificate Form to display its contents. Doesn't require any frames - it sizes
        /// itself to its content.
        /// </summary>
        private void layoutForm()
        {
            // Modal dialog outputs.
            MaximizeBox = false;
            MinimizeBox = false;
            // With no control box the dialog closes only through Cancel, Escape or Login.
            ControlBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            
            BackColor = GuiColors.PopupDialogBackColor;
            StartPosition = FormStartPosition.CenterScreen;
            Font = GuiFonts.NormalRegular(0);
            KeyPreview = true;
            
            // Main dialog heading.
            Text = LR.GetString("LR_CHOOSE_CERTIFICATE");
            
            // Create certificate list.
            setupListView();
            // Both columns start at 100 pixels; SizeableListView is left to size them.
            listView.Columns.Add(LR.GetString("LR_NAME"), 100, HorizontalAlignment.Left);
            listView.Columns.Add(LR.GetString("LR_ISSUER_OF_CERTIFICATE"), 100, HorizontalAlignment.Right);

            // Message label.
            message.Location = new Point(Left + 10, Top + 10);
            message.Text = LR.GetString("LR_IDENTIFICATION_REQUIRED");
            message.Height = GuiUtilities.ControlHeight(message);
            message.ForeColor = GuiColors.TextareaText;

            // Cancel button.
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.Text = LR.GetString("LR_CANCEL");
            
            // OK Button.
            okButton.BackColor = GuiColors.ButtonBackColor;
            okButton.ForeColor = GuiColors.ButtonForeColor;
            okButton.Text = LR.GetString("LR_LOGIN");

            // Refresh Button.
            refreshButton.BackColor = GuiColors.ButtonBackColor;
            refreshButton.ForeColor = GuiColors.ButtonForeColor;
            refreshButton.Text = LR.GetString("LR_REFRESH");

            //  Size buttons.
            GuiUtilities.SizeButton(this, okButton);
            GuiUtilities.SizeButton(this, cancelButton);
            GuiUtilities.SizeButton(this, refreshButton);
            
            // Layout buttons.
            cancelButton.Top = ClientSize.Height - 10 - cancelButton.Height;
            cancelButton.Left = ClientSize.Width - 10 - cancelButton.Width;
            okButton.Top = cancelButton.Top;
            // Stepping left by cancelButton.Width keeps the 10 pixel gap only if okButton is no
            // wider than cancelButton. With client width 328 and width 75: cancel at 243, OK at
            // 158, refresh at 73.
            okButton.Left = cancelButton.Left - 10 - cancelButton.Width; // Note the use of cancelButton width to save existing calculations.
            refreshButton.Top = cancelButton.Top;
            refreshButton.Left = okButton.Left - 10 - cancelButton.Width; // Note the use of cancelButton width to save existing calculations.

            // Layout certificate list.
            listView.Left = 10;
            listView.Top = message.Top + message.Height + 10;
            // The list fills the space between the message label and the button row, leaving 10
            // pixels on each side.
            listView.Height = okButton.Top - listView.Top - 10;
            listView.Focus();
            
            // Add event handlers to buttons.
            CancelButton = cancelButton;
            // Escape clicks cancelButton and Enter clicks okButton.
            AcceptButton = okButton;
        }

        private void setupListView()
        {
            SuspendLayout();

            listView = new SizeableListView();
            listView.Location = new System.Drawing.Point(8, 72);
            listView.MultiSelect = false;
            listView.Name = "listView";
            listView.Size = new System.Drawing.Size(296, 176);
            listView.TabIndex = 1;
            listView.View = System.Windows.Forms.View.Details;
            this.Controls.Add(listView);
           
            ResumeLayout(false);
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            SmartCardUtilities.Instance.RefreshCertificates();
            SuspendLayout();
            // Rows are rebuilt from the collection captured in the constructor, so the list
            // changes only if that same collection was updated by RefreshCertificates.
            listView.Items.Clear();
            populateListView();
            ResumeLayout();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            Login();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Populate the ListView with the certificates - opposed certificateList - reason is selector doesn't 
        /// utilize CertificateList, because consumers by the very nature of the feature will be using the
        /// certificateList, so why request certificateList twice from the credentialsAuthenticator?
        /// </summary>
        private void populateListView()
        {
            if (certificateList != null && certificateList.Count > 0)
            {
                foreach (X509Certificate c in certificateList)
                {
                    if (c != null)
                    {
                        // A certificate whose subject or issuer cannot be formatted is logged and
                        // gets no row; the loop carries on with the next one.
                        try
                        {
                            ListViewItem subjectItem = new ListViewItem(FormatCertificateField(c.Subject));
                            subjectItem.SubItems.Add(FormatCertificateField(c.Issuer));
                            subjectItem.Tag = c;
                            log.DebugFormat("{0}Adding certificate to ListView control, subject is [{1}], issuer is [{2}].",
                                "populateListView: ",
                                c.Subject,
                                c.Issuer);
                            listView.Items.Add(subjectItem);
                        }
                        catch
                        {
                            log.DebugFormat("{0}Encountered problem trying to populate the subject and issuer of certificate, subject is [{1}], issuer is [{2}], ignoring, will look for another one.",
                                "populateListView: ",
                                c.Subject,
                                c.Issuer);
                        }
                    }
                }
                if (listView.Items.Count > 0)
                {
                    // Preselecting the first row lets Enter log in straight away.
                    listView.Items[0].Selected = true;
                    listView.Items[0].EnsureVisible();
                }
                else
                {
                    log.DebugFormat("{0}Unable to populate the ListView - no valid certificates found.",
                        "populateListView: ");
                }
            }
            else
            {
                log.DebugFormat("{0}Unable to populate the ListView - certificate list is null or empty.",
                    "populateListView: ");
            }
        }

        /// <summary>
        /// Format the following fields to display within the logic of the Quatenex framework - required as the logic
        /// inside the framework does not know what to do with certificate data in the STANDARD that we hold it.
        /// </summary>
        /// <param name="dataString">e.g. CertificateSubject or CertificateIssuer.</param>
        /// <returns></returns>
        private static string FormatCertificateField(string dataString)
        {
            String result = null;

            DN dn = new DN(dataString);
            List<Rdn> rdns = dn.ToRdns().ToList();

            if (rdns.Count > 0)
            {
                // Shows only the value of the last RDN that ToRdns yields; a DN with no RDNs gives
                // null.
                result = rdns[rdns.Count - 1].Value;
            }

            return result;
        }

        private void Login()
        {
            if (listView == null)
                throw new InvalidOperationException("Certificate ListView is null.");

            // Enter reaches this through AcceptButton, so pressing it with an empty list or no
            // selection does nothing and the dialog stays open.
            if (listView.SelectedItems == null || listView.SelectedItems.Count == 0)
                return;

            // For single selection only intended.
            if (listView.SelectedItems[0].Index > -1 && certificateList != null && certificateList.Count >= listView.SelectedItems[0].Index)
            {
                // Each row carries its own certificate in Tag, so a certificate skipped as null or
                // on a formatting failure does not shift later rows.
                Certificate = listView.SelectedItems[0].Tag as X509Certificate;
            } 
            else
            {
                // The dialog still ends with DialogResult.OK here, so callers must check
                // Certificate for null even after OK.
                Certificate = null;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.message = new System.Windows.Forms.Label();
            this.SuspendLayout();
            
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(160, 296);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 1;
            this.okButton.Text = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);

            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(248, 296);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);

            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(72, 296);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.TabIndex = 3;
            this.refreshButton.Text = "refreshButton";
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);

            // 
            // message
            // 
            this.message.Location = new System.Drawing.Point(8, 16);
            this.message.Name = "message";
            this.message.Size = new System.Drawing.Size(304, 40);
            this.message.TabIndex = 0;

            // 
            // SmartCardCertificateSelector
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(328, 342);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.message);
            this.Name = "SmartCardCertificateSelector";
            this.Text = "SmartCardCertificateSelector";
            this.ResumeLayout(false);
        }

        #region ISmartCardCertificateSelector Members

        /// <summary>
        /// Explicit implementation so callers using the interface get the modal result without
        /// depending on Form.
        /// </summary>
        DialogResult ISmartCardCertificateSelector.ShowDialog()
        {
            return ShowDialog();
        }

        #endregion
    }
}
