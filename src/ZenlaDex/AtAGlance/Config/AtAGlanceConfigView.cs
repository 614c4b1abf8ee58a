using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZenlaDex.ConfigArea;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.AtAGlance.Config
{
	/// <summary>
	/// Config view for the At-A-Glance config area.
	/// </summary>
	public class AtAGlanceConfigView : BaseFormViewWithErrorProvider
	{
		private const string hiddenLinkStart = "<HiddenWebLink>";
		private const string hiddenLinkMiddle = "<HiddenWebLinkText>";
		private const string hiddenLinkEnd = "</HiddenWebLink>";
		private bool initialized = false;

		#region Delegates
		public delegate void NewMessageRequestedDelegate(object sender);
		public event NewMessageRequestedDelegate NewMessageRequested;
		public delegate void MessageRequestedDelegate(object sender, string messageName);
		public event MessageRequestedDelegate MessageRequested;
		public delegate bool SaveRequestedDelegate(object sender, AtAGlanceMessage message);
		public event SaveRequestedDelegate SaveRequested;
		public delegate void DeleteRequestedDelegate(object sender, string messageName);
		public event DeleteRequestedDelegate DeleteRequested;
		public event EventHandler LinkRequested;
		#endregion

		#region MS GUI Designer Generated
		private System.Windows.Forms.Panel panelRightTop;
		private System.Windows.Forms.ComboBox comboBoxFontFamily;
		private System.Windows.Forms.ComboBox comboBoxFontSize;
		private System.Windows.Forms.RichTextBox richTextBoxMessage;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.ComboBox comboBoxActiveMessages;
		private System.Windows.Forms.Label labelActiveMessages;
		private System.Windows.Forms.Button buttonBold;
		private System.Windows.Forms.Button buttonItalic;
		private System.Windows.Forms.Button buttonUnderline;
		private System.Windows.Forms.Label labelEditMessage;
		#endregion

		#region Local Variables
		private UserConfigNavigatorController navigatorController;
		private AtAGlanceMessage currentMessage;
		private ArrayList messageNames = new ArrayList();
		private bool isDirty = false;
		private System.Windows.Forms.Button buttonLink;

		#endregion 
		
		#region Local Components
		private System.Windows.Forms.Panel panTopLine;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.Panel panelCentreRight;
		private System.Windows.Forms.Label labelUsersAndRoles;
		private System.Windows.Forms.Panel panBottomLine;

		#endregion 

		#region Local Attributes
		private ViewExceptionFactory exceptionFactory = new ViewExceptionFactory();
		#endregion

		#region Constructors and Finalizers
		/// <summary>
		/// Default Constructor
		/// </summary>
		public AtAGlanceConfigView() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			MinimizeBox = false;
			MaximizeBox = false;
            KeyPreview = true;
			KeyPress += new System.Windows.Forms.KeyPressEventHandler(AtAGlanceConfigView_KeyPress);
			navigatorController = new UserConfigNavigatorController(NavigatorTypes.UserTree);
		}

		/// <summary>
		/// Attempt to close window on Escape
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AtAGlanceConfigView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)27)
				Close();
		}
		#endregion


		/// <summary>
		/// Sets the current navigator controller
		/// </summary>
		/// <value></value>
		public UserConfigNavigatorController NavigatorController
		{
			get { return navigatorController;}
			set { navigatorController = value;}
		}

		/// <summary>
		/// Sets the current message. This occurs the controller tell the view to load
		/// a message.
		/// </summary>
		public void SetCurrentMessage(AtAGlanceMessage msg)
		{
			// reset old message and load new
			if (this.currentMessage != msg
				&& msg != null
				&& msg.Name.Length > 0)
			{
				// if there are unsaved changes save them.
				if (isDirty)
				{
					// try to save messages. If the save is cancelled
					// do not load the message
					if (!Save())
						return;
				}
				
				// enable form
				EnableForm();

				// load message

				//set dropdowns
				comboBoxActiveMessages.SelectedIndexChanged -= new EventHandler(OnActiveMessagesSelectedIndexChanged);
				// Set the selection while the SelectedIndexChanged handler is detached, so this
				// programmatic change does not raise MessageRequested and reload the message that
				// is already being loaded.
				comboBoxActiveMessages.SelectedItem = msg.Name;
				comboBoxActiveMessages.SelectedIndexChanged += new EventHandler(OnActiveMessagesSelectedIndexChanged);;
				
				richTextBoxMessage.Rtf = msg.Message;
				
				// setup navigator controller
				
				// clear old checks, do not clear old checks that are in new list
				// this must be done to avoid checked flickering
				if (currentMessage != null)
				{
					// Clone before clearing, because DisplayTo belongs to the message object and
					// SetCheck works through the list it is given; only the old message's keys are
					// unchecked, not the whole tree.
					ClearCheckedNodes((ArrayList)currentMessage.DisplayTo.Clone());
				}
				// Checks are set after the old ones are cleared, so a node in both lists ends up
				// checked.
				SetCheckedNodes((ArrayList)msg.DisplayTo.Clone());
				
				// Loading the RTF and setting the checks may raise TextChanged and
				// NodeCheckChanged, which mark the form dirty, so the form is marked clean only
				// after both are done.
				MakeClean();
				richTextBoxMessage.Enabled = true;
				navigatorController.Enabled = true;
			}
			else if (msg == null)
			{
				// if current message is null create dummy empty message
				msg = new AtAGlanceMessage();
				// Clear() sets currentMessage to null, and the assignment after this branch then
				// replaces it with the empty message, so currentMessage is never left null after a
				// null load.
				Clear();
				DisableForm();
			}

			// This is reached when the same message is passed again, or when the name is empty,
			// and in both cases the form is left as it is. An empty-named message becomes current
			// without its text or checks being loaded.
			currentMessage = msg;

		}
		
		/// <summary>
		/// Clear the dialog box and clear the current message.
		/// </summary>
		public void Clear()
		{
			// clear message box
			richTextBoxMessage.Text = "";

			// clear the nodes in the old array
			if (currentMessage != null)
			{
				// The cloned DisplayTo keys of the outgoing message are unchecked before
				// currentMessage is dropped, because after that line the view no longer knows
				// which nodes to uncheck.
				ClearCheckedNodes((ArrayList)currentMessage.DisplayTo.Clone());
			}

			// clear the dropdown
			comboBoxActiveMessages.SelectedItem = null;

			DisableForm();
			
			currentMessage = null;
			// Reset last so that the text clear and unchecking above do not leave the form dirty.
			MakeClean();
		}

		/// <summary>
		/// Checks for a new messages
		/// </summary>
		private void CheckForMessageChange()
		{
			// Only a name that is already in the loaded list triggers a load. Any other text is
			// reverted to the current message name, so typed text never creates a new message
			// here.
			if (messageNames.Contains(comboBoxActiveMessages.Text))
			{
				// only load if different from the currently loaded message
				if (currentMessage == null 
				|| comboBoxActiveMessages.Text.CompareTo(currentMessage.Name) != 0)
				{
					// message is being requested
					if (MessageRequested != null) 
						MessageRequested(this, comboBoxActiveMessages.Text);
				}
			}
			else
			{
				// This reads the CurrentMessage property, not the field, so the editor's RTF and
				// checks are copied into the message as a side effect.
				if (CurrentMessage != null)
					comboBoxActiveMessages.Text = CurrentMessage.Name;
			}
		}

		/// <summary>
		/// Loads a list of message names
		/// </summary>
		/// <param name="data">An array of messages names</param>
		public void LoadData(ArrayList data)
		{
			MessageNames = data;
		}

		/// <summary>
		/// Gets/sets the current message
		/// </summary>
		/// <value></value>
		private AtAGlanceMessage CurrentMessage
		{
			// The getter copies the editor state into the message object on every read. Callers
			// that read it, such as Save and validation, always see the current edits, and the
			// stored message is changed even if the save later fails.
			get
			{
				if (currentMessage != null)
				{
					currentMessage.Message = richTextBoxMessage.Rtf;
					currentMessage.DisplayTo = GetDisplayList();
				}
				
				return currentMessage;
			}
		}

		/// <summary>
		/// Gets / sets the list of messages names
		/// </summary>
		/// <value></value>
		private ArrayList MessageNames
		{
			// A null list is stored but the combo box is left untouched. Any later use of
			// messageNames has to allow for null.
			set
			{
				messageNames = value;

				if (messageNames != null)
				{
					PopulateMessageNames();
				}
			}

		}

		/// <summary>
		/// Initializes the view
		/// </summary>
		/// <returns></returns>
		public override bool Initialize()
		{
			try
			{
				// setup navigator controller
				navigatorController.ComponentContainer = panelCentreRight;
				navigatorController.ShowUsers = true;
				navigatorController.Initialize();
				navigatorController.ShowCheckBoxes = true;
				navigatorController.Refresh(false);
				navigatorController.ShowView();

                // DisableForm below uses navigatorController, so the controller must be set up
                // first.
                MakeClean();

				DisableForm();
				// Both populate methods detach their SelectedIndexChanged handlers before filling
				// the lists; SetupEventHandlers runs afterwards and attaches them.
				PopulateFonts();
				PopulateFontSizes();

				SetupLRStrings();
				// Handlers are attached only after the lists are filled and the form is disabled,
				// so the setup above raises no change or dirty events.
				SetupEventHandlers();
				SetupControls();
			}
			catch (Exception e)
			{
				throw exceptionFactory.Create(LR.GetString("LR_VIEW_ERROR_INITIALIZATION_GUI_MESSAGE"), e);
			}
			// Set only after setup succeeds. The Layout handler is attached here as well, so
			// RedrawView never runs against half-initialized controls.
			initialized = true;
			this.Layout +=new LayoutEventHandler(AtAGlanceConfigView_Layout);

			return true;
		}

		/// <summary>
		/// Shut down the view
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				// ensure any further events are ignored during the shutdown
				initialized = false;
				
				if (navigatorController != null)
				{
					navigatorController.NodeCheckChanged -= new UserConfigNavigatorController.NodeCheckChangedEventHandler(OnNodeCheckChanged);
					// Dropping the reference means any later call that touches
					// navigatorController, such as DisableForm or GetDisplayList, would throw. The
					// initialized flag above stops layout redraws first.
					navigatorController = null;
				}

				base.ShutDown();
			}
			catch (Exception e)
			{
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
			this.buttonLink = new System.Windows.Forms.Button();
			this.buttonBold = new System.Windows.Forms.Button();
			this.buttonItalic = new System.Windows.Forms.Button();
			this.buttonUnderline = new System.Windows.Forms.Button();
			this.comboBoxFontFamily = new System.Windows.Forms.ComboBox();
			this.comboBoxFontSize = new System.Windows.Forms.ComboBox();
			this.labelEditMessage = new System.Windows.Forms.Label();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.comboBoxActiveMessages = new System.Windows.Forms.ComboBox();
			this.labelActiveMessages = new System.Windows.Forms.Label();
			this.panTopLine = new System.Windows.Forms.Panel();
			this.panelCentreRight = new System.Windows.Forms.Panel();
			this.labelUsersAndRoles = new System.Windows.Forms.Label();
			this.panelRightTop = new System.Windows.Forms.Panel();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.panBottomLine = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// richTextBoxMessage
			// 
			this.richTextBoxMessage.Location = new System.Drawing.Point(72, 256);
			this.richTextBoxMessage.Name = "richTextBoxMessage";
			this.richTextBoxMessage.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.richTextBoxMessage.Size = new System.Drawing.Size(160, 128);
			this.richTextBoxMessage.TabIndex = 1;
			this.richTextBoxMessage.Text = "";
			// 
			// buttonLink
			// 
			this.buttonLink.Location = new System.Drawing.Point(40, 544);
			this.buttonLink.Name = "buttonLink";
			this.buttonLink.Size = new System.Drawing.Size(125, 34);
			this.buttonLink.TabIndex = 1;
			this.buttonLink.Text = "buttonLink";
			// 
			// buttonBold
			// 
			this.buttonBold.Location = new System.Drawing.Point(256, 480);
			this.buttonBold.Name = "buttonBold";
			this.buttonBold.Size = new System.Drawing.Size(40, 39);
			this.buttonBold.TabIndex = 15;
			this.buttonBold.Text = "buttonBold";
			// 
			// buttonItalic
			// 
			this.buttonItalic.Location = new System.Drawing.Point(296, 480);
			this.buttonItalic.Name = "buttonItalic";
			this.buttonItalic.Size = new System.Drawing.Size(40, 39);
			this.buttonItalic.TabIndex = 14;
			this.buttonItalic.Text = "buttonItalic";
			// 
			// buttonUnderline
			// 
			this.buttonUnderline.Location = new System.Drawing.Point(336, 480);
			this.buttonUnderline.Name = "buttonUnderline";
			this.buttonUnderline.Size = new System.Drawing.Size(40, 39);
			this.buttonUnderline.TabIndex = 13;
			this.buttonUnderline.Text = "buttonUnderline";
			// 
			// comboBoxFontFamily
			// 
			this.comboBoxFontFamily.Location = new System.Drawing.Point(32, 480);
			this.comboBoxFontFamily.Name = "comboBoxFontFamily";
			this.comboBoxFontFamily.Size = new System.Drawing.Size(128, 27);
			this.comboBoxFontFamily.TabIndex = 12;
			// 
			// comboBoxFontSize
			// 
			this.comboBoxFontSize.Location = new System.Drawing.Point(176, 480);
			this.comboBoxFontSize.Name = "comboBoxFontSize";
			this.comboBoxFontSize.Size = new System.Drawing.Size(66, 27);
			this.comboBoxFontSize.TabIndex = 11;
			// 
			// labelEditMessage
			// 
			this.labelEditMessage.Location = new System.Drawing.Point(64, 184);
			this.labelEditMessage.Name = "labelEditMessage";
			this.labelEditMessage.Size = new System.Drawing.Size(168, 34);
			this.labelEditMessage.TabIndex = 0;
			this.labelEditMessage.Text = "labelEditMessage";
			this.labelEditMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(416, 56);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(125, 34);
			this.buttonNew.TabIndex = 3;
			this.buttonNew.Text = "buttonNew";
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(560, 48);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(125, 34);
			this.buttonDelete.TabIndex = 2;
			this.buttonDelete.Text = "buttonDelete";
			// 
			// comboBoxActiveMessages
			// 
			this.comboBoxActiveMessages.Location = new System.Drawing.Point(32, 64);
			this.comboBoxActiveMessages.Name = "comboBoxActiveMessages";
			this.comboBoxActiveMessages.Size = new System.Drawing.Size(282, 27);
			this.comboBoxActiveMessages.TabIndex = 1;
			// 
			// labelActiveMessages
			// 
			this.labelActiveMessages.Location = new System.Drawing.Point(32, 24);
			this.labelActiveMessages.Name = "labelActiveMessages";
			this.labelActiveMessages.Size = new System.Drawing.Size(184, 32);
			this.labelActiveMessages.TabIndex = 0;
			this.labelActiveMessages.Text = "labelActiveMessages";
			// 
			// panTopLine
			// 
			this.panTopLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panTopLine.Location = new System.Drawing.Point(8, 112);
			this.panTopLine.Name = "panTopLine";
			this.panTopLine.Size = new System.Drawing.Size(736, 8);
			this.panTopLine.TabIndex = 4;
			// 
			// panelCentreRight
			// 
			this.panelCentreRight.Location = new System.Drawing.Point(448, 216);
			this.panelCentreRight.Name = "panelCentreRight";
			this.panelCentreRight.Size = new System.Drawing.Size(144, 192);
			this.panelCentreRight.TabIndex = 2;
			// 
			// labelUsersAndRoles
			// 
			this.labelUsersAndRoles.Location = new System.Drawing.Point(448, 160);
			this.labelUsersAndRoles.Name = "labelUsersAndRoles";
			this.labelUsersAndRoles.Size = new System.Drawing.Size(160, 32);
			this.labelUsersAndRoles.TabIndex = 1;
			this.labelUsersAndRoles.Text = "labelUsersAndRoles";
			this.labelUsersAndRoles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelRightTop
			// 
			this.panelRightTop.Location = new System.Drawing.Point(0, 0);
			this.panelRightTop.Name = "panelRightTop";
			this.panelRightTop.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(480, 688);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(125, 34);
			this.buttonOk.TabIndex = 12;
			this.buttonOk.Text = "buttonOk";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(640, 688);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(125, 34);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "buttonCancel";
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(336, 688);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(125, 34);
			this.buttonApply.TabIndex = 11;
			this.buttonApply.Text = "buttonApply";
			// 
			// panBottomLine
			// 
			this.panBottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panBottomLine.Location = new System.Drawing.Point(8, 640);
			this.panBottomLine.Name = "panBottomLine";
			this.panBottomLine.Size = new System.Drawing.Size(768, 4);
			this.panBottomLine.TabIndex = 13;
			// 
			// AtAGlanceConfigView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 20);
			this.ClientSize = new System.Drawing.Size(944, 766);
			this.Controls.Add(this.labelUsersAndRoles);
			this.Controls.Add(this.labelEditMessage);
			this.Controls.Add(this.richTextBoxMessage);
			this.Controls.Add(this.panelCentreRight);
			this.Controls.Add(this.buttonLink);
			this.Controls.Add(this.panTopLine);
			this.Controls.Add(this.labelActiveMessages);
			this.Controls.Add(this.comboBoxActiveMessages);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.panBottomLine);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonItalic);
			this.Controls.Add(this.buttonUnderline);
			this.Controls.Add(this.comboBoxFontFamily);
			this.Controls.Add(this.comboBoxFontSize);
			this.Controls.Add(this.buttonBold);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "AtAGlanceConfigView";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Puts the form into a non read/write mode
		/// </summary>
		private void DisableForm()
		{
			// The text box is made read-only rather than disabled, so it can still be focused and
			// scrolled. SetCurrentMessage toggles Enabled separately.
			richTextBoxMessage.ReadOnly = true;			
			navigatorController.Enabled = false;
			buttonDelete.Enabled = false;
			buttonLink.Enabled = false;
			buttonItalic.Enabled = false;
			buttonBold.Enabled = false;
			buttonUnderline.Enabled = false;
		}

		/// <summary>
		/// Enables the form again
		/// </summary>
		private void EnableForm()
		{
			richTextBoxMessage.ReadOnly = false; 
			navigatorController.Enabled = true;
			buttonDelete.Enabled = true;
			buttonLink.Enabled = true;
			buttonItalic.Enabled = true;
			buttonBold.Enabled = true;
			buttonUnderline.Enabled = true;
		}
		
		
		/// <summary>
		/// Clear the checks beside nodes whose keys are in the keys list.
		/// </summary>
		/// <param name="keys">The keys (GUIDs representing DNs) to clear.</param>
		private void ClearCheckedNodes(ArrayList keys)
		{
			navigatorController.SetCheck(keys, false);
		}

		/// <summary>
		/// Set the checks beside nodes whose DNs are in the DN array.
		/// </summary>
		/// <param name="ofDNs">The DNs to set.</param>
		private void SetCheckedNodes(ArrayList ofDNs)
		{
			navigatorController.SetCheck(ofDNs, true);
		}

        #region setup and configuration
        /// <summary>
        /// Populates the list of fonts in the combo box
        /// </summary>
        private void PopulateFonts()
        {
            comboBoxFontFamily.SelectedIndexChanged -= new EventHandler(OnFontFamilySelectedIndexChanged);
            comboBoxFontFamily.Items.Clear();

            // Each installed family is added by name. OnRichTextBoxMessageSelectionChanged matches
            // these strings against SelectionFont.FontFamily.Name.
            foreach (FontFamily ff in FontFamily.Families)
            {
                comboBoxFontFamily.Items.Add(ff.Name);
            }
        }

        
        /// <summary>
        /// Populates the font sizes in the combo
        /// </summary>
        private void PopulateFontSizes()
        {
            comboBoxFontSize.SelectedIndexChanged -=new EventHandler(OnFontSizeSelectedIndexChanged);
            comboBoxFontSize.Items.Clear();

            // Items are boxed ints. OnFontSizeSelectedIndexChanged unboxes with a cast to int, and
            // the selection sync matches a truncated point size: 10.5 pt shows as 10, and 13 pt is
            // not in the list, so nothing matches it.
            comboBoxFontSize.Items.Add(8);
            comboBoxFontSize.Items.Add(9);
            comboBoxFontSize.Items.Add(10);
            comboBoxFontSize.Items.Add(11);
            comboBoxFontSize.Items.Add(12);
            comboBoxFontSize.Items.Add(14);
            comboBoxFontSize.Items.Add(16);
            comboBoxFontSize.Items.Add(18);
            comboBoxFontSize.Items.Add(20);
            comboBoxFontSize.Items.Add(22);
            comboBoxFontSize.Items.Add(24);
            comboBoxFontSize.Items.Add(26);
            comboBoxFontSize.Items.Add(28);
            comboBoxFontSize.Items.Add(36);
            comboBoxFontSize.Items.Add(48);
            comboBoxFontSize.Items.Add(72);
        }

        /// <summary>
        /// Populated the combo box with the list of message names
        /// </summary>
        private void PopulateMessageNames()
        {
            comboBoxActiveMessages.Items.Clear();
            // Clears the text and selection as well as the items, so a stale name is not left
            // showing and compared in CheckForMessageChange.
            comboBoxActiveMessages.Text = "";
            comboBoxActiveMessages.SelectedItem = null;
            comboBoxActiveMessages.SelectedText = "";

            foreach (string name in messageNames)
            {
                comboBoxActiveMessages.Items.Add(name);
            }
        }

        /// <summary>
        /// Marks the form as dirty (user configs changed)
        /// </summary>
        private void MakeDirty()
        {
            buttonApply.Enabled = true;
            isDirty = true;
        }

        /// <summary>
        /// Marks the form as clean (user configs not changed).
        /// </summary>
        private void MakeClean()
        {
            buttonApply.Enabled = false;
            isDirty = false;
        }

        /// <summary>
        /// Gets the list of display DNs.
        /// </summary>
        private ArrayList GetDisplayList()
        {
            // Returns the checked parent DNs from the navigator. An empty list fails
            // ValidateNavigatorSelection.
            return navigatorController.GetCheckedParentDNs();
        }
        #endregion

        #region commands
        /// <summary>
        /// Changes the font on the current selection.
        /// </summary>
        /// <param name="familyName"></param>
        private void ChangeFont(string familyName)
        {
            // define the new font
            // wrap in try catch to capture protected area of rich text control
            try
            {
                // SelectionFont is null when the selection spans several fonts. The resulting
                // exception is caught and logged here, so the selection keeps its fonts.
                Font fCurrent = richTextBoxMessage.SelectionFont;
                richTextBoxMessage.SelectionFont = new Font(familyName, (float)fCurrent.SizeInPoints, fCurrent.Style);
            }
            catch (Exception oE)
            {
                log.Error("ChangeFont(): could not apply style to " + familyName, oE);
            }

            // give the rich text focus again so the user can keep typing
            richTextBoxMessage.Focus();
        }
        
        
        /// <summary>
        /// Changes the font size on the current selection
        /// </summary>
        /// <param name="fontSize">The new font size</param>
        private void ChangeFontSize(int fontSize)
        {
            // If the selection mixes fonts, SelectionFont is null and the selection keeps its
            // fonts.
            Font fCurrent = richTextBoxMessage.SelectionFont;
            if (fCurrent != null)
            {
                richTextBoxMessage.SelectionFont = new Font(fCurrent.FontFamily, (float)fontSize, fCurrent.Style);
            }
            
            // give the rich text focus again so the user can keep typing
            richTextBoxMessage.Focus();
        }
        
        /// <summary>
        /// Applies font styles to the rich text box based on the style. 
        /// </summary>
        /// <param name="style">The style (FontStyle) to apply.</param>
        private void ApplyFontStyle(FontStyle style)
        {
            // The style is toggled from the selection's current font, for example Bold on bold
            // text removes Bold. A mixed-font selection gives a null SelectionFont and keeps its
            // fonts.
            if (richTextBoxMessage.SelectionFont != null)
            {
                if ((richTextBoxMessage.SelectionFont.Style & style) == 0)
                {
                    AddStyle(style);
                }
                else
                {
                    RemoveStyle(style);
                }
            }
            
            // give the rich text focus again so the user can keep typing
            richTextBoxMessage.Focus();
        }


        /// <summary>
        /// Adds a style to the font
        /// </summary>
        /// <param name="style"></param>
        private void AddStyle(System.Drawing.FontStyle style)
        {
            Font fCurrent = richTextBoxMessage.SelectionFont;
            // OR keeps the existing styles, so Bold added to Italic gives Bold|Italic.
            richTextBoxMessage.SelectionFont = new Font(fCurrent.FontFamily, fCurrent.SizeInPoints,
                fCurrent.Style | style);
        }
        
        
        /// <summary>
        /// Removes a style from the font
        /// </summary>
        /// <param name="style"></param>
        private void RemoveStyle(System.Drawing.FontStyle style)
        {
            Font fCurrent = richTextBoxMessage.SelectionFont;
            // AND NOT clears only the given flag, so removing Bold from Bold|Italic leaves Italic.
            richTextBoxMessage.SelectionFont = new Font(fCurrent.FontFamily, fCurrent.SizeInPoints,
                fCurrent.Style & ~style);
        }

        /// <summary>
        /// Save the current message
        /// </summary>
        /// <returns>true if saved ok, false if save fails</returns>
        private bool Save()
        {
			// Starts as true, so when no message is loaded or nothing is subscribed to
			// SaveRequested, callers treat the save as done and OK still closes the form.
			bool messageSaved = true;
            // only save message if message currently has has focus
            if (currentMessage != null &&
                SaveRequested != null)
            {
                // Validation runs even when nothing changed, so a clean but invalid message still
                // blocks OK and switching messages.
                if (!ValidateForm())
                {
					messageSaved = false;
                }
                else if (isDirty)
                {
                    // Passing CurrentMessage copies the edited RTF and display list into the
                    // message before the subscriber receives it. A false return keeps the form
                    // dirty, because only the callers mark it clean.
                    if (!SaveRequested(this, CurrentMessage))
                    {
                        GenericDialog.Show(this, 
                            LR.GetString("LR_UPDATE_FAILED_TRY_AGAIN"), 
                            LR.GetString("LR_ERROR"), 
                            GenericDialog.GenericDialogButtons.OK, 
                            MessageBoxIcon.Error);
						messageSaved = false;
                    }
                }
            }
			return messageSaved;
        }
        #endregion


        /// <summary>
        /// Inserts a web URL link into the messages. The link is written in RTF with
        /// the location hidden behind the link name.
        /// </summary>
        /// <param name="name">The name of </param>
        /// <param name="location"></param>
        public void InsertLink(string name, string location)
        {
            // The link is plain marker text around the location and name, replacing the selection.
            // DetectUrls is off, so the text box itself does not show it as a link.
            richTextBoxMessage.SelectedText = hiddenLinkStart + location + hiddenLinkMiddle + name + hiddenLinkEnd;
        }

        #region Label Update
        /// <summary>
        /// Sets the language resource strings for the GUI.
        /// </summary>
        private void SetupLRStrings()
        {
            Text = LR.GetString("LR_EDIT_MESSAGE");
            labelEditMessage.Text = LR.GetString("LR_TYPE_EDIT_MESSAGE");
            labelActiveMessages.Text = LR.GetString("LR_ACTIVE_MESSAGES");
            labelUsersAndRoles.Text = LR.GetString("LR_USERS_AND_ROLES");

            buttonBold.Text = LR.GetString("LR_BOLD_B");
            buttonItalic.Text = LR.GetString("LR_ITALICS_I");
            buttonUnderline.Text = LR.GetString("LR_UNDERLINE_U");
            buttonNew.Text = LR.GetString("LR_NEW");
            buttonDelete.Text = LR.GetString("LR_DELETE");
            buttonLink.Text = LR.GetString("LR_LINK_URL");
            buttonApply.Text = LR.GetString("LR_APPLY");
            buttonOk.Text = LR.GetString("LR_OK");
            buttonCancel.Text = LR.GetString("LR_CANCEL");
        }
        #endregion

        #region API Access
        /// <summary>
        /// Configures the event handlers for user actions
        /// </summary>
        private void SetupEventHandlers()
        {
            // main control events
            richTextBoxMessage.LinkClicked += new LinkClickedEventHandler(OnLinkClicked);
            // OnNodeCheckChanged marks the form dirty, and ShutDown removes this same handler.
            navigatorController.NodeCheckChanged += new UserConfigNavigatorController.NodeCheckChangedEventHandler(OnNodeCheckChanged);
            comboBoxActiveMessages.LostFocus += new EventHandler(OnActiveMessagesLostFocus);
            comboBoxActiveMessages.KeyDown += new KeyEventHandler(OnActiveMessagesKeyDown);
            richTextBoxMessage.TextChanged += new EventHandler(OnMessageTextChanged);
            richTextBoxMessage.SelectionChanged += new EventHandler(OnRichTextBoxMessageSelectionChanged);

            // custom button events
            buttonLink.Click += new EventHandler(OnButtonLinkClick);
            buttonBold.Click += new EventHandler(OnBoldClick);
            buttonItalic.Click += new EventHandler(OnItalicClick);
            buttonUnderline.Click += new EventHandler(OnUnderlineClick);
            // These two handlers are attached again at the end of this method, so each font or
            // size pick runs ChangeFont or ChangeFontSize twice.
            comboBoxFontFamily.SelectedIndexChanged += new EventHandler(OnFontFamilySelectedIndexChanged);
            comboBoxFontSize.SelectedIndexChanged += new EventHandler(OnFontSizeSelectedIndexChanged);

            // edit button events
            buttonNew.Click += new EventHandler(OnButtonNewClick);
            buttonDelete.Click += new EventHandler(OnButtonDeleteClick);
            // This was detached and reattached around the programmatic selection in
            // SetCurrentMessage, so the pairing must stay in step with that code.
            comboBoxActiveMessages.SelectedIndexChanged += new EventHandler(OnActiveMessagesSelectedIndexChanged);

            buttonOk.Click += new EventHandler(OnButtonOkClick);
            buttonCancel.Click += new EventHandler(OnButtonCancelClick);
            buttonApply.Click += new EventHandler(OnButtonApplyClick);

            comboBoxFontFamily.SelectedIndexChanged +=new EventHandler(OnFontFamilySelectedIndexChanged);
            comboBoxFontSize.SelectedIndexChanged +=new EventHandler(OnFontSizeSelectedIndexChanged);
        }
        #endregion

        /// <summary>
        /// Performs control set up
        /// </summary>
        private void SetupControls()
        {
			ShowInTaskbar = true;
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			Font = GuiFonts.NormalRegular(this);

            buttonUnderline.ForeColor = GuiColors.ButtonForeColor;
            buttonUnderline.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonUnderline);

            buttonItalic.ForeColor = GuiColors.ButtonForeColor;
            buttonItalic.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonItalic);

            buttonBold.ForeColor = GuiColors.ButtonForeColor;
            buttonBold.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonBold);

            buttonNew.ForeColor = GuiColors.ButtonForeColor;
            buttonNew.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonNew);
			
            buttonDelete.ForeColor = GuiColors.ButtonForeColor;
            buttonDelete.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonDelete);

 			buttonOk.ForeColor = GuiColors.ButtonForeColor;
            buttonOk.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonOk);

			buttonCancel.ForeColor = GuiColors.ButtonForeColor;
            buttonCancel.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonCancel);

			buttonApply.ForeColor = GuiColors.ButtonForeColor;
            buttonApply.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonApply);

			buttonLink.ForeColor = GuiColors.ButtonForeColor;
            buttonLink.BackColor = GuiColors.ButtonBackColor;
            GuiUtilities.SizeButton(this, buttonLink);

			BackColor = GuiColors.PopupDialogBackColor;
			ForeColor = GuiColors.LabelForeColor;
	
			// DropDownList stops free typing, so SelectedItem is always one of the listed fonts or
			// sizes, or null.
			comboBoxFontFamily.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFontFamily.BackColor = GuiColors.GridBackColor;
            comboBoxFontFamily.ForeColor = GuiColors.GridForeColor;

            comboBoxFontSize.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFontSize.BackColor = GuiColors.GridBackColor;
            comboBoxFontSize.ForeColor = GuiColors.GridForeColor;

            // With DropDownList the text can only be a listed name, so the revert branch in
            // CheckForMessageChange mostly applies when the list is empty.
            comboBoxActiveMessages.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxActiveMessages.BackColor = GuiColors.GridBackColor;
            comboBoxActiveMessages.ForeColor = GuiColors.GridForeColor;

            richTextBoxMessage.BackColor = GuiColors.GridBackColor;
            richTextBoxMessage.ForeColor = GuiColors.GridForeColor;
            // Automatic URL detection is off, so LinkClicked fires only for text that the RTF
            // marks as a link.
            richTextBoxMessage.DetectUrls = false;
            richTextBoxMessage.ScrollBars = RichTextBoxScrollBars.Both;
        }

        #region Validation
        /// <summary>
        /// Validates AtAGlance editor's navigator selection.
        /// </summary>
		/// <returns>true if validated, false if not</returns>
        private bool ValidateNavigatorSelection()
        {
            bool validated = true;
            // This reads CurrentMessage, which also copies the editor state into the message.
            if (CurrentMessage.DisplayTo.Count == 0)
            {
                validated = false;
            }

            if (validated)
            {
                errProvider.SetError(labelUsersAndRoles, "");
            }
            else
            {
                // The error is cleared before it is set again, so the error provider shows the new
                // text.
                errProvider.SetError(labelUsersAndRoles, "");
                errProvider.SetError(labelUsersAndRoles, 
                    LR.GetString("LR_VIEW_ERROR_NOONE_SELECTED_GUI_MESSAGE"));
			}
			return validated;
        }

        /// <summary>
        /// Validates AtAGlance editor to ensure a message is entered.
        /// </summary>
		/// <returns>true if validated, false if not</returns>
        private bool ValidateMessageEntered()
        {
            bool validated = true;
            // TextLength counts plain text, so formatting alone with no characters still counts as
            // empty.
            if (richTextBoxMessage.TextLength == 0)
            {
                validated = false;
            }

            if (validated)
            {
                errProvider.SetError(labelEditMessage, "");
            }
            else
            {
                errProvider.SetError(labelEditMessage, "");
                errProvider.SetError(labelEditMessage, 
                    LR.GetString("LR_VIEW_ERROR_MESSAGE_REQUIRED"));
            }
			return validated;
        }

        /// <summary>
        /// Validates the At-A-Glance editor. By default non-destructive error 
        /// highlighting and its associated error message are shown for any not 
        /// valid fields.
        /// </summary>
        /// <returns>true if form is valid, false otherwise</returns>
        private bool ValidateForm()
        {
            bool valid = true;
            // Both validators are always run, with no short-circuit, so every invalid field shows
            // its error at once.
            if (!ValidateNavigatorSelection())
            {
                valid = false;
            }

            if (!ValidateMessageEntered())
            {
                valid = false;
            }
            return valid;
        }
        #endregion
        /// <summary>
        /// Redraws the view resizing all components 
        /// </summary>
        private void RedrawView()
        {
            // do not redraw until the initialized flag has been set
            if (!initialized)
            {
                // Layout fires during InitializeComponent and before setup finishes, when the
                // controller and sizes are not ready.
                return;
            }

            // stop redraw until finished
            SuspendLayout();

            // dynamically resize the right panel
            panelCentreRight.Width = (int)(ClientSize.Width * 0.40);  // 40%

            // set label choose message type
            labelActiveMessages.Location = new Point(10, 10);
            // Width leaves room for New, Delete and 30 px of gaps. For example, a 944 px client
            // with two 125 px buttons gives 944 - 10 - 125 - 125 - 30 = 654.
            labelActiveMessages.Size = new Size(
                ClientSize.Width - labelActiveMessages.Left - buttonDelete.Width - buttonNew.Width - 30,
                ConfigAreaHelper.ControlHeight(labelActiveMessages));

            // combo box choose message type
			comboBoxActiveMessages.Location = new Point(labelActiveMessages.Left, labelActiveMessages.Top + labelActiveMessages.Height);
			// The combo box width follows the label, so both share the space left of the buttons.
			comboBoxActiveMessages.Width = labelActiveMessages.Width;
			
            // Delete is aligned to the bottom edge of the combo box, 10 px from the right; New
            // sits 10 px to its left.
            buttonDelete.Location = new Point(ClientSize.Width - buttonDelete.Width - 10,
                comboBoxActiveMessages.Top + comboBoxActiveMessages.Height - buttonDelete.Height);

            buttonNew.Location = new Point(buttonDelete.Left - buttonNew.Width - 10,
                buttonDelete.Top);

            // top divider line
            panTopLine.Location = new Point(Convert.ToInt32(5), comboBoxActiveMessages.Top + comboBoxActiveMessages.Height + 20);
            // The line is centred by an equal margin on each side: 944 - 5*2 = 934 px wide.
            panTopLine.Size = new Size(ClientSize.Width - panTopLine.Left * 2, 4);

            // Setup bottom line
            panBottomLine.Height = panTopLine.Height; // make same height as top

            // Right centre label
            labelUsersAndRoles.Location = new Point(ClientSize.Width - panelCentreRight.Width - 10, 
                panTopLine.Top + panTopLine.Height + 20);
            // Width runs from the left edge of the panel to 35 px short of the right edge.
            labelUsersAndRoles.Size = new Size(ClientSize.Width - labelUsersAndRoles.Left - 10 - 25, 
                ConfigAreaHelper.ControlHeight(labelUsersAndRoles));

            // Left centre label
            labelEditMessage.Location = new Point(10, labelUsersAndRoles.Top);
            labelEditMessage.Size = new Size(labelUsersAndRoles.Left - labelEditMessage.Left - 20 - 25,
                ConfigAreaHelper.ControlHeight(labelEditMessage));
            
            // Right centre group box
            // get the bottom left of whichever label is tallest
            int labelBottomLeft;
            // The taller label decides where the editor and navigator start, so neither overlaps
            // its label.
            if (labelUsersAndRoles.Height < labelEditMessage.Height)
            {
                labelBottomLeft = labelEditMessage.Top + labelEditMessage.Height;
            }
            else
            {
                labelBottomLeft = labelUsersAndRoles.Top + labelUsersAndRoles.Height;
            }

            panelCentreRight.Location = new Point(ClientSize.Width - panelCentreRight.Width - 10, labelBottomLeft);
            // Height leaves room below for the buttons, the bottom line and three 20 px gaps. A
            // small window can make this negative, which the panel clamps to zero.
            panelCentreRight.Height = ClientSize.Height - labelBottomLeft - 20 - buttonCancel.Height - 20 - panBottomLine.Height - 20;

            // Bottom divider
            panBottomLine.Location = new Point(Convert.ToInt32(5), panelCentreRight.Top + panelCentreRight.Height + 20);
            panBottomLine.Width = panTopLine.Width;

            // Bottom buttons
            buttonCancel.Location = new Point(ClientSize.Width - buttonCancel.Width - 10, 
                ClientSize.Height - buttonCancel.Height - 20);
            buttonOk.Location = new Point(buttonCancel.Left - buttonOk.Width - 10, buttonCancel.Top);
            buttonApply.Location = new Point(buttonOk.Left - buttonApply.Width - 10, buttonCancel.Top);

            // Bottom left buttons
            buttonLink.Location = new Point(10, panBottomLine.Top - 40 - buttonLink.Height);
            // The style buttons sit 20 px left of the navigator, on a row 40 px above Link, and
            // are laid out right to left: Underline, Italic, Bold, then Size 20 px further left.
            buttonUnderline.Location = new Point(panelCentreRight.Left - 20 - buttonUnderline.Width, buttonLink.Top - 40 - comboBoxFontFamily.Height);
            buttonItalic.Location = new Point(buttonUnderline.Left - buttonItalic.Width, buttonUnderline.Top);
            buttonBold.Location = new Point(buttonItalic.Left - buttonBold.Width, buttonUnderline.Top);
            comboBoxFontSize.Location = new Point(buttonBold.Left - comboBoxFontSize.Width - 20, buttonUnderline.Top);
            comboBoxFontFamily.Location = new Point(10, comboBoxFontSize.Top);
            // The font family combo box stretches to fill the space between the left margin and
            // the size combo box.
            comboBoxFontFamily.Width = comboBoxFontSize.Left - comboBoxFontFamily.Left - 10;

            richTextBoxMessage.Location = new Point(10, labelBottomLeft);
            // The editor fills the space from the labels down to 20 px above the font row, and
            // across to 20 px short of the navigator.
            richTextBoxMessage.Size = new Size(panelCentreRight.Left - 20 - richTextBoxMessage.Left,
                comboBoxFontFamily.Top - richTextBoxMessage.Top - 20);

            // re-enable redraw again
            ResumeLayout();
        }

        #region UI events
        /// <summary>
        /// When the New button is clicked, clear the form.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>		
        private void OnButtonNewClick(object sender, EventArgs e)
        {
            // news message is being requested
            if (NewMessageRequested != null) 
                NewMessageRequested(this);

            //set focus into text area and position cursor
            richTextBoxMessage.Select(richTextBoxMessage.Text.Length, 0);
            richTextBoxMessage.Focus();
        }

        /// <summary>
        /// When the Apply button is clicked, save current state.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnButtonApplyClick(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if(Save())
            {
                // Marked clean only on success. Save leaves isDirty set on failure, so a later
                // load asks to save again.
                MakeClean();
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// When the OK button is clicked, save current state and close.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnButtonOkClick(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (Save())
            {
                Close();
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>	
        /// When a configuration area is closing, close the form.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnButtonCancelClick(object sender, EventArgs e)
        {
            // Closes without saving; any unsaved edits are dropped.
            Close();
        }

        /// <summary>	
        /// When the Delete button is clicked, call delete callback, if any.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnButtonDeleteClick(object sender, EventArgs e)
        {
            // delete the currently selected message
            if (DeleteRequested != null && comboBoxActiveMessages.SelectedItem != null) 
                DeleteRequested(this, comboBoxActiveMessages.SelectedItem.ToString());
        }

        /// <summary>	
        /// When the InsertLink button is clicked request the web link.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnButtonLinkClick(object sender, EventArgs e)
        {
            // request a web link
            if (LinkRequested != null) 
                LinkRequested(this, new EventArgs());
        }

        /// <summary>
        /// When the combobox of active messages is changed, load the selected message.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnActiveMessagesSelectedIndexChanged(object sender, EventArgs e)
        {
            // set another messsage as current
            if (MessageRequested != null && comboBoxActiveMessages.SelectedItem != null)
                MessageRequested(this, comboBoxActiveMessages.SelectedItem.ToString());
        }

        /// <summary>
        /// If the text has been changed, check for a load change if focus leaves
        /// the edit active message box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnActiveMessagesLostFocus(object sender, EventArgs e)
        {
            CheckForMessageChange();
        }

        /// <summary>
        /// If the text has been changed, check for a load change if the return key
        /// is pressed in the edit active message box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnActiveMessagesKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                CheckForMessageChange();
            }
        }

        /// <summary>
        /// Call change font when a new font is selected in the combo box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnFontFamilySelectedIndexChanged(object sender, EventArgs e)
        {
            // A null SelectedItem here, for example after Items.Clear, would throw.
            ChangeFont(comboBoxFontFamily.SelectedItem.ToString());
        }

        /// <summary>
        /// Call change font size when a new font size is selected in the combo box.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnFontSizeSelectedIndexChanged(object sender, EventArgs e)
        {
            // The items are boxed ints, so only an unboxing cast to int works.
            ChangeFontSize((int) comboBoxFontSize.SelectedItem);
        }

        /// <summary>
        /// When the bold button is pressed, set the appropriate style
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnBoldClick(object sender, EventArgs e)
        {
            ApplyFontStyle(FontStyle.Bold);
        }

        /// <summary>
        /// When the italic button is pressed, set the appropriate style
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnItalicClick(object sender, EventArgs e)
        {
            ApplyFontStyle(FontStyle.Italic);
        }

        /// <summary>
        /// When the underline button is pressed, set the appropriate style
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnUnderlineClick(object sender, EventArgs e)
        {
            ApplyFontStyle(FontStyle.Underline);
        }

        /// <summary>
        /// Called when the an item in the navigator's checked state changes
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnNodeCheckChanged(object sender, object row, bool isChecked)
        {
            // Any check change marks dirty, including the programmatic ones from
            // SetCurrentMessage; MakeClean runs after those.
            MakeDirty();
        }

        /// <summary>
        /// RichTextBox control's selection changed, sync the font toolbar buttons
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>	
        private void OnRichTextBoxMessageSelectionChanged(object sender, EventArgs e)
        {
            // SelectionFont is null for a mixed-font selection, and the combo boxes keep their
            // last values.
            if (richTextBoxMessage.SelectionFont != null)
            {
                // Setting SelectedItem raises SelectedIndexChanged, which reapplies the same font
                // to the selection.
                comboBoxFontFamily.SelectedItem = richTextBoxMessage.SelectionFont.FontFamily.Name;
                comboBoxFontSize.SelectedItem = (int)richTextBoxMessage.SelectionFont.SizeInPoints;
            }
        }

        /// <summary>
        /// Called when the user clicks on a URL in the rich text editor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLinkClicked(object sender, LinkClickedEventArgs e)
        {
            Utilities.LaunchBrowser(e.LinkText);
        }

        /// <summary>
        /// Called when the message changes, check for differences to the rich text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMessageTextChanged(object sender, EventArgs e)
        {
            // Compares the RTF text, so formatting-only changes count as dirty, but changing back
            // to the saved RTF does not clear the dirty flag.
            if (currentMessage != null
                && richTextBoxMessage.Rtf != currentMessage.Message)
            {
                MakeDirty();
            }
        }

        /// <summary>
        /// Detect when view is swapped and redraw components accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AtAGlanceConfigView_Layout(object sender, LayoutEventArgs e)
        {
            RedrawView();
        }
        #endregion

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName);

    
	} // class
}
