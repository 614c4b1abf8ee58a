/*
 * A send-on-demand dialog that, when OK is clicked, turns the selected carrier and address into a
 * SendOnDemandSettings object and then closes. For the "P" carrier it also shows a print dialog
 * and stores the chosen printer settings. For any other non-empty carrier it attaches the
 * distribution service address read from application configuration.
 */
using System;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;

using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Services.BackgroundService;

using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.BackgroundReporting
{
	public class SendOnDemandForBRS : SendOnDemand
	{
		/// <summary>
		/// Remains null until OK is clicked; the caller reads it after the dialog closes.
		/// </summary>
		public ZenlaDex.TextArea.Services.BackgroundService.SendOnDemandSettings SendOnDemandSettings
		{get; set;}

		public SendOnDemandForBRS(bool allowPrinterAsCarrier)
			: base(allowPrinterAsCarrier)
		{
			okButton.Click += new EventHandler(okButton_Click);
		}
		
		private void okButton_Click(object sender, EventArgs e)
		{
			// A new settings object is built on each click, so earlier results never carry over.
			SendOnDemandSettings = new SendOnDemandSettings();
			Carrier carrier = cmbCarriers.SelectedItem as Carrier;
			SendOnDemandSettings.Carrier = carrier.TypeCode;
			SendOnDemandSettings.Address = txtAddress.Text;
			
			if (SendOnDemandSettings.Carrier == "P")
			{
				PrintDialogEx dlg = new PrintDialogEx();
				dlg.AllowSelection = false;
				dlg.TopMost = true;
				dlg.Document = new System.Drawing.Printing.PrintDocument();
				dlg.HandlePrintEvent = null;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					SendOnDemandSettings.SerializePrinterSettings(dlg.Document.PrinterSettings);
				}
				else
				{
					// When the print dialog is dismissed, the carrier is cleared to an empty
					// string so the settings no longer name a printer.
					SendOnDemandSettings.Carrier = string.Empty;
				}
			}
			else if (!string.IsNullOrEmpty(SendOnDemandSettings.Carrier))
			{
				// An empty carrier code reaches neither branch, so no distribution address is set
				// for it.
				SendOnDemandSettings.DocDistributionServiceUrl = ApplicationConfiguration.Current.GetUri("RisDistributionService").ToString();
			}

			Close();
		}
	}
}
