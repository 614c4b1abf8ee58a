#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;

#endregion

namespace ZenlaDex.TextArea.FormViewer.LayoutManager
{
    /// <summary>
    /// This class contains utility functions that are useful to layout manager that are based on
    /// sorting the layout manager's child wrappers by a user-defined "INDEX" property.
    /// </summary>
    /// <remarks>
    /// The following members should be called automatically when the INDEX values have been
    /// changed and the layout manager should reflect that:
    ///   SortChildWrappers() when the INDEX values have datastore-changed (e.g. another user changed the values)
    ///   RemoveChildWrapper() when a wrapper is removed and the remaining wrappers should be shifted up
    ///   AddChildWrapper() when a wrapper is added
    /// The following members have to be called to honor user-changes of INDEX values:
    ///   ShiftWrappers(c, p) all wrappers at and after index p shifted by distance c
    ///   SwitchPosition(a, b) switch indices (and child order) of selected wrappers
    /// </remarks>
    public abstract class IndexSortedLayoutManager : AbstractLayoutManager
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(IndexSortedLayoutManager));

        /// <summary>
        /// Indicates if wrappers are currently shifted using ShiftWrappers(). Then RemoveChildWrapper() is a lot faster.
        /// </summary>
        protected bool _disableSorting = false;

        /// <summary>
        /// Copy of the original collection sorted by INDEX.
        /// </summary>
        internal SortedWrapperCollection _sortedChildWrappers;

        public IndexSortedLayoutManager(IWrapper wrapper)
            : base(wrapper)
        {
        }

        IComposedWrapper Wrapper
        {
            get { return (IComposedWrapper)_wrapper; }
        }

        /// <summary>
        /// Must be called when the INDEX properties of child wrappers changed. Will re-sort the child wrappers collection and
        /// re-layouted the control.
        /// </summary>
        public virtual void SortChildWrappers()
        {
            // While a shift is in progress the INDEX values are briefly inconsistent, so the
            // sorted copy is kept as is and only the layout is recalculated.
            if (!_disableSorting)
            {
                // A fresh collection is built on every sort, so any enumeration over the old
                // _sortedChildWrappers must not span this call.
                _sortedChildWrappers = new SortedWrapperCollection(Wrapper);
                IndexComparer comparer = new IndexComparer(Wrapper.ChildWrappers);
                _sortedChildWrappers.Sort(comparer);
            }

            RecalculateLayout();
        }
        /// <summary>
        /// Shift wrappers to keep indexing alive.
        /// </summary>
        /// <param name="removeIndex">Index of removed wrapper.</param>
        public virtual void RemoveChildWrapper(int removeIndex)
        {
            _disableSorting = true;
            // Every wrapper after the removed index moves down by one to close the gap, for
            // example INDEX 1,3,4 after removing 2 becomes 1,2,3.
            ShiftWrappers(removeIndex + 1, -1);
            _disableSorting = false;

            // The re-sort runs only after the flag is cleared, otherwise it would be skipped.
            SortChildWrappers();
        }

        public void WriteWrapperList()
        {
            Console.Write("Wrapper List   ");
            foreach (IWrapper wrap in _sortedChildWrappers)
            {
                Console.Write(" " + wrap.GetProperty("INDEX", typeof(int)));
            }
            Console.WriteLine("\t");
        }

        /// <summary>
        /// Shift positions from startShift up to (but not including) endShift by direction.
        /// </summary>
        /// <param name="startShift">First index to be shifted (or first position between wrappers in case of insertion).</param>
        /// <param name="endShift">Index at which shifting stops.</param>
        /// <param name="direction">Values: -1 shift down, 1 shift up.</param>
        public void ShiftWrappers(int startShift, int endShift, int direction)
        {
            // The flag stops a SetProperty-triggered SortChildWrappers from replacing the
            // collection while it is being enumerated.
            _disableSorting = true;

            bool shiftStarted = false;
            foreach (IWrapper wrap in _sortedChildWrappers)
            {
                int index = (int)wrap.GetProperty("INDEX", typeof(int));
                // The walk runs in INDEX order, so once one index reaches startShift every later
                // wrapper is shifted too.
                if (!shiftStarted && index >= startShift)
                    shiftStarted = true;

                // Indices are compared before being updated, so a shifted value never stops the
                // loop early.
                if (index >= endShift)
                    break;

                if (shiftStarted)
                    wrap.SetProperty("INDEX", typeof(int), index + direction);
            }

            _disableSorting = false;
        }

        /// <summary>
        /// Shift positions at shiftIndex until the last available index by one.
        /// </summary>
        /// <param name="shiftIndex">Index to be shifted (or first position between wrappers in case of insertion).</param>
        /// <param name="direction">Values: -1 shift down, 1 shift up.</param>
        public void ShiftWrappers(int shiftIndex, int direction)
        {
            // LastIndex() + 1 as the end bound means every wrapper from shiftIndex to the last one
            // is shifted.
            ShiftWrappers(shiftIndex, LastIndex() + 1, direction);
        }

        /// <summary>
        /// Switch the position of wrapper with wrapperId with its direction neighbour.
        /// </summary>
        /// <param name="wrapperId">Id of wrapper to switch position.</param>
        /// <param name="direction">1 - switch with next direct neighbour, -1 - switch with previous direct neighbour.</param>
        public virtual void SwitchPosition(string wrapperId, int direction)
        {
            try
            {
                int currentPosition = 0;
                foreach (IWrapper wrap in _sortedChildWrappers)
                {
                    String id = wrap.Id;
                    if (id == wrapperId)
                    {
                        // The first wrapper cannot move up and the last cannot move down, so the
                        // call does nothing in those cases.
                        if ((currentPosition == 0 && direction == -1) || (currentPosition == _sortedChildWrappers.Count - 1 && direction == 1))
                            break; // nothing to do

                        _disableSorting = true;

                        // The neighbour's INDEX is moved one step toward this wrapper and this
                        // wrapper's INDEX one step away, which swaps consecutive indices such as 3
                        // and 4.
                        int indexOther = (int)_sortedChildWrappers[currentPosition + direction].GetProperty("INDEX", typeof(int));
                        _sortedChildWrappers[currentPosition + direction].SetProperty("INDEX", typeof(int), indexOther - direction);

                        int indexCurrent = (int)_sortedChildWrappers[currentPosition].GetProperty("INDEX", typeof(int));
                        _sortedChildWrappers[currentPosition].SetProperty("INDEX", typeof(int), indexCurrent + direction);

                        _disableSorting = false;

                        SortChildWrappers();
                        break;
                    }
                    currentPosition++;
                }
            }
            catch (Exception ex)
            {
                // Any failure during the swap re-enables sorting, resets the wrapper's layout
                // counter and is logged, and the INDEX values may be left half changed.
                _disableSorting = false;
                Wrapper.ResetLayoutCounter();
                log.Error("SwitchPosition(): could not switch the position of wrapper " + wrapperId, ex);
            }

        }

        /// <summary>
        /// Utility functions to find an unused index for newly added items.
        /// </summary>
        /// <returns>Highest INDEX value of wrappers or 0.</returns>
        public virtual int LastIndex()
        {
            // An empty collection yields 0, so a wrapper added to an empty manager with
            // LastIndex() + 1 gets INDEX 1.
            int result = 0;

            if (_sortedChildWrappers.Count > 0)
            {
                result = (int)_sortedChildWrappers[_sortedChildWrappers.Count - 1].GetProperty("INDEX", typeof(int));
            }

            return result;
        }

        /// <summary>
        /// Utility function to get the wrapper with the highest INDEX value.
        /// </summary>
        /// <returns>Wrapper with the highest INDEX value or null.</returns>
        public virtual IWrapper LastWrapper()
        {
            IWrapper result = null;

            if (_sortedChildWrappers.Count > 0)
            {
                result = _sortedChildWrappers[_sortedChildWrappers.Count - 1];
            }

            return result;
        }

        /// <summary>
        /// Add new child wrapper to a specific index position and shift all already added wrappers.
        /// </summary>
        /// <param name="newWrapper">Wrapper to add.</param>
        /// <param name="index">Index of new wrapper.</param>
        /// <remarks>Please use either only this method or the regular ConfigurableGui method AddChildWrapper to change child
        /// wrapper collection.</remarks>
        public virtual void AddChildWrapper(IWrapper newWrapper, int index)
        {
            // Existing wrappers at and after the index are pushed up one before the new wrapper
            // takes that index, for example inserting at 2 into 1,2,3 gives 1,3,4 plus the new 2.
            _disableSorting = true;
            ShiftWrappers(index, 1);
            _disableSorting = false;
            newWrapper.SetProperty("INDEX", typeof(int), index);
        }
    }
}
