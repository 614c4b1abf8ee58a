#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

#endregion // Using Directives

namespace ZenlaDex.MessengerUI
{
    /// <summary>
    /// Base class for list area chat dialogs.
    /// Currently needed to ensure correct positioning in multi monitor environments.
    /// </summary>
    public class BaseChatDialog : BaseFormView
    {

        public virtual Form ApplicationView { get; set; }

        public virtual Form DisplayWindow { get; set; }

        public BaseChatDialog()
        {
            this.LocationChanged += this.BaseChatDialog_LocationChanged;
        }

        /// <summary>
        /// Runs on every move and re-parents the dialog to the list or display window depending on
        /// where it lies.
        /// </summary>
        protected virtual void BaseChatDialog_LocationChanged(object sender, EventArgs e)
        {
            // Uses SortedScreen, not Screen.AllScreens, so indices follow that class's order.
            int listScreenLeft = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].Bounds.Left;
            int listScreenRight = SortedScreen.AllScreens[ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen].Bounds.Right;
            int displayScreenLeft;
            int displayScreenRight;

            // Messenger Dialog is opened in List Area
            if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen == ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen && 
                (ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay == 1))
            {
                this.Owner = this.ApplicationView;

                this.TopMost = ApplicationConfiguration.Current.GuiSetup.WhatHasFocus == WhatHasFocusEnum.Display;
            }
            // Messenger Dialog is opened on the window edge
            else if (ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen == ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen && 
                    (this.Right >= listScreenLeft && this.Left <= listScreenRight))
            {
                this.Owner = ApplicationConfiguration.Current.GuiSetup.WhatHasFocus == WhatHasFocusEnum.Display ? this.DisplayWindow : this.ApplicationView;
            }
            else
            {
                int fromDisplay = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen;
                // The display covers a run of sorted screens. Example: start 1 with 2 monitors
                // ends at 2, so the span runs from screen 1's left edge to screen 2's right edge.
                int toDisplay = fromDisplay + (ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay - 1);
                displayScreenLeft = SortedScreen.AllScreens[fromDisplay].Bounds.Left;
                displayScreenRight = SortedScreen.AllScreens[toDisplay].Bounds.Right;

                // Any horizontal overlap with the display span, including a dialog straddling an
                // edge, gives ownership to the display window.
                if (this.Right >= displayScreenLeft && this.Left <= displayScreenRight)
                {
                    // Messenger dialog is opened on the window edge
                    this.Owner = this.DisplayWindow;
                }
                else
                {
                    this.Owner = this.ApplicationView;
                }
            }
        }

        /// <summary>
        /// Whenever the whatHasFocus value changes, this method updates
        /// the location of this dialog and moves it to another monitor if
        /// it is opened between the two applications.
        /// </summary>
        public virtual void UpdateWhatHasFocus()
        {
            // Null arguments are fine because the handler does not read them.
            this.BaseChatDialog_LocationChanged(null, null);
        }
    }
}
