/*
 * Shows a modal dialog that offers two ways to sync the speech profile: sync only, or delete and
 * then sync. The caller gets the choice back as a SyncOption. The constructor localizes both radio
 * buttons and adds balloon tips. If the interactive facade has no user name, it forces the delete
 * option. Callers use the ShowDialog overload with an out parameter, which reads the radio buttons
 * after the modal loop ends. OK closes the dialog with DialogResult.OK, and Cancel uses the
 * DialogResult and CancelButton set in the designer.
 */
#region Using Directives

using System;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

using System.Windows.Forms;


#endregion

namespace ZenlaDex.TextArea.EmbeddedReporting.SyncProfiles
{
    internal class SyncProfileOptionsDialog : BaseFormView
    {
        public SyncProfileOptionsDialog()
        {
            InitializeComponent();

            // Label texts are replaced with localized strings after the designer has set its
            // English defaults.
            sync.Text = LR.GetString("LR_SYNC_SPEECH_PROFILE");
            deleteSync.Text = LR.GetString("LR_CLEAN_SYNC_SPEECH_PROFILE");

            tipHelper = new CustomToolTip(ToolTipType.Normal);
            // Reading Handle forces the native window handle to be created before the balloon text
            // is attached.
            tipHelper.SetBalloonText(sync, sync.Handle, LR.GetString("LR_SYNC_SPEECH_PROFILE_INFO"));
            tipHelper.SetBalloonText(deleteSync, deleteSync.Handle, LR.GetString("LR_CLEAN_SYNC_SPEECH_PROFILE_INFO"));

            // Plain sync is disabled when there is no user name, which leaves only the
            // delete-and-sync choice usable.
            sync.Enabled = !string.IsNullOrEmpty(Interactive.FacadeInteractive.Instance().UserName);
            if (!sync.Enabled)
            {
                // Both radio buttons share the form as their container, so checking deleteSync
                // unchecks sync. The dialog therefore never opens with the disabled choice
                // selected.
                deleteSync.Checked = true;
            }
        }

        /// <summary>
        /// The option is read after the modal dialog closes, so it is filled even on Cancel and
        /// callers must check the result first.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, out SyncOption chosenSyncOption)
        {
            // The base ShowDialog blocks until the form closes through OK, Cancel, Escape or the
            // close box.
            var result = ShowDialog(owner);
            chosenSyncOption = GetChosenSyncOption();
            return result;
        }

        private SyncOption GetChosenSyncOption()
        {
            // Any state other than sync checked, including neither radio button checked, maps to
            // DeleteAndSync.
            return !sync.Checked ? SyncOption.DeleteAndSync : SyncOption.SyncOnly;
        }

        /// <summary>
        /// The designer gives the OK button no DialogResult, so this handler sets one before
        /// closing.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.deleteSync = new System.Windows.Forms.RadioButton();
            this.sync = new System.Windows.Forms.RadioButton();
            this.cancel = new CooperButton();
            this.ok = new CooperButton();
            this.SuspendLayout();
            // 
            // deleteSync
            // 
            this.deleteSync.AutoSize = true;
            this.deleteSync.Location = new System.Drawing.Point(19, 44);
            this.deleteSync.Name = "deleteSync";
            this.deleteSync.Size = new System.Drawing.Size(138, 17);
            this.deleteSync.TabIndex = 1;
            this.deleteSync.TabStop = true;
            this.deleteSync.Text = "Delete and Synchronize";
            this.deleteSync.UseVisualStyleBackColor = true;
            // 
            // sync
            // 
            this.sync.AutoSize = true;
            this.sync.Checked = true;
            this.sync.Location = new System.Drawing.Point(19, 12);
            this.sync.Name = "sync";
            this.sync.Size = new System.Drawing.Size(83, 17);
            this.sync.TabIndex = 0;
            this.sync.TabStop = true;
            this.sync.Text = "Synchronize";
            this.sync.UseVisualStyleBackColor = true;
            // 
            // cancel
            // 
            this.cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(273, 91);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 1;
            this.cancel.Text = "Cancel";
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // ok
            // 
            this.ok.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ok.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.ok.Location = new System.Drawing.Point(192, 91);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 2;
            this.ok.Text = "Ok";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // SyncProfileOptionsDialog
            // 
            this.AcceptButton = this.ok;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(360, 126);
            this.Controls.Add(this.sync);
            this.Controls.Add(this.deleteSync);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.cancel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncProfileOptionsDialog";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SyncProfileOptionsDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private members

        private System.ComponentModel.IContainer components;
        private CustomToolTip tipHelper;
        private RadioButton deleteSync;
        /// <summary>
        /// The designer checks sync at start, so SyncOnly is the default answer unless the
        /// constructor switches to deleteSync.
        /// </summary>
        private RadioButton sync;
        private CooperButton cancel;
        private CooperButton ok;

        #endregion
    }
}
