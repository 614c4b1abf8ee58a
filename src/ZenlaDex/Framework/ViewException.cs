/*
 * An exception that passes its message, inner exception and, optionally, a method name to the base
 * class, but gives users one fixed localized message.
 */
using System;
using System.Text;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
    public class ViewException : ClientException
    {
        public ViewException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public ViewException(string message, System.Exception innerException, String method)
            : base(message, innerException, method)
        {
        }
        
        /// <summary>
        /// Ignores the stored message and inner exception, so every instance displays the same
        /// resource string.
        /// </summary>
        public override string GetDisplayMessage()
        {
            return LR.GetString("LR_GENERIC_VIEW_ERROR_GUI_MESSAGE");
        }
    }
}
