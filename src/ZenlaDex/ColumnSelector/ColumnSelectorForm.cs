/*
 * Builds a tool window listing the model's available columns as a stack of button-style check
 * boxes, sorted by label and sized to the longest label. Show rebuilds the boxes on each call, and
 * the previous set is disposed through the components container. Pressing an unselected box starts
 * a drag of its label, passed through the model's DragColumn. After a drop, the box re-reads its
 * state from the model. Closing only hides the form, so the same instance can be shown again.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ColumnSelector
{
	public class ColumnSelectorForm : Form
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        #region Data

        private ColumnSelectorBase
            Model;

        #endregion

        #region Constructor

        public ColumnSelectorForm(ColumnSelectorBase Model)
		{
            this.Model = Model;

			this.InitializeComponent();

            this.MaximizeBox = false;
            this.Text = LR.GetString("LR_CUSTOMIZE");
			// KeyPreview lets the form see Escape before the focused check box does.
			this.KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(ColumnSelectorForm_KeyPress);
		}

		#endregion

		#region Operations

		public new void Show()
		{
			int
				top = 1;
			this.SuspendLayout();

            if (this.components != null)
            {
                this.components.Dispose();
            }
            this.components = new System.ComponentModel.Container();

			int
				maxWidth = 0;
			int
				width = 0;
			string
				columnLabel;
			SizeF
				measureSize;
			using (Graphics graphics = this.CreateGraphics())
			{
				foreach (object column in Model.AvailableColumns)
				{
					columnLabel = column.ToString();
					// Only labels with more characters than any earlier one are measured, so width
					// follows character count, not pixel width. For example, "Date" then "Amount"
					// measures "Amount"; a later four-character label is skipped. With no columns,
					// width stays 0.
					if (columnLabel.Length > maxWidth)
					{
						maxWidth = columnLabel.Length;
						measureSize = graphics.MeasureString(columnLabel, ZenlaDex.Framework.GuiFonts.NormalRegular(this));
                        width = (int)measureSize.Width + 10;
					}
				}
			}
			// The 20-pixel client margin is added on top of the 10-pixel label margin.
			this.ClientSize = new Size(width + 20, this.Height);

		    CompareColumn columnComparer = new CompareColumn();
		    // Sorts the model's list in place with a culture-sensitive string comparison, so the
		    // model sees the new order too.
		    Model.AvailableColumns.Sort(columnComparer);
        
			ColumnSelectorCheckBox
				checkBox;
			foreach (object column in Model.AvailableColumns)
			{
				checkBox = new ColumnSelectorCheckBox();
                checkBox.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);
				checkBox.Text = column.ToString();
				checkBox.Appearance = Appearance.Button;
                checkBox.BackColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
                checkBox.ForeColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
				checkBox.Location = new Point(1, top);
				checkBox.Width = this.ClientSize.Width - 1;
				try
				{
					checkBox.AllowDrop = true;
				}
				catch {}
				checkBox.Parent = this;
				checkBox.MouseDown += new MouseEventHandler(checkBox_MouseDown);
				// Each box starts at the previous box's bottom edge, which stacks them with no
				// gaps from y = 1.
				top = checkBox.Bottom;

				UpdateCheckBox(checkBox);
				// Registering the box lets the next Show or Dispose free it.
				components.Add(checkBox);

			}
			this.ResumeLayout();
			base.Show();
		}

		#endregion

		#region Overriden methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Utility methods

		private void UpdateCheckBox(ColumnSelectorCheckBox checkBox)
		{
			checkBox.Selected = Model.IsSelected(checkBox.Text);
		}

		#endregion

		#region Event handlers

		private void checkBox_MouseDown(object sender, MouseEventArgs e)
		{
			ColumnSelectorCheckBox
				checkBox = sender as ColumnSelectorCheckBox;
			// Selected columns cannot be dragged, and DragColumn is reset to null whatever
			// happens.
			if (!checkBox.Selected)
			{
				Model.DragColumn = checkBox.Text;
				DragDropEffects
					effect = this.DoDragDrop(Model.DragColumn, DragDropEffects.All);
				if (effect != DragDropEffects.None)
				{
					// Any effect other than None means a target accepted the drop, so the model
					// may now report the column as selected.
					UpdateCheckBox(checkBox);
				}
			}
			Model.DragColumn = null;
		}

		private void ColumnSelectorForm_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling keeps the form and its boxes alive. Escape and the close button therefore
			// only hide it.
			e.Cancel = true;
			this.Visible = false;
		}

		private void ColumnSelectorForm_Resize(object sender, EventArgs e)
		{
			foreach (Control child in this.Controls)
			{
				// Keeps every box as wide as the client area after the user resizes the window.
				child.Width = this.ClientSize.Width - 1;
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.BackColor = ZenlaDex.Framework.GuiColors.FormBackColor;
			this.ClientSize = new System.Drawing.Size(272, 424);
			this.Closing += new System.ComponentModel.CancelEventHandler(ColumnSelectorForm_Closing);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximumSize = new System.Drawing.Size(400, 1000);
			this.MinimumSize = new System.Drawing.Size(100, 200);
			this.Name = "ColumnSelectorForm";
			this.Resize += new System.EventHandler(this.ColumnSelectorForm_Resize);
			this.ShowInTaskbar = false;
			this.TopMost = true;
		}

		#endregion

        #region Event methods

        private void ColumnSelectorForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)(int)Keys.Escape)
            {
                this.Close();
            }
        }

        #endregion
    }

    internal class CompareColumn : IComparer
    {
        public int Compare(Object column1, Object column2)
        {
            // Orders columns by their ToString text, the same text used for the labels and for
            // model lookups.
            return column1.ToString().CompareTo(column2.ToString());
        }
    }
}
