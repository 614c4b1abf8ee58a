/*
 * Shows a topic heading and a description in a link label, and can turn one bracketed span of the
 * description into a clickable link. SetHelpText removes the markers from the text and registers
 * the link range, with the text after the target marker as the link data.
 */
using System;
using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms
{
	public class HelpLinkLabel : System.Windows.Forms.LinkLabel
	{
		public const string c_sMarkerTarget = "---";
		public const string c_sMarkerLinkStart = "[";
		public const string c_sMarkerLinkEnd = "]";
	
		public HelpLinkLabel()
		{
		}

		public void SetHelpText(string sTopic, string sDescription)
		{
			int nLinkStart = - 1;
			int nLinkEnd = - 1;
			int nLinkTarget = - 1;
			string sTarget = null;

			// Only the first occurrence of each marker is used. All three must be present for a
			// link to be created.
			nLinkStart = sDescription.IndexOf(c_sMarkerLinkStart);
			nLinkEnd = sDescription.IndexOf(c_sMarkerLinkEnd);
			nLinkTarget = sDescription.IndexOf(c_sMarkerTarget);

			if (nLinkStart > - 1 & nLinkEnd > - 1 & nLinkTarget > - 1)
			{
				sTarget = sDescription.Substring(nLinkTarget + c_sMarkerTarget.Length);
				sDescription = sDescription.Substring(0, nLinkTarget);
				sDescription = sDescription.Replace(c_sMarkerLinkStart, "");
				sDescription = sDescription.Replace(c_sMarkerLinkEnd, "");
				// Removing the start bracket shifts the end index left by one. For "See [help]
				// ---topic" the start is 4 and the end goes from 9 to 8, so the link covers the 4
				// characters of "help" and its data is "topic".
				nLinkEnd -= c_sMarkerLinkStart.Length;
			}

			// create text
			string sText = sTopic + ":\r\n";
			// The link offsets are relative to the description, so they are shifted by the length
			// of the heading line.
			int nDescriptionStart = sText.Length;
			Text = sText + sDescription;

			// link ?
			Links.Clear();
			if (null != sTarget)
			{
				Links.Add(nDescriptionStart + nLinkStart, nLinkEnd - nLinkStart, sTarget);
			}
		}
	}
}
