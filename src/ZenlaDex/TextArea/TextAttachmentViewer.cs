/*
 * Shows a set of text attachments in a read-only rich text box, each one under a bold grey header
 * with its date and author. It also tells its host which formats it accepts and how tall it wants
 * to be. UpdateDisplay rebuilds the box and records where each attachment starts, along with the
 * full text. GetPreferedHeight measures that recorded text, so it falls back to the minimum height
 * until a non-empty set has been shown. On resize, the box scrolls back to the top when no
 * vertical scroll bar is showing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

namespace ZenlaDex.TextArea
{
	public class TextAttachmentViewer : UserControl, IAttachmentViewer
	{
		private RichTextBox _richTextBox;

		private System.ComponentModel.Container components = null;
	    int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		public event Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventHandler ResizeRequest;
		/// <summary>
		/// Character offset in the box where each attachment's header begins, in the same order as
		/// the attachment set.
		/// </summary>
		private int[] _textStartIndexes;
		private String _completestring;

		public TextAttachmentViewer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_richTextBox.ReadOnly = true;
			_richTextBox.BackColor = CooperColors.Grey1;
			_richTextBox.Select(0, 0);

			// fire ResizeRequest event to notify parent that we are being 
			// resized
			if(ResizeRequest != null)
				ResizeRequest(this, null);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			_richTextBox = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // _richTextBox
            // 
            this._richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._richTextBox.AutoSize = true;
            this._richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._richTextBox.Location = new System.Drawing.Point(8, 8);
            this._richTextBox.Name = "_richTextBox";
            this._richTextBox.Size = new System.Drawing.Size(392, 120);
            this._richTextBox.TabIndex = 0;
            this._richTextBox.Text = "richTextBox1";
            // 
            // TextAttachmentViewer
            // 
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 4);
            this.Controls.Add(this._richTextBox);
            this.Name = "TextAttachmentViewer";
            this.Size = new System.Drawing.Size(408, 136);
            this.ResumeLayout(false);

        }
		#endregion

		#region IAttachmentViewer Members

		/// <summary>
		/// Only plain text and RTF are accepted; every other format, listed or not, is rejected.
		/// </summary>
		bool IAttachmentViewer.CanDisplay(AttachmentFormat format)
		{
			switch(format)
			{
				case AttachmentFormat.TXT:
				case AttachmentFormat.RTF:
					return true;

				case AttachmentFormat.PDF:
				case AttachmentFormat.Image:
				case AttachmentFormat.Video:
				case AttachmentFormat.BINARY:
				case AttachmentFormat.Wav:
				case AttachmentFormat.HL7:
				default:
					return false;
			}
		}

		void IAttachmentViewer.UpdateDisplay(AttachmentSet raSet)
		{
			_richTextBox.Clear();

			string authorString, bodyText;
			bool isRTF;
			int currentIndex = 0;

			// With no attachments the box stays cleared, and the offsets and text from the
			// previous set are kept.
			if (raSet.Attachments.Count > 0)
			{
				_textStartIndexes = (int[])Array.CreateInstance(typeof(Int32),raSet.Attachments.Count);
				_completestring = "";

				for (int i = 0; i < raSet.Attachments.Count; i++)
				{
					Attachment a = (Attachment)raSet.Attachments.GetByIndex(i);

					if (a.TimestampSpecified)
						authorString = "[" + a.Timestamp.ToShortDateString() + " " + a.Author + "] ";
					else
						authorString = "[" + LR.GetString("LR_UNKNOWN_DATE") + "] ";

					bodyText = GetBodyText(a.Item, out isRTF);
					bodyText += "\n\n";
						
					// Puts the header at the current offset, which always equals the end of the
					// text written so far.
					_richTextBox.Select(currentIndex,0);
					_richTextBox.SelectionFont = GuiFonts.NormalBold(screenIndex);
					_richTextBox.SelectionColor = CooperColors.Grey4;
					_richTextBox.SelectedText = authorString;

					// If the body starts with a line break, that break is written on its own after
					// the header, and leading whitespace is trimmed from the body.
					if(bodyText.StartsWith(Environment.NewLine))
					{
						_richTextBox.Select(_richTextBox.TextLength, 0);
						_richTextBox.SelectedText = Environment.NewLine;
						bodyText = bodyText.TrimStart(new char[] {});
					}

					int lastIndex = _richTextBox.Text.Length;

					if (isRTF)
					{
						// RTF is inserted at the selection so its formatting is kept. Plain text
						// is appended at the end of the box.
						_richTextBox.SelectedRtf = bodyText;
					} 
					else 
					{
						_richTextBox.Select(_richTextBox.TextLength, 0);
						_richTextBox.SelectedText = bodyText;
					}
					// Selects everything added after the header, including the trailing blank
					// lines, and gives it the regular font.
					_richTextBox.Select(lastIndex,_richTextBox.TextLength-lastIndex);
					_richTextBox.SelectionFont = GuiFonts.NormalRegular(screenIndex);
					// Length of this body in the box, including any leading line break.
					int bodyLength = _richTextBox.TextLength - currentIndex - authorString.Length;

					_textStartIndexes[i] = currentIndex;
					// Moves the offset to the new end of the text. For example, a 12-character
					// header and a 30-character body move it from 0 to 42, so the next attachment
					// starts at 42.
					currentIndex += authorString.Length + bodyLength;

					_completestring = _richTextBox.Text;
				}
				_richTextBox.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Black;
			}
		}

		/// <summary>
		/// Turns an attachment item into display text. Null shows as a slash, byte arrays are
		/// decoded with the system default code page, strings pass through unchanged, and any other
		/// type becomes a localized unsupported-format message. The text counts as RTF only when it
		/// is longer than six characters and begins with the RTF header.
		/// </summary>
		private string GetBodyText(Object attachmentItem, out bool isRTF)
		{
			string s;

			if (attachmentItem == null)
			{
				s = "/";
			} 
			else if (attachmentItem is byte[])
			{
				System.Text.Encoding enc = System.Text.Encoding.Default;
				s = enc.GetString((byte[]) attachmentItem);
			} 
			else if (attachmentItem is string)
			{
				s = (string)attachmentItem;
			}
			else
			{
				s = LR.GetString("LR_UNSUPPORTED_DATA_FORMAT");
			}

			isRTF = s.Length > 6 && s.Substring(0,6) == @"{\rtf1";

			return s;
		}

		int IAttachmentViewer.GetMinimumHeight()
		{
			return 32; 
		}

		int IAttachmentViewer.GetPreferedHeight()
		{
			if (null == _completestring)
			{
				return ((IAttachmentViewer)this).GetMinimumHeight();
			}
			else
			{
				// Measures the whole text wrapped at the box width, with a floor of 10 pixels,
				// then adds half again; a measured height of 100 pixels returns 150.
				using (Graphics g = Graphics.FromHwnd(Handle))
				{
					int width = _richTextBox.Width;
					if (width < 10) width = 10;
					SizeF size = g.MeasureString(_completestring, GuiFonts.NormalRegular(screenIndex), width);
					return System.Convert.ToInt32(size.Height * 1.5);
				}
			}
		}
		#endregion

		#region RichTextBox helper stuff

		/// <summary>
		/// A scroll bar is taken to be showing when the box's outer size exceeds its client size by
		/// at least that bar's system thickness. The horizontal check compares heights;
		/// VScrollVisible does the same with widths.
		/// </summary>
		private bool HScrollVisible
		{
			get
			{
				Rectangle r = _richTextBox.ClientRectangle;
				return (_richTextBox.Size.Height - r.Height >=
                    SystemInformation.HorizontalScrollBarHeight);
			}
		}

		private bool VScrollVisible
		{
			get
			{
				Rectangle r = _richTextBox.ClientRectangle;
				return (_richTextBox.Size.Width - r.Width >=
                    SystemInformation.VerticalScrollBarWidth);
			}
		}
		
		#endregion

		#region size change
		/// <summary>
		/// When there is no vertical scroll bar, moves the caret to the start and scrolls there, so
		/// the text is shown from the top.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
       if (this.VScrollVisible == false)
       {
       		_richTextBox.Select(0,0);
					_richTextBox.ScrollToCaret();
 			}
      	base.OnResize (e);
   		}
		#endregion

        #region IAttachmentViewer Members


        public void PrepareSelection()
        {
        }

        #endregion
    }
}
