namespace ZenlaDex.Framework
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using ZenlaDex.LanguageResources;
    using ZenlaDex.GraphicsResources;

    /// <summary>
    /// Shows a message dialog either modally, where the static Show overloads block and return the
    /// pressed button, or modelessly, where the ShowAndContinue instance overloads return at once
    /// and report the answer through the Result event.
    /// </summary>
    public class GenericDialog
    {
        /// <summary>
        /// There is one timer for the whole process, shared by every top-most dialog. It is a
        /// Windows Forms timer, so its ticks run on the UI thread's message loop and can call Focus
        /// on the dialog without marshalling.
        /// </summary>
        private static readonly Timer focusTimer = new Timer();

        /// <summary>
        /// Given to the constructor and handed back unchanged with every result, so a handler can
        /// tell which request the answer belongs to.
        /// </summary>
        private object context;

        /// <summary>
        /// Signature used by callers of the Result event. The context is the object this instance
        /// was created with, and may be null.
        /// </summary>
        public delegate void ResultDelegate(GenericDialogResult result, object context);

        public enum GenericDialogButtons
        {
            AbortRetryIgnore,
            OK,
            OKRemember,
            OKCancel,
            RetryCancel,
            YesNo,
            YesNoCancel,
            SaveDiscard,

            // Button sets no member above means
            CancelRetryOk = 8,
            Close = 9,
            DeleteCancel = 10,
            IGNORE_CANCEL = 11
        }

        /// <summary>
        /// Each value names the button set and the button preselected in it, so a value should
        /// match the GenericDialogButtons passed with it.
        /// </summary>
        public enum GenericDialogButtonDefault
        {
            AbortRetryIgnoreAbort,
            AbortRetryIgnoreRetry,
            AbortRetryIgnoreIgnore,
            OKCancelOK,
            OKCancelCancel,
            RetryCancelRetry,
            RetryCancelCancel,
            YesNoYes,
            YesNoNo,
            YesNoCancelYes,
            YesNoCancelNo,
            YesNoCancelCancel,
            SaveDiscardSave,
            SaveDiscardDiscard,

            // Default no member above means
            Button2 = 14
        }

        /// <summary>
        /// None is a member here alongside the button answers.
        /// </summary>
        public enum GenericDialogResult
        {
            Abort,
            Cancel,
            Ignore,
            No,
            None,
            OK,
            OKRemember,
            Retry,
            Yes,
            Save,
            Discard,

            // Results no member above means
            Delete = 11,
            YesToAll = 12
        }

        /// <summary>
        /// Backing field for the Result event. It is changed only through the compare-and-swap
        /// loops in the event accessors.
        /// </summary>
        private ResultDelegate dialogResultDelegate;

        /// <summary>
        /// Creates an instance with no context, so handlers receive null as the context.
        /// </summary>
        public GenericDialog() : this(null) { }
        public GenericDialog(object context)
        {
            this.context = context;
        }

        #region Press - Related

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = "User input is not valid."
        /// Caption = "Invalid Field Entry"
        /// Buttons = Retry, Cancel
        /// Icon = Validation Error
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner)
        {
            return PrivateShow(owner, LR.GetString("LR_INVALID_FIELD_ENTRY_DESCRIPTION"),
                                      LR.GetString("LR_INVALID_FIELD_ENTRY"),
                                      GenericDialogButtons.RetryCancel,
                                      ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
        }

        /// <summary>
        /// Same as the parameterless validation overload, except that topMost also starts the focus
        /// timer.
        /// </summary>
        public static GenericDialogResult Show(IWin32Window owner, bool topMost)
        {
            return PrivateShow(owner, LR.GetString("LR_INVALID_FIELD_ENTRY_DESCRIPTION"),
                                      LR.GetString("LR_INVALID_FIELD_ENTRY"),
                                      GenericDialogButtons.RetryCancel,
                                      ImpaxGraphics.GetIcon("ICON_ValidationError.ico"),
                                      topMost);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Empty
        /// Button = OK
        /// Icon = No Icon
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text)
        {
            // An empty caption is passed rather than null.
            return PrivateShow(owner, text, "",
                                      GenericDialogButtons.OK,
                                      (Icon)null);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, bool topMost)
        {
            return PrivateShow(owner, text, "",
                                      GenericDialogButtons.OK,
                                      (Icon)null,
                                      topMost);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = OK
        /// Icon = No Icon
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption)
        {
            return PrivateShow(owner, text, caption,
                                      GenericDialogButtons.OK,
                                      (Icon)null);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, bool topMost)
        {
            return PrivateShow(owner, text, caption,
                                      GenericDialogButtons.OK,
                                      (Icon)null,
                                      topMost);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Icon = No Icons
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons)
        {
            return PrivateShow(owner, text, caption, buttons, (Icon)null);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Default selected button = provided
        /// Icon = No Icons
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <param name="defaultSelectedButton">The default selected button</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton)
        {
            return PrivateShow(owner, text, caption, buttons, defaultSelectedButton, (Icon)null);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, bool topMost)
        {
            return PrivateShow(owner, text, caption, buttons, (Icon)null, topMost);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, bool topMost)
        {
            return PrivateShow(owner, text, caption, buttons, defaultSelectedButton, (Icon)null, topMost);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Icon = Provided
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <param name="icon">The icon to be displayed</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, Icon icon)
        {
            return PrivateShow(owner, text, caption, buttons, icon);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Default selected button = provided
        /// Icon = Provided
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <param name="defaultSelectedButton">The default selected button</param>
        /// <param name="icon">The icon to be displayed</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, Icon icon)
        {
            return PrivateShow(owner, text, caption, buttons, defaultSelectedButton, icon);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, Icon icon, bool topMost)
        {
            return PrivateShow(owner, text, caption, buttons, icon, topMost);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, Icon icon, bool topMost)
        {
            return PrivateShow(owner, text, caption, buttons, defaultSelectedButton, icon, topMost);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Icon = Provided
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <param name="icon">The icon to be displayed</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon)
        {
            return PrivateShow(owner, text, caption, buttons, icon);
        }

        /// <summary>
        /// This static method shows the generic dialog box.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Default selected button = Provided
        /// Icon = Provided
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <param name="defaultSelectedButton">The default selected button</param>
        /// <param name="icon">The icon to be displayed</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon)
        {
            return PrivateShow(owner, text, caption, buttons, defaultSelectedButton, icon);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            return PrivateShow(owner, text, caption, buttons, icon, topMost);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon, bool topMost)
        {
            return PrivateShow(owner, text, caption, buttons, defaultSelectedButton, icon, topMost);
        }

        /// <summary>
        /// This static method shows the generic dialog box. In addition you also specify where to show it, ie just not centered to the owner.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Icon = Provided
        /// Screen = Provided
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <param name="icon">The icon to be displayed</param>
        /// <param name="screen">An instance of Screen class which represents a single display on a system.</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost, Screen screen)
        {
            return PrivateShow(owner, text, caption, buttons, icon, topMost, screen);
        }

        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, string checkBoxText, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost, Screen screen)
        {
            return PrivateShow(owner, text, caption, checkBoxText, buttons, icon, topMost, screen);
        }

        /// <summary>
        /// This static method shows the generic dialog box. In addition you also specify where to show it, ie just not centered to the owner.
        /// Text = Provided
        /// Caption = Provided
        /// Buttons = Provided
        /// Default selected button = Provided
        /// Icon = Provided
        /// Screen = Provided
        /// </summary>
        /// <param name="owner">The owner of this dialog box.</param>
        /// <param name="text">The text to be displayed</param>
        /// <param name="caption">The caption of the dialog box</param>
        /// <param name="buttons">The buttons present in the dialog box.</param>
        /// <param name="defaultSelectedButton">The default selected button</param>
        /// <param name="icon">The icon to be displayed</param>
        /// <param name="screen">An instance of Screen class which represents a single display on a system.</param>
        /// <returns>The result of pressing the button.</returns>
        public static GenericDialogResult Show(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon, bool topMost, Screen screen)
        {
            return PrivateShow(owner, text, caption, buttons, defaultSelectedButton, icon, topMost, screen);
        }

        // Private Methods
        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, Icon icon)
        {
            // The blocking overloads each build a new dialog for every call, so no state carries
            // over from one call to the next.
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusImage = icon;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                // Only a BaseFormView owner is raised before the dialog appears. Any other
                // IWin32Window is still used as the owner for centring.
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                // CenterParent centres the dialog on the owner. Without an owner there is no
                // parent to centre on, so the dialog is centred on the screen.
                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            // Blocks until the dialog closes, so Result is read only after the user has answered.
            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, Icon icon)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusImage = icon;
            dialogBox.DefaultSelectedButton = defaultSelectedButton;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, Icon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusImage = icon;
            // TopMost is set before ShowDialog so the window opens already above other windows.
            dialogBox.TopMost = topMost;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            // The timer has to start before ShowDialog, because ShowDialog does not return until
            // the dialog closes. The modal loop still pumps messages, so the ticks keep arriving
            // while the dialog is open.
            if (topMost)
            {
                setupFocusTimer(dialogBox);
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, Icon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusImage = icon;
            dialogBox.TopMost = topMost;
            dialogBox.DefaultSelectedButton = defaultSelectedButton;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            if (topMost)
            {
                setupFocusTimer(dialogBox);
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;
            dialogBox.DefaultSelectedButton = defaultSelectedButton;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;
            dialogBox.TopMost = topMost;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            if (topMost)
            {
                setupFocusTimer(dialogBox);
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;
            dialogBox.TopMost = topMost;
            dialogBox.DefaultSelectedButton = defaultSelectedButton;

            // CenterParent use to center the GenericDialog only to the Owner
            // owner can be a modal dialog (Alt+Tab will hide Parent)
            // owner can be a non-modal dialog (Alt+Tab bring parent and child to Front)
            // owner can be a non-View (MsgBox)
            if (owner != null)
            {
                BaseFormView ownerView = owner as BaseFormView;

                if (ownerView != null)
                {
                    ownerView.BringToFront();
                }

                dialogBox.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            if (topMost)
            {
                setupFocusTimer(dialogBox);
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost, Screen screen)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;
            dialogBox.TopMost = topMost;

            // With a screen given, the dialog is centred on that screen's working area, and the
            // owner is used only for ownership. Example: working area X=1920, width 1280, dialog
            // width 400 gives x = (1280-400)/2 + 1920 = 2360.
            if (screen != null)
            {
                // Manual is needed; otherwise the form would ignore Location and apply its own
                // start position.
                dialogBox.StartPosition = FormStartPosition.Manual;
                // Integer division rounds down, so an odd leftover puts the dialog one pixel left
                // of true centre. If the dialog is wider than the working area, x lands left of
                // the area's edge.
                int x = (screen.WorkingArea.Width - dialogBox.Width) / 2 + screen.WorkingArea.X;
                int y = (screen.WorkingArea.Height - dialogBox.Height) / 2 + screen.WorkingArea.Y;
                dialogBox.Location = new Point(x, y);
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            if (topMost)
            {
                setupFocusTimer(dialogBox);
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, string checkBoxText, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost, Screen screen)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            // Only this overload and its ShowAndContinue counterpart set the check box text.
            dialogBox.CheckBoxText = checkBoxText;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;
            dialogBox.TopMost = topMost;

            if (screen != null)
            {
                dialogBox.StartPosition = FormStartPosition.Manual;
                int x = (screen.WorkingArea.Width - dialogBox.Width) / 2 + screen.WorkingArea.X;
                int y = (screen.WorkingArea.Height - dialogBox.Height) / 2 + screen.WorkingArea.Y;
                dialogBox.Location = new Point(x, y);
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            if (topMost)
            {
                setupFocusTimer(dialogBox);
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        private static GenericDialogResult PrivateShow(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon, bool topMost, Screen screen)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;
            dialogBox.TopMost = topMost;
            dialogBox.DefaultSelectedButton = defaultSelectedButton;

            if (screen != null)
            {
                dialogBox.StartPosition = FormStartPosition.Manual;
                int x = (screen.WorkingArea.Width - dialogBox.Width) / 2 + screen.WorkingArea.X;
                int y = (screen.WorkingArea.Height - dialogBox.Height) / 2 + screen.WorkingArea.Y;
                dialogBox.Location = new Point(x, y);
            }
            else
            {
                dialogBox.StartPosition = FormStartPosition.CenterScreen;
            }

            if (topMost)
            {
                setupFocusTimer(dialogBox);
            }

            dialogBox.ShowDialog(owner);

            GenericDialogResult result = dialogBox.Result;
            dialogBox.Dispose();
            return result;
        }

        #endregion

        #region PressAndContinue - Related

        /// <summary>
        /// This method shows the generic dialog box and continue other actions
        /// Text = "User input is not valid."
        /// Caption = "Invalid Field Entry"
        /// Buttons = Retry, Cancel
        /// Icon = Validation Error
        /// </summary>
        public void ShowAndContinue(IWin32Window owner)
        {
            // The modeless path never starts the focus timer, even when topMost is true.
            PrivateShowAndContinue(owner, LR.GetString("LR_INVALID_FIELD_ENTRY_DESCRIPTION"),
                                           LR.GetString("LR_INVALID_FIELD_ENTRY"),
                                           GenericDialogButtons.RetryCancel,
                                           ImpaxGraphics.GetIcon("ICON_ValidationError.ico"), false);
        }

        public void ShowAndContinue(IWin32Window owner, string text)
        {
            PrivateShowAndContinue(owner, text, "", GenericDialogButtons.OK, (Icon)null, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption)
        {
            PrivateShowAndContinue(owner, text, caption, GenericDialogButtons.OK, (Icon)null, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, (Icon)null, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, defaultSelectedButton, (Icon)null, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, Icon icon)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, icon, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, Icon icon)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, defaultSelectedButton, icon, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, icon, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, defaultSelectedButton, icon, false);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, icon, topMost);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon, bool topMost)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, defaultSelectedButton, icon, topMost);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, Icon icon, bool topMost)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, icon, topMost);
        }

        public void ShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, Icon icon, bool topMost)
        {
            PrivateShowAndContinue(owner, text, caption, buttons, defaultSelectedButton, icon, topMost);
        }
        
        public void ShowAndContinue(IWin32Window owner, string text, string caption, string checkBoxText, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            PrivateShowAndContinue(owner, text, caption, checkBoxText, buttons, icon, topMost);
        }

        // Private Methods        
        private void PrivateShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, Icon icon, bool topMost)
        {
            // A new dialog is made per call, so one instance can have several modeless dialogs
            // open at once. All of them report through the same Result event and the same context.
            GenericDialogBox dialogBox = new GenericDialogBox();

            // Subscribing before Show makes sure no answer is raised before the handler is
            // attached.
            dialogBox.ResultEvent += new GenericDialogBox.ResultDelegate(dialogBox_Result);
            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusImage = icon;

            // With no owner, the location is left as the dialog sets it.
            if (owner != null)
            {
                centreDialog(dialogBox, owner);
            }

            // TopMost is applied before Show so the window opens above others.
            dialogBox.TopMost = topMost;
            // Show returns at once and the answer arrives later through dialogBox_Result.
            dialogBox.Show();
        }

        private void PrivateShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, Icon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.ResultEvent += new GenericDialogBox.ResultDelegate(dialogBox_Result);
            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusImage = icon;
            dialogBox.DefaultSelectedButton = defaultSelectedButton;

            if (owner != null)
            {
                centreDialog(dialogBox, owner);
            }

            dialogBox.TopMost = topMost;
            dialogBox.Show();
        }

        private void PrivateShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.ResultEvent += new GenericDialogBox.ResultDelegate(dialogBox_Result);
            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;

            if (owner != null)
            {
                centreDialog(dialogBox, owner);
            }

            dialogBox.TopMost = topMost;
            dialogBox.Show();
        }

        private void PrivateShowAndContinue(IWin32Window owner, string text, string caption, GenericDialogButtons buttons, GenericDialogButtonDefault defaultSelectedButton, MessageBoxIcon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.ResultEvent += new GenericDialogBox.ResultDelegate(dialogBox_Result);
            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;
            dialogBox.DefaultSelectedButton = defaultSelectedButton;

            if (owner != null)
            {
                centreDialog(dialogBox, owner);
            }

            dialogBox.TopMost = topMost;
            dialogBox.Show();
        }

        private void PrivateShowAndContinue(IWin32Window owner, string text, string caption, string checkBoxText, GenericDialogButtons buttons, MessageBoxIcon icon, bool topMost)
        {
            GenericDialogBox dialogBox = new GenericDialogBox();

            dialogBox.ResultEvent += new GenericDialogBox.ResultDelegate(dialogBox_Result);
            dialogBox.Message = text;
            dialogBox.Caption = caption;
            dialogBox.CheckBoxText = checkBoxText;
            dialogBox.Buttons = buttons;
            dialogBox.StatusMessageBoxIcon = icon;

            if (owner != null)
            {
                centreDialog(dialogBox, owner);
            }

            dialogBox.TopMost = topMost;
            dialogBox.Show();
        }

        /// <summary>
        /// Centres the dialog on the working area of the screen that holds the owner's window, not
        /// on the owner itself. Example: working area 0,0 1920x1040 with a 400x200 dialog gives
        /// (760, 420). This reads owner.Handle, so owner must not be null.
        /// </summary>
        private void centreDialog(GenericDialogBox dialog, IWin32Window owner)
        {
            Screen screen = Screen.FromHandle(owner.Handle);
            int x = (screen.WorkingArea.Width - dialog.Width) / 2 + screen.WorkingArea.X;
            int y = (screen.WorkingArea.Height - dialog.Height) / 2 + screen.WorkingArea.Y;
            dialog.Location = new Point(x, y);
        }

        /// <summary>
        /// Stops the shared focus timer whenever any modeless dialog answers, then forwards the
        /// answer together with this instance's context. When nobody has subscribed, the answer is
        /// dropped.
        /// </summary>
        private void dialogBox_Result(GenericDialogResult result)
        {
            focusTimer.Stop();

            if (dialogResultDelegate != null)
            {
                dialogResultDelegate(result, context);
            }
        }
        #endregion
       
        /// <summary>
        /// The accessors are lock-free, so handlers can be added or removed from any thread.
        /// </summary>
        public event ResultDelegate Result
        {
            add
            {
                // Take a snapshot, build the combined delegate from it, and publish it only if the
                // field still holds that snapshot. If another thread changed the field in the
                // meantime, CompareExchange returns the newer value and the loop retries with it.
                // Delegates are immutable, so a handler that is being invoked sees a consistent
                // list.
                ResultDelegate incomingDialogResultDelegate = dialogResultDelegate;
                ResultDelegate assumedDialogResultDelegate;
                do
                {
                    assumedDialogResultDelegate = incomingDialogResultDelegate;
                    ResultDelegate combinedDialogResultDelegate = (ResultDelegate)Delegate.Combine(assumedDialogResultDelegate, value);
                    incomingDialogResultDelegate = System.Threading.Interlocked.CompareExchange
                    <ResultDelegate>(ref dialogResultDelegate, combinedDialogResultDelegate, assumedDialogResultDelegate);
                } while ((object)incomingDialogResultDelegate != (object)assumedDialogResultDelegate);
            }
            remove
            {
                ResultDelegate incomingDialogResultDelegate = dialogResultDelegate;
                ResultDelegate assumedDialogResultDelegate;
                do
                {
                    assumedDialogResultDelegate = incomingDialogResultDelegate;
                    // Delegate.Remove drops the last matching handler, and the result is null once
                    // no handler is left.
                    ResultDelegate removedDialogResultDelegate = (ResultDelegate)Delegate.Remove(assumedDialogResultDelegate, value);
                    incomingDialogResultDelegate = System.Threading.Interlocked.CompareExchange
                    <ResultDelegate>(ref dialogResultDelegate, removedDialogResultDelegate, assumedDialogResultDelegate);
                } while ((object)incomingDialogResultDelegate != (object)assumedDialogResultDelegate);
            }
        }

        /// <summary>
        /// Holds only the most recent top-most dialog. Showing another top-most dialog replaces it,
        /// so the earlier one no longer gets focus ticks.
        /// </summary>
        private static GenericDialogBox focusDialog;

        private static void setupFocusTimer(GenericDialogBox dialogBox)
        {
            // The dialog is stored before Start so the first tick already targets it.
            focusDialog = dialogBox;
            // Removing before adding keeps exactly one tick handler, however many times a top-most
            // dialog has been shown. Otherwise each call would add another Focus call per tick.
            focusTimer.Tick -= new EventHandler(OnFocusTimerEvent);
            focusTimer.Tick += new EventHandler(OnFocusTimerEvent);
            // Focus is reapplied every 500 ms while the timer runs.
            focusTimer.Interval = 500;
            focusTimer.Start();
        }

        private static void OnFocusTimerEvent(Object source, EventArgs eventArgs)
        {
            // Before any top-most dialog has been shown, focusDialog is null and a tick does
            // nothing.
            if (focusDialog != null)
            {
                focusDialog.Focus();
            }
        }

        /// <summary>
        /// Returns true only when the latest top-most dialog is still visible and its message
        /// equals text under case-sensitive ordinal comparison. This lets a caller skip showing the
        /// same message twice. Before any top-most dialog has been shown it returns false.
        /// </summary>
        public static bool IsMessageAlreadyOnFocus(string text)
        {
            return (focusDialog != null && focusDialog.Message.Equals(text) && focusDialog.Visible);
        }
    }
}
