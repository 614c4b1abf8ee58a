namespace ZenlaDex.ConfigArea
{
    partial class PrinterDetailsTabView
    {
        private System.ComponentModel.Container components = null;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.Name = "PrinterDetailsTabView";
            this.Size = new System.Drawing.Size(472, 312);
        }
        #endregion
    }
}
