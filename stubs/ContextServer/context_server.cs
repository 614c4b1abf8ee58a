// Stand-in for the context server: the "allaro" COM server (coclass context_server), another program on the
// workstation through which applications share the study on display. Mono creates a [ComImport] class through
// ole32's CoCreateInstance, which finds no server here, so the coclass is this plain class and
// `new context_server()` connects to it. All objects are clients of one server: a value set through one is
// read through every other, and a value set or a call made through one is raised as the matching event on
// the others (so another program can set a study and ask the viewer to display it).
using System;
using System.Collections.Generic;

namespace allaro
{
    public class context_server : context_server___v1, __context_server_Event
    {
        private static readonly List<WeakReference> clients = new List<WeakReference>();
        private static int numberOfXMonitors, numberOfYMonitors, screenToCentreOn, fontSize, alwaysOnTopFlag;
        private static string fontName = "", iconSize = "", studyId = "", patientId = "", applicationName = "",
            userName = "", passwordValue = "", studyStatus = "", accessionNumber = "", brokerDSN = "";
        private static string[] lastAction;

        public event __context_server_actionEventHandler action;
        public event __context_server_ShowDisplayListTriggerEventHandler ShowDisplayListTrigger;
        public event __context_server_StudyReadTriggerEventHandler StudyReadTrigger;
        public event __context_server_AddToDisplayListTriggerEventHandler AddToDisplayListTrigger;
        public event __context_server_ResetDisplayListTriggerEventHandler ResetDisplayListTrigger;
        public event __context_server_LaunchApplicationTriggerEventHandler LaunchApplicationTrigger;
        public event __context_server_PerformUserValidationTriggerEventHandler PerformUserValidationTrigger;
        public event __context_server_StudyStatusChangeEventHandler StudyStatusChange;
        public event __context_server_AlwaysOnTopChangeEventHandler AlwaysOnTopChange;
        public event __context_server_PasswordChangeEventHandler PasswordChange;
        public event __context_server_UserNameChangeEventHandler UserNameChange;
        public event __context_server_ApplicationNameChangeEventHandler ApplicationNameChange;
        public event __context_server_AccessionNumberChangeEventHandler AccessionNumberChange;
        public event __context_server_PatientIdentifierChangeEventHandler PatientIdentifierChange;
        public event __context_server_StudyIdentifierChangeEventHandler StudyIdentifierChange;
        public event __context_server_IconSizeChangeEventHandler IconSizeChange;
        public event __context_server_FontChangeEventHandler FontChange;
        public event __context_server_ScreenAttributeChangeEventHandler ScreenAttributeChange;

        public context_server()
        {
            lock (clients)
            {
                clients.RemoveAll(c => !c.IsAlive);
                clients.Add(new WeakReference(this));
            }
        }

        /// <summary>
        /// Raises an event on every other client of the server (the one that caused it is not told).
        /// </summary>
        private void Notify(Action<context_server> raise)
        {
            var others = new List<context_server>();
            lock (clients)
            {
                foreach (var c in clients)
                {
                    var client = c.Target as context_server;
                    if (client != null && client != this) others.Add(client);
                }
            }
            foreach (var client in others) raise(client);
        }

        public int NumberOfXMonitors
        {
            get { return numberOfXMonitors; }
            set { numberOfXMonitors = value; Notify(c => c.ScreenAttributeChange?.Invoke(numberOfXMonitors, numberOfYMonitors, screenToCentreOn)); }
        }

        public int NumberOfYMonitors
        {
            get { return numberOfYMonitors; }
            set { numberOfYMonitors = value; Notify(c => c.ScreenAttributeChange?.Invoke(numberOfXMonitors, numberOfYMonitors, screenToCentreOn)); }
        }

        public int ScreenToCentreOn
        {
            get { return screenToCentreOn; }
            set { screenToCentreOn = value; Notify(c => c.ScreenAttributeChange?.Invoke(numberOfXMonitors, numberOfYMonitors, screenToCentreOn)); }
        }

        public string FontName
        {
            get { return fontName; }
            set { fontName = value; Notify(c => c.FontChange?.Invoke(fontName, fontSize)); }
        }

        public int FontSize
        {
            get { return fontSize; }
            set { fontSize = value; Notify(c => c.FontChange?.Invoke(fontName, fontSize)); }
        }

        public string IconSize
        {
            get { return iconSize; }
            set { iconSize = value; Notify(c => c.IconSizeChange?.Invoke(value)); }
        }

        public string StudyId
        {
            get { return studyId; }
            set { studyId = value; Notify(c => c.StudyIdentifierChange?.Invoke(value)); }
        }

        public string PatientId
        {
            get { return patientId; }
            set { patientId = value; Notify(c => c.PatientIdentifierChange?.Invoke(value)); }
        }

        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; Notify(c => c.ApplicationNameChange?.Invoke(value)); }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; Notify(c => c.UserNameChange?.Invoke(value)); }
        }

        public string password
        {
            get { return passwordValue; }
            set { passwordValue = value; Notify(c => c.PasswordChange?.Invoke(value)); }
        }

        public int AlwaysOnTopFlag
        {
            get { return alwaysOnTopFlag; }
            set { alwaysOnTopFlag = value; Notify(c => c.AlwaysOnTopChange?.Invoke(value)); }
        }

        public string StudyStatus
        {
            get { return studyStatus; }
            set { studyStatus = value; Notify(c => c.StudyStatusChange?.Invoke(value)); }
        }

        public string AccessionNumber
        {
            get { return accessionNumber; }
            set { accessionNumber = value; Notify(c => c.AccessionNumberChange?.Invoke(value)); }
        }

        public string BrokerDSN
        {
            get { return brokerDSN; }
            set { brokerDSN = value; }
        }

        public void PerformUserValidation() { Notify(c => c.PerformUserValidationTrigger?.Invoke()); }

        public void LaunchApplication() { Notify(c => c.LaunchApplicationTrigger?.Invoke()); }

        public void ResetDisplayList() { Notify(c => c.ResetDisplayListTrigger?.Invoke()); }

        public void AddToDisplayList() { Notify(c => c.AddToDisplayListTrigger?.Invoke()); }

        public void StudyRead() { Notify(c => c.StudyReadTrigger?.Invoke()); }

        public void ShowDisplayList() { Notify(c => c.ShowDisplayListTrigger?.Invoke()); }

        public void DoAction(string prm1, string prm2, string prm3, string prm4)
        {
            lastAction = new[] { prm1, prm2, prm3, prm4 };
            Notify(c => c.action?.Invoke(prm1, prm2, prm3, prm4));
        }

        /// <summary>
        /// The last action sent with DoAction; false when none was sent yet.
        /// </summary>
        public bool get_LastAction(ref string prm1, ref string prm2, ref string prm3, ref string prm4)
        {
            var last = lastAction;
            if (last == null) return false;
            prm1 = last[0]; prm2 = last[1]; prm3 = last[2]; prm4 = last[3];
            return true;
        }
    }
}
