/*
 * Base for DirectInput controllers that poll devices on a Windows Forms timer instead of using
 * callbacks. The constructor resolves the device list once, and Start and Stop only enable and
 * disable the timer. Each Tick calls the subclass's ProcessDigitalDevices, which reads
 * applicationDevices and can keep per-device state in deviceTags. Shutdown unacquires every device
 * before stopping the timer, and Dispose calls Shutdown.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using log4net;
using Microsoft.DirectX.DirectInput;

namespace ZenlaDex.Pacs.Devices
{
	public abstract class BaseDirectInputDeviceController: BaseDeviceController
	{
		private readonly static log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Devices.BaseDirectInputDeviceController");
		#region Delegates
		#endregion

		#region Events and Delegates
		public BaseDirectInputDeviceController(ArrayList deviceGuids)
		{
			SetupApplicationDevices(deviceGuids);
		}
		#endregion

		#region Data Members
		internal string[]				deviceTags;

		/// <summary>
		/// A Forms timer raises Tick through the UI thread's message loop, so ProcessDigitalDevices
		/// runs on that thread.
		/// </summary>
		internal System.Windows.Forms.Timer digitalDevicePoll = new System.Windows.Forms.Timer();

		internal	ArrayList			inputDevices = new ArrayList();
		internal ArrayList				applicationDevices = new ArrayList();

		/// <summary>
		/// Poll period in milliseconds. Only Activate copies it into the timer, so a change takes
		/// effect at the next Start.
		/// </summary>
		internal int					digitalPollInterval = 100;
		#endregion

		#region Construction
		#endregion

		#region Methods

		public override void Dispose()
		{
			Shutdown();
		}

		protected abstract void ProcessDigitalDevices();

		public int DigitalPollInterval
		{
			get { return digitalPollInterval; }
			set { digitalPollInterval = value; }
		}

		public override void Start()
		{
			Activate("");
		}

		public override void Start(string deviceName)
		{
			Activate(deviceName);
		}

		public override void Stop()
		{
			Deactivate();
		}

		public override void Shutdown()
		{
			const string METHOD = "Shutdown: ";

			log.Debug(METHOD + "Deactivating all acquired devices.");
			if (null != applicationDevices)
			{
				foreach(Device dev in applicationDevices)
				{
					// unacquire the device
					dev.Unacquire();
				}
			}
			Deactivate();
		}

		protected void Activate(string deviceType)
		{
			const string METHOD = "Activate: ";

			// The device type is only recorded here; the device list was built in the constructor
			// and is not rebuilt.
			deviceTypeString = deviceType;

			digitalDevicePoll.Interval = DigitalPollInterval;
			digitalDevicePoll.Enabled = true;
			log.Debug(METHOD + "Polling with deviceName: '" + deviceType + "'  (empty string means no specific device will be attached.)");
		}

		protected void Deactivate()
		{
			digitalDevicePoll.Enabled = false;
		}

		private void SetupApplicationDevices(ArrayList deviceGuids)
		{
			const string METHOD = "SetupApplicationDevices(ArrayList): ";

			Device dev;

			// With no configured GUIDs the list comes from enumeration. At this point
			// deviceTypeString is still empty, so BuildInputDevices takes its all-devices branch.
			if (deviceGuids == null)
			{
				deviceGuids = new ArrayList();
				// none set in the config, so we'll make a list of all the devices availabe
				BuildInputDevices();

				// build up the device list
				foreach(Device inputDevice in inputDevices)
				{
					deviceGuids.Add(inputDevice.DeviceInformation.InstanceGuid); 
					log.Debug(METHOD + "Monitoring Device Guid: '" + inputDevice.DeviceInformation.InstanceGuid.ToString() + "'");
				}
			}

			//
			// build the device list
			// put the devices in a list
			if (deviceGuids.Count > 0)
			{
				// The Tick handler is attached only when at least one GUID was supplied or found;
				// with none, Start enables a timer that calls nothing.
				try 
				{
					foreach(Guid deviceGuid in deviceGuids)
					{
						// A GUID that fails to open is logged and skipped, so applicationDevices
						// can be shorter than deviceGuids.
						try 
						{
							dev = new Device(deviceGuid);
							log.Debug(METHOD + "Monitoring Device Guid: '" + deviceGuid.ToString() + "'");
							this.applicationDevices.Add(dev);
						}
						catch (Exception ex)
						{
							log.Error("There was a problem adding device '"+deviceGuid.ToString()+"'",ex);
						}
					}
				
					// set up the timer to poll our devices
					this.digitalDevicePoll.Tick += new System.EventHandler(this.digitalDevicePoll_Tick);
				}
				catch (Exception ex)
				{
					log.Error(ex.Message, ex);
				}
			}
		}

		private void BuildInputDevices()
		{
			const string METHOD = "BuildInputDevices: ";

			// get the list of devices from the DirectInput system
			int i;

			inputDevices = new ArrayList();
			// A nonempty deviceTypeString selects attached devices whose ProductName matches
			// exactly; otherwise every enumerated device is taken except those named Mouse or
			// Keyboard.
			if (deviceTypeString.Length > 0)
			{
				foreach (DeviceInstance dev in Manager.GetDevices(DeviceType.Device, EnumDevicesFlags.AttachedOnly))
				{
					if (dev.ProductName == deviceTypeString)
					{
						//
						// create the device
						Device device = new Device(dev.InstanceGuid);
						// no callback - we'll just poll

						//
						// put the items in the correct lists
						this.inputDevices.Add(device);

						log.Debug(METHOD + "Registered: '" + dev.ProductName +"'");
					}
				}
			}
			else
			{
				foreach (DeviceInstance dev in Manager.GetDevices(DeviceClass.All, EnumDevicesFlags.AllDevices))
				{
					if (dev.ProductName != "Mouse" && dev.ProductName != "Keyboard")
					{
						//
						// create the device
						Device device = new Device(dev.InstanceGuid);
						// no callback - we'll just poll

						//
						// put the items in the correct lists
						this.inputDevices.Add(device);

						log.Debug(METHOD + "Registered: '" + dev.ProductName +"'");
					}
				}
			}

			// One empty tag per enumerated device; an empty tag means no button was last reported
			// for that device.
			this.deviceTags = new string[inputDevices.Count];
			for (i=0;i<inputDevices.Count;i++)
			{
				deviceTags[i] = "";
			}
		}

		private void digitalDevicePoll_Tick(object sender, EventArgs e)
		{
			this.ProcessDigitalDevices();
		}
		#endregion
	}
}
