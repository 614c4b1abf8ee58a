using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.WorkList;

namespace ZenlaDex.WorkList {
    public class ColumnSelectorForm : System.Windows.Forms.Form {

        /// <summary>
        /// Creates a new instance of the ColumnSelectorForm
        /// </summary>
        /// <param name="title">Window Title</param>
        public ColumnSelectorForm(string title) {
            InitializeComponent();

            // Don't allow him to maximize.
            MaximizeBox = false;

            // The form opens at whatever Location the caller sets instead of being centred by
            // Windows.
            StartPosition = FormStartPosition.Manual; 

            // Tell him what we really are.
            this.Text = title;

            // We want to be able to close this form at will.
            KeyPreview = true;
            // KeyPreview lets the form see Escape even when a child control, such as the grid, has
            // focus.
            this.KeyPress +=new KeyPressEventHandler(ColumnSelectorForm_KeyPress);
        }
		#region Public Properties
		/// <summary>
		/// The Column Selector's grid.
		/// </summary>
		public WrappedDataGrid Grid{
			// Assigned by the caller. The form neither creates the grid nor adds it to its
			// controls.
			get; 
			set;
		}
		#endregion

		#region Protected Methods
        protected override void Dispose( bool disposing ) {
            if( disposing ){
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(200, 342);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ColumnSelectorForm";
            this.ShowInTaskbar = false;
        }

        private void ColumnSelectorForm_KeyPress(object sender, KeyPressEventArgs e) {
            char key = e.KeyChar;
            // 27 is the character code produced by the Escape key.
            if (key == 27) { // Escape
                Close();
            }
        }

        // Private data members.
        private readonly System.ComponentModel.Container components = null;
    }
}
