/*
 * Drives the transmit dialog. Initialize builds the model and view and wires their events, so it
 * must run before TransmitStudies or TransmitSelection. Either entry point loads the model, then
 * ShowView warns about rejected studies, stops if nothing is left to send, and asks the model for
 * destinations, which arrive through locationsRetrieved before the modal dialog opens. Choosing a
 * destination stores it as the last one, sends through a StudyOpsService, reports failure, and
 * closes the view, as cancel does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.LanguageResources;
using static ZenlaDex.TransmitStudy.TransmitModel;

namespace ZenlaDex.TransmitStudy
{
	/// <summary>
	/// Sends studies (from the work list) or an image selection (from the image area) to a
	/// destination the user picks in the TransmitView.
	/// </summary>
	public class TransmitController : BaseController
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(TransmitController));

		private readonly IWin32Window owner;
		private TransmitModel transmitModel;
		private TransmitView transmitView;

		public TransmitController()
		{
		}

		public TransmitController(IWin32Window owner)
		{
			this.owner = owner;
		}

		public override bool Initialize()
		{
			transmitModel = new TransmitModel();
			transmitView = new TransmitView();
			transmitModel.locationsRetrieved += new LocationsRetrievedDelegate(transmitModel_locationsRetrieved);
			transmitView.transmitSelected += new TransmitView.TransmitSelected(transmitView_transmitSelected);
			transmitView.cancelSelected += new TransmitView.CancelSelected(transmitView_cancelSelected);
			return true;
		}

		/// <summary>
		/// Sends whole studies; studies the user may not send are named in a message.
		/// </summary>
		public void TransmitStudies(ArrayList globalStudyIds)
		{
			transmitModel.StudiesToTransmit = globalStudyIds;
			ShowView();
		}

		/// <summary>
		/// Sends what an IMAGE_SELECTION_DESCRIPTION names (study, series or images).
		/// </summary>
		public void TransmitSelection(string selectionXml)
		{
			transmitModel.SelectionXML = selectionXml;
			ShowView();
		}

		private void ShowView()
		{
			if (!string.IsNullOrEmpty(transmitModel.StudiesToReject))
			{
				// TrimEnd drops the trailing ", " left after each rejected accession number, so
				// "A1, B2, " is shown as "A1, B2".
				GenericDialog.Show(owner, LR.GetString("LR_TRANSMIT_STUDIES_REJECTED", transmitModel.StudiesToReject.TrimEnd(',', ' ')),
					LR.GetString("LR_TRANSMIT"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Warning);
			}
			// The rejection warning above still appears when every study was rejected; then no
			// dialog opens.
			if (transmitModel.NumberOfObjects == 0)
			{
				return;
			}
			transmitView.SelectionDescription = LR.GetString("LR_TRANSMIT_OBJECTS_TO", transmitModel.NumberOfObjects.ToString());
			transmitView.LastLocationAlias = transmitModel.LastTransmitLocation;
			using (NetworkManagementService networkManagementService = new NetworkManagementService())
			{
				// The model raises locationsRetrieved at the end of this call, so the combo box is
				// filled before ShowDialog, and the service is disposed right after.
				transmitModel.GetAvailableLocations(networkManagementService);
			}
			// Blocks until the transmit or cancel handler closes the view.
			transmitView.ShowDialog(owner);
			transmitView.Dispose();
		}

		private void transmitModel_locationsRetrieved(IEnumerable<TransmitLocationInfo> locations)
		{
			transmitView.TransmitLocations = locations;
			transmitView.SizeComboBox();
		}

		private void transmitView_transmitSelected(TransmitLocationInfo destination)
		{
			if (destination == null)
			{
				// Returning without Close leaves the dialog open for another choice.
				return;
			}
			// Stored before sending, so the choice is remembered even if transmission fails.
			transmitModel.LastTransmitLocation = destination.Alias;
			bool success;
			using (StudyOpsService studyOpsService = new StudyOpsService())
			{
				success = transmitModel.Transmit(destination, studyOpsService);
			}
			if (!success)
			{
				log.Error("transmitView_transmitSelected: not every object was sent to " + destination.AeTitle);
				// The error dialog is owned by the view, which is still open at this point.
				GenericDialog.Show(transmitView, LR.GetString("LR_TRANSMIT_FAILED", destination.Alias),
					LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
			}
			transmitView.Close();
		}

		private void transmitView_cancelSelected()
		{
			transmitView.Close();
		}
	}
}
