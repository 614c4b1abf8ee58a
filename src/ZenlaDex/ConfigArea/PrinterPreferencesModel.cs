/*
 * Wraps a printer configuration agent for the view layer. Initialize builds the agent and
 * subscribes to its two completion events; ShutDown unsubscribes and drops it. Installed-printer
 * list results from the agent are passed on unchanged through this model's own event. When the
 * agent reports that printer defaults were updated, the list is requested again for CurrentUserID,
 * so that property must be set before an update for the refresh to target the right profile.
 */
using System;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Description of PrinterPreferencesModel.
	/// </summary>
	public class PrinterPreferencesModel : BaseModel
	{
		
		private PrinterConfigAgent printerConfigAgent = null;

		public delegate void GetInstalledPrinterListWorkCompletedEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigInstalledData printerConfigSystemInstalledData);
		public event GetInstalledPrinterListWorkCompletedEvent getInstalledPrinterListWorkCompletedEvent;
		
		/// <summary>
		/// Must run before any other call, because UpdatePrinterDetails uses the agent without a
		/// null check. Always returns true.
		/// </summary>
		public bool Initialize()
		{
			printerConfigAgent = new PrinterConfigAgent(new PrinterService());
			printerConfigAgent.getInstalledPrinterListWorkCompleted += new PrinterConfigAgent.GetInstalledPrinterListWorkCompletedHandler(printerConfigAgent_getInstalledPrinterListWorkCompleted);
            printerConfigAgent.updatePrinterDefaultsWorkCompletedHandler += new PrinterConfigAgent.UpdatePrinterDefaultsWorkCompletedHandler(printerConfigAgent_updatePrinterDefaultsWorkCompletedHandler);
			return true;
		}
		
		public override void ShutDown()
		{
			try
			{
				if (null != printerConfigAgent)
				{
					// Removing a newly created delegate still detaches the handler added in
					// Initialize, because delegate equality compares target and method.
					printerConfigAgent.getInstalledPrinterListWorkCompleted -= new PrinterConfigAgent.GetInstalledPrinterListWorkCompletedHandler(printerConfigAgent_getInstalledPrinterListWorkCompleted);
                    printerConfigAgent.updatePrinterDefaultsWorkCompletedHandler -= new PrinterConfigAgent.UpdatePrinterDefaultsWorkCompletedHandler(printerConfigAgent_updatePrinterDefaultsWorkCompletedHandler);
				}
				printerConfigAgent = null;
				base.ShutDown();
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}
		
		public void UpdatePrinterDetails(PrinterConfigInstalledData pciData, string profileId, long colorAeRef, long monoAeRef)
		{
			printerConfigAgent.UpdatePrinterDetails(pciData, profileId, colorAeRef, monoAeRef);
		}
		
		public void GetInstalledPrinterList()
		{
			if (null != printerConfigAgent)
				printerConfigAgent.GetInstalledPrinterList();
		}
		
		public void GetInstalledPrinterList(string profileId)
		{
			if (null != printerConfigAgent)
				printerConfigAgent.GetInstalledPrinterList(profileId);
		}
		
		public string CurrentUserID { get;set;}
		
		void printerConfigAgent_getInstalledPrinterListWorkCompleted(object sender, PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigInstalledData printerConfigSystemInstalledData)
		{
           
			if (null != getInstalledPrinterListWorkCompletedEvent)
				getInstalledPrinterListWorkCompletedEvent(sender, printerConfigInstalledData, printerConfigSystemInstalledData);
			   
		}

        void printerConfigAgent_updatePrinterDefaultsWorkCompletedHandler(object sender, bool result)
        {
            // Refreshes the list whatever the result was. After ShutDown has cleared the agent,
            // the null check in GetInstalledPrinterList makes this do nothing.
            GetInstalledPrinterList(CurrentUserID);
        }
	}
}
