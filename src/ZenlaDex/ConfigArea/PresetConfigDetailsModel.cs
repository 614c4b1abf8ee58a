/*
 * Wraps a PrinterConfigAgent built on the printer service. Requests from the preset view are
 * passed to the agent, and the agent's completion callbacks come back as this model's events.
 * Preset listings are the exception: they come back as a PresetListingFetchedEvent published
 * through Controller. Initialize creates the agent and subscribes to it, and until it has run each
 * request method does nothing because the agent is null. UpdatePreset calls Initialize again, so
 * it updates through a fresh agent.
 */
using System;
using ZenlaDex.Framework;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Message carrying a fetched preset listing. The data is set once and is read-only afterwards.
	/// </summary>
	public class PresetListingFetchedEvent
	{
		private PrinterConfigInstalledData printerConfigInstalledData; public PrinterConfigInstalledData PrinterConfigInstalledData { get { return printerConfigInstalledData; } }
		public PresetListingFetchedEvent(PrinterConfigInstalledData printerConfigInstalledData)
		{
			this.printerConfigInstalledData = printerConfigInstalledData;
		}
	}


	/// <summary>
	/// Interface between the presets details view and the model.
	/// Responsabilities:
	/// 
	/// - Register with the printer services required by the view
	/// - Fetch data as requested by the view
	/// - Notify the view when fetch data completed (based on fetch type)
	/// </summary>
	public class PresetConfigDetailsModel : BaseModel, IPresetConfigDetailsModel
	{
		public delegate void ConnectionFailedEvent(object sender, string message);
		public delegate void GetInstalledPrinterListWorkCompletedEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
		public delegate void GetInstalledPrinterWorkCompletedEvent(object sender, PrinterConfigDataSets printerConfigDataSets);
		public delegate void GetSupportedPrinterWorkCompletedEvent(object sender, PrinterConfigSupportedData printerConfigSupportedData);
		public delegate void RemovePresetWorkCompletedEvent(object sender, bool removeSuccess);
		public delegate void UpdatePresetWorkCompletedEvent(object sender, bool updateSuccess, long printerRef);

		public event GetInstalledPrinterListWorkCompletedEvent getInstalledPrinterListWorkCompletedEvent;
		public event GetInstalledPrinterWorkCompletedEvent getInstalledPrinterWorkCompletedEvent;
		public event GetSupportedPrinterWorkCompletedEvent getSupportedPrinterWorkCompletedEvent
;
		public event RemovePresetWorkCompletedEvent removePresetWorkCompletedEvent;

		PrinterConfigAgent printerConfigAgent;
		public void Initialize()
		{
			// Create printerConfigAgent.
			printerConfigAgent = new PrinterConfigAgent(new ZenlaDex.Framework.Services.PrinterService());
			// Five agent completions are subscribed here, each mapped to a handler below.
			printerConfigAgent.getInstalledPrinterListWorkCompleted += new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent.GetInstalledPrinterListWorkCompletedHandler(printerConfigAgent_getInstalledPrinterListWorkCompleted);
			printerConfigAgent.getPrinterByRefWorkCompleted += new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent.GetPrinterByRefWorkCompletedHandler(printerConfigAgent_getPrinterByRefWorkCompleted);
			printerConfigAgent.getPrinterByTypeWorkCompleted += new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent.GetPrinterByTypeWorkCompletedHandler(printerConfigAgent_getPrinterByTypeWorkCompleted);
			printerConfigAgent.getPresetListingWorkCompletedHandler += new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent.GetPresetListingWorkCompletedHandler(printerConfigAgent_getPresetListingWorkCompletedHandler);
			printerConfigAgent.removedPresetWorkCompletedHandler += new ZenlaDex.ConfigArea.ServiceAgents.PrinterConfigAgent.RemovedPresetWorkCompletedHandler(printerConfigAgent_removedPresetWorkCompletedHandler);
		}

		public void GetInstalledPrinter(long printerAERef, long presetRef, bool copyMode)
		{
			if (printerConfigAgent != null)
			{
				// copyMode travels to the agent and returns with its completion, where it decides
				// whether the result is raised again.
				printerConfigAgent.GetPrinterByRef(printerAERef, copyMode);
			}
		}

		public void GetPresetListing(string userProfileID, Boolean suppressCallBack = false)
		{
			if (printerConfigAgent != null)
			{
				// suppressCallBack defaults to false and is passed to the agent unchanged.
				printerConfigAgent.GetPresetListing(userProfileID, suppressCallBack);
			}
		}

		public void RemovePresets(long[] presetRefs)
		{
			if (printerConfigAgent != null)
			{
				printerConfigAgent.RemovePresets(presetRefs);
			}
		}
		
		public void UpdatePreset(PrinterConfigInstalledData printerConfigInstalledData)
		{
			// The null check runs before Initialize, so UpdatePreset also does nothing if
			// Initialize was never called.
			if (printerConfigAgent != null)
			{
				// Initialize creates a new agent and subscribes to it before the update, so the
				// update runs on that new agent. Any exception is written to the console and then
				// passed on to the caller.
				try
				{
					Initialize();
					printerConfigAgent.UpdatePrinter(printerConfigInstalledData);

				}
				catch (Exception ex)
				{
					Console.WriteLine(ex.Message); 
					throw;
				}
			}
		}

		void printerConfigAgent_getInstalledPrinterListWorkCompleted(object sender, PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigInstalledData printerConfigSystemInstalledData)
		{
			// Only the first of the two data sets the agent reports goes to subscribers. With no
			// subscriber attached, the result is dropped.
			if (getInstalledPrinterListWorkCompletedEvent != null)
				getInstalledPrinterListWorkCompletedEvent(sender, printerConfigInstalledData);
		}



		#region PresetConfigDetailsView Event Handlers

		private void printerConfigAgent_getPresetListingWorkCompletedHandler(object sender, PrinterConfigInstalledData printerConfigInstalledData)
		{
			// Listings are published through Controller to subscribers of
			// PresetListingFetchedEvent, not through an event of this class.
			Controller.Publish<PresetListingFetchedEvent>(new PresetListingFetchedEvent(printerConfigInstalledData));
		}

		void printerConfigAgent_removedPresetWorkCompletedHandler(object sender, bool result, long[] failedPresetRefs)
		{
			// Subscribers get only the overall result of the removal.
			if (removePresetWorkCompletedEvent != null)
				removePresetWorkCompletedEvent(sender, result);
		}
		#endregion



		private void printerConfigAgent_getPrinterByRefWorkCompleted(object sender, PrinterConfigDataSets printerConfigDataSet, bool copyMode)
		{
			// Results fetched in copy mode are not raised again. Other results reach subscribers
			// only if any are attached.
			if (getInstalledPrinterWorkCompletedEvent != null && !copyMode)
				getInstalledPrinterWorkCompletedEvent(sender, printerConfigDataSet);
		}

		private void printerConfigAgent_getPrinterByTypeWorkCompleted(object sender, PrinterConfigSupportedData printerConfigSupportedData)
		{
			// Raised only when a subscriber is attached.
			if (getSupportedPrinterWorkCompletedEvent != null)
				getSupportedPrinterWorkCompletedEvent(sender, printerConfigSupportedData);
		}
	}
}
