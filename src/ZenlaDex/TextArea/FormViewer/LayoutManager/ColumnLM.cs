/*
 * Lays out a composed wrapper's children as columns in index order. If each column would get at
 * least 350 pixels, the columns sit side by side with equal widths; otherwise they are stacked at
 * full width. After placing the columns, it widens the controls inside each column and lays them
 * out. It then sets the parent's preferred height to the tallest column or to the stacked total. A
 * width change runs the same recalculation. Extra helpers map a screen point to a column id, hand
 * drop targeting to that column's RowLM, and step to a neighbouring column in sorted order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.ViewConfiguration;

namespace ZenlaDex.TextArea.FormViewer.LayoutManager
{
    public class ColumnLM : IndexSortedLayoutManager
    {
        public ColumnLM(IWrapper wrapper) : base(wrapper) {}

        /// <summary>
        /// Null when the constructor's wrapper is not an IComposedWrapper. The layout methods
        /// dereference it without a check, so this manager needs a composed wrapper.
        /// </summary>
        private IComposedWrapper Wrapper
        {
            get { return _wrapper as IComposedWrapper; }
        }

        protected override void Reset()
        {   }

        protected override void Initialize()
        {
            // Builds the index-sorted view of the children. Until this runs, RecalculateLayout
            // does nothing because of its null check.
            _sortedChildWrappers = new SortedWrapperCollection(Wrapper);
        }

        protected override void SetDefaultValues()
        {
            if (Wrapper.ChildWrappers.Count > 0)
            {
                // Splits the width evenly in unsorted child order. With PreferredWidth 1000 and 3
                // children, each gets 333 at x 0, 333 and 666, and the remaining pixel is not
                // assigned.
                int newWidth = Wrapper.PreferredWidth / Wrapper.ChildWrappers.Count;
                int xPos = 0;
                foreach (IWrapper row in Wrapper.ChildWrappers)
                {
                    row.PreferredWidth = newWidth;
                    row.PreferredXPosition = xPos;
                    xPos += newWidth;
                }
            }
        }

        protected override void RecalculateLayout()
        {
            if (_sortedChildWrappers != null)
            {
                if (Wrapper.ChildWrappers.Count > 0)
                {
                    int newHeight = 0;

                    int newWidth = Wrapper.PreferredWidth / Wrapper.ChildWrappers.Count;

                    // The 350 pixel threshold picks the mode. A width of 600 over 2 columns gives
                    // 300 each, so the columns stack. A width of 900 gives 450 each, placed at x 0
                    // and 450.
                    if (newWidth < 350)
                    {
                        int yPos = 0;
                        // In stacked mode each column starts where the previous one ended, so the
                        // parent height becomes the sum of the column heights.
                        foreach (IWrapper column in _sortedChildWrappers)
                        {
                            column.PreferredWidth = Wrapper.PreferredWidth;
                            column.PreferredXPosition = 0;
                            column.PreferredYPosition = yPos;

                            yPos += column.PreferredHeight;

                            newHeight += column.PreferredHeight;

                            if (column is IComposedWrapper)
                            {
                                // The child controls are widened before their DoLayout, so their
                                // own layout runs against the new width. The column itself is laid
                                // out after its children.
                                foreach (IWrapper wrapper in (column as IComposedWrapper).ChildWrappers)
                                {
                                    if (wrapper.WrappedControl != null)
                                    {
                                        wrapper.WrappedControl.Width = Wrapper.PreferredWidth;
                                        wrapper.WrappedControl.Invalidate(true);
                                        wrapper.DoLayout();
                                    }
                                }
                            }
                            column.DoLayout();
                        }
                    }
                    else
                    {
                        int XPos = 0;
                        foreach (IWrapper column in _sortedChildWrappers)
                        {
                            column.PreferredWidth = newWidth;
                            column.PreferredXPosition = XPos;
                            column.PreferredYPosition = 0;

                            XPos += newWidth;

                            // Side by side, the parent needs only the height of the tallest
                            // column.
                            newHeight = Math.Max(column.PreferredHeight, newHeight);

                            if (column is IComposedWrapper)
                            {
                                foreach (IWrapper wrapper in (column as IComposedWrapper).ChildWrappers)
                                {
                                    if (wrapper.WrappedControl != null)
                                    {
                                        wrapper.WrappedControl.Width = newWidth;
                                        wrapper.WrappedControl.Invalidate(true);
                                        wrapper.DoLayout();
                                    }
                                }
                            }
                            column.DoLayout();
                        }
                    }

                    Wrapper.PreferredHeight = newHeight;
                }
            }
        }

        protected override void OnPreferredWidthChanged()
        {
            // A width change can move the per-column width across the 350 threshold and switch
            // between stacked and side-by-side placement.
            RecalculateLayout();
        }

        protected override void WrappedControlResized()
        {
        }

        protected override bool IsLayoutingNecessary()
        {
            if (_wrapper is IComposedWrapper)
            {
                IComposedWrapper composedWrapper = (IComposedWrapper)_wrapper;

                foreach (IWrapper wrapper in composedWrapper.ChildWrappers)
                {
                    // Layout is needed as soon as any child's control sits somewhere other than
                    // its preferred location. A wrapper that is not composed, or that has no
                    // children, never needs it.
                    if (wrapper.PreferredLocation != wrapper.WrapperControl.Location)
                        return true;
                }
            }
            return false;
        }

        //Spezialmethoden für ColumnLM beim TA-Table Plugin

        public string FindColumnId(Point absMousePosition)
        {
            string columnId = "";
            // The screen point is converted to the wrapped control's client coordinates, which are
            // the coordinates of the columns' Left and Right. Only X is compared, with inclusive
            // bounds, and the first matching column wins. If nothing matches, an empty string is
            // returned.
            Point mousePosition = Wrapper.WrappedControl.PointToClient(absMousePosition);
            foreach (IComposedWrapper column in _sortedChildWrappers)
            {
                if (mousePosition.X >= column.WrapperControl.Left && mousePosition.X <= column.WrapperControl.Right)
                {
                    columnId = column.Id;
                    break;
                }
            }
            return columnId;
        }

        public void SetDropProperties(DragDropInfoEventArgs dragDropInfo)
        {
            // Control.MousePosition is the cursor position in screen coordinates at the moment of
            // the call.
            Point dropPos = Control.MousePosition;

            string columnId = FindColumnId(dropPos);

            if (columnId.Length > 0)
            {
                dragDropInfo.ColumnId = columnId;

                // The column found by this id must have a RowLM layout manager, which fills in the
                // row index for the same drop point.
                IWrapper rowWrapper = Wrapper.FindWrapperWithId(columnId, true);                

                ((RowLM)rowWrapper.LayoutManager).RowIndexForDropLocation(dropPos, dragDropInfo);
            }
        }

        public IWrapper FindColumn(IWrapper wrapper, int direction)
        {
            // Steps the given number of positions through the sorted columns. With 3 columns,
            // index 2 and direction 1 gives 3, which is past the end, so the result is null. Index
            // 1 with direction -1 returns the first column.
            int index = _sortedChildWrappers.IndexOf(wrapper);

            if (direction > 0)
            {
                if (index + direction >= _sortedChildWrappers.Count)
                {
                    return null;
                }
            }
            else
            {
                if (index + direction < 0)
                {
                    return null;
                }
            }
            return _sortedChildWrappers[index + direction];
        }
    }
}
