using System;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StylePlugin
{
    /// <summary>
    /// Represents the style plugin for Separator.
    /// </summary>
    public class SeparatorStylePlugin : AbstractPlugin
    {
        /// <summary>
        /// Holds the wrapped control; every property of this plugin reads or writes straight
        /// through to it.
        /// </summary>
        private Controls.Separator _sepControl = null;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wrapper">Wrapper for the Separator control to which the plugin is attached</param>
        public SeparatorStylePlugin (IWrapper wrapper) : base (wrapper)
        {
            // The cast throws if the wrapper holds anything but a Separator, so this plugin may
            // only be attached to Separator wrappers.
            _sepControl = (Controls.Separator)wrapper.WrappedControl;
        }

        /// <summary>
        /// Initialize method, will get invoked after the complete tree for the plugins has been initialized 
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// Remove all event handlers
        /// </summary>
        public override void RemoveEventHandlers()
        {
        }

        /// <summary>
        /// Property Single Line Layout for Separator Control
        /// </summary>
        public bool SingleLineLayout
        {
            get { return _sepControl.SingleLineLayout; }
            set { _sepControl.SingleLineLayout = value; }
        }

        /// <summary>
        /// Adds members to the supported members list when the plugin is initialized
        /// </summary>
        protected override void AddSupportedMembers()
        {
            // SingleLineLayout
            this.Handles("SINGLELINELAYOUT", "SingleLineLayout", new Type[]{typeof(bool)});
            // Both configuration keys map to the same property, so setting HORIZONTALSEPARATOR has
            // exactly the same effect as SINGLELINELAYOUT.
            this.Handles("HORIZONTALSEPARATOR", "SingleLineLayout", new Type[]{typeof(bool)});
        }
    }
}
