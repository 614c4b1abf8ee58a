/*
 * A borderless WinForms form with no control box that acts as a floating menu panel for
 * DisplayMenuItem controls. It stays off the taskbar through ShowInTaskbar and through the
 * tool-window extended style added in CreateParams. Each time it is shown or hidden, it collapses
 * every direct child that is a DisplayMenuItem.
 */
using ZenlaDex.Framework;
using System;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay.Menu
{
    public class DisplayMenuContainer : Form
    {
        private const int WS_EX_TOOLWINDOW = 0x80;

        public DisplayMenuContainer()
        {
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ControlBox = false;
            this.TopMost = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            // Transparent back colours are turned off, and UpdateStyles applies the changed style
            // bits to the control.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            this.UpdateStyles();
            this.BackColor = GuiColors.ButtonBackColor;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                //http://support.microsoft.com/kb/137033
                //define the form as a tool form, do not appear on the taskbar
                CreateParams cp = base.CreateParams;
                // OR-ing keeps the extended styles the base class set and adds the tool-window
                // bit.
                cp.ExStyle |= WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base handler raises VisibleChanged for subscribers and notifies child controls.
            base.OnVisibleChanged(e);
            // Only direct children are checked, and other control types are skipped.
            foreach (Control ctrl in this.Controls)
            {
                DisplayMenuItem displayCtrl = ctrl as DisplayMenuItem;
                if (displayCtrl != null)
                    displayCtrl.Collapse();
            }
        }
    }
}
