/*
 * Declares the drawer view contract: new-message flag, expanded state, parent control, a directly
 * callable layout entry point, and the displayed date.
 */
using System;
using System.Windows.Forms;

using ZenlaDex.Framework;

namespace ZenlaDex.AtAGlance
{
    public interface IAtAGlanceView : IView, IControllerUser, IDisposable
    {
        bool FlagNewMessages { get; set; }

        bool Expanded { get; set; }

        Control Parent { get; set; }

        void AtAGlanceView_Layout(object sender, LayoutEventArgs e);

        void SetDate(DateTime today);
    }
}
