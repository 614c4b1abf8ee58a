/*
 * Adapts a wrapped control to the configurable-GUI plugin model, so that HIGHLIGHT reads and
 * writes and COLLECTHIGHLIGHTEDCONTROLS calls reach it. This works only when the control
 * implements IHighlightable; otherwise Highlight reads false and writes are ignored.
 */
using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Controls;

namespace ZenlaDex.TextArea.FormViewer.Plugins.HighlightPlugins
{
    public class HighlightPlugin : AbstractPlugin
    {
        private IHighlightable _highlightableControl;

        public HighlightPlugin(IWrapper wrapper) : base(wrapper)
        {
            _highlightableControl = wrapper.WrappedControl as IHighlightable;
        }

        #region IHighlightable Members

        public bool Highlight
        {
            get { return _highlightableControl != null && _highlightableControl.Highlight; }
            set
            {
                if (_highlightableControl != null)
                {
                    _highlightableControl.Highlight = value;
                }
            }
        }

        #endregion

        #region AbstractPlugin Members

        public override void RemoveEventHandlers()
        {
        }

        public override void Initialize()
        {
        }

        #endregion

        public void CollectHighlightedControls(ArrayList highlightedControls)
        {
            // Appends the wrapper's Id only when highlighted; the caller's list is added to, never
            // cleared.
            if (Highlight)
            {
                highlightedControls.Add(Wrapper.Id);
            }
        }

        protected override void AddSupportedMembers()
        {
            // Maps the external names to the members above, along with their value types.
            Handles("HIGHLIGHT", "Highlight", typeof (bool));
            Handles("COLLECTHIGHLIGHTEDCONTROLS", "CollectHighlightedControls", typeof (ArrayList));
        }
    }
}
