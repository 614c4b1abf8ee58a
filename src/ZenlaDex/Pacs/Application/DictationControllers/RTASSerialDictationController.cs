/*
 * Sends study identifiers to a serial dictation device after the base controller has started
 * dictation. StartDictation gets the identifier list from the input and the base result, formats
 * each into a fixed-width message framed by configured start and end characters, and sends it with
 * an optional pause between messages. Failures do not stop the loop; they are logged and a single
 * error dialog is shown at the end. The base result is returned unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;
using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.Pacs.Application.DictationControllers
{
	public class RTASSerialDictationController : SerialDictationController
	{
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Application.DictationControllers.RTASSerialDictationController");

		public string SerialFieldToSendValue{get;set;}

		
		public RTASSerialDictationController(IEventAggregator eventAggregator) : base(eventAggregator)
		{
		}

		public override List<PacsStudy> StartDictation(object sender, List<PacsStudy> workListItemList)
		{
			List<PacsStudy> result = base.StartDictation(sender, workListItemList);
			bool isError = false;
			ArrayList identifiersNotCommunicated = new ArrayList();

			ArrayList identifierListToCommunicate = GetIdentifierListToCommunicate(workListItemList, result);
			int i = 0;
			
			foreach(string currIdentifier in identifierListToCommunicate)
			{	
				string sCommString  = FormatSerialCommunicationString(currIdentifier);
				bool commSuccess = SendCommunications(sCommString);
				if(commSuccess)
				{
					log.Debug("StartDictation(): Successfully sent serial communication "+sCommString);
				}
				else
				{
					isError = true;
					// Failed identifiers are collected only when there are several to send; a
					// single failure is recorded only by the debug line below.
					if(identifierListToCommunicate.Count > 1)
						identifiersNotCommunicated.Add(currIdentifier);

					log.Debug("StartDictation(): Error sending serial communication "+sCommString);
				}
				// The pause happens only between messages, never after the last one, e.g. 3
				// identifiers give 2 sleeps.
				if(i < (identifierListToCommunicate.Count-1) && (serialPauseBetweenMsgs > 0))
				{
					System.Threading.Thread.Sleep(System.Convert.ToInt32(serialPauseBetweenMsgs));
				}
				
				i++;
			}
			
			
			if(isError)
			{	
				// One modal dialog is shown however many sends failed, and it blocks until the
				// user closes it.
				ErrorDialog errorDialog = new ErrorDialog(LR.GetString("LR_ERROR_OCCURRED"),
														  LR.GetString("LR_SERIAL_DICTATION_ERROR"),
														  MessageBoxButtons.OK);
				errorDialog.ShowDialog();
				if(identifiersNotCommunicated.Count>0)
				{
					foreach(string identifier in identifiersNotCommunicated)
					{
						log.Debug("StartDictation(): Failed to send this identifier to the serial dictation system: "+identifier);
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// Fits the identifier to serialMaxStudyIdLength: a longer one keeps its rightmost
		/// characters, a shorter one is trimmed or left-padded with spaces. With length 8,
		/// "ABCDEFGHIJ" gives "CDEFGHIJ" and "123" gives "     123" when not trimming; trimming can
		/// leave it shorter than 8.
		/// </summary>
		private string FormatSerialCommunicationString(string identifier)
		{
			string formattedIdentifier = "";
		    
			if(identifier.Length >= this.serialMaxStudyIdLength)
			{
				if(identifier.Length == this.serialMaxStudyIdLength)
				{
					formattedIdentifier = identifier;
				}
				else
				{
					formattedIdentifier = identifier.Substring(identifier.Length - this.serialMaxStudyIdLength); 
				}				
			}
			else
			{
				if(serialTrimIdentifiers)
				{
					formattedIdentifier = identifier.Trim();
				}
				else
				{
					formattedIdentifier = identifier.PadLeft(this.serialMaxStudyIdLength,' ');
				}
			}
		    
			// add the start and end chars
			System.Char startChar = System.Convert.ToChar(this.SerialStartMsgCharCode);
			formattedIdentifier = startChar.ToString() + formattedIdentifier + System.Convert.ToChar(this.SerialEndMsgCharCode).ToString();

			return formattedIdentifier;
		}
	}
}
