/*
 * Orders worklist columns ascending by Ordinal when sorting an ArrayList; an item that is not a
 * WrappedDataGridColumn makes the cast throw.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ZenlaDex.Client.Core.Data
{
    class WorklistColumnComparer : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            WrappedDataGridColumn xt = (WrappedDataGridColumn)x;
            WrappedDataGridColumn yt = (WrappedDataGridColumn)y;
            return xt.Ordinal.CompareTo(yt.Ordinal);
        }

        #endregion
    }
}
