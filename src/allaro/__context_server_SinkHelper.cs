/*
 * Receives calls made through the __context_server interface and forwards each one to a delegate
 * field of matching name. Code in this assembly creates the helper and assigns only the delegate
 * fields it wants to hear about. Each interface method then checks its own field and, when it is
 * set, calls it with the same arguments in the same order. A field left null turns its callback
 * into a silent no-op. Apart from these fields and the cookie, the methods share no state and may
 * be called in any order.
 */
namespace allaro
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM callers reach
    /// this object only through the interfaces it implements, here __context_server.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class __context_server_SinkHelper : __context_server
    {
        /// <summary>
        /// These handler fields are public, so plain assignment replaces any earlier handler, while
        /// combining with += chains handlers so each one runs in order on a single callback.
        /// </summary>
        public __context_server_actionEventHandler m_actionDelegate;
        public __context_server_ShowDisplayListTriggerEventHandler m_ShowDisplayListTriggerDelegate;
        public __context_server_StudyReadTriggerEventHandler m_StudyReadTriggerDelegate;
        public __context_server_AddToDisplayListTriggerEventHandler m_AddToDisplayListTriggerDelegate;
        public __context_server_ResetDisplayListTriggerEventHandler m_ResetDisplayListTriggerDelegate;
        public __context_server_LaunchApplicationTriggerEventHandler m_LaunchApplicationTriggerDelegate;
        public __context_server_PerformUserValidationTriggerEventHandler m_PerformUserValidationTriggerDelegate;
        public __context_server_StudyStatusChangeEventHandler m_StudyStatusChangeDelegate;
        public __context_server_AlwaysOnTopChangeEventHandler m_AlwaysOnTopChangeDelegate;
        public __context_server_PasswordChangeEventHandler m_PasswordChangeDelegate;
        public __context_server_UserNameChangeEventHandler m_UserNameChangeDelegate;
        public __context_server_ApplicationNameChangeEventHandler m_ApplicationNameChangeDelegate;
        public __context_server_AccessionNumberChangeEventHandler m_AccessionNumberChangeDelegate;
        public __context_server_PatientIdentifierChangeEventHandler m_PatientIdentifierChangeDelegate;
        public __context_server_StudyIdentifierChangeEventHandler m_StudyIdentifierChangeDelegate;
        public __context_server_IconSizeChangeEventHandler m_IconSizeChangeDelegate;
        public __context_server_FontChangeEventHandler m_FontChangeDelegate;
        public __context_server_ScreenAttributeChangeEventHandler m_ScreenAttributeChangeDelegate;


        /// <summary>
        /// Starts at zero and is public so that other code can store a value in it; none of the
        /// methods below read or change it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Being internal, only code in this assembly can create the helper; every delegate field
        /// starts null.
        /// </summary>
        internal __context_server_SinkHelper()
        {
            m_dwCookie = 0;
        }

        /// <summary>
        /// All four strings are passed through untouched, including null values, so any checking is
        /// left to the handler.
        /// </summary>
        public void action(string A_1, string A_2, string A_3, string A_4)
        {
            if (m_actionDelegate != null)
            {
                // An exception thrown by the handler is not caught here and propagates back to
                // whoever called action.
                m_actionDelegate(A_1, A_2, A_3, A_4);
                return;
            }

        }
        public void ShowDisplayListTrigger()
        {
            if (m_ShowDisplayListTriggerDelegate != null)
            {
                m_ShowDisplayListTriggerDelegate();
                return;
            }

        }
        public void StudyReadTrigger()
        {
            if (m_StudyReadTriggerDelegate != null)
            {
                m_StudyReadTriggerDelegate();
                return;
            }

        }
        public void AddToDisplayListTrigger()
        {
            if (m_AddToDisplayListTriggerDelegate != null)
            {
                m_AddToDisplayListTriggerDelegate();
                return;
            }

        }
        public void ResetDisplayListTrigger()
        {
            if (m_ResetDisplayListTriggerDelegate != null)
            {
                m_ResetDisplayListTriggerDelegate();
                return;
            }

        }
        public void LaunchApplicationTrigger()
        {
            if (m_LaunchApplicationTriggerDelegate != null)
            {
                m_LaunchApplicationTriggerDelegate();
                return;
            }

        }
        public void PerformUserValidationTrigger()
        {
            if (m_PerformUserValidationTriggerDelegate != null)
            {
                m_PerformUserValidationTriggerDelegate();
                return;
            }

        }
        public void StudyStatusChange(string studyStatus)
        {
            if (m_StudyStatusChangeDelegate != null)
            {
                m_StudyStatusChangeDelegate(studyStatus);
                return;
            }

        }
        /// <summary>
        /// The int is forwarded as is; no conversion to a boolean or range check happens here, so
        /// any nonzero or negative value reaches the handler unchanged.
        /// </summary>
        public void AlwaysOnTopChange(int alwaysOnTop)
        {
            if (m_AlwaysOnTopChangeDelegate != null)
            {
                m_AlwaysOnTopChangeDelegate(alwaysOnTop);
                return;
            }

        }
        /// <summary>
        /// The password is handed straight to the handler and this class keeps no reference to it
        /// after the call.
        /// </summary>
        public void PasswordChange(string password)
        {
            if (m_PasswordChangeDelegate != null)
            {
                m_PasswordChangeDelegate(password);
                return;
            }

        }
        public void UserNameChange(string userName)
        {
            if (m_UserNameChangeDelegate != null)
            {
                m_UserNameChangeDelegate(userName);
                return;
            }

        }
        public void ApplicationNameChange(string exeName)
        {
            if (m_ApplicationNameChangeDelegate != null)
            {
                m_ApplicationNameChangeDelegate(exeName);
                return;
            }

        }
        public void AccessionNumberChange(string accessionNumber)
        {
            if (m_AccessionNumberChangeDelegate != null)
            {
                m_AccessionNumberChangeDelegate(accessionNumber);
                return;
            }

        }
        public void PatientIdentifierChange(string patientID)
        {
            if (m_PatientIdentifierChangeDelegate != null)
            {
                m_PatientIdentifierChangeDelegate(patientID);
                return;
            }

        }
        public void StudyIdentifierChange(string studyID)
        {
            if (m_StudyIdentifierChangeDelegate != null)
            {
                m_StudyIdentifierChangeDelegate(studyID);
                return;
            }

        }
        public void IconSizeChange(string iconSize)
        {
            if (m_IconSizeChangeDelegate != null)
            {
                m_IconSizeChangeDelegate(iconSize);
                return;
            }

        }
        /// <summary>
        /// Name and size arrive together in one handler call, so the handler always sees a matching
        /// pair.
        /// </summary>
        public void FontChange(string fontName, int fontSize)
        {
            if (m_FontChangeDelegate != null)
            {
                m_FontChangeDelegate(fontName, fontSize);
                return;
            }

        }
        /// <summary>
        /// The three ints are forwarded in the same order without checks; for example a call with
        /// 2, 1, 0 reaches the handler as numXMonitors 2, numYMonitors 1 and screenToCentreOn 0.
        /// </summary>
        public void ScreenAttributeChange(int numXMonitors, int numYMonitors, int screenToCentreOn)
        {
            if (m_ScreenAttributeChangeDelegate != null)
            {
                m_ScreenAttributeChangeDelegate(numXMonitors, numYMonitors, screenToCentreOn);
                return;
            }

        }
    }

}
