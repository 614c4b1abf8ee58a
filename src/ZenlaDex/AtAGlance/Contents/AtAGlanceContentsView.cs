/*
 * Shows the at-a-glance messages in a read-only bulleted RichTextBox and turns tagged spans in it
 * into clickable links. Initialize builds a fresh box and calls LoadMessages, which renders Data
 * either as plain text or, when any message is RTF, as one merged RTF document, and then appends
 * password and license notices taken from the options. ScanForSpecialLinks strips the password and
 * hidden-web-link tags, underlines the enclosed text and records each range in specialLinks. The
 * mouse handlers hit-test those ranges to set the cursor and to publish password-change or
 * link-clicked events through the Controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

using log4net;

namespace ZenlaDex.AtAGlance.Contents
{
	public class AtAGlanceContentsView : BaseComponentView
	{
		#region Private Member

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AtAGlance.Contents.AtAGlanceContentsView");

		#endregion

		#region Private Constants

		/// <summary>
		/// This tag pair is passed into the password expiry resource string, and the text it wraps
		/// becomes the change-password link.
		/// </summary>
		private const string passwordLinkStart = "<PasswordLink>";
		private const string passwordLinkEnd = "</PasswordLink>";

		#endregion

		#region Private fields

		/// <summary>
		/// Supplies the password and license values that decide which notices LoadMessages appends.
		/// </summary>
		private readonly AtAGlanceOptions atAGlanceOptions;
		/// <summary>
		/// Holds the messages to show; it must be set before Initialize, which reads it once.
		/// </summary>
		private List<string> data = new List<string>();
		private RichTextBox contentsRichTextBox;
		/// <summary>
		/// Holds SpecialLinks entries with inclusive character ranges in the box's text; it is
		/// rebuilt on each scan and read by the mouse handlers.
		/// </summary>
		readonly ArrayList specialLinks = new ArrayList();
		/// <summary>
		/// Marks a message as RTF rather than plain text.
		/// </summary>
		private const string rtfMarker = @"{\rtf";
		/// <summary>
		/// Hidden web link markup takes the form start tag, target, middle tag, visible label, end
		/// tag, and only the label stays on screen.
		/// </summary>
		private const string hiddenLinkStart = "<HiddenWebLink>";
		private const string hiddenLinkMiddle = "<HiddenWebLinkText>";
		private const string hiddenLinkEnd = "</HiddenWebLink>";

		#endregion

		#region Private Member

		private readonly System.ComponentModel.Container components = null;
		#endregion

		#region Public Member

		public List<string> Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		/// <summary>
		/// Reads the live box, so it can be used only after Initialize has created it.
		/// </summary>
		public string ContentsRtf
		{
			get
			{
				return contentsRichTextBox.Rtf;
			}
		}

		#endregion

		#region Constructors

		public AtAGlanceContentsView(AtAGlanceOptions atAGlanceOptions)
		{
			this.atAGlanceOptions = atAGlanceOptions;
			InitializeComponent();
			this.Dock = DockStyle.Fill;
		}

		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Initialize The object.
		/// </summary>
		///---------------------------------------------------------------------
		public override bool Initialize()
		{
			log.Info("Initialize: setting up at a glance contents view");
			// Each call disposes the previous box along with its handlers, so repeated Initialize
			// calls never stack event subscriptions.
			if (contentsRichTextBox != null)
			{
				Controls.Remove(contentsRichTextBox);
				contentsRichTextBox.Dispose();
				contentsRichTextBox = null;
			}
			contentsRichTextBox = new RichTextBox { Name = "contentsRichTextBox" };
			contentsRichTextBox.LinkClicked += contentsRichTextBox_LinkClicked;
			contentsRichTextBox.MouseDown += contentsRichTextBox_MouseDown;
			contentsRichTextBox.MouseMove += contentsRichTextBox_MouseMove;
			contentsRichTextBox.Dock = DockStyle.Fill;
			contentsRichTextBox.BackColor = GuiColors.FormBackColor;
			contentsRichTextBox.ForeColor = GuiColors.LabelForeColor;
			contentsRichTextBox.DetectUrls = false;
			contentsRichTextBox.BulletIndent = 25;
			contentsRichTextBox.SelectionHangingIndent = 25;
			contentsRichTextBox.TabStop = false;
			contentsRichTextBox.ScrollBars = RichTextBoxScrollBars.Vertical;
			contentsRichTextBox.BorderStyle = BorderStyle.None;
			Controls.Add(contentsRichTextBox);
			// Layout is suspended while the text is loaded and formatted.
			SuspendLayout();

			contentsRichTextBox.Clear();
			LoadMessages(contentsRichTextBox, data);

			ResumeLayout();
			log.Info("Initialize: finished setting up at a glance contents view");

			return true;
		}

		/// <summary>
		/// Loads all the latest messages in the MotdDialog.
		/// </summary>
		///---------------------------------------------------------------------
		private void LoadMessages(RichTextBox MotdDialog, List<string> messages)
		{
			string rtfMessage = null;
			// Only the first RTF message is kept, and only for its header.
			foreach (string m in messages)
			{
				if (m.StartsWith(rtfMarker))
				{
					rtfMessage = m;
					break;
				}
			}

			if (rtfMessage == null)
			{ // plain text case
				MotdDialog.Text = string.Join("\n", messages.ToArray());
			}
			else
			{ // mixed case
				// The header is everything before the second opening brace, searched for from
				// index 2. Example: for {\rtf1{\b hi}} the header is {\rtf1, which then opens the
				// merged document.
				int posRtfInternalsStart = rtfMessage.IndexOf('{', 2);
				string rtfHeader = rtfMessage.Substring(0, posRtfInternalsStart);
				CombineMixedMessages(MotdDialog, messages, rtfHeader);
			}

			// Zero still counts as a warning case; only a negative value suppresses the password
			// warning.
			if (atAGlanceOptions.DaysToPasswordExpiry >= 0)
			{
				AddPasswordWarning(MotdDialog);
			}

			if (atAGlanceOptions.ShowDemoLicenseMessage)
			{
				AddLicenseWarning(MotdDialog);
			}

			if (atAGlanceOptions.ShowTimeBombedLicenseMessage)
			{
				AddTimeBombedLicenseWarning(MotdDialog);
			}

			if (!String.IsNullOrEmpty(atAGlanceOptions.RequestedLicenseType))
			{
				AddLicenseTypeMessage(MotdDialog, atAGlanceOptions.RequestedLicenseType);
			}

			// Bullets and colour are applied to the whole text, including the appended notices,
			// before the tags are stripped.
			MotdDialog.SelectAll();
			MotdDialog.SelectionBullet = true;
			MotdDialog.SelectionColor = GuiColors.LabelForeColor;

			ScanForSpecialLinks(MotdDialog);

			// Collapses the selection to the start and locks editing once formatting is done.
			MotdDialog.Select(0, 0);
			MotdDialog.ReadOnly = true;
		}

		/// <summary>
		/// Rebuilds all messages, in order, as one RTF document. RTF messages contribute their
		/// inner content, plain ones are appended followed by a paragraph break, and a closing
		/// brace ends the document. Example with header {\rtf1: the messages {\rtf1{\b hi}} and
		/// note give {\rtf1{\b hi}note\par}.
		/// </summary>
		private void CombineMixedMessages(RichTextBox MotdDialog,
			IEnumerable<string> messages,
			string rtfHeader)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(rtfHeader);
			foreach (string m in messages)
			{
				if (m.StartsWith(rtfMarker))
				{
					sb.Append(rtfInternals(m));
				}
				else
				{
					sb.Append(m + @"\par");
				}
			}
			sb.Append("}");
			MotdDialog.Rtf = sb.ToString();
		}

		/// <summary>
		/// Isolates the internal part of an rtf string.
		/// </summary>
		/// <param name="fullRtf">An rtf string that is enclosed in a pair of curly braces.
		/// </param>
		/// <returns>The substring that appears between the outermost curly pair </returns>
		private string rtfInternals(String fullRtf)
		{
			// Example: in {\rtf1{\b hi}} the second brace is at 6 and the last closing brace at
			// 13, so the substring covers 6 to 12, which is {\b hi}.
			int posRtfInternalsStart = fullRtf.IndexOf('{', 2);
			int posRtfInternalsEnd = fullRtf.LastIndexOf('}');
			return fullRtf.Substring(
				posRtfInternalsStart,
				posRtfInternalsEnd - posRtfInternalsStart);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Each pass formats the earliest remaining tagged link, which removes that link's tags,
		/// and then searches again; the loop stops when neither kind is found complete.
		/// </summary>
		private void ScanForSpecialLinks(RichTextBox contents)
		{
			specialLinks.Clear();
			int posPasswordLink = FirstPasswordLink(contents);
			int posWebLink = FirstHiddenWebLink(contents);
			int posFirstLink = FirstValidLocation(posWebLink, posPasswordLink);

			while (posFirstLink != -1)
			{
				//while both links are not gone, process first occuring link
				if (posFirstLink == posPasswordLink)
				{
					FormatFirstPasswordChangeLink(contents);
				}
				if (posFirstLink == posWebLink)
				{
					FormatFirstHiddenWebLink(contents);
				}

				posFirstLink = FirstValidLocation(posWebLink, posPasswordLink);
				posPasswordLink = FirstPasswordLink(contents);
				posWebLink = FirstHiddenWebLink(contents);
			}
		}

		/// <summary>
		/// Parses text from the contents rich text box, 
		/// looking for links to format on the screen.
		/// </summary>
		private int FirstPasswordLink(RichTextBox contents)
		{
			try
			{
				// Find searches the whole box and returns the first occurrence or -1, and a link
				// counts only when both of its tags exist.
				int posPasswordLinkStart = contents.Find(passwordLinkStart,
				                                         RichTextBoxFinds.MatchCase);
				int posPasswordLinkEnd = contents.Find(passwordLinkEnd, RichTextBoxFinds.MatchCase);

				if (posPasswordLinkStart != -1
				    && posPasswordLinkEnd != -1)
				{
					return posPasswordLinkStart;
				}
			}
			catch (Exception e)
			{
				log.Error("FirstPasswordLink(): could not find password link", e);
			}
			return -1;
		}

		private int FirstHiddenWebLink(RichTextBox contents)
		{
			try
			{
				int posHiddenWebLinkStart = contents.Find(
					hiddenLinkStart, RichTextBoxFinds.MatchCase);
				int posHiddenWebLinkText = contents.Find(
					hiddenLinkMiddle, RichTextBoxFinds.MatchCase);
				int posHiddenWebLinkEnd = contents.Find(
					hiddenLinkEnd, RichTextBoxFinds.MatchCase);

				// All three tags must be present; otherwise, or if Find throws, -1 is returned.
				if (posHiddenWebLinkStart != -1
					&& posHiddenWebLinkText != -1
					&& posHiddenWebLinkEnd != -1)
				{
					return posHiddenWebLinkStart;
				}
			}
			catch (Exception e)
			{
				log.Error("FirstHiddenWebLink(): could not find web link", e);
			}
			return -1;
		}

		/// <summary>
		/// Returns the smaller non-negative position. Examples: (12, -1) gives 12, (30, 8) gives 8,
		/// and (-1, -1) gives -1.
		/// </summary>
		private int FirstValidLocation(int location1, int location2)
		{
			bool bHasLocation1 = location1 != -1;
			bool bHasLocation2 = location2 != -1;
			if (bHasLocation1)
			{
				return bHasLocation2 ? Math.Min(location1, location2) : location1;
			}
			return bHasLocation2 ? location2 : -1;
		}

		/// <summary>
		/// Changes the first occurrence of "Change..." 
		/// in the rich text box to a link.
		/// </summary>
		/// <param name="contents">The rich text box containing the "Change..." 
		/// text to change to a link. 
		/// </param>
		private void FormatFirstPasswordChangeLink(RichTextBox contents)
		{
			string oldContent = contents.Text;

			try
			{
				int posPasswordLinkStart = contents.Find(
					passwordLinkStart, RichTextBoxFinds.MatchCase);
				int posPasswordLinkEnd = contents.Find(
					passwordLinkEnd, RichTextBoxFinds.MatchCase);

				// The end tag is removed first because it lies after the start tag, so the start
				// position found above stays valid.
				contents.Select(posPasswordLinkEnd, passwordLinkEnd.Length);
				contents.SelectedText = "";

				contents.Select(posPasswordLinkStart, passwordLinkStart.Length);
				contents.SelectedText = "";

				int selectionStart = posPasswordLinkStart;
				// Example: a start tag at 10, an end tag at 30 and a 14-character start tag give 6
				// characters of link text at 10 to 15, recorded as an inclusive range.
				int selectionLength = posPasswordLinkEnd - posPasswordLinkStart -
					passwordLinkStart.Length;

				FormatAsLink(contents, selectionStart, selectionLength);
				specialLinks.Add(
					new SpecialLinks(SpecialLinks.Types.ChangePasswordLink, 
					selectionStart, selectionStart + selectionLength - 1));
				
			}
			catch (Exception e)
			{
				log.Error("FormatFirstPasswordChangeLink(): could not format password change link", e);
				// On failure, the plain text captured before the edit is put back.
				contents.Text = oldContent;
			}
		}

		private void FormatFirstHiddenWebLink(RichTextBox contents)
		{
			string oldContent = contents.Text;

			try
			{
				int posHiddenWebLinkStart = contents.Find(
					hiddenLinkStart, RichTextBoxFinds.MatchCase);
				int posHiddenWebLinkText = contents.Find(
					hiddenLinkMiddle, RichTextBoxFinds.MatchCase);
				int posHiddenWebLinkEnd = contents.Find(
					hiddenLinkEnd, RichTextBoxFinds.MatchCase);

				
				// The target sits between the start tag and the middle tag, and it is read before
				// anything is removed.
				int selectionStart = posHiddenWebLinkStart +
					hiddenLinkStart.Length;
				int selectionLength = posHiddenWebLinkText - 
					(posHiddenWebLinkStart + hiddenLinkStart.Length);
				contents.Select(selectionStart, selectionLength);
				string hiddenWebLinkTarget = contents.SelectedText;
				
				contents.Select(posHiddenWebLinkEnd, hiddenLinkEnd.Length);
				contents.SelectedText = "";

				// Deletes the start tag, the target and the middle tag in one selection, which
				// leaves the label at the start tag's position.
				contents.Select(posHiddenWebLinkStart, posHiddenWebLinkText +
					hiddenLinkMiddle.Length - posHiddenWebLinkStart);
				contents.SelectedText = "";


				selectionStart = posHiddenWebLinkStart;
				// Example: with the start tag at 0, the middle tag at 25 and the end tag at 49,
				// the target is 15 to 24 (10 characters), and the label is 49 minus 44, so 5
				// characters, ending up at 0 to 4.
				selectionLength = posHiddenWebLinkEnd -
					(posHiddenWebLinkText + hiddenLinkMiddle.Length);
				

				FormatAsLink(contents, selectionStart, selectionLength);
				specialLinks.Add(
					new SpecialLinks(SpecialLinks.Types.HiddenWebLink,
					selectionStart, selectionStart + selectionLength - 1,
					hiddenWebLinkTarget));

			}
			catch (Exception e)
			{
				log.Error("FormatFirstHiddenWebLink(): could not format web link", e);
				contents.Text = oldContent;
			}
		}

		private void FormatAsLink(RichTextBox contents,
			int selectionStart, int selectionLength)
		{
			try
			{
				contents.Select(selectionStart, selectionLength);
				// Keeps the selection's font name and size but sets the style to underline only.
				contents.SelectionFont = new Font(contents.SelectionFont.Name,
				                                  contents.SelectionFont.Size,
				                                  FontStyle.Underline);
			}
			catch (Exception e)
			{
				log.Error("FormatAsLink(): could not format link", e);
			}
		}


		private void AddPasswordWarning(RichTextBox contents)
		{
			// A newline is prefixed only when text already exists, so an empty box does not begin
			// with a blank bullet line.
			if (contents.Text.Length > 0)
			{
				contents.AppendText(
					Environment.NewLine +
					LR.GetString("LR_PASSWORD_EXPIRE", passwordLinkStart, passwordLinkEnd, atAGlanceOptions.DaysToPasswordExpiry.ToString(CultureInfo.CurrentUICulture)));
			}
			else
			{
				contents.AppendText(LR.GetString("LR_PASSWORD_EXPIRE", passwordLinkStart, passwordLinkEnd, atAGlanceOptions.DaysToPasswordExpiry.ToString(CultureInfo.CurrentUICulture)));
			}
		}

		private void AddLicenseWarning(RichTextBox contents)
		{
			if (contents.Text.Length > 0)
			{
				contents.AppendText(Environment.NewLine + LR.GetString("LR_DEMO_EXPIRE", atAGlanceOptions.DaysToLicenseExpiry.ToString(CultureInfo.CurrentUICulture)));
			}
			else
			{
				contents.AppendText(LR.GetString("LR_DEMO_EXPIRE", atAGlanceOptions.DaysToLicenseExpiry.ToString(CultureInfo.CurrentUICulture)));
			}
		}

		private void AddTimeBombedLicenseWarning(RichTextBox contents)
		{
			if (contents.Text.Length > 0)
			{
				contents.AppendText(Environment.NewLine + LR.GetString("LR_TIME_BOMBED_LICENSE_EXPIRE", atAGlanceOptions.DaysToLicenseExpiry.ToString(CultureInfo.CurrentUICulture)));
			}
			else
			{
				contents.AppendText(LR.GetString("LR_TIME_BOMBED_LICENSE_EXPIRE", atAGlanceOptions.DaysToLicenseExpiry.ToString(CultureInfo.CurrentUICulture)));
			}
		}

		private void AddLicenseTypeMessage(RichTextBox contents, string defaultLicense)
		{
			// Unlike the other notices, this one always starts with a newline.
			contents.AppendText(Environment.NewLine + LR.GetString("LR_LICENSE_CURRENTLY_UNAVAILABLE") + ": " + defaultLicense);
		}
		#endregion

		#region Event Handling Methods

		private void contentsRichTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// Forwards the box's own link text unchanged to the controller.
			Controller.Publish<LinkClickedEvent>(new LinkClickedEvent { LinkText = e.LinkText });
		}


		private void contentsRichTextBox_MouseDown(object sender, MouseEventArgs e)
		{
			// Every recorded range that contains the clicked character publishes its event.
			int curChar = contentsRichTextBox.GetCharIndexFromPosition(new Point(e.X, e.Y));

			foreach (SpecialLinks link in specialLinks)
			{
				if(link.LinkStart <= curChar &&  link.LinkEnd >= curChar)
				{
					if (link.LinkType == SpecialLinks.Types.ChangePasswordLink)
					{
						Controller.Publish<PasswordChangeRequestedEvent>(
							new PasswordChangeRequestedEvent());
					}
					if (link.LinkType == SpecialLinks.Types.HiddenWebLink)
					{
						//Url and Uri stuff requires prefix or is invalid (e.g. www....(without)
						bool validLink = ValidLink(link.HiddenLinkTarget);
						// A target that is not a well-formed URI gets an http prefix, which is
						// stored back on the link so later clicks reuse the prefixed value; if it
						// is still invalid, nothing is published.
						if (!validLink)
						{
							link.HiddenLinkTarget = "http://" + link.HiddenLinkTarget;
							validLink = ValidLink(link.HiddenLinkTarget);
						}
						if (validLink)
						{
							Controller.Publish<LinkClickedEvent>(new LinkClickedEvent { LinkText = link.HiddenLinkTarget });	
						}
					}
				}
			}
		}

		private static bool ValidLink(string url)
		{
			if (Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute))
			{
				return true;
			}
			
			log.Debug("ValidLink(): invalid URI. URI provided is: " + url);
			return false;
		}

		private void contentsRichTextBox_MouseMove(object sender, MouseEventArgs e)
		{
			// Takes focus on every mouse move, then shows a hand cursor over any recorded link
			// range and the text cursor elsewhere.
			contentsRichTextBox.Focus();
			int curChar = contentsRichTextBox.GetCharIndexFromPosition(new Point(e.X, e.Y));
			bool onSpecialLink = false;

			foreach (SpecialLinks link in specialLinks)
			{
				if (link.LinkStart <= curChar && link.LinkEnd >= curChar)
				{
					contentsRichTextBox.Cursor = Cursors.Hand;
					onSpecialLink = true;
					break;
				}
			}
			if (!onSpecialLink)
			{
				contentsRichTextBox.Cursor = Cursors.IBeam;
			}
		}
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			Name = "AtAGlanceContentsView";
		}
		#endregion
	}

	/// <summary>
	/// Describes one formatted link: its kind, its inclusive start and end character indices in the
	/// box text, and the target for web links; password links get an empty target.
	/// </summary>
	class SpecialLinks
	{
		public enum Types
		{
			ChangePasswordLink = 1,
			HiddenWebLink,
		}

		public Types LinkType;
		public int LinkStart;
		public int LinkEnd;
		public string HiddenLinkTarget ;

		public SpecialLinks(Types linkType, int linkStart, int linkEnd, string hiddenLinkTarget)
		{
			LinkType = linkType;
			LinkStart = linkStart;
			LinkEnd = linkEnd;
			HiddenLinkTarget = hiddenLinkTarget;
		}
		public SpecialLinks(Types linkType, int linkStart, int linkEnd)
		{
			LinkType = linkType;
			LinkStart = linkStart;
			LinkEnd = linkEnd;
			HiddenLinkTarget = "";
		}
	}


}
