/*
 * Wraps printer service calls that load, create, update and delete composite layout templates.
 * Initialize must run first to create the service. GetAllTemplates then fills a three-slot array
 * and hands it, with any error text, to TemplatesLoaded subscribers during the call. SaveTemplate
 * and DeleteTemplate turn any exception into a false result and record the message in errorMsg.
 */
using System;
using ZenlaDex.Pacs;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.LanguageResources;
using log4net;
using ImpaxUFPProxy = ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
	public class UserConfigCompositeLayoutsAgent : ServiceAgentBase
	{
		private static readonly ILog log = LogManager.GetLogger(
			"ZenlaDex.ConfigArea.UserConfigCompositeLayoutsAgent");

		#region Delegate and Event Declarations

		public delegate void TemplatesLoadedHandler(
			object sender, string errorMsg, ZenlaDex.Pacs.Data.WYSIWYGConfigData [] configData);
		public event TemplatesLoadedHandler TemplatesLoaded;

		#endregion //Delegate and Event Declarations

		#region Private Members

		private string errorMsg = "";
		private ImpaxUFPProxy.PrinterService printerService;
		private ZenlaDex.Pacs.Data.WYSIWYGConfigData [] configData;

		#endregion Private Members

		public UserConfigCompositeLayoutsAgent() { }

		public void Initialize()
		{
			printerService = new ZenlaDex.Framework.Services.PrinterService();
		}


		public void GetAllTemplates(object sender)
		{
			configData = null;
			errorMsg = "";
			// Slot 0 holds the templates, slot 1 the template options and slot 2 the text
			// attributes.
			configData = new ZenlaDex.Pacs.Data.WYSIWYGConfigData[3];
			if (printerService != null)
			{
				try
				{
					configData[0] = printerService.GetAllTemplates();
					configData[1] = printerService.GetTemplateOptions();
					configData[2] = printerService.GetTemplateTextAttributes();
				
				}
				catch (Exception wsEx)
				{
					// errorMsg is reset at the start of each load, so only this load's failure is
					// reported.
					errorMsg = "GetAllTemplates(): Printer Service failed to get templates: " + wsEx.Message;
					log.Error(errorMsg);
					// Any failure discards the whole array, so subscribers get either all three
					// results or null.
					configData = null;
				}	
				
				// Raised on success and failure alike, but not at all when Initialize has not run.
				if (TemplatesLoaded != null) {
					TemplatesLoaded(this, errorMsg, configData);
				}
			}
		}

		public bool SaveTemplate(object sender, string templateName, string templateXML,bool createNew)
		{
			bool success = true;
			try
			{
				if (createNew)
				{
					// createNew picks between creating a template and updating an existing one
					// with the given name.
					success = printerService.CreateWysiwygTemplates(templateName, templateXML);
				}
				else
				{
					success = printerService.UpdateWysiwygTemplate(templateName,templateXML);
				}
			}
			catch (Exception wsEx)
			{
				errorMsg = "SaveTemplate(): Printer Service failed to get templates: " + wsEx.Message;
				log.Error(errorMsg);
				// A null service, as before Initialize, also lands here as an exception and yields
				// false.
				return false;			
			}

			return success;
		}

		public bool DeleteTemplate(object sender,string templateName)
		{
			bool success = true;

			try
			{
				success = printerService.DeleteWysiwygTemplate(templateName);
			}
			catch (Exception wsEx)
			{
				errorMsg = "DeleteTemplate(): Printer Service failed to delete template:  " + wsEx.Message;
				log.Error(errorMsg);
				return false;			
			}

			return success;
		}



	}
}
