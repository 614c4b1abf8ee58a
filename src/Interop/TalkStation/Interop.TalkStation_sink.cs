/*
 * Receives calls on the __CApplication interface and hands each one to the delegate field of
 * matching name. Callers set the public m_…Delegate fields they care about; a method whose field
 * is still null does nothing and returns. The internal constructor starts every delegate at null
 * and m_dwCookie at zero, so a fresh instance ignores every call until a delegate is assigned.
 * Arguments passed by ref go to the delegate by ref as well, so a handler's change to them reaches
 * the code that called the sink method.
 */
namespace Interop.TalkStation
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM clients reach
    /// this object only through the interfaces it implements, here __CApplication.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __CApplication_SinkHelper: __CApplication
    {
        /// <summary>
        /// There is one public delegate field per forwarding method, and each field is read by
        /// exactly one method below. Assigning null to a field turns its method back into a no-op.
        /// A multicast delegate stored here runs every subscriber in order on each call.
        /// </summary>
        public __CApplication_WindowStateChangedEventHandler m_WindowStateChangedDelegate;
        public __CApplication_DiscardOccurrenceEventHandler m_DiscardOccurrenceDelegate;
        public __CApplication_ClearOccurrenceEventHandler m_ClearOccurrenceDelegate;
        public __CApplication_HasFocusOccurrenceEventHandler m_HasFocusOccurrenceDelegate;
        public __CApplication_LostFocusOccurrenceEventHandler m_LostFocusOccurrenceDelegate;
        public __CApplication_SendToCorrectionistOccurrenceEventHandler m_SendToCorrectionistOccurrenceDelegate;
        public __CApplication_StartDictationOccurrenceEventHandler m_StartDictationOccurrenceDelegate;
        public __CApplication_StopDictationOccurrenceEventHandler m_StopDictationOccurrenceDelegate;
        public __CApplication_TalkStationEventActionEventHandler m_TalkStationEventActionDelegate;
        public __CApplication_SignOffOccurrenceEventHandler m_SignOffOccurrenceDelegate;
        public __CApplication_SpeechMicButtonUpEventHandler m_SpeechMicButtonUpDelegate;
        public __CApplication_SpeechMicButtonDownEventHandler m_SpeechMicButtonDownDelegate;
        public __CApplication_SpeechCommandEventHandler m_SpeechCommandDelegate;
        public __CApplication_ReportStateChangedExEventHandler m_ReportStateChangedExDelegate;
        public __CApplication_ReportStateChangedEventHandler m_ReportStateChangedDelegate;
        public __CApplication_KeyUpEventHandler m_KeyUpDelegate;
        public __CApplication_KeyPressEventHandler m_KeyPressDelegate;
        public __CApplication_KeyDownEventHandler m_KeyDownDelegate;
        public __CApplication_DictationModeEventHandler m_DictationModeDelegate;
        public __CApplication_AppStateChangedEventHandler m_AppStateChangedDelegate;
        public __CApplication_ActionIssuedEventHandler m_ActionIssuedDelegate;
        /// <summary>
        /// An int kept beside the delegates; within this class it is only set, to zero in the
        /// constructor, and never read.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// windowState is passed by ref, so if the handler writes, say, 2 into it, the caller sees
        /// 2 after this returns. With no handler the value comes back unchanged.
        /// </summary>
        public void WindowStateChanged(ref short windowState)
        {
            if (m_WindowStateChangedDelegate != null)
            {
                m_WindowStateChangedDelegate(ref windowState);
                return;
            }
        }
        
        /// <summary>
        /// Strings here are passed by value: the handler gets the text but cannot replace the
        /// caller's string. A null value is forwarded as it is.
        /// </summary>
        public void DiscardOccurrence(string value)
        {
            if (m_DiscardOccurrenceDelegate != null)
            {
                m_DiscardOccurrenceDelegate(value);
                return;
            }
        }
        
        public void ClearOccurrence(string value)
        {
            if (m_ClearOccurrenceDelegate != null)
            {
                m_ClearOccurrenceDelegate(value);
                return;
            }
        }
        
        /// <summary>
        /// Takes no arguments; the call is only a signal, forwarded when a handler is set.
        /// </summary>
        public void HasFocusOccurrence()
        {
            if (m_HasFocusOccurrenceDelegate != null)
            {
                m_HasFocusOccurrenceDelegate();
                return;
            }
        }
        
        public void LostFocusOccurrence()
        {
            if (m_LostFocusOccurrenceDelegate != null)
            {
                m_LostFocusOccurrenceDelegate();
                return;
            }
        }
        
        public void SendToCorrectionistOccurrence(string value)
        {
            if (m_SendToCorrectionistOccurrenceDelegate != null)
            {
                m_SendToCorrectionistOccurrenceDelegate(value);
                return;
            }
        }
        
        public void StartDictationOccurrence()
        {
            if (m_StartDictationOccurrenceDelegate != null)
            {
                m_StartDictationOccurrenceDelegate();
                return;
            }
        }
        
        public void StopDictationOccurrence()
        {
            if (m_StopDictationOccurrenceDelegate != null)
            {
                m_StopDictationOccurrenceDelegate();
                return;
            }
        }
        
        public void TalkStationEventAction(string action)
        {
            if (m_TalkStationEventActionDelegate != null)
            {
                m_TalkStationEventActionDelegate(action);
                return;
            }
        }
        
        public void SignOffOccurrence()
        {
            if (m_SignOffOccurrenceDelegate != null)
            {
                m_SignOffOccurrenceDelegate();
                return;
            }
        }
        
        /// <summary>
        /// button and state are passed by value, so the Up and Down methods report the press
        /// without letting handlers change what the caller holds.
        /// </summary>
        public void SpeechMicButtonUp(short button, short state)
        {
            if (m_SpeechMicButtonUpDelegate != null)
            {
                m_SpeechMicButtonUpDelegate(button, state);
                return;
            }
        }
        
        public void SpeechMicButtonDown(short button, short state)
        {
            if (m_SpeechMicButtonDownDelegate != null)
            {
                m_SpeechMicButtonDownDelegate(button, state);
                return;
            }
        }
        
        /// <summary>
        /// All four arguments are ref. With a multicast delegate each subscriber sees what earlier
        /// ones wrote, and the caller gets the final values of command, text, data and id.
        /// </summary>
        public void SpeechCommand(ref string command, ref string text, ref string data, ref int id)
        {
            if (m_SpeechCommandDelegate != null)
            {
                m_SpeechCommandDelegate(ref command, ref text, ref data, ref id);
                return;
            }
        }
        
        /// <summary>
        /// Carries details in addition to state. This method and ReportStateChanged use separate
        /// fields, so setting one handler does not make the other method respond.
        /// </summary>
        public void ReportStateChangedEx(ref int state, ref string details)
        {
            if (m_ReportStateChangedExDelegate != null)
            {
                m_ReportStateChangedExDelegate(ref state, ref details);
                return;
            }
        }
        
        public void ReportStateChanged(ref int state)
        {
            if (m_ReportStateChangedDelegate != null)
            {
                m_ReportStateChangedDelegate(ref state);
                return;
            }
        }
        
        /// <summary>
        /// keyCode and shift go by ref, so a handler can rewrite them, for example setting keyCode
        /// to 0, and the caller then reads 0. KeyDown below works the same way.
        /// </summary>
        public void KeyUp(ref short keyCode, ref short shift)
        {
            if (m_KeyUpDelegate != null)
            {
                m_KeyUpDelegate(ref keyCode, ref shift);
                return;
            }
        }
        
        /// <summary>
        /// keyAscii is passed by ref; whatever value the handler leaves in it is what the caller
        /// reads back.
        /// </summary>
        public void KeyPress(ref short keyAscii)
        {
            if (m_KeyPressDelegate != null)
            {
                m_KeyPressDelegate(ref keyAscii);
                return;
            }
        }
        
        public void KeyDown(ref short keyCode, ref short shift)
        {
            if (m_KeyDownDelegate != null)
            {
                m_KeyDownDelegate(ref keyCode, ref shift);
                return;
            }
        }
        
        /// <summary>
        /// enabled is passed by ref, so a handler may flip it from true to false and the caller
        /// sees false.
        /// </summary>
        public void DictationMode(ref bool enabled)
        {
            if (m_DictationModeDelegate != null)
            {
                m_DictationModeDelegate(ref enabled);
                return;
            }
        }
        
        public void AppStateChanged(ref int state)
        {
            if (m_AppStateChangedDelegate != null)
            {
                m_AppStateChangedDelegate(ref state);
                return;
            }
        }
        
        /// <summary>
        /// action is passed by value, so the handler cannot change the caller's copy.
        /// </summary>
        public void ActionIssued(short action)
        {
            if (m_ActionIssuedDelegate != null)
            {
                m_ActionIssuedDelegate(action);
                return;
            }
        }
        
        /// <summary>
        /// Because the constructor is internal, only code in this assembly can create a sink. The
        /// explicit assignments give each field the value the runtime would already give it, so the
        /// object starts with no handlers and a zero m_dwCookie.
        /// </summary>
        internal __CApplication_SinkHelper()
        {
            m_dwCookie = 0;
            m_WindowStateChangedDelegate = null;
            m_DiscardOccurrenceDelegate = null;
            m_ClearOccurrenceDelegate = null;
            m_HasFocusOccurrenceDelegate = null;
            m_LostFocusOccurrenceDelegate = null;
            m_SendToCorrectionistOccurrenceDelegate = null;
            m_StartDictationOccurrenceDelegate = null;
            m_StopDictationOccurrenceDelegate = null;
            m_TalkStationEventActionDelegate = null;
            m_SignOffOccurrenceDelegate = null;
            m_SpeechMicButtonUpDelegate = null;
            m_SpeechMicButtonDownDelegate = null;
            m_SpeechCommandDelegate = null;
            m_ReportStateChangedExDelegate = null;
            m_ReportStateChangedDelegate = null;
            m_KeyUpDelegate = null;
            m_KeyPressDelegate = null;
            m_KeyDownDelegate = null;
            m_DictationModeDelegate = null;
            m_AppStateChangedDelegate = null;
            m_ActionIssuedDelegate = null;
        }
    }
}
