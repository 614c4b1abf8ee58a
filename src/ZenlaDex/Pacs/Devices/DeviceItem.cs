using System;

namespace ZenlaDex.Pacs.Devices
{
	/// <summary>
	/// Represents a device that has been captured.
	/// </summary>
	public class DeviceItem
	{
		public  const string TYPE_KEYBOARD = "Keyboard";
		public  const string TYPE_DIGITAL_DEVICE = "DigitalDevice";
		public  const string TYPE_ANALOG_DEVICE = "AnalogDevice";
		public  const string TYPE_MCI_DEVICE = "MCIDevice";
		
		public  string Type = TYPE_KEYBOARD;
		public  string CapturedKey = "";

		public  int CapturedValue;
		public  int CapturedValueX, CapturedValueY, CapturedValueZ;
		public  string ProductName = "";
		public  string InstanceName = "";

		public  Guid InstanceGUID;
		public  Guid ProductGUID;

		/// <summary>
		/// Constructor of the object.
		/// </summary>
		public DeviceItem()
		{
		}

		/// <summary>
		/// Constructor of the object with arguments.
		/// </summary>
		/// <param name="type">System.String</param> 
		/// <param name="capturedKey">System.String</param>
		public DeviceItem(string type, string capturedKey) 
		{ 
			Type = type; 
			CapturedKey = capturedKey; 
		}

		/// <summary>
		/// Constructor of the object with arguments.
		/// </summary>
		/// <param name="instanceGuid">System.GUID</param>
		/// <param name="instanceName">System.String</param>
		/// <param name="productGuid">System.GUID</param>
		/// <param name="productName">System.String</param>
		/// <param name="type">System.String</param>
		/// <param name="capturedKey">System.String</param>
		public DeviceItem(Guid instanceGuid, string instanceName, Guid productGuid, string productName, string type, string capturedKey) 
		{ 
			InstanceGUID = instanceGuid;
			InstanceName = instanceName;
			ProductName = productName;
			ProductGUID = productGuid;
			Type = type; 
			CapturedKey = capturedKey; 
		}

		/// <summary>
		/// Retrieves the stringified representation of the object.
		/// </summary>
		/// <returns>System.String</returns>
		public override string ToString()
		{
			string retStr;
			string productName = this.ProductName;
			// Keyboard items always show "Keyboard" as their name, whatever ProductName holds. For
			// example: "Keyboard [F5]".
			if (this.Type == TYPE_KEYBOARD)
				productName = TYPE_KEYBOARD;
			retStr = productName + " [" + CapturedKey + "]";
			return retStr;
		}
	}
}
