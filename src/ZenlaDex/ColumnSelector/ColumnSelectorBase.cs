using System.Collections;

namespace ZenlaDex.ColumnSelector
{
	/// <summary>
	/// A class of handling the lists for column selection
	/// </summary>
	public abstract class ColumnSelectorBase
	{
        /// <summary>
        /// Name of a column dragged in from outside the grid, which a drop inserts as a new column.
        /// </summary>
        private string dragColumn;

        internal string DragColumn
        {
            get { return dragColumn; }
            set { dragColumn = value; }
        }

		internal ArrayList AvailableColumns = new ArrayList();

		public abstract bool IsSelected(string ColumnName);

		public abstract void BuildAvailable();
	}
}
