using System;
using System.Windows.Forms;
using System.ComponentModel;
using ZenlaDex;
using ZenlaDex.Framework;

namespace ZenlaDex.ClipboardDlg
{
	/// <summary>
	/// Summary description for ClipboardDlgView.
	/// </summary>
	public class ClipboardDlgView : ExportOptionDlg
	{
		// button sizes
		private const int	iBtnWidth		= 384;

		private System.ComponentModel.Container components = null;

        private void LayoutAllControls()
		{
			// Width is the only layout this view applies.
			this.Width    = iBtnWidth;
		}

		public ClipboardDlgView()
		{
            InitializeComponent();
			
			SuspendLayout();

            LayoutAllControls();

			ResumeLayout(true);

            Name = "ClipboardDlgView";
		}


        /// <summary>
        /// Returns false instead of throwing when the clipboard export raises an exception.
        /// Otherwise it returns the export's own result.
        /// </summary>
        public override bool Export()
        {
            bool result = true;
            
			try
			{
				Cursor.Current = Cursors.WaitCursor;

                result = SelectionInterface.ExportSelectionToClipboard();

				Cursor.Current = Cursors.Arrow;
			}
			catch(Exception e)
			{
				Cursor.Current = Cursors.Arrow;
				ExceptionLogger.LogException(e, "Export: the clipboard export failed", true);
                result = false;
			}
            return result;
        }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
	}
}
