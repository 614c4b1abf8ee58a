/*
 * Carries one grid cell's context to handlers: its column, value, row item, selection state,
 * owner-draw arguments, font, colour and row style. It also holds outputs that handlers may
 * change, such as caption, visibility, image and tooltip. The constructor sets CellVisible to true
 * and sets CellCaption from defaultCaption. CellImage and CellToolTip stay null until a handler
 * sets them.
 */
using System;
using System.Drawing;

using C1.Win.C1FlexGrid;

using ZenlaDex.Framework;

namespace ZenlaDex.DataGrid
{
	public class WrappedDataGridCellPaintQueryEventArgs : EventArgs
	{
		public string ColumnName { get; set; }
		public Object CellValue { get; set; }
		public IWorkListItem DataItem { get; set; }
		public bool IsSelected { get; set; }
		public bool CellVisible { get; set; }
		public string CellCaption { get; set; }
		public Image CellImage { get; set; }
		public string CellToolTip { get; set; }
		public string RowStyle { get; set; }

		public OwnerDrawCellEventArgs OwnerDrawArgs { get; set; }

		public System.Drawing.Font Font { get; set; }
		public System.Drawing.Color ForeColor { get; set; }

		/// <summary>
		/// defaultCaption goes into CellCaption. Every other argument is copied to the property of
		/// the same name.
		/// </summary>
		public WrappedDataGridCellPaintQueryEventArgs (string columnName, Object cellValue, IWorkListItem dataItem, bool isSelected, string defaultCaption, OwnerDrawCellEventArgs ownerDrawArgs, Font font, Color foreColor, string rowStyle)
		{
			ColumnName = columnName;
			CellValue = cellValue;
			DataItem = dataItem;
			IsSelected = isSelected;
			OwnerDrawArgs = ownerDrawArgs;
			Font = font;
			ForeColor = foreColor;
			RowStyle = rowStyle;
			CellCaption = defaultCaption;
			CellVisible = true;
		}
	}
}
