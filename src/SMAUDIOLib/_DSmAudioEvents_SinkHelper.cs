namespace SMAUDIOLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Implements the device's event interface so COM can call into it. ClassInterfaceType.None
    /// exposes only that interface and generates no class interface of its own.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DSmAudioEvents_SinkHelper : _DSmAudioEvents
    {
        
        public _DSmAudioEvents_BarcodeEventHandler m_BarcodeDelegate;
        
        public _DSmAudioEvents_SpokenInstructionEventHandler m_SpokenInstructionDelegate;
        
        public _DSmAudioEvents_DownloadLengthEventHandler m_DownloadLengthDelegate;
        
        public _DSmAudioEvents_VolumeEventHandler m_VolumeDelegate;
        
        public _DSmAudioEvents_StateEventHandler m_StateDelegate;
        
        public _DSmAudioEvents_SoundPositionEventHandler m_SoundPositionDelegate;
        
        public _DSmAudioEvents_SoundLengthEventHandler m_SoundLengthDelegate;
        
        public _DSmAudioEvents_RecordModeEventHandler m_RecordModeDelegate;
        
        public _DSmAudioEvents_ErrorEventHandler m_ErrorDelegate;
        
        public _DSmAudioEvents_EOSEventHandler m_EOSDelegate;
        
        public _DSmAudioEvents_ControlDeviceEventHandler m_ControlDeviceDelegate;
        
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly creates sinks. Every handler starts null, so
        /// incoming events are ignored until a delegate is assigned.
        /// </summary>
        internal _DSmAudioEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_BarcodeDelegate = null;
            m_SpokenInstructionDelegate = null;
            m_DownloadLengthDelegate = null;
            m_VolumeDelegate = null;
            m_StateDelegate = null;
            m_SoundPositionDelegate = null;
            m_SoundLengthDelegate = null;
            m_RecordModeDelegate = null;
            m_ErrorDelegate = null;
            m_EOSDelegate = null;
            m_ControlDeviceDelegate = null;
        }
        
        public void Barcode(string A_1)
        {
            // A null delegate means no subscriber, and the event is dropped without error. Every
            // method below follows the same rule.
            if ((m_BarcodeDelegate != null))
            {
                m_BarcodeDelegate(A_1);
            }
        }
        
        public void SpokenInstruction()
        {
            if ((m_SpokenInstructionDelegate != null))
            {
                m_SpokenInstructionDelegate();
            }
        }
        
        public void DownloadLength(int A_1)
        {
            if ((m_DownloadLengthDelegate != null))
            {
                m_DownloadLengthDelegate(A_1);
            }
        }
        
        public void Volume(int A_1)
        {
            if ((m_VolumeDelegate != null))
            {
                m_VolumeDelegate(A_1);
            }
        }
        
        public void State(SmXAudioState A_1)
        {
            if ((m_StateDelegate != null))
            {
                m_StateDelegate(A_1);
            }
        }
        
        public void SoundPosition(int A_1)
        {
            if ((m_SoundPositionDelegate != null))
            {
                m_SoundPositionDelegate(A_1);
            }
        }
        
        public void SoundLength(int A_1)
        {
            if ((m_SoundLengthDelegate != null))
            {
                m_SoundLengthDelegate(A_1);
            }
        }
        
        public void RecordMode(SmXRecordMode A_1)
        {
            if ((m_RecordModeDelegate != null))
            {
                m_RecordModeDelegate(A_1);
            }
        }
        
        public void Error(SmXAudioError A_1)
        {
            if ((m_ErrorDelegate != null))
            {
                m_ErrorDelegate(A_1);
            }
        }
        
        public void EOS()
        {
            if ((m_EOSDelegate != null))
            {
                m_EOSDelegate();
            }
        }
        
        /// <summary>
        /// Both arguments are passed on unchanged, in the order COM supplies them.
        /// </summary>
        public void ControlDevice(SmXAudioControlDeviceEvent A_1, SmXAudioControlDevice A_2)
        {
            if ((m_ControlDeviceDelegate != null))
            {
                m_ControlDeviceDelegate(A_1, A_2);
            }
        }
    }
}
