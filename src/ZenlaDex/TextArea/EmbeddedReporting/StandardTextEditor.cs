/*
 * A modal WinForms dialog for creating, copying or editing a standard text, or creating a folder
 * of them. Initialize must run before SetReport because it sets the edit mode that SetReport
 * reads. SetCodes, SetLanguageData, SetParent and then SetText or SetReport fill in the data, and
 * DoShow shows the dialog. OK checks that the code is unique against the list from SetCodes. It
 * then saves the Word document through a temporary file into bytes, builds or updates a
 * StandardReport, and passes it to the TaskData cache. Cancel deactivates Word and closes without
 * saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// The dialog that creates, copies or edits a standard text (or creates a folder of standard texts):
    /// its code, name, voice command and phonetics, and its text in a Word document. OK stores it in the
    /// standard text cache (and so on the server); StandardTextErrorCreate tells when that failed.
    /// </summary>
    public class StandardTextEditor : Form, IStandardTextEditor
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(StandardTextEditor));

        /// <summary>
        /// Set in Initialize. It decides whether there is a document, whether SetReport clears the
        /// code, and whether OK updates the given object or builds a new one.
        /// </summary>
        protected StandardReportEditMode standardReportEditMode;
        protected TypedOrOnlineController typedOrOnlineController;
        /// <summary>
        /// The standard text passed to SetReport. Its Code lets an edit keep its own code without
        /// failing the uniqueness check.
        /// </summary>
        protected StandardReport oriStdr;
        /// <summary>
        /// After SetReport this is the same object as oriStdr, so in Edit mode OK changes the
        /// caller's object in place. In all other modes OK replaces it with a new object.
        /// </summary>
        protected StandardReport reportToSave;
        /// <summary>
        /// Used only when a new StandardReport is built; an edit keeps the original's Parent.
        /// </summary>
        protected int parent;
        /// <summary>
        /// Starts empty, so OK works even if SetCodes is never called.
        /// </summary>
        private List<string> codes = new List<string>();

        protected Panel panelStandardEditor;
        protected Panel panelWordContainer;
        protected WinWordControl standardTextWordControl;
        protected Label code;
        protected TextBox codeField;
        protected Label name;
        protected TextBox nameField;
        protected Label voiceCommand;
        protected TextBox voiceCommandField;
        protected TextBox txtPrefix;
        protected TextBox txtSuffix;
        protected Label phonetic;
        protected TextBox phoneticField;
        protected Label location;
        protected Label locationInsertion;
        protected CooperButton okButton;
        protected CooperButton cancelButton;
        protected ErrorProvider errorProvider;

        public StandardTextEditor()
        {
            InitializeComponent();
        }

        /// <summary>The language of the standard text (its LanguageId).</summary>
        protected int CurrentLanguageId { get; set; }

        /// <summary>True when saving the standard text failed.</summary>
        public bool StandardTextErrorCreate { get; private set; }

        public virtual bool Initialize(StandardReportEditMode standardReportEditMode, TypedOrOnlineController typedOrOnlineController, string location)
        {
            this.standardReportEditMode = standardReportEditMode;
            this.typedOrOnlineController = typedOrOnlineController;
            locationInsertion.Text = location;
            // A folder has no document: the Word panel is hidden and the voice command and
            // phonetic fields are disabled.
            bool isFolder = standardReportEditMode == StandardReportEditMode.NewFolder;
            panelWordContainer.Visible = !isFolder;
            voiceCommandField.Enabled = phoneticField.Enabled = !isFolder;
            // NewFolder picks the folder title and Edit the edit title; every other mode, Copy
            // included, gets the title for a new text.
            Text = LR.GetString(isFolder ? "LR_STANDARD_TEXT_NEW_FOLDER" : standardReportEditMode == StandardReportEditMode.Edit ? "LR_STANDARD_TEXT_EDIT" : "LR_STANDARD_TEXT_NEW");
            if (!isFolder)
            {
                standardTextWordControl.NewDocument();
            }
            return true;
        }

        public void DoShow()
        {
            // ShowDialog blocks until the dialog closes and its result is not used; callers read
            // StandardTextErrorCreate afterwards.
            ShowDialog();
        }

        /// <summary>The codes in use; a new standard text must not take one of them.</summary>
        public void SetCodes(List<string> codes)
        {
            // A null list becomes an empty one, so the Contains calls in okButton_Click never meet
            // null.
            this.codes = codes ?? new List<string>();
        }

        public void SetLanguageData(int currentLanguageId, string prefix, string suffix)
        {
            CurrentLanguageId = currentLanguageId;
            // These read-only boxes show the language's prefix and suffix on either side of the
            // voice command field.
            txtPrefix.Text = prefix;
            txtSuffix.Text = suffix;
        }

        /// <summary>A new standard text starts with the text given (the selection of the report).</summary>
        public virtual bool SetText(string textToSet)
        {
            // This replaces any document already open with a fresh one; a null text inserts an
            // empty string.
            standardTextWordControl.NewDocument();
            standardTextWordControl.InsertText(textToSet ?? string.Empty);
            return true;
        }

        /// <summary>Shows the standard text given: its fields and, unless it is a folder, its text.</summary>
        public virtual bool SetReport(StandardReport stdr)
        {
            oriStdr = stdr;
            reportToSave = stdr;
            codeField.Text = stdr.Code;
            nameField.Text = stdr.Name;
            voiceCommandField.Text = stdr.Spoken;
            phoneticField.Text = stdr.Phonetic;
            // A copy starts with no code, and OK refuses an empty code, so the user has to enter
            // one.
            if (standardReportEditMode == StandardReportEditMode.Copy)
            {
                codeField.Text = string.Empty;
            }
            // Word loads from a file, so the stored bytes are written to a temporary .DOC with a
            // unique name. A folder, or a text with null bytes, keeps the document that Initialize
            // opened.
            if (!stdr.IsGroup && stdr.Text != null)
            {
                string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".DOC");
                File.WriteAllBytes(fileName, stdr.Text);
                standardTextWordControl.LoadDocument(fileName);
            }
            return true;
        }

        public void SetParent(int parentKey)
        {
            parent = parentKey;
        }

        protected virtual void cancelButton_Click(object sender, EventArgs e)
        {
            // Word is deactivated before the form closes, as on the save path.
            standardTextWordControl.DeActivate();
            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The code is checked after trimming. An empty code is always refused. In new, copy
            // and folder modes any code already in the list is refused. In Edit mode a code is
            // refused only if it differs from the original and is in the list. For example,
            // keeping "ABD" passes, while changing it to "CHEST" fails when "CHEST" is in the
            // list.
            if (string.IsNullOrEmpty(codeField.Text.Trim()) ||
                (standardReportEditMode != StandardReportEditMode.Edit && codes.Contains(codeField.Text.Trim())) ||
                (standardReportEditMode == StandardReportEditMode.Edit && oriStdr != null && codeField.Text.Trim() != oriStdr.Code && codes.Contains(codeField.Text.Trim())))
            {
                // The dialog stays open with the error shown beside the code field.
                errorProvider.SetError(codeField, LR.GetString("LR_STANDARD_TEXT_CODE_NOT_UNIQUE"));
                return;
            }
            errorProvider.SetError(codeField, string.Empty);
            // SaveStandardReport closes the dialog whether or not the save succeeded; only a false
            // result sets the error flag.
            if (!SaveStandardReport())
            {
                StandardTextErrorCreate = true;
            }
        }

        /// <summary>
        /// Stores the standard text: the Word document's bytes (unless it is a folder) with the fields of the
        /// dialog, as a new standard text or over the one edited; then closes the dialog.
        /// </summary>
        protected virtual bool SaveStandardReport()
        {
            try
            {
                byte[] reportBytes = null;
                // Only a text that has a document is saved to bytes: neither a new folder nor an
                // edited group. Otherwise Text is stored as null.
                if (standardReportEditMode != StandardReportEditMode.NewFolder && (oriStdr == null || !oriStdr.IsGroup))
                {
                    string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".DOC");
                    // Word writes the temporary file first, and only then are its bytes read and
                    // the file deleted.
                    standardTextWordControl.SaveDocument(fileName);
                    standardTextWordControl.DeActivate();
                    reportBytes = File.ReadAllBytes(fileName);
                    File.Delete(fileName);
                }
                // Edit overwrites the fields on the same object, as typed in the boxes and without
                // trimming. IsGroup, Parent and DataType stay as they were.
                if (standardReportEditMode == StandardReportEditMode.Edit && reportToSave != null)
                {
                    reportToSave.Text = reportBytes;
                    reportToSave.Code = codeField.Text;
                    reportToSave.Name = nameField.Text;
                    reportToSave.Spoken = voiceCommandField.Text;
                    reportToSave.Phonetic = phoneticField.Text;
                    reportToSave.LanguageId = CurrentLanguageId;
                }
                else
                {
                    // New, copy and folder modes all build a new object with DataType "W" and the
                    // parent key from SetParent. A copy therefore does not take over the
                    // original's parent.
                    reportToSave = new StandardReport
                    {
                        IsGroup = standardReportEditMode == StandardReportEditMode.NewFolder,
                        Code = codeField.Text,
                        DataType = "W",
                        Name = nameField.Text,
                        Parent = parent,
                        Text = reportBytes,
                        Phonetic = phoneticField.Text,
                        LanguageId = CurrentLanguageId,
                        Spoken = voiceCommandField.Text
                    };
                }
                // The cache's result becomes the return value, but the dialog closes either way.
                bool saved = TaskData.Instance.UpdateStandardReportCache(reportToSave);
                Close();
                return saved;
            }
            catch (Exception e)
            {
                // Any exception, from the file, Word or the cache, is logged and the dialog still
                // closes; returning false sets StandardTextErrorCreate.
                Log.Error("Error in StandardTextEditor", e);
                Close();
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The Word control and the error provider are disposed only on an explicit Dispose,
            // not from the finalizer.
            if (disposing && standardTextWordControl != null)
            {
                standardTextWordControl.Dispose();
            }
            if (disposing && errorProvider != null)
            {
                errorProvider.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the dialog in fixed pixel positions. The cancel lambda calls the virtual
        /// cancelButton_Click, so a subclass override runs, and OK is the AcceptButton, so Enter
        /// triggers the uniqueness check.
        /// </summary>
        private void InitializeComponent()
        {
            panelStandardEditor = new Panel();
            panelWordContainer = new Panel();
            standardTextWordControl = new WinWordControl();
            code = new Label();
            codeField = new TextBox();
            name = new Label();
            nameField = new TextBox();
            voiceCommand = new Label();
            voiceCommandField = new TextBox();
            txtPrefix = new TextBox();
            txtSuffix = new TextBox();
            phonetic = new Label();
            phoneticField = new TextBox();
            location = new Label();
            locationInsertion = new Label();
            okButton = new CooperButton();
            cancelButton = new CooperButton();
            errorProvider = new ErrorProvider();
            panelStandardEditor.SuspendLayout();
            panelWordContainer.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();

            SetLabel(location, "Location", 3, 10);
            SetLabel(locationInsertion, "", 116, 10);
            locationInsertion.Size = new System.Drawing.Size(600, 17);
            SetLabel(code, "Code", 3, 40);
            codeField.SetBounds(116, 37, 189, 25);
            SetLabel(name, "Name", 3, 70);
            nameField.SetBounds(116, 67, 380, 25);
            SetLabel(voiceCommand, "Voice command", 3, 100);
            txtPrefix.SetBounds(116, 97, 80, 25);
            txtPrefix.ReadOnly = true;
            voiceCommandField.SetBounds(200, 97, 300, 25);
            txtSuffix.SetBounds(505, 97, 80, 25);
            txtSuffix.ReadOnly = true;
            SetLabel(phonetic, "Phonetic", 3, 130);
            phoneticField.SetBounds(116, 127, 260, 25);
            panelWordContainer.SetBounds(3, 160, 863, 315);
            panelWordContainer.Controls.Add(standardTextWordControl);
            standardTextWordControl.Dock = DockStyle.Fill;
            panelStandardEditor.SetBounds(12, 12, 869, 606);
            panelStandardEditor.Controls.AddRange(new Control[] { location, locationInsertion, code, codeField, name, nameField, voiceCommand, txtPrefix, voiceCommandField, txtSuffix, phonetic, phoneticField, panelWordContainer });
            okButton.Text = "OK";
            okButton.SetBounds(725, 624, 75, 23);
            okButton.Click += okButton_Click;
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(807, 624, 75, 23);
            cancelButton.Click += (sender, e) => cancelButton_Click(sender, e);
            errorProvider.ContainerControl = this;
            ClientSize = new System.Drawing.Size(894, 659);
            Controls.Add(panelStandardEditor);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "StandardTextEditor";

            panelWordContainer.ResumeLayout(false);
            panelStandardEditor.ResumeLayout(false);
            panelStandardEditor.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// AutoSize sizes each label to its text, so only its position is given here.
        /// </summary>
        private static void SetLabel(Label label, string text, int x, int y)
        {
            label.Text = text;
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(x, y);
        }
    }
}
