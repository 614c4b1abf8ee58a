/*
 * Lets the user add grid columns by dropping a column name on the grid and hide columns by
 * dragging their header off the header row. A mouse press on the header row stores that column's
 * caption. A later move with a button held, once the pointer is off the header row, starts a drag
 * carrying that caption; if the drag ends with a non-None effect over a data row, the column at
 * the mouse is hidden. A drop while DragColumn is set inserts a column of that name. isDirty is
 * raised on every add, hide or header reorder, so callers can tell the layout changed.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.ColumnSelector
{
	public class ColumnSelectorFlexgrid : ColumnSelectorBase
	{
		protected C1FlexGrid flexGrid;
        protected string dropColumnName;

        /// <summary>
        /// Set on add, hide or reorder and never cleared here; callers reset it through IsDirty.
        /// </summary>
        protected bool isDirty;

        public bool IsDirty
        {
            get { return isDirty; } 
            set { isDirty = value; }
        }

		public ColumnSelectorFlexgrid(C1FlexGrid FlexGrid)
		{
            // Set up column chooser handling

			flexGrid = FlexGrid;
			// Set up some events 
			FlexGrid.MouseDown += new MouseEventHandler(FlexGrid_MouseDown);
			FlexGrid.MouseMove += new MouseEventHandler(FlexGrid_MouseMove);
			FlexGrid.DragDrop += new DragEventHandler(FlexGrid_DragDrop);
			FlexGrid.DragOver += new DragEventHandler (FlexGrid_DragOver); 
			FlexGrid.AfterDragColumn += new C1.Win.C1FlexGrid.DragRowColEventHandler(FlexGrid_AfterDragColumn);
		}

		/// <summary>
		/// A column counts as selected only if it both exists and is Visible, so a hidden column
		/// reads as unselected.
		/// </summary>
		public override bool IsSelected(string ColumnName)
		{
			bool selected = false;

            // if column exists in the flex grid, then it is selected
			if (flexGrid.Cols.Contains(ColumnName) && flexGrid.Cols[ColumnName].Visible)
			{
				return true;
			}

			return selected;
		}

		/// <summary>
		/// Does nothing for a FlexGrid, so AvailableColumns stays as other code leaves it.
		/// </summary>
		public override void BuildAvailable() 
		{
		}
		private void FlexGrid_DragOver (object sender, DragEventArgs e) 
		{
			// Move is offered while either drag source is active: an external name in DragColumn
			// or a header caption from this grid.
			if (DragColumn != null || dropColumnName != null)
			{
				e.Effect = DragDropEffects.Move;
			}
		}
		private void FlexGrid_DragDrop(object sender, DragEventArgs e) 
		{
			if (DragColumn != null)
			{
				C1.Win.C1FlexGrid.Column NewColumn;
				// MouseCol is negative when the pointer is past the last column, so the name is
				// appended instead of inserted.
				if (flexGrid.MouseCol >= 0)
					NewColumn = flexGrid.Cols.Insert(flexGrid.MouseCol);
				else
					NewColumn = flexGrid.Cols.Add();
				NewColumn.Caption = DragColumn;
				NewColumn.Name = DragColumn;
				NewColumn.Visible = true;
				// The inserted column sits at MouseCol, or at the end when appended, and is
				// autosized wherever it sits.
				flexGrid.AutoSizeCol(NewColumn.Index);
                isDirty = true;
			}
		}

		private void FlexGrid_MouseDown(object sender, MouseEventArgs e)
		{
            // check only in the column header row
            if (flexGrid.MouseRow == 0 && flexGrid.MouseCol >= 0) 
            {
				dropColumnName = flexGrid.Cols[flexGrid.MouseCol].Caption;
            } 
		}
		private void FlexGrid_MouseMove(object sender, MouseEventArgs e)
		{
			// The drag starts only after the pointer leaves the header row, or goes above the
			// grid, so a short move within the header does not start one.
			if (flexGrid.MouseRow != 0 || e.Y < 0) 
			{
				if (dropColumnName != null && e.Button != MouseButtons.None)
				{
					DragDropEffects returnValue = flexGrid.DoDragDrop(dropColumnName, DragDropEffects.All );
                    // A non-None result with the mouse over a data row and column hides the column
                    // at flexGrid.MouseCol.
                    if (returnValue != 0 && flexGrid.MouseRow != 0 && flexGrid.MouseCol >= 0)
                    {
    					flexGrid.Cols[flexGrid.MouseCol].Visible = false;
                        this.isDirty = true;
                    }
				}
				// Cleared after each pass, so one header press starts at most one drag.
				dropColumnName = null;
			}

		}

		private void FlexGrid_AfterDragColumn(object sender, C1.Win.C1FlexGrid.DragRowColEventArgs e)
		{
            this.isDirty = true;
		}
	}
}
