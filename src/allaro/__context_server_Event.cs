/*
 * Gives the context server's COM outgoing interface a .NET event form. Every method of
 * __context_server has an event here with the same name, and a delegate below with the same
 * parameter list. Code subscribes with += on a reference cast to __context_server_Event, and the
 * ComEventInterface attribute makes the runtime hand that subscription to
 * __context_server_EventProvider. Adding, renaming or changing a method of __context_server needs
 * the matching event and delegate changed here too.
 */
namespace allaro
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The context server's events as .NET events. __context_server_EventProvider connects them to
    /// a COM server through its connection point; a managed server raises them itself.
    /// </summary>
    [ComEventInterface(typeof(__context_server), typeof(__context_server_EventProvider))]
    [ComVisible(false)]
    public interface __context_server_Event
    {
        /// <summary>
        /// The four string arguments keep the order of __context_server.action, and nothing here
        /// gives them meaning or checks them.
        /// </summary>
        event __context_server_actionEventHandler action;
        /// <summary>
        /// Like their interface methods, the trigger events carry no arguments, so a handler learns
        /// only that the trigger fired.
        /// </summary>
        event __context_server_ShowDisplayListTriggerEventHandler ShowDisplayListTrigger;
        event __context_server_StudyReadTriggerEventHandler StudyReadTrigger;
        event __context_server_AddToDisplayListTriggerEventHandler AddToDisplayListTrigger;
        event __context_server_ResetDisplayListTriggerEventHandler ResetDisplayListTrigger;
        event __context_server_LaunchApplicationTriggerEventHandler LaunchApplicationTrigger;
        event __context_server_PerformUserValidationTriggerEventHandler PerformUserValidationTrigger;
        /// <summary>
        /// The change events carry the values the server sends, in the same types and order as
        /// __context_server declares them: strings, ints, or a string followed by an int.
        /// </summary>
        event __context_server_StudyStatusChangeEventHandler StudyStatusChange;
        event __context_server_AlwaysOnTopChangeEventHandler AlwaysOnTopChange;
        event __context_server_PasswordChangeEventHandler PasswordChange;
        event __context_server_UserNameChangeEventHandler UserNameChange;
        event __context_server_ApplicationNameChangeEventHandler ApplicationNameChange;
        event __context_server_AccessionNumberChangeEventHandler AccessionNumberChange;
        event __context_server_PatientIdentifierChangeEventHandler PatientIdentifierChange;
        event __context_server_StudyIdentifierChangeEventHandler StudyIdentifierChange;
        event __context_server_IconSizeChangeEventHandler IconSizeChange;
        event __context_server_FontChangeEventHandler FontChange;
        event __context_server_ScreenAttributeChangeEventHandler ScreenAttributeChange;
    }

    /// <summary>
    /// This delegate is marked not visible to COM, as the event interface is, so it stays
    /// managed-only and is left out of anything COM sees, such as an exported type library. The
    /// same holds for every delegate below.
    /// </summary>
    [ComVisible(false)]
    public delegate void __context_server_actionEventHandler(string A_1, string A_2, string A_3, string A_4);

    [ComVisible(false)]
    public delegate void __context_server_ShowDisplayListTriggerEventHandler();

    [ComVisible(false)]
    public delegate void __context_server_StudyReadTriggerEventHandler();

    [ComVisible(false)]
    public delegate void __context_server_AddToDisplayListTriggerEventHandler();

    [ComVisible(false)]
    public delegate void __context_server_ResetDisplayListTriggerEventHandler();

    [ComVisible(false)]
    public delegate void __context_server_LaunchApplicationTriggerEventHandler();

    [ComVisible(false)]
    public delegate void __context_server_PerformUserValidationTriggerEventHandler();

    [ComVisible(false)]
    public delegate void __context_server_StudyStatusChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_AlwaysOnTopChangeEventHandler(int A_1);

    [ComVisible(false)]
    public delegate void __context_server_PasswordChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_UserNameChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_ApplicationNameChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_AccessionNumberChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_PatientIdentifierChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_StudyIdentifierChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_IconSizeChangeEventHandler(string A_1);

    [ComVisible(false)]
    public delegate void __context_server_FontChangeEventHandler(string A_1, int A_2);

    /// <summary>
    /// The three ints keep the order of __context_server.ScreenAttributeChange.
    /// </summary>
    [ComVisible(false)]
    public delegate void __context_server_ScreenAttributeChangeEventHandler(int A_1, int A_2, int A_3);

}
