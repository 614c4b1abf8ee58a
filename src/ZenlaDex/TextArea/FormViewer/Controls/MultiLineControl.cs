/*
 * Shows a read-only label above a text box whose height follows its content, up to a fixed number
 * of lines, after which the box scrolls. The constructor builds both children and measures one
 * line of the text box font. From that it derives the largest height the box may take. UpdateData
 * and the LabelText setter first reposition the box under the label, and UpdateData then resizes
 * the box and grows or shrinks the control by the same amount. The Layout handler, attached only
 * once Load fires, repeats both steps on each later layout pass. Highlight inverts the text and
 * background colors.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml.Serialization;

using System.ComponentModel;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	/// <summary>
	/// This representes the userControl. 
	/// </summary>
	public class MultiLineControl : UserControl, ILabelText, IClickableControl, IHighlightable
	{
        protected static readonly ILog log = LogManager.GetLogger(typeof(MultiLineControl));

		protected System.Windows.Forms.Label _lblMultilineLabel;
		protected System.Windows.Forms.TextBox multilineContent;

		/// <summary>
		/// Holds the label and the text box, in that order, and is returned as the clickable
		/// children.
		/// </summary>
		protected System.Collections.ArrayList _dragControls;

		/// <summary>
		/// Pixel height of one line in the text box font, rounded up. It stays zero if measuring
		/// fails, and UpdateContentText then does nothing.
		/// </summary>
		protected int singleLineHeight;
		/// <summary>
		/// Line count times line height; for example, 4 lines at 17 px give 68 px.
		/// </summary>
		protected int totalAllowedHeight;
		
		/// <summary>
		/// The public constructor overwrites this default with its argument.
		/// </summary>
		protected uint _nrOfLines = 4;

		protected System.ComponentModel.Container components = null;

		/// <summary>
		/// Text last passed to UpdateData. It is kept apart from the text box, which may be showing
		/// "..." instead.
		/// </summary>
		protected string _content = "";
		protected bool highlight = false;

		/// <summary>
		/// Read from configuration when the instance is created and used only to pick fonts.
		/// </summary>
		protected int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		public MultiLineControl( uint numberOfLines ) 
		{
			_nrOfLines = numberOfLines;
			
			InitializeComponent();

			_lblMultilineLabel = new Label();
			_lblMultilineLabel.AutoSize = true;
			_lblMultilineLabel.Font = GuiFonts.NormalRegular(this.screenIndex);
			_lblMultilineLabel.Location = new System.Drawing.Point(0, 0);
			_lblMultilineLabel.Name = "_lblMultilineLabel";			
			_lblMultilineLabel.TabIndex = 0;

			multilineContent = new TextBox();
			multilineContent.Multiline = true;
			// Starts just under the label; UpdateControlLocations later moves it to one pixel
			// below the label's bottom.
			multilineContent.Location = new System.Drawing.Point(0, _lblMultilineLabel.Bottom + 2);
			multilineContent.Name = "multilineContent";			
			multilineContent.TabIndex = 1;
			
			multilineContent.ForeColor = GuiColors.TextareaText;
			multilineContent.BackColor = GuiColors.TextareaBackground; 
			multilineContent.BorderStyle = BorderStyle.None;
			multilineContent.ScrollBars = ScrollBars.Vertical;
			// The control displays text only; it reports support for NormalMode and nothing else.
			multilineContent.ReadOnly = true;

			//assign the controls
			this.Controls.Add(_lblMultilineLabel);
			this.Controls.Add(multilineContent);
			// Layout is hooked in the Load handler, not here, so layout passes before loading
			// don't run the content sizing.
			Load += new System.EventHandler(MultiLineControl_Load);

			//Set the default font
			_lblMultilineLabel.Font = GuiFonts.NormalRegular(screenIndex);
			// This must precede CalculateVerticleSpace, which measures with the text box font.
			multilineContent.Font = GuiFonts.NormalBold(screenIndex);

			// Calculate the avaliable vertical space
			this.CalculateVerticleSpace();

			//Set that this control can be selected
			this.SetStyle(ControlStyles.Selectable, true);

			//Add our two controls for dragging
			this._dragControls = new System.Collections.ArrayList();
			this._dragControls.Add(_lblMultilineLabel);
			this._dragControls.Add(multilineContent);
		}

		/// <summary>
		/// Creates no children and measures nothing, leaving the label, text box, drag list and
		/// heights null or zero until a derived class sets them.
		/// </summary>
		protected MultiLineControl() {}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Removing a handler that was never added, for example when Load never ran, has no
				// effect.
				this.Layout -= new LayoutEventHandler(MultiLineControl_Layout);
				Load -= new System.EventHandler(MultiLineControl_Load);
			}
			base.Dispose( disposing );
		}

        protected void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "MultiLineControl";
            this.Size = new System.Drawing.Size(376, 184);
            this.ResumeLayout(false);
        }

        #region ILabelText Members

		/// <summary>
		/// Returns the value of the multilineLabel control.
		/// </summary>
		public string LabelText
		{
			get { return _lblMultilineLabel.Text; }
			set 
			{ 
				// The label is AutoSize, so its bounds can change, and the text box is then moved
				// to sit below it.
				_lblMultilineLabel.Text = value;

				// Calculate new layout
                this.UpateContentAndLocations();
			}
		}

		#endregion

		/// <summary>
		/// Updates the content and the layout.
		/// </summary>
		/// <param name="content">The text to display.</param>
		public void UpdateData(string content)
		{
			_content = content;

			// Calculate new layout
            this.UpateContentAndLocations();
            // Order matters: UpdateControlLocations sets Height to the text box bottom, and
            // UpdateContentText then changes Height by exactly the change in the box's height.
            this.UpdateContentText();
		}

		/// <summary>
		/// Clears all content in the multiline text box.
		/// </summary>
		public void ClearContent() 
		{
			// Empty content makes UpdateContentText reserve a single line, so the box does not
			// collapse to zero height.
			UpdateData("");
		}

		/// <summary>
		/// Calculats the avaliable space on vertical.
		/// </summary>
		protected void CalculateVerticleSpace()
		{
            Graphics g = null;
            try
            {
                g = multilineContent.CreateGraphics();
                // Measures a single '|' to get the height of one line; its width is not used.
                SizeF characterSize = g.MeasureString("|", multilineContent.Font);
                // Rounds up, so 16.3 px becomes 17 px and wrapped lines are not clipped.
                singleLineHeight = Convert.ToInt32(Math.Ceiling(characterSize.Height));
                totalAllowedHeight = (int)_nrOfLines * singleLineHeight;
            }
            catch (Exception exc)
            {
                // On failure both heights stay zero, which makes UpdateContentText log and return.
                log.Error("CalculateVerticleSpace: Failed to measure text height. Content of multiline control will not display.", exc);
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                }
            }
		}

		/// <summary>
		/// Updates the control locations when a width is available.
		/// </summary>
		protected void UpateContentAndLocations()
		{
            // Nothing is repositioned while the client width is zero, for example before the
            // control has been sized.
            if (this.ClientSize.Width > 0)
            {
                UpdateControlLocations();
            }
		}

		/// <summary>
		/// Displays the text based on the avaliable screen
		/// </summary>
		protected virtual void UpdateContentText()
		{
            // Without line heights there is no limit to size against, so the text is left
            // unchanged.
            if (singleLineHeight == 0 || totalAllowedHeight == 0)
			{
				log.Error("UpdateContentText(): Failed to determine available height. Content will not be visible.");
                return;
			}

            Graphics g = null;
            try
            {
                g = multilineContent.CreateGraphics();

                // Calculate how much space the text needs
                int textHeight;
                if (_content.Length == 0)
                {
                    textHeight = singleLineHeight;
                }
                else
                {
                    // Stretches the box to the client width so the text wraps at the width that is
                    // actually shown; 2 px are kept back when measuring.
                    multilineContent.Width = this.ClientSize.Width;

                    // When there is no width then we also create an exception when measuring.
                    // so there is a additional rule before this.
                    SizeF textSize = g.MeasureString(this._content, this.multilineContent.Font, 
                        this.multilineContent.Width- 2);

                    textHeight = Convert.ToInt32(Math.Ceiling(textSize.Height));
                }

                // The text fits only if it leaves one spare line. With 4 lines of 17 px (68 px),
                // text up to 51 px shows without a scrollbar; longer text scrolls at 68 px.
                if (textHeight <= (totalAllowedHeight - singleLineHeight))
                {
                    // The text fits and won't not need scrollbars
                    this.Height += (textHeight - multilineContent.Height);
                    multilineContent.Text = _content;
                    multilineContent.Height = textHeight;
                    multilineContent.ScrollBars = ScrollBars.None;
                }
                else if (multilineContent.Width < 20)
                {
                    // The available space is too small just display an ellipses
                    multilineContent.Text = "...";
                    // When the box is narrower than 20 px it shows an ellipsis one line high;
                    // unlike the other branches, this one leaves the control's Height unchanged.
                    multilineContent.Height = singleLineHeight;
                    multilineContent.ScrollBars = ScrollBars.None;
                }
                else
                {
                    // The text does not fit and we need to scroll
                    this.Height += (totalAllowedHeight - multilineContent.Height);
                    multilineContent.Text = _content;
                    // Long text caps the box at the full allowed height and turns on the vertical
                    // scrollbar.
                    multilineContent.Height = totalAllowedHeight;
                    multilineContent.ScrollBars = ScrollBars.Vertical;
                }
            }
            catch (Exception exc)
            {
                log.Error("UpdateContentText(): could not set multiline text", exc);
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                }
            }
		}

		protected virtual void UpdateControlLocations()
		{
            this.SuspendLayout();
            // Places the box one pixel under the label and ends the control at the box's bottom.
            multilineContent.Location = new System.Drawing.Point(0, this._lblMultilineLabel.Bottom + 1);
            this.Height = multilineContent.Bottom;
            this.ResumeLayout();
		}

		/// <summary>
		/// Runs on every layout pass once Load has attached it, repeating what UpdateData does.
		/// </summary>
		protected void MultiLineControl_Layout(Object sender, LayoutEventArgs e)
		{
            this.SuspendLayout();
			this.UpateContentAndLocations();
            this.UpdateContentText();
            this.ResumeLayout();
		}

		protected void MultiLineControl_Load(object sender, EventArgs e)
		{			
			Layout += new LayoutEventHandler(MultiLineControl_Layout);
		}

		#region IClickable Members

		/// <summary>
		/// Retrieves the clickableChild controls in the control.
		/// </summary>
		/// <value>A collection of clickable child controls.</value>
		Control[] IClickableControl.ClickableChildControls
		{
			get
			{
				// Builds a new Control array on each call.
				return (Control[])_dragControls.ToArray( typeof( Control ) );
			}
		}

		/// <summary>
		/// Only NormalMode is supported; EditMode and any other mode return false.
		/// </summary>
		bool IClickableControl.SupportsInteractionMode( ControlInteractionModes mode )
		{
			switch( mode )
			{
				case ControlInteractionModes.NormalMode:
					return true;
				case ControlInteractionModes.EditMode:
					return false;
				default :
					return false;
			}
		}

		ControlInteractionModes IClickableControl.InteractionMode
		{
			get
			{
				// The getter always reports NormalMode, and the setter ignores what it is given.
				return ControlInteractionModes.NormalMode;
			}
			set
			{
			}
		}

		#endregion

		#region IHighlightable Members
		public bool Highlight
		{
			get
			{
				return highlight;
			}
			set
			{
				highlight = value;
				// Highlighting swaps text and background colors on both the control and the text
				// box; Invalidate(true) repaints the children too.
				BackColor = multilineContent.BackColor = (value) ? GuiColors.TextareaText : GuiColors.TextareaBackground;
				ForeColor = multilineContent.ForeColor = (value) ? GuiColors.TextareaBackground : GuiColors.TextareaText;
				Invalidate(true);
			}
		}
		#endregion
	}
}
