/*
 * Holds the SpeechController that the speech state objects reach through their context. The
 * property can replace it later.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.SpeechControl;

namespace ZenlaDex.TextArea.EmbeddedReporting.SpeechControl
{
    class SpeechControlContext: AbstractContext
    {
        private SpeechController controller;

        public SpeechControlContext(SpeechController controller)
        {
            this.controller = controller;
        }

        public SpeechController SpeechController
        {
            get { return this.controller; }
            set { this.controller = value; }
        }


    }
}
