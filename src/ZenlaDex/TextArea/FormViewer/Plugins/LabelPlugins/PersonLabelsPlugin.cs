/*
 * Exposes a person control's name and phone label texts as configurable members of its wrapper.
 * The constructor casts the wrapped control to PersonControl, and the two properties read and
 * write straight through to it. AddSupportedMembers maps the keys LABELNAME and LABELPHONE to
 * those properties as strings.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.Plugins.LabelPlugins
{
    public class PersonLabelsPlugin : AbstractPlugin
    {
        private PersonControl _perControl;

        public PersonLabelsPlugin(IWrapper wrapper)
            : base(wrapper)
        {            
            // The cast throws InvalidCastException if the wrapper holds any other type of control.
            _perControl = (PersonControl) Wrapper.WrappedControl;            
        }

        public string NameLabel
        {
            get
            {
                return _perControl.NameLabel;
            }
            set
            {
                _perControl.NameLabel = value;
            }
        }

        public string PhoneLabel
        {
            get
            {
                return _perControl.PhoneLabel;
            }
            set
            {
                _perControl.PhoneLabel = value;
            }
        }

        /// <summary>
        /// Nothing to detach, because this plugin subscribes to no events.
        /// </summary>
        public override void RemoveEventHandlers()
        {

        }

        #region AbstractPlugin Members

        public override void Initialize()
        {
        }

        protected override void AddSupportedMembers()
        {
            Handles("LABELPHONE", "PhoneLabel", typeof(string));
            Handles("LABELNAME", "NameLabel", typeof(string));
        }
        
        #endregion
    }
}
