/*
 * Mouse event data that copies the button, click count, position and wheel delta from an existing
 * MouseEventArgs and adds the XPander instance involved.
 */
#region Using Directives

using System.Windows.Forms;

#endregion

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
    public class MouseUpInXpHeaderEventArgs : MouseEventArgs
    {
        #region Fields

        private XPander _xp = null;

        #endregion

        #region Public Constructors

        public MouseUpInXpHeaderEventArgs(MouseEventArgs eventArgs, XPander xPander)
            : base(eventArgs.Button, eventArgs.Clicks, eventArgs.X, eventArgs.Y, eventArgs.Delta)
        {
            // The XPander reference is stored as given and is exposed only through the read-only
            // XPander property.
            _xp = xPander;
        }

        #endregion

        #region Public Properties

        public XPander XPander
        {
            get { return _xp; }
        }

        #endregion
    }
}
