using System;
using System.Collections;
using System.Windows.Forms;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
	/// <summary>
	/// The "add to key images" item of the display context menu: its drop-down lists the user's favourite document
	/// titles (choosing one adds the key image under it) and ends with an item to edit the favourites.
	/// </summary>
	public class KeyImageToolStripMenuItem : ToolStripMenuItem
	{
		public delegate void DocumentTitleSelected(DocumentTitle dt);
		public delegate void DocumentTitleEditEvent();

		public event DocumentTitleSelected documentTitleSelected;
		public event DocumentTitleEditEvent documentTitleEdit;

		/// <summary>
		/// Drop-down events of the title items, passed on to the menu that hosts this item.
		/// </summary>
		public event EventHandler itemDropDownOpening;
		public event EventHandler itemDropDownOpened;
		public event EventHandler itemDropDownClosed;

		public KeyImageToolStripMenuItem()
		{
			DropDown.Opening += delegate(object sender, System.ComponentModel.CancelEventArgs e) { if (itemDropDownOpening != null) itemDropDownOpening(sender, e); };
			DropDown.Opened += delegate(object sender, EventArgs e) { if (itemDropDownOpened != null) itemDropDownOpened(sender, e); };
			DropDown.Closed += delegate(object sender, ToolStripDropDownClosedEventArgs e) { if (itemDropDownClosed != null) itemDropDownClosed(sender, e); };
		}

		/// <summary>
		/// Lists the favourite document titles saved in the user's preferences.
		/// </summary>
		public void ShowFavoriteTitles()
		{
			ArrayList favoriteTitles;
			ArrayList availableTitles;
			DocumentTitleUtilities.BuildFavoriteAndAvailableCreationTitleLists(out favoriteTitles, out availableTitles);
			FillDropDown(favoriteTitles);
		}

		/// <summary>
		/// Lists the given favourite titles (by their unique id strings).
		/// </summary>
		public void ShowFavoriteTitles(ArrayList favoriteTitleIds)
		{
			ArrayList favoriteTitles;
			ArrayList availableTitles;
			DocumentTitleUtilities.BuildFavoriteAndAvailableCreationTitleLists(out favoriteTitles, out availableTitles);
			ArrayList titles = new ArrayList();
			foreach (string id in favoriteTitleIds)
			{
				foreach (ArrayList list in new ArrayList[] { favoriteTitles, availableTitles })
				{
					DocumentTitle match = FindTitle(list, id);
					if (match != null)
					{
						titles.Add(match);
						break;
					}
				}
			}
			FillDropDown(titles);
		}

		private static DocumentTitle FindTitle(ArrayList titles, string id)
		{
			if (titles == null)
			{
				return null;
			}
			foreach (object title in titles)
			{
				DocumentTitle documentTitle = title as DocumentTitle;
				if (documentTitle != null && documentTitle.UniqueIdStr == id)
				{
					return documentTitle;
				}
			}
			return null;
		}

		private void FillDropDown(ArrayList titles)
		{
			DropDownItems.Clear();
			if (titles != null)
			{
				foreach (object title in titles)
				{
					DocumentTitle documentTitle = title as DocumentTitle;
					if (documentTitle == null)
					{
						continue;
					}
					ToolStripMenuItem item = new ToolStripMenuItem(DocumentTitleUtilities.GetDocumentTitleDisplayString(documentTitle));
					item.Font = Font;
					item.ForeColor = ForeColor;
					item.Tag = documentTitle;
					item.Click += new EventHandler(titleItem_Click);
					DropDownItems.Add(item);
				}
			}
			DropDownItems.Add(new ToolStripSeparator());
			ToolStripMenuItem editItem = new ToolStripMenuItem(LR.GetString("LR_EDIT_FAVORITE_TITLES"));
			editItem.Font = Font;
			editItem.ForeColor = ForeColor;
			editItem.Click += new EventHandler(editItem_Click);
			DropDownItems.Add(editItem);
		}

		private void titleItem_Click(object sender, EventArgs e)
		{
			DocumentTitle documentTitle = ((ToolStripItem)sender).Tag as DocumentTitle;
			if (documentTitle != null && documentTitleSelected != null)
			{
				// The title itself, not the list's display form of it (GuiFormattedTitle), which the key object service
				// cannot write into the note.
				documentTitleSelected(new DocumentTitle { CodingId = documentTitle.CodingId, Modifiers = documentTitle.Modifiers, SelectedModifiers = documentTitle.SelectedModifiers });
			}
		}

		private void editItem_Click(object sender, EventArgs e)
		{
			if (documentTitleEdit != null)
			{
				documentTitleEdit();
			}
		}
	}
}
