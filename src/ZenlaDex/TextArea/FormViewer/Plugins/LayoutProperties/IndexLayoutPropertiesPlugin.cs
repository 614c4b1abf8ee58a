using System;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.LayoutManager;

namespace ZenlaDex.TextArea.FormViewer.Plugins.LayoutProperties
{
    /// <summary>
    /// Holds the sort index that IndexSortedLayoutManager uses to order sibling controls. The
    /// default is 1, so unindexed siblings tie.
    /// </summary>
    public class IndexLayoutPropertiesPlugin : AbstractPlugin
    {
        private int _index = 1; // default value
        
        public IndexLayoutPropertiesPlugin(IWrapper wrapper) : base(wrapper) {}
        
        public override void Initialize()
        {
            // no event handler to remove because this plugin is initial set
        }

        public override void RemoveEventHandlers() {}

        public int Index
        {
            get { return _index; }
            set 
            {
                Wrapper.CancelLayouting();
                _index = value;
                if (Wrapper.InitialPropertiesSet)
                {
                    // if component is already initialized, the LM must be informed about the changed sorting order
                    ((IndexSortedLayoutManager)(Wrapper.ParentWrapper.LayoutManager)).SortChildWrappers();
                }

                Wrapper.ContinueLayouting();
            }
        }

        protected override void AddSupportedMembers()
        {
            // Maps the configuration property INDEX to Index as an int.
            Handles("INDEX", "Index", typeof(int));
        }
    }
}
