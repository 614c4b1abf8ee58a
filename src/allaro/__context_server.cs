namespace allaro
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The context server's outgoing (event) interface, whose IID __context_server_EventProvider
    /// asks the connection point for. __context_server_SinkHelper implements it to receive the
    /// events; each method is one event.
    /// </summary>
    [ComImport, Guid("192AD08F-1213-11D4-8756-00500464D554"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __context_server
    {
        void action(string A_1, string A_2, string A_3, string A_4);
        void ShowDisplayListTrigger();
        void StudyReadTrigger();
        void AddToDisplayListTrigger();
        void ResetDisplayListTrigger();
        void LaunchApplicationTrigger();
        void PerformUserValidationTrigger();
        void StudyStatusChange(string A_1);
        void AlwaysOnTopChange(int A_1);
        void PasswordChange(string A_1);
        void UserNameChange(string A_1);
        void ApplicationNameChange(string A_1);
        void AccessionNumberChange(string A_1);
        void PatientIdentifierChange(string A_1);
        void StudyIdentifierChange(string A_1);
        void IconSizeChange(string A_1);
        void FontChange(string A_1, int A_2);
        void ScreenAttributeChange(int A_1, int A_2, int A_3);
    }
}
