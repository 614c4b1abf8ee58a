/*
 * Event data that carries only a settable ShownFormDefinitionXml string. The string is null until
 * a handler assigns it, and the raiser can read it back after the event returns.
 */
using System;

namespace ZenlaDex.TextArea.ViewConfiguration
{
    public class RequestToRetreiveShownFormDefinitionXmlEventArgs:EventArgs
    {
        #region Constructors

        public RequestToRetreiveShownFormDefinitionXmlEventArgs() { }

        #endregion //Constructors

        #region Fields

        private string _ShownFormDefinitionXml;

        #endregion

        #region Properties

        public string ShownFormDefinitionXml
        {
            get
            {
                return _ShownFormDefinitionXml;
            }
            set
            {
                _ShownFormDefinitionXml = value;
            }
        }

        #endregion
    }
}
