/*
 * Declares the callback signature that receives one captured device item.
 */
namespace ZenlaDex.Pacs.Devices
{
	public delegate void DeviceCapturedDelegate( DeviceItem capturedItem );
}
