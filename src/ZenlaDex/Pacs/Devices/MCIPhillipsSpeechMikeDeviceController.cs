/*
 * Controller for a device driven through MCI control messages. Start activates the device under a
 * fixed alias; ProcessButtonClick then sees each window message, turns an MM_MCI_CONTROL message
 * whose lParam is a known button code into a button id and a pressed or released flag, reports
 * that through ReportCaptureString, and passes every message on to the stored previous window
 * procedure. Capture makes a form only to get a window handle, creates a second controller bound
 * to it and shows a DeviceCaptureView modally until a button arrives or the user cancels; the
 * using blocks dispose the view, controller and form in that order. SetLightState maps a Lights
 * value to a display state for SetDisplayState.
 */
using System;
using System.Windows.Forms;

using log4net;
using ZenlaDex.Pacs.Devices;

namespace ZenlaDex.Pacs.Devices
{
	public class MCIPhillipsSpeechMikeDeviceController : BaseMCIDeviceController
	{
		/// <summary>
		/// Off, Command and FlashingCommand all map to MCI_STATE_STOP in SetLightState, so they
		/// give the same display state.
		/// </summary>
		public enum Lights
		{
			Record,
			Command,
			Insert,
			FlashingRecord,
			FlashingCommand,
			FlashingInsert,
			Off
		}

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Devices.MCIPhillipsSpeechMikeDeviceController");

		/// <summary>
		/// Each button has a pressed code and a released code one greater, such as 0x00010006 and
		/// 0x00010007; ProcessButtonClick compares these against lParam only when the message is
		/// MM_MCI_CONTROL.
		/// </summary>
		private const int MM_MCI_CONTROL		= 0x0700;
		private const int MCICTRL_CMD_STOP_PRESSED = 0x00010002;
		private const int MCICTRL_CMD_STOP_RELEASED = 0x00010003;
		private const int MCICTRL_CMD_PLAY1_PRESSED = 0x00010004;
		private const int MCICTRL_CMD_PLAY1_RELEASED = 0x00010005;
		private const int MCICTRL_CMD_RECORD_PRESSED = 0x00010006; 
		private const int MCICTRL_CMD_RECORD_RELEASED = 0x00010007;
		private const int MCICTRL_CMD_INSERT_PRESSED = 0x00010008;
		private const int MCICTRL_CMD_INSERT_RELEASED = 0x00010009;
		private const int MCICTRL_CMD_EOL_PRESSED = 0x0001000a;
		private const int MCICTRL_CMD_EOL_RELEASED = 0x0001000b;
		private const int MCICTRL_CMD_REWIND_PRESSED = 0x0001000c;
		private const int MCICTRL_CMD_REWIND_RELEASED = 0x0001000d;
		private const int MCICTRL_CMD_FASTFORWARD_PRESSED = 0x0001000e;
		private const int MCICTRL_CMD_FASTFORWARD_RELEASED = 0x0001000f;
		private const int MCICTRL_CMD_UPPER_TRIGGER_PRESSED = 0x00010012;
		private const int MCICTRL_CMD_UPPER_TRIGGER_RELEASED = 0x00010013;
		private const int MCICTRL_CMD_PLAY_PRESSED = 0x00010014;
		private const int MCICTRL_CMD_PLAY_RELEASED = 0x00010015;
		private const int MCICTRL_CMD_INSTR_PRESSED = 0x0001002a;
		private const int MCICTRL_CMD_INSTR_RELEASED = 0x0001002b;
		private const int MCICTRL_CMD_F1_PRESSED = 0x0001002c;
		private const int MCICTRL_CMD_F1_RELEASED = 0x0001002d;
		private const int MCICTRL_CMD_F2_PRESSED = 0x0001002e;
		private const int MCICTRL_CMD_F2_RELEASED = 0x0001002f;
		private const int MCICTRL_CMD_F3_PRESSED = 0x00010030;
		private const int MCICTRL_CMD_F3_RELEASED = 0x00010031;
		private const int MCICTRL_CMD_F4_PRESSED = 0x00010032;
		private const int MCICTRL_CMD_F4_RELEASED = 0x00010033;

		/* Display device control functions */
		private const long MCI_STATE_STOP					=	1;
		/// <summary>
		/// These states reach SetDisplayState only through SetLightState.
		/// </summary>
		private const long MCI_STATE_RECORD_INSERT			=	6;
		private const long MCI_STATE_RECORD_OVERWRITE		=	7;
		private const long MCI_STATE_RECSTBY_INSERT			=	8;
		private const long MCI_STATE_RECSTBY_OVERWRITE		=	9;

		/// <summary>
		/// Button ids are reported as "b:" plus two digits, so PLAY_BUTTON gives "b:04" and
		/// F4_BUTTON gives "b:11". Several codes share an id: PLAY and PLAY1 both give PLAY_BUTTON,
		/// the INSERT codes give REVIEW_BUTTON and the EOL codes give BEGINNING_BUTTON.
		/// </summary>
		private const int REWIND_BUTTON			= 1;
		private const int UPPER_TRIGGER_BUTTON	= 2;
		private const int RECORD_BUTTON			= 3;
		private const int PLAY_BUTTON			= 4;
		private const int BEGINNING_BUTTON		= 5;
		private const int REVIEW_BUTTON			= 6;
		private const int FASTFORWARD_BUTTON	= 7;
		private const int F1_BUTTON				= 8;
		private const int F2_BUTTON				= 9;
		private const int F3_BUTTON				= 10;
		private const int F4_BUTTON				= 11;
		private const int STOP_BUTTON			= 12;
		private const int INSTR_BUTTON			= 13;

		/// <summary>
		/// The window handle goes to the base controller; in Capture it comes from a new form, and
		/// reading Form.Handle creates that form's native window.
		/// </summary>
		public MCIPhillipsSpeechMikeDeviceController(IntPtr hWnd)
			: base(hWnd)
		{}

		public override void Start ()
		{
			// activate the darn thing - string we pass in is the alias we want to give the device for MCI control
			Activate("DictCtrl");
		}

		// light methods
		public void SetLightState (Lights light)
		{
			// Stays at MCI_STATE_STOP for any value the switch does not list.
			long state = MCI_STATE_STOP;	/* light state = off */
			switch (light)
			{
				case Lights.Off:
				{
					state = MCI_STATE_STOP;
					break;
				}
				case Lights.Record:
				{
					state = MCI_STATE_RECORD_OVERWRITE;
					break;
				}
				case Lights.Command:
				{
					state = MCI_STATE_STOP;
					break;
				}
				case Lights.Insert:
				{
					state = MCI_STATE_RECORD_INSERT;
					break;
				}
				case Lights.FlashingRecord:
				{
					state = MCI_STATE_RECSTBY_OVERWRITE;
					break;
				}
				case Lights.FlashingCommand:
				{
					state = MCI_STATE_STOP;
					break;
				}
				case Lights.FlashingInsert:
				{
					state = MCI_STATE_RECSTBY_INSERT;
					break;
				}
			} 
			SetDisplayState(state);
			MessageBox.Show("Feature not currently working...");
		}

		/// <summary>
		/// The description becomes the capture dialog's title; CapturedItem is read before the
		/// using blocks dispose the dialog, so the returned item is the one stored by the button
		/// event, or the dialog's default item after a Cancel.
		/// </summary>
		public override DeviceItem Capture(string description)
		{
			// inits
			using (Form curForm = new Form())

			// make sure the device controller is disposed if necessary
			using (MCIPhillipsSpeechMikeDeviceController deviceController = new MCIPhillipsSpeechMikeDeviceController(curForm.Handle))
			{
				using (DeviceCaptureView deviceCaptureView = new DeviceCaptureView(description, deviceController))
				{
					// Blocks until the dialog closes, either after a button event or through
					// Cancel.
					deviceCaptureView.ShowDialog();
					
					return deviceCaptureView.CapturedItem;
				}
			}
		}
	
		#region Processing the device button click

		// actual method for processing device input
		protected override long ProcessButtonClick(int hwnd, uint uMsg, int wParam, int lParam)
		{
			// Stays false for release codes, and is only used when deviceButtonCode is still true
			// after the switch.
			bool buttonPressed = false;

			// declarations
			string methodName = "ProcessButtonClick(int,uint,int,int): ";

			// Any other message skips the switch and goes straight to CallWindowProc.
			if (uMsg == MM_MCI_CONTROL)
			{
				bool deviceButtonCode = true;
				int buttonId = 0;

				// Logs lParam in decimal, so 0x00010004 appears as 65540.
				log.Debug(methodName + "Captured MCI Code: '" + lParam.ToString() + "'");
				switch (lParam)
				{
					case MCICTRL_CMD_PLAY_PRESSED:
						buttonId = PLAY_BUTTON;
						buttonPressed = true;
						break;

					// PLAY1 pressed is reported as a press of PLAY_BUTTON.
					case MCICTRL_CMD_PLAY1_PRESSED:
						buttonId = PLAY_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_STOP_PRESSED:
						buttonId = STOP_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_RECORD_PRESSED:
						buttonId = RECORD_BUTTON;
						buttonPressed = true;
						break;

					case MCICTRL_CMD_INSERT_PRESSED:
						buttonId = REVIEW_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_EOL_PRESSED:
						buttonId = BEGINNING_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_REWIND_PRESSED:
						buttonId = REWIND_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_FASTFORWARD_PRESSED:
						buttonId = FASTFORWARD_BUTTON;
						buttonPressed = true;
						break;

					case MCICTRL_CMD_UPPER_TRIGGER_PRESSED:
						buttonId = UPPER_TRIGGER_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_F1_PRESSED:
						buttonId = F1_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_F2_PRESSED:
						buttonId = F2_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_F3_PRESSED:
						buttonId = F3_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_F4_PRESSED:
						buttonId = F4_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_INSTR_PRESSED:
						buttonId = INSTR_BUTTON;
						buttonPressed = true;
						break;
	
					case MCICTRL_CMD_PLAY_RELEASED:
						buttonId = PLAY_BUTTON;
						buttonPressed = false;
						break;

					case MCICTRL_CMD_PLAY1_RELEASED:
						buttonId = PLAY_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_STOP_RELEASED:
						buttonId = STOP_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_RECORD_RELEASED:
						buttonId = RECORD_BUTTON;
						buttonPressed = false;
						break;

					case MCICTRL_CMD_INSERT_RELEASED:
						buttonId = REVIEW_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_EOL_RELEASED:
						buttonId = BEGINNING_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_REWIND_RELEASED:
						buttonId = REWIND_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_FASTFORWARD_RELEASED:
						buttonId = FASTFORWARD_BUTTON;
						buttonPressed = false;
						break;

					case MCICTRL_CMD_UPPER_TRIGGER_RELEASED:
						buttonId = UPPER_TRIGGER_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_F1_RELEASED:
						buttonId = F1_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_F2_RELEASED:
						buttonId = F2_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_F3_RELEASED:
						buttonId = F3_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_F4_RELEASED:
						buttonId = F4_BUTTON;
						buttonPressed = false;
						break;
	
					case MCICTRL_CMD_INSTR_RELEASED:
						buttonId = INSTR_BUTTON;
						buttonPressed = false;
						break;


					// Unknown MM_MCI_CONTROL codes are not reported but are still forwarded below.
					default:
						deviceButtonCode = false;
						break;
				}

				// report the code
				if (deviceButtonCode)
				{
					// The flag separates press from release; MCICTRL_CMD_F2_RELEASED, for example,
					// reports "b:09" with false.
					ReportCaptureString("MCIDevice", buttonPressed, "b:" + buttonId.ToString("00"));
				}
			}

			// Every message, handled or not, goes on to the saved window procedure, and its result
			// becomes this method's return value.
			return CallWindowProc((int)windowProc, hwnd, (int)uMsg, wParam, lParam);
		}
		#endregion
	}
}
