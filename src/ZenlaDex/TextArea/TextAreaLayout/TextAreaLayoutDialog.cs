/*
 * Shows a fixed-border dialog offering six preset text-area arrangements, each drawn as a
 * miniature TextAreaLayout preview whose MainPanel is hosted inside a RadioButton. The constructor
 * builds the hint label and then the six previews in order, because each preview's position is
 * computed from the label or from an earlier radio button. The Layout handler then places OK and
 * Cancel below the last preview and fits the form height. Clicking a preview runs OnPanelClick,
 * which checks that radio button, unchecks the rest and records the choice; CheckedChanged mirrors
 * the checked state into the panel's Inverted flag. OK, Cancel, Enter and Escape close the form
 * with the matching DialogResult, and SelectedLayout holds the choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.TextAreaLayout
{
	public class TextAreaLayoutDialog : ZenlaDex.Framework.BaseFormView
	{
		private System.ComponentModel.Container components = new System.ComponentModel.Container();

		/// <summary>
		/// Current choice, written by the SelectedLayout setter and by OnPanelClick, which bypasses
		/// the setter.
		/// </summary>
		private TextAreaLayouts selectedLayout;

		/// <summary>
		/// Each radio button acts as a 202x202 frame around one preview panel rather than as a
		/// captioned option.
		/// </summary>
		private RadioButton oneRadioButton;
		private RadioButton twoRadioButton;
		private RadioButton threeRadioButton;
		private RadioButton fourRadioButton;
		private RadioButton fiveRadioButton;
		private RadioButton sixRadioButton;

		/// <summary>
		/// Preview models; each supplies the MainPanel that becomes the only added child of the
		/// matching radio button, so OnPanelClick finds it at Controls[0].
		/// </summary>
		private TextAreaLayout one;
		private TextAreaLayout two;
		private TextAreaLayout three;
		private TextAreaLayout four;
		private TextAreaLayout five;
		private TextAreaLayout six;
		private Label hintLabel;
		private Button okButton;
		private Button cancelButton;

		public TextAreaLayouts SelectedLayout
		{
			get
			{
				return this.selectedLayout;
			}
			set
			{
				this.selectedLayout = value;
				// Stores the value first, then calls Select on the matching preview; an unmatched
				// value or a null preview leaves only the stored field changed.
				switch(this.selectedLayout)
				{
					case TextAreaLayouts.One:
						if (this.one != null)
						{
							this.one.Select();
						}
						break;
					case TextAreaLayouts.Two:
						if (this.two != null)
						{
							this.two.Select();
						}
						break;
					case TextAreaLayouts.Three:
						if (this.three != null)
						{
							this.three.Select();
						}
						break;
					case TextAreaLayouts.Four:
						if (this.four != null)
						{
							this.four.Select();
						}
						break;
					case TextAreaLayouts.Five:
						if (this.five != null)
						{
							this.five.Select();
						}
						break;
					case TextAreaLayouts.Six:
						if (this.six != null)
						{
							this.six.Select();
						}
						break;
				}
			}
		}

		public TextAreaLayoutDialog()
		{
			BackColor = GuiColors.PopupDialogBackColor;

			this.Size = new Size(670,600);
			this.StartPosition = FormStartPosition.CenterScreen;
			// KeyPreview lets the form's KeyPress handler see Enter and Escape even while a child
			// control has focus.
			this.KeyPreview		= true;
			this.KeyPress += new KeyPressEventHandler(TextAreaLayoutDialog_KeyPress);

			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			this.MinimizeBox = false;
			this.MaximizeBox = false;			
			this.FormBorderStyle = FormBorderStyle.FixedDialog;

			Text = LR.GetString("LR_CONFIGURE_LAYOUT");

			Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);

			this.hintLabel = new Label();
			this.hintLabel.Text = LR.GetString("LR_TEXTAREA_LAYOUT_HINT") + ":";
			this.hintLabel.ForeColor = ZenlaDex.Framework.GuiColors.LabelForeColor;
			this.hintLabel.AutoSize = true;
			this.hintLabel.Location = new Point(10,10);


			// Order matters: One needs hintLabel.Bottom, Two and Three need oneRadioButton, and
			// Four to Six each sit below a radio button from the first row.
			this.CreateLayoutOne();
			this.CreateLayoutTwo();
			this.CreateLayoutThree();
			this.CreateLayoutFour();
			this.CreateLayoutFive();
			this.CreateLayoutSix();

			this.cancelButton = new Button();
			this.cancelButton.ForeColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
			this.cancelButton.BackColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
            this.cancelButton.Text = LR.GetString("LR_CANCEL");
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			GuiUtilities.SizeButton(this, this.cancelButton);

			this.okButton = new Button();
			this.okButton.ForeColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
			this.okButton.BackColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
            this.okButton.Text = LR.GetString("LR_OK");
			this.okButton.Click += new EventHandler(this.okButton_Click);
			GuiUtilities.SizeButton(this, this.okButton);


			// The previews are not added directly; they reach the form only as children of these
			// radio buttons.
			this.Controls.Add(this.hintLabel);
			this.Controls.Add(this.oneRadioButton);
			this.Controls.Add(this.twoRadioButton);
			this.Controls.Add(this.threeRadioButton);
			this.Controls.Add(this.fourRadioButton);
			this.Controls.Add(this.fiveRadioButton);
			this.Controls.Add(this.sixRadioButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			// Buttons get their positions only here, once the radio buttons exist and have been
			// placed.
			this.Layout += new LayoutEventHandler(TextAreaLayoutDialog_Layout);
		}

		private void TextAreaLayoutDialog_Layout(object sender, LayoutEventArgs e)
		{
			// Suspending layout groups the three position and size changes, which otherwise could
			// each prompt a layout pass.
			this.SuspendLayout();
			// Cancel is right-aligned with the bottom-right preview: sixRadioButton.Left 450 plus
			// width 202 gives Right 652, so Cancel's Left is 652 minus its width, 20 pixels below
			// that preview.
			this.cancelButton.Location = new Point(this.sixRadioButton.Right - cancelButton.Width, this.sixRadioButton.Bottom+20);
			this.okButton.Location = new Point(this.cancelButton.Left - okButton.Width - 10, this.cancelButton.Top);
			// Leaves 60 pixels below the buttons, replacing the 600 height set in the constructor.
			this.Height = this.okButton.Bottom + 60;
			this.ResumeLayout();
		}
		
		protected override void Dispose( bool disposing )
		{
			// Releases the component container before the base form disposes its controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Shared PanelClick handler for all six previews; sender is the clicked preview's panel.
		/// </summary>
		private void OnPanelClick(object sender, System.EventArgs e)
		{
			foreach(Control c in this.Controls)
			{
				// Only radio buttons matter here; the label and the two buttons are skipped.
				RadioButton rb = c as RadioButton;
				if (rb != null)
				{
					// Relies on each radio button's first child being its preview's MainPanel, as
					// set up in the CreateLayout methods.
					CustomPanel cp = rb.Controls[0] as CustomPanel;
					if (sender == cp)
					{
						// Setting Checked raises CheckedChanged, which inverts this panel.
						rb.Checked = true;

						// Maps the clicked panel back to its enum value by comparing it with each
						// preview's MainPanel in turn.
						if (cp == this.one.MainPanel)
						{
							this.selectedLayout = TextAreaLayouts.One;
						}
						else if (cp == this.two.MainPanel)
						{
							this.selectedLayout = TextAreaLayouts.Two;
						}
						else if (cp == this.three.MainPanel)
						{
							this.selectedLayout = TextAreaLayouts.Three;
						}
						else if (cp == this.four.MainPanel)
						{
							this.selectedLayout = TextAreaLayouts.Four;
						}
						else if (cp == this.five.MainPanel)
						{
							this.selectedLayout = TextAreaLayouts.Five;
						}
						else if (cp == this.six.MainPanel)
						{
							this.selectedLayout = TextAreaLayouts.Six;
						}
					}
					else
					{
						// Every other radio button is cleared explicitly, so exactly one preview
						// stays checked and inverted.
						rb.Checked = false;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the visual highlight in step with the checked state, whether Checked was set by a
		/// click or by code.
		/// </summary>
		private void RadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			if (rb != null)
			{
				CustomPanel mp = rb.Controls[0] as CustomPanel;
				if (mp != null)
				{
					mp.Inverted = rb.Checked;
				}
			}
		}

		/// <summary>
		/// Each preview is drawn in a 200x200 area: cells are 49, 99 or 149 pixels with a 1-pixel
		/// gap, so here StudyList spans the top row and Report spans the lower three rows on the
		/// right.
		/// </summary>
		private void CreateLayoutOne()
		{
			this.one = new TextAreaLayout();
			this.one.Name = "one";
			
			this.one.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.StudyList, new Size(199,49), new Point(0,0));
			this.one.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Highlights, new Size(99,49), new Point(0,50));
			this.one.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Order, new Size(99,49), new Point(0,100));
			this.one.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Study, new Size(99,49), new Point(0,150));
			this.one.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Report, new Size(99,149), new Point(100,50));

			// The panel is placed at the radio button's own origin, so it fills the 202x202 frame
			// from the top-left.
			this.one.MainPanel.Location = new Point(0,0);
			this.one.PanelClick += new TextAreaLayout.Click(OnPanelClick);

			this.oneRadioButton = new RadioButton();
			this.oneRadioButton.Name = "oneRadioButton";
			this.oneRadioButton.Controls.Add(this.one.MainPanel);
			// First row sits 10 pixels below the hint label; columns are at x 10, 230 and 450,
			// leaving 18 pixels between 202-wide frames.
			this.oneRadioButton.Location = new Point(10,this.hintLabel.Bottom+10);
			this.oneRadioButton.Size = new Size(202,202);
			this.oneRadioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged);
		}

		private void CreateLayoutTwo()
		{
			this.two = new TextAreaLayout();
			this.two.Name = "two";
			
			this.two.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.StudyList, new Size(199,49), new Point(0,0));
			// Two splits the left column into halves of 74 pixels: 50 to 124 and 125 to 199.
			this.two.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Highlights, new Size(99,74), new Point(0,50));
			this.two.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Study, new Size(99,74), new Point(0,125));
			this.two.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Order, new Size(99,49), new Point(100,50));
			this.two.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Report, new Size(99,99), new Point(100,100));

			this.two.MainPanel.Location = new Point(0,0);
			this.two.PanelClick += new TextAreaLayout.Click(OnPanelClick);
			

			this.twoRadioButton = new RadioButton();
			this.twoRadioButton.Controls.Add(this.two.MainPanel);
			this.twoRadioButton.Name = "twoRadioButton";
			this.twoRadioButton.Location = new Point(230,this.oneRadioButton.Top);
			this.twoRadioButton.Size = new Size(202,202);
			this.twoRadioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged);
		}

		private void CreateLayoutThree()
		{
			this.three = new TextAreaLayout();
			this.three.Name = "three";
			
			this.three.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.StudyList, new Size(199,49), new Point(0,0));
			// Mirrors layout one, with Report in the left column and the three small cells on the
			// right.
			this.three.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Report, new Size(99,149), new Point(0,50));
			this.three.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Highlights, new Size(99,49), new Point(100,50));
			this.three.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Order, new Size(99,49), new Point(100,100));
			this.three.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Study, new Size(99,49), new Point(100,150));

			this.three.MainPanel.Location = new Point(0,0);
			this.three.PanelClick += new TextAreaLayout.Click(OnPanelClick);

			this.threeRadioButton = new RadioButton();
			this.threeRadioButton.Controls.Add(this.three.MainPanel);
			this.threeRadioButton.Name = "threeRadioButton";
			this.threeRadioButton.Location = new Point(450,this.oneRadioButton.Top);
			this.threeRadioButton.Size = new Size(202,202);
			this.threeRadioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged);
		}

		private void CreateLayoutFour()
		{
			this.four = new TextAreaLayout();
			this.four.Name = "four";
			
			// Thirds of the column: 0 to 64, 66 to 131 and 133 to 198, each separated by a 1-pixel
			// gap.
			this.four.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Order, new Size(99,65), new Point(0,0));
			this.four.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Study, new Size(99,66), new Point(0,66));
			this.four.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Highlights, new Size(99,66), new Point(0,133));
			this.four.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.StudyList, new Size(99,99), new Point(100,0));
			this.four.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Report, new Size(99,99), new Point(100,100));

			this.four.MainPanel.Location = new Point(0,0);
			this.four.PanelClick += new TextAreaLayout.Click(OnPanelClick);

			this.fourRadioButton = new RadioButton();
			this.fourRadioButton.Name = "fourRadioButton";
			this.fourRadioButton.Controls.Add(this.four.MainPanel);
			// Second row starts 20 pixels below the first: oneRadioButton.Top plus 202 plus 20.
			this.fourRadioButton.Location = new Point(10,this.oneRadioButton.Bottom+20);
			this.fourRadioButton.Size = new Size(202,202);
			this.fourRadioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged);
		}

		private void CreateLayoutFive()
		{
			this.five = new TextAreaLayout();
			this.five.Name = "five";
			
			// Mirrors layout four, with the two halves on the left and the three thirds on the
			// right.
			this.five.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.StudyList, new Size(99,99), new Point(0,0));
			this.five.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Report, new Size(99,99), new Point(0,100));
			this.five.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Order, new Size(99,65), new Point(100,0));
			this.five.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Study, new Size(99,66), new Point(100,66));
			this.five.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Highlights, new Size(99,66), new Point(100,133));

			this.five.MainPanel.Location = new Point(0,0);
			this.five.PanelClick += new TextAreaLayout.Click(OnPanelClick);


			this.fiveRadioButton = new RadioButton();
			this.fiveRadioButton.Name = "fiveRadioButton";
			this.fiveRadioButton.Controls.Add(this.five.MainPanel);
			this.fiveRadioButton.Location = new Point(this.twoRadioButton.Left,this.twoRadioButton.Bottom+20);
			this.fiveRadioButton.Size = new Size(202,202);
			this.fiveRadioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged);
		}

		private void CreateLayoutSix()
		{
			this.six = new TextAreaLayout();
			this.six.Name = "six";
			
			this.six.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Highlights, new Size(99,65), new Point(0,0));
			// StudyList fills the remaining 66 to 198 of the left column under a 65-pixel
			// Highlights cell.
			this.six.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.StudyList, new Size(99,133), new Point(0,66));
			this.six.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Order, new Size(99,65), new Point(100,0));
			this.six.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Study, new Size(99,66), new Point(100,66));
			this.six.SizeAndPlaceComponent(TextAreaLayout.PanelComponents.Report, new Size(99,66), new Point(100,133));


			this.six.MainPanel.Location = new Point(0,0);
			this.six.PanelClick += new TextAreaLayout.Click(OnPanelClick);

			this.sixRadioButton = new RadioButton();
			this.sixRadioButton.Name = "sixRadioButton";
			this.sixRadioButton.Controls.Add(this.six.MainPanel);
			// Bottom-right preview; the Layout handler anchors both buttons to this frame.
			this.sixRadioButton.Location = new Point(this.threeRadioButton.Left,this.threeRadioButton.Bottom+20);
			this.sixRadioButton.Size = new Size(202,202);
			this.sixRadioButton.CheckedChanged += new System.EventHandler(RadioButton_CheckedChanged);
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Sets the result before closing so the caller sees Cancel.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		/// <summary>
		/// Escape (character 27) acts as Cancel and Enter acts as OK; both calls pass null event
		/// arguments, which these handlers never read.
		/// </summary>
		private void TextAreaLayoutDialog_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar == (char)27)
				this.cancelButton_Click(this,null);

			if((e.KeyChar == '\r'))
				this.okButton_Click(this,null);
		}
	}
}
