using System;
using System.Collections;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Collections;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

using log4net;
using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Keeps the attachment tabs of a tab control in step with a set of attachments, leaving fixed
	/// pages and WebTabPage pages untouched.
	/// </summary>
	public abstract class AttachmentTabHelpers
	{
		/// <summary>
		/// The logger.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger( "ZenlaDex.TextArea.AttachmentTabHelpers" );
		
		public static void UpdateAttachmentTabs(
			Crownwood.Magic.Controls.TabControl	tCtrl,
			bool									removeAllTabs,
			Hashtable								attachmentSets,
			TabPageCollection						fixedTabPages,
			ResizeRequestEventHandler				rreh)
		{
			// Special handling when all attachmentTabs should be removed.
			if (removeAllTabs)
			{
				// A full removal request ignores attachmentSets entirely.
				RemoveAllAttachmentTabs(tCtrl, fixedTabPages, rreh);
				return;
			}

			// Special handling when no attachmentSets are passed.
			if (attachmentSets == null ||
				attachmentSets.Count == 0)
			{
				RemoveAllAttachmentTabs(tCtrl, fixedTabPages, rreh);
				return;
			}

			// Iterate through passed attachmentSets.
			// Copy AttachmentTabs to a list we can delete items from (which we can not do while iterating
			// over a list). At the end this list contains AttachmentTabs that should be removed.
			ArrayList attachmentTabsToBeRemoved = new ArrayList(tCtrl.TabPages);
			foreach (DictionaryEntry entry in attachmentSets)
			{
				AttachmentSet attSet = (AttachmentSet)entry.Value;
				IAttachmentViewer		tabContentCtrl;
				Crownwood.Magic.Controls.TabPage  tpAtt   = FindMatchingTab(tCtrl, attSet, fixedTabPages, out tabContentCtrl);
				if (tpAtt == null)
				{
					// A format with no viewer yields no page and a null viewer, so that attachment
					// is silently not shown.
					tpAtt = CreateMatchingTab(tCtrl, attSet, out tabContentCtrl, rreh);
				}
				else
				{
					attachmentTabsToBeRemoved.Remove(tpAtt);
				}

				if (tabContentCtrl != null)
				{
					tabContentCtrl.UpdateDisplay(attSet);
				}
			}

			// Remove AttachmentTabs that was not updated.
			foreach (Crownwood.Magic.Controls.TabPage tp in attachmentTabsToBeRemoved)
			{
				// Fixed and web pages were never matched, so they are filtered here instead.
				if (!fixedTabPages.Contains(tp) && !(tp is WebTabPage))
				{
					RemoveAttachmentTab(tCtrl, tp, rreh);
				}
			}
		}


		private static Crownwood.Magic.Controls.TabPage CreateMatchingTab(
            Crownwood.Magic.Controls.TabControl    tCtrl,
			AttachmentSet	attSet,
			out IAttachmentViewer 	tabContentControl,
			ResizeRequestEventHandler				rreh)
		{
			Control tabContentCtrl = null;

			switch (attSet.Format)
			{
				case(AttachmentFormat.HTML):
					tabContentCtrl = new HtmlAttachmentViewer();
					break;

				case(AttachmentFormat.JPG):
				case(AttachmentFormat.Bmp):
					tabContentCtrl = new PictureAttachmentViewer();
					break;

				case(AttachmentFormat.RawText):
					tabContentCtrl = new TextAttachmentViewer();
					break;
			}

			Crownwood.Magic.Controls.TabPage tp = null;
			if(tabContentCtrl != null)
			{
				tabContentCtrl.Dock = DockStyle.Fill;
				string label = attSet.Label;
				tp = new Crownwood.Magic.Controls.TabPage(label);
				tp.Name = label;
				// The Category is stored as the Tag (SelectAttachmentTab selects by it), while
				// FindMatchingTab compares the Name with the Label.
				tp.Tag = attSet.Category;
				tp.Controls.Add(tabContentCtrl);
				tCtrl.TabPages.Add(tp);

				if (rreh != null)
				{
					((IAttachmentViewer)tabContentCtrl).ResizeRequest += rreh;
				}
			}
			tabContentControl = (IAttachmentViewer)tabContentCtrl;
			return tp;
		}


		private static Crownwood.Magic.Controls.TabPage FindMatchingTab(
            Crownwood.Magic.Controls.TabControl tCtrl,
			AttachmentSet	attSet,
			TabPageCollection fixedTabPages,
			out IAttachmentViewer tabContentICtrl)
		{
			Crownwood.Magic.Controls.TabPage tp = null;
			tabContentICtrl = null;
			// The loop stops at the first page that passes every check; tp is reset to null to
			// keep searching.
			for (int i = 0; i < tCtrl.TabPages.Count && tp == null; i++)
			{
				tp = tCtrl.TabPages[i];
				if (tp.Name != attSet.Label)
				{
					// This tab has another label - check next tab
					tp = null;
					continue;
				}
				if (tp.Controls.Count != 1)
				{
					// System error - check next tab
					tp = null;
					continue;
				}

				Control tabContentCtrl = tp.Controls[0];
				if (!(tabContentCtrl is IAttachmentViewer))
				{
					// System error - check next tab
					tp = null;
					continue;
				}

				// A page with the right label but a viewer for another format is not reused; a new
				// page is created instead.
				if (!((IAttachmentViewer)tabContentCtrl).CanDisplay(attSet.Format))
				{
					// Wrong format - check next tab
					tp = null;
					continue;
				}
				tabContentICtrl = (IAttachmentViewer)tabContentCtrl;
			}
			return tp;
		}

		private static void RemoveAllAttachmentTabs(Crownwood.Magic.Controls.TabControl tCtrl, TabPageCollection fixedTabPages, ResizeRequestEventHandler rreh)
		{
			for (int i=(tCtrl.TabPages.Count - 1); i >=0; i--)
			{
				Crownwood.Magic.Controls.TabPage tp = tCtrl.TabPages[i];
				if (!fixedTabPages.Contains(tp) && !(tp is WebTabPage))
				{
					RemoveAttachmentTab(tCtrl, tp, rreh);
				}
			}
		}

		private static void RemoveAttachmentTab(Crownwood.Magic.Controls.TabControl tCtrl, Crownwood.Magic.Controls.TabPage tp, ResizeRequestEventHandler rreh)
		{
			// A page with no child controls is left in the tab control.
			if (tp.Controls.Count > 0)
			{
				Control ctrl = tp.Controls[0];
				if (ctrl is IAttachmentViewer)
				{
					IAttachmentViewer viewer = ctrl as IAttachmentViewer;
					if (viewer != null)
					{
						viewer.ResizeRequest -= rreh;
					}
					
				}
				// The page is removed and disposed here.
				tCtrl.TabPages.Remove(tp);
				tp.Dispose();
			}
		}
	}
}
