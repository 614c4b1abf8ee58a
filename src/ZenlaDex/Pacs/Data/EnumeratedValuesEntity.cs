/*
 * Wraps one EnumeratedValuesData dataset in a disposable component, creating it on construction
 * with a fixed name and en-US locale between BeginInit and EndInit.
 */
using System.ComponentModel;
using ZenlaDex.Data;

namespace ZenlaDex.Pacs.Data
{
    public class EnumeratedValuesEntity : DataSetEntityBase
    {
        private System.ComponentModel.Container components;

        public EnumeratedValuesEntity()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            // Nothing here assigns components, so this null check keeps disposal from failing
            // while it stays null.
            if( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        // Fields.
        public EnumeratedValuesData EnumeratedValuesData;

        private void InitializeComponent()
        {
            this.EnumeratedValuesData = new EnumeratedValuesData();
            ((System.ComponentModel.ISupportInitialize)(this.EnumeratedValuesData)).BeginInit();
            // EnumeratedValuesData
            this.EnumeratedValuesData.DataSetName = "EnumeratedValuesData";
            this.EnumeratedValuesData.Locale = new System.Globalization.CultureInfo("en-US");
            ((System.ComponentModel.ISupportInitialize)(this.EnumeratedValuesData)).EndInit();
        }
    }
}
