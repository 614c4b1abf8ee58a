// Stand-in for Managed DirectX DirectInput (Microsoft.DirectX.DirectInput): there is no input device here, so device
// enumeration returns none and opening a device by GUID fails.
using System;
using System.Collections;
using Microsoft.DirectX;

namespace Microsoft.DirectX.DirectInput
{
    public enum DeviceType { Device = 17, Mouse = 18, Keyboard = 19, Joystick = 20, Gamepad = 21 }
    public enum DeviceClass { All = 0, Other = 1, Pointer = 2, Keyboard = 3, GameControl = 4 }
    [Flags]
    public enum EnumDevicesFlags { AllDevices = 0, AttachedOnly = 1 }

    public class InputException : DirectXException
    {
        public InputException() { }
        public InputException(string message) : base(message) { }
    }
    public class NotAcquiredException : InputException { }
    public class InputLostException : InputException { }

    public struct DeviceInstance
    {
        public Guid InstanceGuid { get; set; }
        public string InstanceName { get; set; }
        public Guid ProductGuid { get; set; }
        public string ProductName { get; set; }
    }

    public class DeviceList : IEnumerable
    {
        private readonly ArrayList items = new ArrayList();
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public static class Manager
    {
        public static DeviceList GetDevices(DeviceType type, EnumDevicesFlags flags) { return new DeviceList(); }
        public static DeviceList GetDevices(DeviceClass deviceClass, EnumDevicesFlags flags) { return new DeviceList(); }
    }

    public struct JoystickState
    {
        private byte[] buttons;
        public byte[] GetButtons() { return buttons ?? new byte[0]; }
    }

    public class Device : IDisposable
    {
        public Device(Guid deviceGuid) { throw new InputException("No DirectInput device " + deviceGuid + " is present."); }
        public DeviceInstance DeviceInformation { get; }
        /// <summary>
        /// Reading the state, Acquire and Poll always throw here, where a real acquired device
        /// returns its state. No Device is ever built here anyway, since the constructor always
        /// throws.
        /// </summary>
        public JoystickState CurrentJoystickState { get { throw new NotAcquiredException(); } }
        public void Acquire() { throw new InputLostException(); }
        public void Unacquire() { }
        public void Poll() { throw new NotAcquiredException(); }
        public void Dispose() { }
    }
}
