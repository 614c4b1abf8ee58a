/*
 * Abstract base for input device controllers. Subclasses implement capture, start, stop and
 * shutdown, and report button changes through ReportCaptureString. ReportCaptureString wraps the
 * data in a DeviceItem and raises DeviceButtonDown or DeviceButtonUp. Handlers sit in private
 * delegate fields behind custom event accessors, and each raise is followed by a debug log of the
 * item.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using log4net;

namespace ZenlaDex.Pacs.Devices
{
	public abstract class BaseDeviceController: IDisposable
	{
		private readonly static log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Devices.BaseDeviceController");
		#region Delegates
		#endregion

		#region Events and Delegates
		/// <summary>
		/// Event raised when a device has been captured.
		/// </summary>
		/// <remarks>CapturedItem will contain a DeviceItem.</remarks>
		private DeviceCapturedDelegate DeviceButtonDownEvent = null;
		public event DeviceCapturedDelegate DeviceButtonDown
		{
			// Synchronized makes add and remove lock on this instance, so subscriptions made at
			// the same time don't lose each other's handlers.
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				DeviceButtonDownEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				DeviceButtonDownEvent -= value;
			}
		}

		private DeviceCapturedDelegate DeviceButtonUpEvent = null;
		public event DeviceCapturedDelegate DeviceButtonUp
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				DeviceButtonUpEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				DeviceButtonUpEvent -= value;
			}
		}
		#endregion

		#region Data Members
		/// <summary>
		/// The Activate methods of the derived controllers store the Start argument here; it is
		/// empty when no specific device type is requested.
		/// </summary>
		protected string				deviceTypeString = "";
		#endregion

		#region Construction
		protected BaseDeviceController()
		{
		}
		#endregion

		#region Methods
		public abstract void Dispose();

		public abstract DeviceItem Capture(string description);

		public abstract void Start();

		public abstract void Start(string deviceName);

		public  abstract void Stop();

		public abstract void Shutdown();

		/// <summary>
		/// This overload copies the DirectInput instance and product GUIDs and names into the
		/// DeviceItem, so the item's ToString shows the product name unless the type is Keyboard.
		/// </summary>
		protected void ReportCaptureString(string deviceType, bool buttonDown, DeviceInstance deviceIdentity, string deviceCaptureString)
		{
			DeviceItem item = new DeviceItem(deviceIdentity.InstanceGuid, deviceIdentity.InstanceName, deviceIdentity.ProductGuid, deviceIdentity.ProductName, deviceType, deviceCaptureString);
			if (buttonDown)
				OnDeviceButtonDown( item );
			else
				OnDeviceButtonUp( item ); 
		}

		/// <summary>
		/// Without device identity the DeviceItem keeps an empty ProductName, so a non-keyboard
		/// item with key "b:01" logs as " [b:01]".
		/// </summary>
		protected void ReportCaptureString(string deviceType, bool buttonDown, string deviceCaptureString)
		{
			DeviceItem item = new DeviceItem(deviceType, deviceCaptureString);
			if (buttonDown)
				OnDeviceButtonDown( item );
			else
				OnDeviceButtonUp( item ); 
		}

		protected virtual void OnDeviceButtonDown(DeviceItem capturedItem)
		{
			const string METHOD = "OnDeviceButtonDown: ";

			// Handlers run before the debug log, and capturedItem.ToString is called even when no
			// handler is subscribed.
			if(this.DeviceButtonDownEvent != null) 
			{
				DeviceButtonDownEvent(capturedItem);
			}
			log.Debug(METHOD + "capturedItem = '" + capturedItem.ToString() + "'");
		}

		protected virtual void OnDeviceButtonUp(DeviceItem capturedItem)
		{
			const string METHOD = "OnDeviceButtonUp: ";

			if(this.DeviceButtonUpEvent != null) 
			{
				DeviceButtonUpEvent(capturedItem);
			}
			log.Debug(METHOD + "capturedItem = '" + capturedItem.ToString() + "'");
		}
		#endregion
	}
}
