/*
 * Receives the audio device's events through the _DSmAudioEvents interface and passes each one to
 * a matching public delegate field. Each interface method reads only its own field, calls it on
 * the calling thread and passes the arguments unchanged. The delegate fields and the cookie are
 * public, start null and zero, and are never set again here, so the creating code must assign them
 * after construction. The methods share no state beyond these fields.
 */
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
        
        /// <summary>
        /// Each handler field pairs with one interface method below. Assigning null detaches the
        /// subscriber, and a combined delegate lets several subscribers receive the same event.
        /// </summary>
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
        
        /// <summary>
        /// Starts at zero and is written only by the constructor in this class. It is public, so
        /// outside code can store a value with the sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly creates sinks. Every handler starts null, so
        /// incoming events are ignored until a delegate is assigned.
        /// </summary>
        internal _DSmAudioEvents_SinkHelper()
        {
            // These match the defaults a new object already has, so the empty state is stated
            // rather than changed.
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
        
        public void Barcode(string barcodeString)
        {
            // A null delegate means no subscriber, and the event is dropped without error. Every
            // method below follows the same rule.
            if ((m_BarcodeDelegate != null))
            {
                // The delegate runs synchronously, so the COM call does not return until every
                // subscriber has finished.
                m_BarcodeDelegate(barcodeString);
            }
        }
        
        public void SpokenInstruction()
        {
            if ((m_SpokenInstructionDelegate != null))
            {
                m_SpokenInstructionDelegate();
            }
        }
        
        public void DownloadLength(int newLength)
        {
            if ((m_DownloadLengthDelegate != null))
            {
                // The length is passed as received, with no range check, so zero or negative
                // values reach the handler unchanged.
                m_DownloadLengthDelegate(newLength);
            }
        }
        
        public void Volume(int newLevel)
        {
            if ((m_VolumeDelegate != null))
            {
                m_VolumeDelegate(newLevel);
            }
        }
        
        /// <summary>
        /// Nothing validates the enum, so a value outside its named members is forwarded as well.
        /// </summary>
        public void State(SmXAudioState newState)
        {
            if ((m_StateDelegate != null))
            {
                m_StateDelegate(newState);
            }
        }
        
        public void SoundPosition(int newPosition)
        {
            if ((m_SoundPositionDelegate != null))
            {
                // Like the length events, the position is forwarded without any bounds check.
                m_SoundPositionDelegate(newPosition);
            }
        }
        
        public void SoundLength(int newLength)
        {
            if ((m_SoundLengthDelegate != null))
            {
                m_SoundLengthDelegate(newLength);
            }
        }
        
        public void RecordMode(SmXRecordMode newRecordMode)
        {
            if ((m_RecordModeDelegate != null))
            {
                m_RecordModeDelegate(newRecordMode);
            }
        }
        
        public void Error(SmXAudioError error)
        {
            if ((m_ErrorDelegate != null))
            {
                m_ErrorDelegate(error);
            }
        }
        
        public void EOS()
        {
            if ((m_EOSDelegate != null))
            {
                // EOS carries no data, so the handler learns only that the event fired.
                m_EOSDelegate();
            }
        }
        
        /// <summary>
        /// Both arguments are passed on unchanged, in the order COM supplies them.
        /// </summary>
        public void ControlDevice(SmXAudioControlDeviceEvent controlDeviceEvent, SmXAudioControlDevice controlSource)
        {
            if ((m_ControlDeviceDelegate != null))
            {
                // An exception thrown by a handler is not caught here and leaves the method back
                // to the COM caller.
                m_ControlDeviceDelegate(controlDeviceEvent, controlSource);
            }
        }
    }
}
