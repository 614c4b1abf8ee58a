/*
 * Intercepts key-down messages for the whole application before they reach any control and routes
 * them to a display controller. The constructor registers the instance as a message filter at
 * once, and ShutDown must be called to unregister it. F1 raises helpActionEvent and modifier keys
 * on their own are passed through. Other keys go to the controller's keystroke mapping only while
 * the default login session has a profile.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class KeystrokeMessageFilter : IMessageFilter
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.KeystrokeMessageFilter");

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        public delegate void HelpActionEvent(object sender);
        public event HelpActionEvent helpActionEvent;

        private DisplayController displayController;

        // constructor
        public KeystrokeMessageFilter(DisplayController controller)
        {
            displayController = controller;
            System.Windows.Forms.Application.AddMessageFilter(this);
        }

        public void ShutDown()
        {
            System.Windows.Forms.Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// Returning true stops the message from being dispatched further; every path here returns
        /// false except a true result from MappedKeystrokeProcessed.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if ((m.Msg == WM_KEYDOWN) || (m.Msg == WM_SYSKEYDOWN))
            {
                if (displayController != null)
                {
                    // Only the low 16 bits of WParam are compared with F1; after the event is
                    // raised the message is still passed on.
                    if ((m.WParam.ToInt32() & 0xFFFF) == (int)Keys.F1)
                    {
                        if (helpActionEvent != null)
                        {
                            helpActionEvent(this);
                        }

                        return false;
                    }

                    int virtualKey = m.WParam.ToInt32();
                    // ignore shift, ctrl and alt keys
                    if ((virtualKey == (int)Keys.ShiftKey) || (virtualKey == (int)Keys.ControlKey) || (virtualKey == (int)Keys.Menu))
                    {
                        return false;                      
                    }

                    // For a key-down message LParam carries the repeat count, scan code and state
                    // flags, and it is forwarded as keyData.
                    int keyData = m.LParam.ToInt32();
                
                    try
                    {
                        // If GetDefaultSession returns null, reading LoginResult throws, and the
                        // catch below treats that as a logged-out user.
                        if (displayController != null && LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid != null)
                        {
                            return displayController.MappedKeystrokeProcessed(m.WParam, keyData);
                        }
                    }
                    catch (Exception e)
                    { 
                        var defaultSession = LoginSessionManager.GetDefaultSession();
                        if (defaultSession == null || !defaultSession.IsValid())
                        {
                            log.Debug("User has logged out. Image Area cannot process anymore user input.");
                        }
                        else
                        {
                            ExceptionLogger.LogException(e, "displayController.MappedKeystrokeProcessed could not process key stroke.", true, true);
                        }
                    }                    
                }
            }
            return false;
        }
    }
}
