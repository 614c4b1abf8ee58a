/*
 * Carries an XPander, an optional position and a writable cancel flag to handlers of a collection
 * change. A handler may set CancelAdd, and the code that raised the event can read it back from
 * the same instance afterwards.
 */
using System;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
    public class ChangeCollectionEventArgs : EventArgs
    {
        private bool _cancel;

        private XPander _xpander;
        private int _index;

        /// <summary>
        /// Runs the XPander-only constructor first and then stores the index.
        /// </summary>
        public ChangeCollectionEventArgs(int index, XPander xpander)
            :this(xpander)
        {
            _index = index;
        }

        /// <summary>
        /// Leaves _index at its default of 0, so Index cannot tell this case apart from a real
        /// position 0.
        /// </summary>
        public ChangeCollectionEventArgs(XPander xpander)
        {
            _xpander = xpander;
        }

        public int Index
        {
            get { return _index; }
        }

        public bool CancelAdd
        {
            get
            {
                return _cancel;
            }
            set
            {
                _cancel = value;
            }
        }

        public XPander addedOrRemovedXPander
        {
            get
            {
                return _xpander;
            }
        }
    }
}
