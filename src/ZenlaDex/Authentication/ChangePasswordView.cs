/*
 * A password-change dialog that collects the old password and a new one typed twice, then raises
 * changePasswordEvent with the old and new text. A caller sets UserName, UserId, ChangePWMessage
 * and MustChangePW, then calls Initialize to write the localized label text. The OK button stays
 * enabled only while all three boxes hold text. Enter and Esc are routed through form-level and
 * per-box key handlers to the same click handlers the buttons use. ChangePWView_Layout stacks the
 * controls in one column, and it runs again whenever the error label's text changes so the message
 * area opens above the fields.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using log4net;

namespace ZenlaDex.Authentication
{
   public class ChangePasswordView : BaseFormView
   {
      private System.Windows.Forms.TextBox newPWText;
      private System.Windows.Forms.TextBox retypePWText;
      private System.Windows.Forms.Button changePWButton;
      private System.Windows.Forms.Label errorMessageLabel;
      private System.Windows.Forms.Button cancelButton;
      private System.Windows.Forms.Label oldPWLabel;
      private System.Windows.Forms.Label userNameLabel;
      private System.Windows.Forms.Label userIdLabel;
      private System.Windows.Forms.TextBox oldPWText;
      private System.Windows.Forms.Label newPWLabel;
      private System.Windows.Forms.Label confirmPWLabel;

      /// <summary>
      /// Raised by changePWButton_Click only after all three boxes are non-empty and the two new
      /// entries match; the arguments are the raw text of oldPWText and newPWText.
      /// </summary>
      internal delegate void ChangePasswordEvent (object sender, string oldPassword, string newPassword);
      internal event ChangePasswordEvent changePasswordEvent;
      
      /// <summary>
      /// Raised by cancelButton_Click just before the form closes, and only when MustChangePW is
      /// true.
      /// </summary>
      public delegate void MandatoryChangePWCancelEvent();
      public event MandatoryChangePWCancelEvent mandatoryChangePWCancelEvent;

      private static readonly ILog log = log4net.LogManager.GetLogger("ZenlaDex.Authentication.ChangePasswordView");
      /// <summary>
      /// Set while changePasswordEvent handlers run, so a nested click during that call returns
      /// early instead of raising the event a second time.
      /// </summary>
      private bool changingPW = false;

      private String userName = null;
      public String UserName { get { return userName; } set { userName = value; } }
      private String userId = null;
      public String UserId { get { return userId; } set { userId = value; } }
      /// <summary>
      /// Shown once by Initialize in errorMessageLabel and then reset to empty, so a later
      /// Initialize shows no message unless this is set again.
      /// </summary>
      private String changePWMessage = "";
      public String ChangePWMessage { get { return changePWMessage; } set { changePWMessage = value; } }
      /// <summary>
      /// Only decides whether Cancel raises mandatoryChangePWCancelEvent; the form closes either
      /// way.
      /// </summary>
      private bool mustChangePW = false;
      public bool MustChangePW { get { return mustChangePW; } set { mustChangePW = value; } }

      public ChangePasswordView()
      {
         log.Debug("Showing ChangePasswordView");

         InitializeComponent();

         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.BackColor = GuiColors.FormBackColor;
         this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
         this.MinimizeBox = false;
         this.MaximizeBox = false;
         this.FormBorderStyle = FormBorderStyle.FixedDialog;
         this.Text = LR.GetString("LR_CHANGE_PASSWORD");

         this.Font = GuiFonts.NormalRegular(this);

         // KeyPreview lets the form's KeyPress handler see each key before the focused control's
         // handler, which is how Esc and Enter work from any field.
         this.KeyPreview = true;
         this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ChangePasswordView_KeyPress);
         newPWText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(newPWText_KeyPress);
         retypePWText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(retypePWText_KeyPress);
         this.Paint += new PaintEventHandler(ChangePasswordView_Paint);

         {
            // AutoSize lets each label's height follow its localized text, and ChangePWView_Layout
            // stacks the controls using each label's Bottom.
            newPWLabel.AutoSize = true;
            confirmPWLabel.AutoSize = true;
            oldPWLabel.AutoSize = true;
            userNameLabel.AutoSize = true;
            userIdLabel.AutoSize = true;
         }

      }

      /// <summary>
      /// Copies UserName, UserId and ChangePWMessage into the labels once, so set them before
      /// calling; later property changes do not update the display.
      /// </summary>
      public override bool Initialize()
      {
         userNameLabel.Text = LR.GetString("LR_NAME") + ": " + userName;
         userNameLabel.ForeColor = GuiColors.LabelForeColor;
         userIdLabel.Text = LR.GetString("LR_USER_ID") + ": " + userId;
         userIdLabel.ForeColor = GuiColors.LabelForeColor;

         oldPWLabel.Text = LR.GetString("LR_OLD") + ":";
         oldPWLabel.ForeColor = GuiColors.LabelForeColor;
         oldPWText.Focus();
         newPWLabel.Text = LR.GetString("LR_NEW") + ":";
         newPWLabel.ForeColor = GuiColors.LabelForeColor;
         confirmPWLabel.Text = LR.GetString("LR_CONFIRM") + ":";
         confirmPWLabel.ForeColor = GuiColors.LabelForeColor;
         changePWButton.Text = LR.GetString("LR_OK");
         changePWButton.BackColor = GuiColors.ButtonBackColor;
         changePWButton.ForeColor = GuiColors.ButtonForeColor;
         // The button starts disabled, and the three TextChanged handlers enable it only once
         // every box is non-empty.
         changePWButton.Enabled = false;
         GuiUtilities.SizeButton(this, changePWButton);

         cancelButton.Text = LR.GetString("LR_CANCEL");
         cancelButton.BackColor = GuiColors.ButtonBackColor;
         cancelButton.ForeColor = GuiColors.ButtonForeColor;
         GuiUtilities.SizeButton(this, cancelButton);

         errorMessageLabel.Text = changePWMessage;
         // The message box spans the client width at a fixed height of 40, so a long message wraps
         // inside that box.
         errorMessageLabel.Size = new Size(ClientSize.Width, 40);
         changePWMessage = "";
         errorMessageLabel.ForeColor = GuiColors.LabelForeColor;

         return true;
      }

      private void ChangePasswordView_KeyPress(object sender, KeyPressEventArgs e)
      {
         // Esc cancels the same way as the Cancel button.
         if (e.KeyChar == (char)27) // ESC
         { cancelButton_Click(this, null); }
         // Enter submits only from controls other than the two new-password boxes and Cancel,
         // because those boxes have their own Enter handlers. For example, Enter in oldPWText
         // calls changePWButton_Click directly, which then runs its own field checks.
         if (e.KeyChar == (char)13 && ActiveControl != newPWText && ActiveControl != retypePWText &&
            ActiveControl != cancelButton) // CR
         { changePWButton_Click(this, null); }
      }

      /// <summary>
      /// Enter here moves focus to the confirmation box instead of submitting, and Handled keeps
      /// the key out of the text box.
      /// </summary>
      private void newPWText_KeyPress(object sender, KeyPressEventArgs e)
      {
         if (e.KeyChar == (char)13) // CR
         {
            retypePWText.Focus();
            e.Handled = true;
         }
      }

      private void retypePWText_KeyPress(object sender, KeyPressEventArgs e)
      {
         if (e.KeyChar == (char)13) // CR
         {
            // Enter submits only when both new boxes have text; otherwise the key passes through
            // and nothing happens. The old password is checked inside changePWButton_Click.
            if ((newPWText.Text.Length > 0) &&
               (retypePWText.Text.Length > 0))
            {
               changePWButton_Click(this, null); // Fire changePWButton event
               e.Handled = true;
            }
         }
      }

      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
      }

      #region Generated Designer Code
      private void InitializeComponent()
      {
         this.newPWLabel = new System.Windows.Forms.Label();
         this.confirmPWLabel = new System.Windows.Forms.Label();
         this.newPWText = new System.Windows.Forms.TextBox();
         this.retypePWText = new System.Windows.Forms.TextBox();
         this.changePWButton = new System.Windows.Forms.Button();
         this.errorMessageLabel = new System.Windows.Forms.Label();
         this.cancelButton = new System.Windows.Forms.Button();
         this.oldPWText = new System.Windows.Forms.TextBox();
         this.oldPWLabel = new System.Windows.Forms.Label();
         this.userNameLabel = new System.Windows.Forms.Label();
         this.userIdLabel = new System.Windows.Forms.Label();
         this.SuspendLayout();
         //
         // newPWLabel
         //
         this.newPWLabel.Location = new System.Drawing.Point(76, 406);
         this.newPWLabel.Name = "newPWLabel";
         this.newPWLabel.Size = new System.Drawing.Size(368, 37);
         this.newPWLabel.TabIndex = 9;
         this.newPWLabel.Text = "newPWLabel";
         //
         // confirmPWLabel
         //
         this.confirmPWLabel.Location = new System.Drawing.Point(76, 522);
         this.confirmPWLabel.Name = "confirmPWLabel";
         this.confirmPWLabel.Size = new System.Drawing.Size(356, 40);
         this.confirmPWLabel.TabIndex = 8;
         this.confirmPWLabel.Text = "confirmPWLabel";
         //
         // newPWText
         //
         this.newPWText.Location = new System.Drawing.Point(65, 457);
         this.newPWText.Name = "newPWText";
         this.newPWText.PasswordChar = '*';
         this.newPWText.Size = new System.Drawing.Size(279, 24);
         this.newPWText.TabIndex = 2;
         this.newPWText.Text = "";
         this.newPWText.TextChanged += new System.EventHandler(this.newPWText_TextChanged);
         //
         // retypePWText
         //
         this.retypePWText.Location = new System.Drawing.Point(65, 577);
         this.retypePWText.Name = "retypePWText";
         this.retypePWText.PasswordChar = '*';
         this.retypePWText.Size = new System.Drawing.Size(279, 24);
         this.retypePWText.TabIndex = 3;
         this.retypePWText.Text = "";
         this.retypePWText.TextChanged += new System.EventHandler(this.retypePWText_TextChanged);
         //
         // changePWButton
         //
         this.changePWButton.Enabled = false;
         this.changePWButton.Location = new System.Drawing.Point(203, 653);
         this.changePWButton.Name = "changePWButton";
         this.changePWButton.Size = new System.Drawing.Size(152, 66);
         this.changePWButton.TabIndex = 4;
         this.changePWButton.Text = "changePWButton";
         this.changePWButton.Click += new System.EventHandler(this.changePWButton_Click);
         //
         // errorMessageLabel
         //
         this.errorMessageLabel.Location = new System.Drawing.Point(50, 14);
         this.errorMessageLabel.Name = "errorMessageLabel";
         this.errorMessageLabel.Size = new System.Drawing.Size(648, 52);
         this.errorMessageLabel.TabIndex = 7;
         //
         // cancelButton
         //
         this.cancelButton.Location = new System.Drawing.Point(381, 653);
         this.cancelButton.Name = "cancelButton";
         this.cancelButton.Size = new System.Drawing.Size(152, 66);
         this.cancelButton.TabIndex = 5;
         this.cancelButton.Text = "cancelButton";
         this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
         //
         // oldPWText
         //
         this.oldPWText.Location = new System.Drawing.Point(76, 340);
         this.oldPWText.Name = "oldPWText";
         this.oldPWText.PasswordChar = '*';
         this.oldPWText.Size = new System.Drawing.Size(279, 24);
         this.oldPWText.TabIndex = 1;
         this.oldPWText.Text = "";
         this.oldPWText.TextChanged += new System.EventHandler(this.oldPWText_TextChanged);
         //
         // oldPWLabel
         //
         this.oldPWLabel.Location = new System.Drawing.Point(76, 274);
         this.oldPWLabel.Name = "oldPWLabel";
         this.oldPWLabel.Size = new System.Drawing.Size(343, 52);
         this.oldPWLabel.TabIndex = 2;
         this.oldPWLabel.Text = "oldPWLabel";
         //
         // userNameLabel
         //
         this.userNameLabel.Location = new System.Drawing.Point(76, 91);
         this.userNameLabel.Name = "userNameLabel";
         this.userNameLabel.Size = new System.Drawing.Size(393, 65);
         this.userNameLabel.TabIndex = 1;
         this.userNameLabel.Text = "userNameLabel";
         //
         // userIdLabel
         //
         this.userIdLabel.Location = new System.Drawing.Point(76, 182);
         this.userIdLabel.Name = "userIdLabel";
         this.userIdLabel.Size = new System.Drawing.Size(407, 65);
         this.userIdLabel.TabIndex = 0;
         this.userIdLabel.Text = "userIdLabel";
         //
         // ChangePasswordView
         //
         this.AutoScaleBaseSize = new System.Drawing.Size(7, 17);
         this.ClientSize = new System.Drawing.Size(747, 778);
         this.Controls.Add(this.userIdLabel);
         this.Controls.Add(this.userNameLabel);
         this.Controls.Add(this.oldPWLabel);
         this.Controls.Add(this.oldPWText);
         this.Controls.Add(this.retypePWText);
         this.Controls.Add(this.newPWText);
         this.Controls.Add(this.cancelButton);
         this.Controls.Add(this.errorMessageLabel);
         this.Controls.Add(this.changePWButton);
         this.Controls.Add(this.confirmPWLabel);
         this.Controls.Add(this.newPWLabel);
         this.Location = new System.Drawing.Point(0, 0);
         this.Name = "ChangePasswordView";
         this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ChangePWView_Layout);
         this.ResumeLayout(false);
      }

      /// <summary>
      /// Replaces the designer positions by stacking controls at x=10, each placed from the Bottom
      /// of the one above. With no error text, top is 5 and the user name sits at y=10; with error
      /// text, the message sits at y=10 and the user name goes 10 pixels below the message's
      /// bottom.
      /// </summary>
      private void ChangePWView_Layout(object sender, LayoutEventArgs e)
      {
         int top = 5;

         if (errorMessageLabel.Text.Length > 0)
         {
            errorMessageLabel.Location = new System.Drawing.Point(10, 10);
            top = errorMessageLabel.Bottom + 5;
         }

         userNameLabel.Location = new System.Drawing.Point(10, top + 5);
         userIdLabel.Location = new System.Drawing.Point(10, userNameLabel.Bottom + 10);

         oldPWLabel.Location = new System.Drawing.Point(10, userIdLabel.Bottom + 20);
         oldPWText.Location = new System.Drawing.Point(10, oldPWLabel.Bottom + 5);

         newPWLabel.Location = new System.Drawing.Point(10, oldPWText.Bottom + 10);
         newPWText.Location = new System.Drawing.Point(10, newPWLabel.Bottom + 5);

         confirmPWLabel.Location = new System.Drawing.Point(10, newPWText.Bottom + 10);
         retypePWText.Location = new System.Drawing.Point(10, confirmPWLabel.Bottom + 5);

         // Cancel is right-aligned with the confirmation box and placed one label height below it;
         // OK sits 10 pixels to its left on the same row.
         cancelButton.Location = new System.Drawing.Point(retypePWText.Left + retypePWText.Width - cancelButton.Width, retypePWText.Top +
            retypePWText.Height + confirmPWLabel.Height);
         changePWButton.Location = new System.Drawing.Point(cancelButton.Left - 10 - changePWButton.Width, cancelButton.Top);

         // The form's outer size follows the stacked controls: 40 pixels below the buttons, and 20
         // pixels past the right edge of the old-password box.
         Height = cancelButton.Bottom + 40;
         Width = oldPWText.Left + oldPWText.Width + 20;
      } // ChangePWView_Layout

      #endregion


      private void cancelButton_Click(object sender, EventArgs e)
      {
         // If nobody subscribes, a mandatory cancel simply closes the form.
         if (mustChangePW && mandatoryChangePWCancelEvent != null)
         { mandatoryChangePWCancelEvent(); }
         Close();
      }

      /// <summary>
      /// Fires event
      /// </summary>
      private void changePWButton_Click(object sender, EventArgs e)
      {
         // The check repeats here because Enter from oldPWText reaches this method even while the
         // OK button is disabled.
         if ((newPWText.Text.Length == 0) || (retypePWText.Text.Length == 0) || (oldPWText.Text.Length == 0))
         {
            log.Debug("changePWButton_Click(): One of the text boxes is empty - can't go on");
            errorMessageLabel.Text = LR.GetString("LR_PLEASE_ENSURE_FIELDS_ARE_FILLED_IN");
            errorMessageLabel.ForeColor = GuiColors.LabelForeColor;
            ChangePWView_Layout(this, null);
            return;
         }

         // The two new entries are compared with string.Equals, which is ordinal and
         // case-sensitive.
         if (!newPWText.Text.Equals(retypePWText.Text))
         {
            log.Debug("changePWButton_Click(): newPWText or retypePWText do not match");
            errorMessageLabel.Text = LR.GetString("LR_PLEASE_ENSURE_PASSWORDS_MATCH");
            errorMessageLabel.ForeColor = GuiColors.LabelForeColor;
            ChangePWView_Layout(this, null);
            return;
         }

         if (changingPW)
         {
            log.Debug("changePWButton_Click(): changingPW is true - return");
            return;
         }
         changingPW = true;

         // The button stays disabled after the event returns; only a later TextChanged in any box
         // enables it again.
         changePWButton.Enabled = false;

         log.Debug("changePWButton_Click(): about to raise event for changing the password");

         if (changePasswordEvent != null)
         {
            /* Fire ChangePasswordEvent */
            changePasswordEvent(this, oldPWText.Text, newPWText.Text);
         }

         changingPW = false;
      }

      /// <summary>
      /// The three TextChanged handlers apply the same rule: OK is enabled exactly when all three
      /// boxes are non-empty.
      /// </summary>
      private void oldPWText_TextChanged(object sender, EventArgs e)
      {
         if ((newPWText.Text.Length > 0) && (retypePWText.Text.Length > 0) &&
            (oldPWText.Text.Length > 0))
         {
            changePWButton.Enabled = true;
         }
         else
         {
            changePWButton.Enabled = false;
         }
      }

      private void newPWText_TextChanged(object sender, EventArgs e)
      {
         if ((newPWText.Text.Length > 0) && (retypePWText.Text.Length > 0) &&
            (oldPWText.Text.Length > 0))
         {
            changePWButton.Enabled = true;
         }
         else
         {
            changePWButton.Enabled = false;
         }

      }

      private void retypePWText_TextChanged(object sender, EventArgs e)
      {
         if ((newPWText.Text.Length > 0) && (retypePWText.Text.Length > 0) &&
            (oldPWText.Text.Length > 0))
         {
            changePWButton.Enabled = true;
         }
         else
         {
            changePWButton.Enabled = false;
         }
      }

      /// <summary>
      /// Shows a fixed failure message and reruns the layout so the message area opens above the
      /// fields; the typed text and button state are left unchanged.
      /// </summary>
      public void HandleFailedPasswordChange()
      {
         errorMessageLabel.Text = LR.GetString("LR_CANNOT_CHANGE_PASSWORD");
         errorMessageLabel.ForeColor = GuiColors.LabelForeColor;
         ChangePWView_Layout(this, null);
      }

      /// <summary>
      /// Draws a white 1-pixel separator 8 pixels below the user id label, from its left edge to
      /// the same margin short of the right edge.
      /// </summary>
      private void ChangePasswordView_Paint(object sender, PaintEventArgs e)
      {
         using (Pen p = new Pen(Color.White, 1))
         {
            e.Graphics.DrawLine(p,
               (userIdLabel.Left), 
               userIdLabel.Bottom + 8,
               ClientSize.Width - userIdLabel.Left, 
               userIdLabel.Bottom + 8);
         }
      }
   }

} // Namespace ZenlaDex.Authentication
