/*
 * Exposes a control's second label text to the configurable GUI under the member name LABEL2TEXT.
 * Text written through the property passes through DefaultLabelPlugin.LocaliseText, and reads
 * return the control's value as it is.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;
using Quatenex.FentaRa.ConfigurableGui.Core;

namespace ZenlaDex.TextArea.FormViewer.Plugins.LabelPlugins
{
    public class SecondLabelPlugin : AbstractPlugin
    {
        private ILabel2Text _wrappedCtrl;

        public SecondLabelPlugin(IWrapper wrapper)
            : base(wrapper)
        {
            // If the wrapped control lacks ILabel2Text, _wrappedCtrl stays null and Label2Text
            // cannot be used.
            if (Wrapper.WrappedControl is ILabel2Text)
            {
                _wrappedCtrl = (ILabel2Text)Wrapper.WrappedControl;
            }
        }

        public string Label2Text
        {
            get { return _wrappedCtrl.Label2Text; }
            set { _wrappedCtrl.Label2Text = DefaultLabelPlugin.LocaliseText(value); }
        }

        public override void Initialize()
        {
        }

        public override void RemoveEventHandlers()
        {
        }

        protected override void AddSupportedMembers()
        {
            this.Handles("LABEL2TEXT", "Label2Text", typeof(string));
        }

    }
}
