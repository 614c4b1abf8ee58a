/*
 * Builds in code a fixed-size dialog for editing a ScriptButton's name, display text, tooltip and
 * script, with a read-only box for compiler messages. The caller sets ScriptValues before
 * Initialize so that LoadData can fill the fields, and wires compileScriptEvent and SaveScript,
 * since the dialog neither compiles nor saves anything itself. Test and OK first copy the fields
 * back into scriptValues and then raise the matching event; ScriptCompiled shows an error list or
 * success, and SaveFailed shows a save error. OnDataModified swaps in another ScriptButton and
 * reloads the fields, and ScriptConfigView_Layout stacks everything in a single column whenever
 * layout runs.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.Scripting.Config
{
	/// <summary>
	/// Dialog for editing and test-compiling a script button.
	/// </summary>
	public class ScriptConfigView : BaseFormView
	{
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger( "ZenlaDex.Scripting.Config.ScriptConfigView" );
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonTest;
		private System.Windows.Forms.Label labelDisplayText;
		private System.Windows.Forms.Label labelErrors;
		private System.Windows.Forms.Label labelScriptName;
		private System.Windows.Forms.Label labelTooltip;
		private System.Windows.Forms.Label labelWizardCode;
		private System.Windows.Forms.RichTextBox textBoxCode;
		/// <summary>
		/// Filled from the form by UpdateScriptValues before either event is raised; LoadData skips
		/// filling when it is null, but Test and OK need it set.
		/// </summary>
		private ZenlaDex.Scripting.ScriptButton scriptValues;
        private System.Windows.Forms.TextBox textBoxDisplayText;
		private System.Windows.Forms.TextBox textBoxErrors;
		private System.Windows.Forms.TextBox textBoxScriptName;
        private System.Windows.Forms.TextBox textBoxTooltip;


        /// <summary>
        /// Raised by Test with the script text only; ScriptCompiled is the method here that shows
        /// the outcome.
        /// </summary>
        public delegate void CompileScriptEventHandler( object sender, string script );
        public delegate void SaveScriptEventHandler( object sender, ScriptButton wizard );


        /// <summary>
        /// Not raised when the script text is empty, so empty input never reaches a handler.
        /// </summary>
        public event CompileScriptEventHandler compileScriptEvent;
        public event SaveScriptEventHandler SaveScript;


        /// <summary>
        /// Creates every control here, so the control fields stay null until it runs; the Layout
        /// handler is attached last, after all controls exist and the buttons are sized.
        /// </summary>
        public override bool Initialize() 
		{
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size( 800, 600 );
			// KeyPreview lets the form see key presses first, so Escape closes the dialog even
			// when a text box has focus.
			KeyPreview = true;
			KeyPress += new KeyPressEventHandler( ScriptConfigView_KeyPress );
			 
			Text = LR.GetString("LR_WIZARDS");
			Icon = ImpaxGraphics.GetIcon( "ICON_Application.ico" );
			BackColor = GuiColors.PopupDialogBackColor;
			Font = GuiFonts.NormalRegular( this );
			
			// labelScriptName
			labelScriptName = new Label();
			labelScriptName.AutoSize = true;
            labelScriptName.Text = LR.GetString( "LR_WIZARD_NAME" ) + ":";
			labelScriptName.ForeColor = GuiColors.LabelForeColor;
			this.Controls.Add( labelScriptName );
			
			// textBoxScriptName
			textBoxScriptName= new TextBox();
			// With the 800-pixel client width this makes the boxes 760 pixels wide, leaving the
			// 20-pixel margin on each side that the layout uses.
			textBoxScriptName.Width = ClientSize.Width - 40;
            this.Controls.Add(textBoxScriptName);

            // labelDisplayText
            labelDisplayText = new Label();
            labelDisplayText.AutoSize = true;
            labelDisplayText.Text = LR.GetString("LR_DISPLAY_TEXT") + ":";
            labelDisplayText.ForeColor = GuiColors.LabelForeColor;
            this.Controls.Add(labelDisplayText);

            // textBoxDisplayText
            textBoxDisplayText = new TextBox();
            textBoxDisplayText.Width = textBoxScriptName.Width;
            this.Controls.Add(textBoxDisplayText);

            // labelTooltip
            labelTooltip = new Label();
            labelTooltip.AutoSize = true;
            labelTooltip.ForeColor = GuiColors.LabelForeColor;
            labelTooltip.Text = LR.GetString("LR_TOOLTIP") + ":";
            this.Controls.Add(labelTooltip);

            // textBoxTooltip
            textBoxTooltip = new TextBox();
            textBoxTooltip.Width = textBoxScriptName.Width;
            this.Controls.Add(textBoxTooltip);

            // labelWizardCode
            this.labelWizardCode = new Label();
            labelWizardCode.AutoSize = true;
            labelWizardCode.ForeColor = GuiColors.LabelForeColor;
            this.labelWizardCode.Text = LR.GetString("LR_SCRIPT")+":";
			this.Controls.Add(labelWizardCode);
			
			// textBoxCode
            textBoxCode = new RichTextBox();
			textBoxCode.Multiline = true;
			textBoxCode.Width = textBoxScriptName.Width;
            // Measured from the name box's single-line height, so the script area is ten lines of
            // the form font and the error area five.
            textBoxCode.Height = textBoxScriptName.Height * 10;
            textBoxCode.ScrollBars = RichTextBoxScrollBars.Vertical;
            // Lets Tab insert a tab character in the script instead of moving focus to the next
            // control.
            textBoxCode.AcceptsTab = true;
			this.Controls.Add(this.textBoxCode);
			
			// labelErrors
			labelErrors = new Label();
			labelErrors.AutoSize = true;
			labelErrors.ForeColor = GuiColors.LabelForeColor;
			labelErrors.Text = LR.GetString("LR_ERROR")+":";
			this.Controls.Add(labelErrors);

			// textBoxErrors
			textBoxErrors = new TextBox();
			textBoxErrors.Multiline = true;
			textBoxErrors.Width = textBoxScriptName.Width;
            textBoxErrors.Height = textBoxScriptName.Height * 5;
			textBoxErrors.ScrollBars = ScrollBars.Vertical;
			// Read-only because it only shows results written by ScriptCompiled.
			textBoxErrors.ReadOnly = true;
			this.Controls.Add(textBoxErrors);
			
			// buttonCancel
			buttonCancel = new Button();
			this.Controls.Add(buttonCancel);
			buttonCancel.Text = LR.GetString("LR_CANCEL");
			GuiUtilities.SizeButton( this, buttonCancel );
			buttonCancel.BackColor = GuiColors.ButtonBackColor;
			buttonCancel.ForeColor = GuiColors.ButtonForeColor;
            buttonCancel.Click += new EventHandler( OnButtonCancelClick );
			
			// buttonOk
			buttonOk = new Button();
			this.Controls.Add(buttonOk);
			buttonOk.Text = LR.GetString("LR_OK");
			buttonOk.BackColor = GuiColors.ButtonBackColor;
			buttonOk.ForeColor = GuiColors.ButtonForeColor;
			GuiUtilities.SizeButton(this, buttonOk);
            buttonOk.Click += new EventHandler( OnButtonOkClick );

			// buttonTest
			buttonTest = new Button();
			this.Controls.Add( buttonTest );
			buttonTest.BackColor = GuiColors.ButtonBackColor;
			buttonTest.ForeColor = GuiColors.ButtonForeColor;
            buttonTest.Click += new EventHandler( OnButtonTestClick );
			buttonTest.Text = LR.GetString( "LR_TEST" );
			GuiUtilities.SizeButton( this, buttonTest );


            // If ScriptValues has not been set yet, the boxes stay empty until OnDataModified
            // supplies a value.
            LoadData();

            Layout += new LayoutEventHandler( ScriptConfigView_Layout );

			return true;
		}


        /// <summary>
        /// Shows a modal error; this dialog stays open, so the user can correct the values and
        /// press OK again.
        /// </summary>
        public void SaveFailed( string message )
        {
            GenericDialog.Show( this, LR.GetString( "LR_ERROR_SAVING_WIZARD" ) + ": " + message, LR.GetString( "LR_ERROR" ), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error );
        }


        /// <summary>
        /// A null list means success. Any non-null list, even an empty one, is treated as an error
        /// report and its entries are appended, so an empty list leaves the box blank.
        /// </summary>
        public void ScriptCompiled( ArrayList errors )
        {
            if ( errors == null )
            {
                textBoxErrors.Text = LR.GetString( "LR_SUCCESSFUL_COMPILATION" );
                return;
            }

            // Appending relies on CompileScript having cleared the box first; a second call
            // without a new Test would show both sets.
            SetCompilerErrors( errors );
        }


        public ScriptButton ScriptValues
        {
            get
            {
                return scriptValues;
            }
            set
            {
                scriptValues = value;
            }
        }


        private void LoadData()
        {
            if ( scriptValues != null )
            {
                textBoxScriptName.Text = scriptValues.ScriptName;
                textBoxDisplayText.Text = scriptValues.DisplayText;
                textBoxTooltip.Text = scriptValues.ToolTip;
                textBoxCode.Text = scriptValues.Script;
            }
        }


        /// <summary>
        /// Shows the wait cursor while compileScriptEvent runs, since the event is invoked
        /// synchronously on the UI thread.
        /// </summary>
        private void CompileScript()
        {
            Cursor = Cursors.WaitCursor;

            // Cleared first so messages from an earlier run don't mix with this one, and so an
            // empty script, which raises no event, leaves the box blank.
            textBoxErrors.Text = "";

            // Update the contents of this.scriptValues
            UpdateScriptValues();

            // Compile the script
            if ( compileScriptEvent != null  &&  scriptValues.Script.Length > 0 )
            {
                compileScriptEvent( this, scriptValues.Script );
            }

            Cursor = Cursors.Default;
        }


        /// <summary>
        /// The foreach casts each entry to string, so a non-string element throws
        /// InvalidCastException; every entry is followed by Environment.NewLine, one per line.
        /// </summary>
        private void SetCompilerErrors( ArrayList errors )
        {
            foreach ( string error in errors )
            {
                textBoxErrors.Text = textBoxErrors.Text + error + Environment.NewLine;
            }
        }


        /// <summary>
        /// This is the only path from the boxes to scriptValues, so pressing Test also commits the
        /// edits and a later Cancel does not undo them.
        /// </summary>
        private void UpdateScriptValues()
        {
            scriptValues.Script = textBoxCode.Text;
            scriptValues.DisplayText = textBoxDisplayText.Text;
            scriptValues.ScriptName = textBoxScriptName.Text;
            scriptValues.ToolTip = textBoxTooltip.Text;
        }


        /// <summary>
        /// Closes without copying the boxes, so only edits already copied by Test reach
        /// scriptValues.
        /// </summary>
        private void OnButtonCancelClick( object sender, EventArgs e )
        {
            Close();
        }


        /// <summary>
        /// This handler does not close the form, even after SaveScript has been raised.
        /// </summary>
        private void OnButtonOkClick( object sender, EventArgs e )
        {
            Cursor = Cursors.WaitCursor;

            UpdateScriptValues();

            // Save the wizard
            if ( SaveScript != null )
            {
                SaveScript( this, scriptValues );
            }

            Cursor = Cursors.Default;
        }


        private void OnButtonTestClick( object sender, EventArgs e )
        {
            CompileScript();
        }


        /// <summary>
        /// Matches the SaveScriptEventHandler signature; the boxes are overwritten, discarding any
        /// typing not yet copied into scriptValues.
        /// </summary>
        public void OnDataModified( object sender, ScriptButton sb )
        {
            scriptValues = sb;
            LoadData();
        }

        #region Private Methods

        /// <summary>
        /// Each label sits 10 pixels below the previous box and each box 5 pixels below its label,
        /// all at x=20; the buttons line up leftward from Cancel with 10-pixel gaps, below the
        /// error box.
        /// </summary>
        private void ScriptConfigView_Layout( object sender, LayoutEventArgs e )
        {
            SuspendLayout();

            // labelScriptName
            labelScriptName.Location = new Point( 20, 20 );

            // textBoxScriptName
            textBoxScriptName.Location = new Point( 20, labelScriptName.Bottom + 5 );

            // labelDisplayText
            labelDisplayText.Location = new Point( 20, textBoxScriptName.Bottom + 10 );

            // textBoxDisplayText
            textBoxDisplayText.Location = new Point( 20, labelDisplayText.Bottom + 5 );

            // labelTooltip
            labelTooltip.Location = new Point( 20, textBoxDisplayText.Bottom + 10 );

            // textBoxTooltip
            textBoxTooltip.Location = new Point( 20, labelTooltip.Bottom + 5 );

            // labelWizardCode
            labelWizardCode.Location = new Point( 20, textBoxTooltip.Bottom + 10 );

            // textBoxCode
            textBoxCode.Location = new Point( 20, labelWizardCode.Bottom + 5 );

            // labelErrors
            labelErrors.Location = new Point( 20, textBoxCode.Bottom + 10 );

            // textBoxErrors
            textBoxErrors.Location = new Point( 20, labelErrors.Bottom + 5 );

            // buttonCancel
            buttonCancel.Location = new Point( ClientSize.Width - buttonCancel.Width - 20, textBoxErrors.Bottom + 10 );

            // buttonOk
            buttonOk.Location = new Point( buttonCancel.Left - buttonOk.Width - 10, buttonCancel.Top );

            // buttonTest
            buttonTest.Location = new Point( buttonOk.Left - buttonTest.Width - 10, buttonCancel.Top );

            // Height is the outer form height, so the extra 50 pixels cover the bottom margin plus
            // the title bar and borders; this overrides the 600-pixel client height set in
            // Initialize.
            Height = buttonTest.Bottom + 50;

            ResumeLayout();
        }


        private void ScriptConfigView_KeyPress( object sender, KeyPressEventArgs e )
        {
            // (char)Keys.Escape is character 27, which KeyPress reports for the Escape key.
            if ( e.KeyChar == (char) Keys.Escape )
            {                
                this.Close();
            }
        }
        #endregion
    }
}
