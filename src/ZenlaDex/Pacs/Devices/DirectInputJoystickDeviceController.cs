using System;
using System.Windows.Forms;
using System.Collections;
using log4net;
using Microsoft.DirectX.DirectInput;

namespace ZenlaDex.Pacs.Devices
{
	public class DirectInputJoystickDeviceController: BaseDirectInputDeviceController
	{
		private readonly static log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Devices.DirectInputJoystickDeviceController");
		#region Delegates
		#endregion

		#region Events and Delegates
		public DirectInputJoystickDeviceController(ArrayList deviceGuids) : base(deviceGuids)
		{
		}
		#endregion

		#region Data Members
		#endregion

		#region Construction
		#endregion

		#region Methods
		public override DeviceItem Capture(string description)
		{
			// Opens a separate controller over all devices for the capture dialog. The using block
			// disposes it, which shuts it down, once the dialog closes.
			using (DirectInputJoystickDeviceController controller = new DirectInputJoystickDeviceController(null))
			{
				using (DeviceCaptureView controllerView = new DeviceCaptureView(description, controller))
				{
					controllerView.ShowDialog();
					return controllerView.CapturedItem;
				}
			}
		}

		private void ProcessDigitalJoystickDevice(Device applicationDevice, int deviceIndex)
		{
			const string METHOD = "ProcessDigitalJoystickDevice(Device,int): ";

			JoystickState joyState;
			byte[] buttons;
			string activeButtonString = "";

			//
			// verify device handle
			if (null == applicationDevice)
				return;

			//
			// poll the device
			try
			{
				// Polling an unacquired or lost device throws. The device is then acquired and
				// read in the same tick. Other input errors fall through to reading the state.
				applicationDevice.Poll();
			}
			catch(InputException inputex)
			{
				if( 
					(inputex is NotAcquiredException)||
					(inputex is InputLostException)
					)
				{
					try
					{
						applicationDevice.Acquire();
					}
					catch(InputException ex)
					{
						log.Error(METHOD + "Failed to acquire the device.  This could be because the application doesn't have focus.",ex); 
						return;
					}
				}
			}					

			//
			// capture current state
			try 
			{
				joyState = applicationDevice.CurrentJoystickState;
			}
			catch (Exception ex)
			{
				log.Info(METHOD + "Device doesn't support joystick states: " + ex.Message);
				return;
			}

			//
			// get the device identification
			DeviceInstance deviceIdentity = applicationDevice.DeviceInformation;

			//
			// construct the device report
			// if a button is pushed
			// report in form b:NN NN ... which means buttons NN etc. are depressed

			// check the buttons
			buttons = joyState.GetButtons();
			activeButtonString = "";
			if (buttons.Length > 0)
			{
				int buttonIndex = 1;
				// buttons list depressed
				foreach(byte butnest in buttons)
				{
					// DirectInput marks a pressed button with the high bit of its byte. Buttons
					// are numbered from 1 in the report.
					if ((butnest & 0x80) != 0)
					{
						// it is depressed - add it to our report
						activeButtonString += buttonIndex.ToString("00 ");
					}
					buttonIndex++;
				}					
			}

			string activeButton = "";
			// we already have our button press string
			if (activeButtonString.Length > 0)
			{
				//
				// if we have a valid report
				activeButton = "b:" + activeButtonString.Trim();
			}

			//
			// check if the state of the device has changed
			if (activeButton != deviceTags[deviceIndex])
			{
				//
				// buttom state change
				if (activeButton.Length > 0)
				{
					//
					// button down
					this.ReportCaptureString("DigitalDevice", true, deviceIdentity, activeButton); 
				}
				else
				{
					//
					// button up
					this.ReportCaptureString("DigitalDevice", false, deviceIdentity, this.deviceTags[deviceIndex]); 
				}
				//
				// save the tag
				this.deviceTags[deviceIndex] = activeButton;
			}
		}

		/// <summary>
		/// The list index doubles as the deviceTags index, so applicationDevices and deviceTags
		/// must stay in the same order.
		/// </summary>
		protected override void ProcessDigitalDevices()
		{
			if (applicationDevices != null)
			{
				for (int i=0;i < applicationDevices.Count;i++)
				{
					Device dev = (Device)applicationDevices[i];
					this.ProcessDigitalJoystickDevice(dev, i);
				}
			}
		}
		#endregion
	}
}
