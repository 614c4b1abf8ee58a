#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;


using ZenlaDex.TextArea.ViewConfiguration;

#endregion

namespace ZenlaDex.TextArea.FormViewer.LayoutManager
{
    /// <summary>
    /// This layout manager arranges multiple controls in rows, stacking them from top to bottom.
    /// The layout manager stacks all wrappers based on the INDEX that is assigned to each wrapper when it is added to the collection.
    /// </summary>
    public class RowLM : IndexSortedLayoutManager
    {
        #region Constructors

        /// <summary>
        /// Class constructor to attach a new layout manager to the supplied wrapper.
        /// </summary>
        /// <param name="wrapper">The wrapper to attach the layout manager to.</param>
        public RowLM(IWrapper wrapper)
            : base(wrapper)
        {
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The "as" cast gives null for a wrapper that is not composed, and each member below then
        /// throws.
        /// </summary>
        IComposedWrapper Wrapper
        {
            get { return _wrapper as IComposedWrapper; }
        }

        /// <summary>
        /// Indicates if layouting of child wrappers is necessary. This is for performance reason.
        /// </summary>
        private bool _layoutingNeeded;

        #endregion

        #region Protected overriden methods

        /// <summary>
        /// Initialize the layout manager by setting the wrapper and properties to default values.
        /// </summary>
        protected override void Initialize()
        {
            // Layout is requested on first use, and the collection starts empty until
            // SortChildWrappers runs.
            _layoutingNeeded = true;
            _sortedChildWrappers = new SortedWrapperCollection(Wrapper);
        }

        protected override void SetDefaultValues()
        {
            // initialize preferred display width of all child wrappers
            foreach (IWrapper wrapper in Wrapper.ChildWrappers)
            {
                // Rows always take the full width of their container.
                wrapper.PreferredWidth = Wrapper.PreferredWidth;
            }
        }

        /// <summary>
        /// Reset the layout manager to its default values.
        /// </summary>
        protected override void Reset()
        {
        }

        public override void SortChildWrappers()
        {
            base.SortChildWrappers();
            // The flag is set after the base sort, so the next layout pass applies the new order.
            _layoutingNeeded = true;
        }

        /// <summary>
        /// Recalculate the size of the layout manager based on the diplayed nested controls.
        /// </summary>
        protected override void RecalculateLayout()
        {
            // This can run before Initialize has created the collection, so null is skipped.
            if (_sortedChildWrappers != null)
            {
                int prefHeight = 0;
                foreach (IWrapper wrapper in _sortedChildWrappers)
                    prefHeight += wrapper.PreferredHeight;

                // The height of a row stack is the sum of its rows, for example rows of 20, 30 and
                // 30 give 80.
                Wrapper.PreferredHeight = prefHeight;
            }
        }

        protected override void OnPreferredHeightChanged()
        {
            // wrapper needs relayout to communicate the new wrapper size to the PaperLM
            base.OnPreferredHeightChanged();
            Wrapper.ParentWrapper.RecalculateLayout();
        }

        protected override void OnPreferredWidthChanged()
        {
            // re-initialize preferred display width of all child wrappers
            foreach (IWrapper wrapper in _sortedChildWrappers)
            {
                wrapper.PreferredWidth = Wrapper.PreferredWidth;
            }
        }

        /// <summary>
        /// The parent wrapper should be resized to allow the nested controls to be properly displayed.
        /// </summary>
        protected override void WrappedControlResized()
        {
            RecalculateLayout();
        }

        /// <summary>
        /// Is layouting nessecary at the moment? Layouting can be killed to minmize performance issues.
        /// </summary>
        /// <returns>True if nesseccary.</returns>
        protected override bool IsLayoutingNecessary()
        {
            return _layoutingNeeded;
        }

        /// <summary>
        /// Position all child wrappers according to the row stacking structure.
        /// </summary>
        protected override void SetLocations()
        {
            Wrapper.WrappedControl.SuspendLayout();
            try
            {
                // The flag is cleared first, so repeated layout requests are ignored until the
                // next sort.
                _layoutingNeeded = false;

                if (1 <= _sortedChildWrappers.Count)
                {
                    // placing order of controls must for some unknown reasons be reversed to rendering order.
                    for (int i = 0;i < _sortedChildWrappers.Count; ++i)
                    {
                        // Docked Top controls are stacked from the highest child index first, so
                        // each row is moved to index 0 in turn and the last sorted row ends up at
                        // the bottom.
                        Wrapper.WrappedControl.Controls.SetChildIndex(_sortedChildWrappers[i].WrapperControl, 0);
                        _sortedChildWrappers[i].WrapperControl.Dock = DockStyle.Top;
                    }
                }
            }
            finally
            {
                Wrapper.WrappedControl.ResumeLayout();
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Give the row index number in the collection for a given Y position.
        /// </summary>
        /// <param name="relYPos">Pixel row in wrapper control.</param>
        /// <returns>The index of wrapper's above pixel row position, -1 if error.</returns>
        public int RowIndexForYPos(int relYPos)
        {
            if (_sortedChildWrappers.Count <= 0)
                return -1;

            // A point above the first row maps to that row's INDEX.
            if (relYPos < _sortedChildWrappers[0].WrapperControl.Top)
                return (int) _sortedChildWrappers[0].GetProperty("INDEX", typeof(int));

            // A point below the last row maps to one past the last INDEX, which places a drop at
            // the end.
            if (relYPos > _sortedChildWrappers[_sortedChildWrappers.Count - 1].WrapperControl.Bottom)
                return (int)_sortedChildWrappers[_sortedChildWrappers.Count - 1].GetProperty("INDEX", typeof(int)) + 1;

            foreach (IWrapper wrapper in _sortedChildWrappers)
            {
                if (relYPos >= wrapper.WrapperControl.Top && relYPos <= wrapper.WrapperControl.Bottom)
                {
                    int index = (int)wrapper.GetProperty("INDEX", typeof(int));
                    // A point in the lower half of a row returns the next INDEX, so the drop lands
                    // after that row.
                    if (relYPos > (wrapper.WrapperControl.Top + wrapper.WrapperControl.Height / 2))
                        index++;

                    return index;
                }
            }

            // This is reached only in a gap between rows, where no row contains the point.
            return -1;
        }

        /// <summary>
        /// Give the row index number in the collection for a given screen position.
        /// </summary>
        /// <param name="absMousePos">Mouse position in screen coordinates.</param>
        /// <returns>The index of wrapper's above pixel position, -1 if error.</returns>
        public int RowIndexForYPos(Point absMousePos)
        {
            // Screen coordinates are converted relative to the wrapped control, which is where the
            // rows are positioned.
            Point relMousePos = Wrapper.WrappedControl.PointToClient(absMousePos);
            return RowIndexForYPos(relMousePos.Y);
        }

        #endregion

        #region Public functions

        public void RowIndexForDropLocation(Point absMousePos, DragDropInfoEventArgs dragDropInfo)
        {
            int index = RowIndexForYPos(absMousePos);
            // A result of -1 leaves the NewIndex already stored in the drag info unchanged.
            if (index != -1)
                dragDropInfo.NewIndex = index;
        }

        #endregion
    }
}
