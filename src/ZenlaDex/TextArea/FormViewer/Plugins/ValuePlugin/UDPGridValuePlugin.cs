/*
 * Feeds a UDPGrid from the first retrieved value when that value is a UserDefinableProperty array.
 * No values, a null value or any other type clears the grid.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.Core;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
    /// <summary>
    /// Binds user defineable properties to a UDP Grid.
    /// </summary>
    public class UDPGridValuePlugin : BaseTextAreaValuePlugin
    {
        private ZenlaDex.TextArea.FormViewer.Controls.UDPGrid _udpGrid;

        public UDPGridValuePlugin(IWrapper wrapper)
            : base(wrapper)
        {
            this._udpGrid = (ZenlaDex.TextArea.FormViewer.Controls.UDPGrid)wrapper.WrappedControl;
        }

        /// <summary>
        /// Nothing to initialize.
        /// </summary>
        public override void Initialize()
        {
            //nothing to do.
        }       

        protected override void OnRefreshValue(
            object[] retrievedValues, string[] controlpropertyNames)
        {
            if (retrievedValues == null || retrievedValues.Length == 0)
            {
                this._udpGrid.ClearContent();
            }
            else
            {
                // Only the first retrieved value is used; any further values are ignored.
                object val = retrievedValues[0];
                if (val == null)
                {
                    this._udpGrid.ClearContent();
                }
                else if (val is UserDefinableProperty[])
                {
                    this._udpGrid.Update((UserDefinableProperty[])val);
                }
                else
                {
                    // A value of the wrong type clears the grid without logging.
                    this._udpGrid.ClearContent();
                }
            }
        }

        protected override void OnClearContent()
        {
            // Clears by passing an empty array to Update rather than calling ClearContent as
            // OnRefreshValue does.
            UserDefinableProperty[] udps = new UserDefinableProperty[0];
            this._udpGrid.Update(udps);
        }

    }
}
