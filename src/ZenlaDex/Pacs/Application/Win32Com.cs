using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using log4net;
using System.Collections;

namespace ZenlaDex.Pacs.Application
{
    /// <summary>
    /// Provides access to serial communication ports through the Win32 API.
    /// </summary>
    internal class Win32Com
    {
        #region START CONSTANTS

        /// <summary>
        /// Constraint for the number of serial ports.
        /// </summary>
        private const int MAX_PORTS = 32;

        // Flags for purging the input and output buffers of the serial port.
        private const int PURGE_RXABORT = 0x0002;
        private const int PURGE_RXCLEAR = 0x0008;
        private const int PURGE_TXABORT = 0x0001;
        private const int PURGE_TXCLEAR = 0x0004;

        /// <summary>
        /// The formatting code for error messages sent back from the system.
        /// </summary>
        private const int FORMAT_MESSAGE_ARGUMENT_ARRAY = 0x00002000;

        /// <summary>
        /// The formatting code for error messages sent back from the system.
        /// </summary>
        private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

        /// <summary>
        /// The formatting code for error messages sent back from the system.
        /// </summary>
        private const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;

        /// <summary>
        /// The formatting code for error messages sent back from the system.
        /// </summary>
        private const int FORMAT_MESSAGE_ALL = 0x00003200;

        /// <summary>
        /// The error code value for a file or resource that is not found.
        /// </summary>
        internal const uint ERROR_FILE_NOT_FOUND = 2;

        /// <summary>
        /// The error code value for access is denied.
        /// </summary>
        internal const uint ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// The message code value for I/O pending.
        /// </summary>
        internal const uint ERROR_IO_PENDING = 997;

        #region WIN 32 API CONSTANTS
        /// <summary>
        /// CreateFile signals failure with INVALID_HANDLE_VALUE (-1), not zero, so handles are
        /// compared against -1.
        /// </summary>
        internal const int INVALID_HANDLE_VALUE = -1;
        internal const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        internal const uint OPEN_EXISTING = 3;
        internal const uint GENERIC_READ = 0x80000000;
        internal const uint GENERIC_WRITE = 0x40000000;
        /// <summary>
        /// Equals 0x80000000 | 0x40000000 = 0xC0000000.
        /// </summary>
        internal const uint READ_WRITE = GENERIC_READ | GENERIC_WRITE; 
        #endregion

        #endregion START CONSTANTS

        #region WIN32 STRUCTURES

        /// <summary>
        /// DCB structure defines the control setting for a serial communications device.
        /// </summary>
        internal struct DCB
        {
            /// <summary>
            /// Length of structure, in bytes.
            /// </summary>
            public uint DCBlength;
            /// <summary>
            /// Current baud rate
            /// </summary>
            public uint BaudRate;
            /// <summary>
            /// Bitfields data type
            /// </summary>
            public uint Flags;
            /// <summary>
            /// Reserved Must be zero
            /// </summary>
            public ushort wReserved;
            /// <summary>
            /// Minimum number of bytes in use before allowing XON char
            /// </summary>
            public ushort XonLim;
            /// <summary>
            /// Minimum number of bytes free before allowing XOFF char
            /// </summary>
            public ushort XoffLim;
            /// <summary>
            /// Number of bits in the bytes transmitted and received.
            /// </summary>
            public byte ByteSize;
            /// <summary>
            /// Parity
            /// </summary>
            public byte Parity;
            /// <summary>
            /// Number of stop bits
            /// </summary>
            public byte StopBits;
            /// <summary>
            /// The character used to signal XON
            /// </summary>
            public byte XonChar;
            /// <summary>
            /// The character used for XOFF
            /// </summary>
            public byte XoffChar;
            /// <summary>
            /// The character used indicating an Error
            /// </summary>
            public byte ErrorChar;
            /// <summary>
            /// The character used to signal EOF
            /// </summary>
            public byte EofChar;
            /// <summary>
            /// The character used to signal Event
            /// </summary>
            public byte EvtChar;
            /// <summary>
            /// Reserved Must be zero
            /// </summary>
            public ushort wReserved1;
        }
        #endregion

        /// <summary>
        /// The name of the serial port.
        /// </summary>
        private string comPort;

        /// <summary>
        /// The parity setting of the serial port.
        /// </summary>
        private string parity;

        /// <summary>
        /// Holds the status of initialization.
        /// </summary>
        private bool isInitialized = false;

        #region WIN32 API DLL IMPORTS

        /// <summary>
        /// The definition of a routine from the kernel32 dll to create a disk file, fiew, device, etc.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateFile(
        String lpFileName,
        uint dwDesiredAccess,
        uint dwShareMode,
        IntPtr lpSecurityAttributes,
        uint dwCreationDisposition,
        uint dwFlagsAndAttributes,
        IntPtr hTemplateFile);

        /// <summary>
        /// The definition of the method to release all resources created by calling this .Net Dll from the Win32/kernel32 dll.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The definition of the kernel32 dll method called to write the information from serial communications to a file handle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteFile(IntPtr fFile, byte[] lpBuffer,
          uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        /// <summary>
        /// The definition of the kernel32 dll method called to recover from communication error and reset the device.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ClearCommError(IntPtr hFile, ref Int32 lpErrors, ref Int32 lpStat);

        /// <summary>
        /// The definition of the kernel32 dll method called to discard all characters on serial port.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool PurgeComm(IntPtr hFile, Int32 dwFlags);

        /// <summary>
        /// The definition of the kernel32 dll method called to provide the current control settings for a serial communications device.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetCommState(IntPtr hFile, ref DCB lpDCB);

        /// <summary>
        /// The definition of the kernel32 dll method called to translate a device control definition-only device control, with defaults for parameters not within the device control definition.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool BuildCommDCB(String lpDef, ref DCB lpDCB);

        /// <summary>
        /// The definition of the kernel32 dll method called to configuring a serial communications device according to the specifications in a device control block that provides the current control settings for a serial communications device.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetCommState(IntPtr hFile, ref DCB lpDCB);

        /// <summary>
        /// The definition of the kernel32 dll method called to retrieve the last error message.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int GetLastError();

        /// <summary>
        /// The definition of the kernel32 dll method called to format a buffer with the string representation of an error code.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int FormatMessage(int dwFlags,
          IntPtr lpSource, int dwMessageId, int dwLanguageId,
          StringBuilder lpBuffer, int nSize, IntPtr vaListArguments);
        #endregion

        /// <summary>
        /// The win32 handle faced by this .Net assembly for communicating w/ serial port information.
        /// </summary>
        private IntPtr pHandle = IntPtr.Zero;

        /// <summary>
        /// Bits per second (baud rate).
        /// </summary>
        private string baudRate = "9600";

        /// <summary>
        /// Number of data bits.
        /// </summary>
        private string dataBit = "8";

        /// <summary>
        /// Number of stop bits.
        /// </summary>
        private string stopBit = "0";

        /// <summary>
        /// Represent access to the log instance
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(typeof(Win32Com));

        /// <summary>
        /// An instance built this way stays uninitialized, and OpenPort returns false until
        /// InitializeCommSettings is called.
        /// </summary>
        public Win32Com()
        {
        }
        public Win32Com(string serialComPort, string serialBaudRate, string serialParity,
          string serialDataBits, string serialStopBit)
        {
            InitializeCommSettings(serialComPort, serialBaudRate, serialParity, serialDataBits, serialStopBit);
        }
        /// <summary>
        /// The values are stored as given and are first checked by the system when OpenPort builds
        /// and applies the DCB.
        /// </summary>
        public void InitializeCommSettings(string serialComPort, string serialBaudRate, string serialParity,
          string serialDataBits, string serialStopBit)
        {
            comPort = serialComPort;
            baudRate = serialBaudRate;
            parity = serialParity;
            dataBit = serialDataBits;
            stopBit = serialStopBit;
            isInitialized = true;
        }

        /// <summary>
        /// Defines a port available method for determining whether this serial port is in use by another application.
        /// </summary>
        /// <param name="portName">The name of the serial port.</param>
        /// <returns>True if the port can be opened.</returns>
        public bool Available(string portName)
        {
            // Share mode 0 requests exclusive access. A port held by another process fails to open
            // and counts as unavailable, the same as a port that does not exist. A port that does
            // open is closed at once, leaving it free for OpenPort.
            IntPtr handle = CreateFile(portName,
              READ_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            //INVALID_HANDLE_VALUE = -1
            if (handle == (IntPtr)(-1))
                return false;

            CloseHandle(handle);
            return true;
        }

        /// <summary>
        /// Defines a method to discover which serial ports from COM1 to COM32 are currently available to this application.
        /// </summary>
        /// <returns>The numbers of the available ports.</returns>
        public ArrayList GetAvailableComPorts()
        {
            ArrayList availableComs = new ArrayList();

            // Probes COM1 through COM32 by opening each one through the device namespace, e.g.
            // \\.\COM3. The result holds the port numbers as boxed ints, not names.
            for (int i = 1; i <= MAX_PORTS; ++i)
            {
                string portName = "\\\\.\\COM" + i.ToString(CultureInfo.InvariantCulture);
                if (Available(portName))
                {
                    availableComs.Add(i);
                }
            }

            return availableComs;
        }

        /// <summary>
        /// Defines the process in which the serial communications port is opened by this .Net application.
        /// </summary>
        /// <returns>True if the port was opened and configured.</returns>
        public Boolean OpenPort()
        {
            bool success = false;

            if (!isInitialized)
            {
                return false;
            }
            // open file for communication with serial port, through the device namespace so
            // that COM10 and up open as well
            if (pHandle != IntPtr.Zero && pHandle != (IntPtr)(-1))
            {
                ClosePort();
            }
            pHandle = CreateFile("\\\\.\\" + comPort,
              READ_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);

            // After a failed open pHandle holds -1, which ClosePort recognizes and skips.
            if (pHandle == (IntPtr)(-1))
            {
                log.Error("OpenPort(): There was an error Opening COM Port " + comPort + ". Error Details: " + GetErrorMessage());
                return false;
            }

            // discard all characters from output and input com buffer
            success = PurgeComm(pHandle, PURGE_TXCLEAR | PURGE_RXCLEAR);

            // retrieve configuration of the com port
            DCB dcb = new DCB(); ;
            // GetCommState fills the DCB from the port, including DCBlength. BuildCommDCB then
            // changes only what the mode string names, and the port's other current settings are
            // kept.
            success = GetCommState(pHandle, ref dcb);

            //translate partiy
            string parityCode = parity.Substring(0, 1);

            // setup baud rate, etc.
            string dcbString = String.Format("baud={0} parity={1} data={2} stop={3}", baudRate, parityCode, dataBit, stopBit);
            // Only the first letter of the parity setting is passed, e.g. "None" becomes "N". With
            // the defaults the string reads "baud=9600 parity=N data=8 stop=...". The value
            // returned reflects BuildCommDCB and SetCommState.
            success = BuildCommDCB(dcbString, ref dcb);
            // configure serial port with those settings
            if (success)
            {
                success = SetCommState(pHandle, ref dcb);
            }

            // On failure the handle stays open, so ClosePort is still needed.
            if (!success)
            {
                log.Error("OpenPort(): There was an error while setting the COM state. Error details: " + GetErrorMessage());
            }

            return success;
        }

        /// <summary>
        /// Defines the method to closing the serial communications port.
        /// </summary>
        /// <returns>True if the port was closed.</returns>
        public bool ClosePort()
        {
            // Zero means the port was never opened and -1 means the open failed. Neither is passed
            // to CloseHandle.
            if (this.pHandle != IntPtr.Zero && this.pHandle != (IntPtr)(-1))
            {
                // Return the success of closing communications.
                bool success = CloseHandle(pHandle);

                if (!success)
                {
                    log.Error("ClosePort(): There was a problem closing the COM Port " + comPort + " on handle " + pHandle.ToString());
                }

                pHandle = IntPtr.Zero;
                return success;
            }

            log.Debug("ClosePort(): Trying to close the configured COM Port " + comPort + " but the handle is " + pHandle.ToString());

            return false;
        }
        /// <summary>
        /// Defines the method to send serial communications using the com port.
        /// </summary>
        /// <param name="sendString">The text to send.</param>
        /// <returns>True if the text was written.</returns>
        public bool SendSerialCommunication(string sendString)
        {
            uint bytesWritten;

            // ASCII encoding turns every non-ASCII character into '?'. Requires a successful
            // OpenPort, since pHandle is used as is.
            byte[] sendStringBytes = System.Text.Encoding.ASCII.GetBytes(sendString);
            // we need this for write speed. There is no delay between commands

            PurgeComm(pHandle, PURGE_TXCLEAR | PURGE_RXCLEAR);

            // The preceding purge discards anything still queued from an earlier send, plus any
            // unread input. The handle was opened without FILE_FLAG_OVERLAPPED and no OVERLAPPED
            // is passed, so the write blocks until it completes or fails.
            bool success = WriteFile(pHandle, sendStringBytes, (uint)sendStringBytes.Length, out bytesWritten, IntPtr.Zero);

            if (!success)
            {
                log.Error("SendSerialCommunication(): There was an error sending the communication string " + sendString + ". Error Details: " + GetErrorMessage());
            }

            return success;

        }

        /// <summary>
        /// Method to handle the communication error returned by serial comm from device.
        /// </summary>
        /// <returns>The description of the last error.</returns>
        private string GetErrorMessage()
        {
            string errorDescription = "";
            // get the error number of last error from Win32
            int errorID = Marshal.GetLastWin32Error();
            // Retrieves a description of the error.
            StringBuilder msg = new StringBuilder(256);
            // FORMAT_MESSAGE_ALL is 0x2000 | 0x1000 | 0x200 = 0x3200: the text comes from the
            // system message table with inserts left unexpanded, and language 0 lets the system
            // choose. The text is limited to the 256-character buffer. A return of 0 means no
            // text, and an empty description is returned.
            int cbMsg = FormatMessage(FORMAT_MESSAGE_ALL, IntPtr.Zero, errorID, 0, msg, msg.Capacity, IntPtr.Zero);
            if (cbMsg != 0)
            {
                errorDescription = msg.ToString();
            }

            return errorDescription;
        }
    }
}
