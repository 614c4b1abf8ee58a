/*
 * Shows the service portal in an embedded browser, with the navigator panel hidden. Each load of
 * the portal's default page sends the default login session's authentication ticket in a request
 * header. When the browser lands on the portal's authentication form, the default page is
 * requested once more with the ticket; a second arrival at the form is left for the user to sign
 * in.
 */
namespace ZenlaDex.ConfigArea.impax_client_config_services
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.Pacs.Framework;

	/// <summary>
	/// Summary description for ServicePortalView.
	/// </summary>
	public class ServicePortalView : BaseConfigView
	{
        private IContainer components;
        private WebBrowser webBrowser;
        private string url;
        private WebRequest request;
        private readonly Uri baseUrl;
        /// <summary>
        /// Set after the single automatic retry and cleared whenever any other page loads, so each
        /// new arrival at the form can trigger one retry again.
        /// </summary>
        private bool ticketResent;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.webBrowser = new WebBrowser();
            this.detailsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cooperSplitter
            // 
            this.cooperSplitter.Size = new System.Drawing.Size(10, 1025);
            // 
            // navigatorPanel
            // 
            this.navigatorPanel.Size = new System.Drawing.Size(200, 1025);
            // 
            // detailsPanel
            // 
            this.detailsPanel.Controls.Add(this.webBrowser);
            this.detailsPanel.Size = new System.Drawing.Size(1045, 1025);
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(1045, 1025);
            this.webBrowser.TabIndex = 0;
            // 
            // ServicePortalView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ServicePortalView";
            this.Size = new System.Drawing.Size(1255, 1025);
            this.detailsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


        public ServicePortalView(Uri adminUrl)
        {
            this.InitializeComponent();

            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.BackColor = Color.Black;

            this.webBrowser.Navigating += new WebBrowserNavigatingEventHandler(webBrowser_Navigating);
            this.webBrowser.Navigated += new WebBrowserNavigatedEventHandler(webBrowser_Navigated);

            this.baseUrl = adminUrl;
            this.NavigateToDefault();

            this.navigatorPanel.Hide();
        }


        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
        }

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // When the portal falls back to its authentication form, the ticket header is sent
            // again once by reloading the default page; if the form comes back, the user signs in there.
            if(e.Url.Segments[e.Url.Segments.Length-1].ToUpper() == "AUTHENTICATIONFORM.ASPX")
            {                
                if (!this.ticketResent)
                {
                    this.ticketResent = true;
                    this.NavigateToDefault();
                }
            }
            else
            {
                this.ticketResent = false;
            }

            this.Cursor = Cursors.Default;
        }

        private void NavigateToDefault()
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            string authenticationTicket = session.AuthenticationTicket;
            // Only the host of the admin URL is kept, so its scheme, port and path are replaced by
            // https and the fixed portal path.
            this.url = "https://" + this.baseUrl.Host + "/portal/Default.aspx";

            this.request = WebRequest.Create(this.url);

            // This WebRequest is never sent. Its header collection only formats the ticket header
            // as text for the browser's additional-headers argument.
            this.request.Headers["ZenlaDex"] = authenticationTicket;
            this.webBrowser.Navigate(this.url, "", null, System.Text.Encoding.ASCII.GetString(this.request.Headers.ToByteArray()));
        }
	}
}
