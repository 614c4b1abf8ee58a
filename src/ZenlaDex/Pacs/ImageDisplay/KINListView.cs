/*
 * Shows the key images of one key image note as a grid of thumbnail items in a WinForms panel,
 * with a per-item context menu to display an image, send it to a teaching file, view or edit the
 * note's comment, or delete it. A note is loaded with AddKeyImageNote or UpdateKeyImageNote.
 * Thumbnails come from the owner: it answers requestKeyImageBitmap by calling UpdateImage with a
 * bitmap of the requested width, and the bitmap is cached by KeyObjectRef. Layout flows items left
 * to right in rows separated by BORDER pixels. User actions go back out through public events, and
 * a static event shared by all instances lets a deletion in one view reach every view that holds
 * the same note.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using System.Reflection;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
	public class KINListView : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Gap in pixels between thumbnails and around the panel edge; the layout and height
		/// calculations use it both as margin and as spacing.
		/// </summary>
		private const int BORDER = 17;
		/// <summary>
		/// Bitmap cache keyed by KeyObjectRef. UpdateImage fills it, and AddKeyImage reads it, so a
		/// rebuilt item reuses the last bitmap received.
		/// </summary>
		private readonly Hashtable keyImageList;
		/// <summary>
		/// One context menu shared by every item. Its entries are rebuilt on each right-click, and
		/// the menu's SourceControl tells the click handlers which item was clicked.
		/// </summary>
		private readonly System.Windows.Forms.ContextMenu cm;
		private readonly MenuItem removeImage;
		private readonly MenuItem displayImage;
		private readonly MenuItem editDescription;
		private readonly MenuItem viewDescription;
		private readonly MenuItem teachingImage;
		/// <summary>
		/// Raised to ask the owner for a thumbnail of the given width; the answer is expected back
		/// through UpdateImage.
		/// </summary>
		public delegate void RequestKeyImageBitmap(KeyImage ki, int size);
		public event RequestKeyImageBitmap requestKeyImageBitmap;
		/// <summary>
		/// lastImage is true when the whole note is being deleted and false when only one image is
		/// removed from a note that keeps others.
		/// </summary>
		public delegate void KeyImageRemoved(KeyImageNote keyImageNote, bool lastImage);
		public event KeyImageRemoved keyImageRemoved;
		public delegate void DisplayImageItemClickedHandler(KeyImage keyImage, long seriesRef);
		public event DisplayImageItemClickedHandler DisplayImageItemClicked;
		public delegate void AddKeyImageToTeachingFile(KeyImage keyImage);
		public event AddKeyImageToTeachingFile addKeyImageToTeachingFile;
		/// <summary>
		/// Raised when any view, this one or another instance, deletes the note this view currently
		/// shows.
		/// </summary>
		public delegate void KeyImageNoteDeleted(KINListView sender);
		public event KeyImageNoteDeleted keyImageNoteDeleted;
		public delegate void UpdateKeyImageNoteDescription(KeyImageNote keyImageNote);
		public event UpdateKeyImageNoteDescription updateKeyImageNoteDescription;
		
		/// <summary>
		/// Static, so every live instance subscribes in its constructor and hears deletions made by
		/// any other instance; each handler checks whether the deleted note is its own.
		/// </summary>
		private delegate void DeleteKeyImageNoteDelegate(object sender, KeyImageNote kin);
		private static event DeleteKeyImageNoteDelegate deleteKeyImageNote;

		private KeyImageNote keyImageNote;
		public KeyImageNote KeyImageNote
		{
			get {return keyImageNote;}
		}
		/// <summary>
		/// Items in display order. Layout iterates this list, while Controls holds the same items
		/// as child controls.
		/// </summary>
		private readonly List<KINListItem> items;
		/// <summary>
		/// Static and reassigned by every constructor, so all instances use the most recently
		/// created helper.
		/// </summary>
		static KINUtilities utilities;
	    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public KINListView()
		{
			this.SuspendLayout();

			keyImageList = new Hashtable();
			items = new List<KINListItem>();


			displayImage = new MenuItem(LR.GetString("LR_DISPLAY")) {Index = 0};
			displayImage.Click += new System.EventHandler(displayImage_Click);

			teachingImage = new MenuItem(LR.GetString("LR_TEACHING_FILE")) {Index = 1};
			teachingImage.Click += new System.EventHandler(teachingImage_Click);

			editDescription = new MenuItem(LR.GetString("LR_EDIT_COMMENT")) {Index = 2};
			editDescription.Click += new System.EventHandler(editDescription_Click);

			viewDescription = new MenuItem(LR.GetString("LR_VIEW_COMMENT")) {Index = 3};
			viewDescription.Click += new System.EventHandler(viewDescription_Click);

			removeImage = new MenuItem(LR.GetString("LR_DELETE_IMAGE")) {Index = 4};
			removeImage.Click += new System.EventHandler(removeImage_Click);
			cm = new System.Windows.Forms.ContextMenu();

			Resize += new EventHandler(KINListView_Resize);
			MouseEnter += new EventHandler(KINListView_MouseEnter);
			Layout += new LayoutEventHandler(KINListView_Layout);
			deleteKeyImageNote += new DeleteKeyImageNoteDelegate(KINListView_deleteKeyImageNote);
			utilities = new KINUtilities();

			// Have to do this here after subscribing to events
			this.ResumeLayout();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Detaches from the static deleteKeyImageNote event first. A static event keeps a
			// reference to each subscriber, so an instance left subscribed could not be collected
			// and would keep receiving deletion notices.
			ShutDown();

			if( disposing )
			{
				if(removeImage != null)
				{
					removeImage.Dispose();
				}

				if(displayImage != null)
				{
					displayImage.Dispose();
				}

				if (teachingImage != null)
				{
					teachingImage.Dispose();
				}

				if (editDescription != null)
				{
					editDescription.Dispose();
				}

				if (viewDescription != null)
				{
					viewDescription.Dispose();
				}

				if(cm != null)
				{
					cm.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Clears the public event subscriber lists and unhooks this panel's own handlers,
		/// including the one on the static deletion event. Dispose calls it, and it may also be
		/// called earlier.
		/// </summary>
		public void ShutDown()
		{
			// Unbind from any events bound to
			requestKeyImageBitmap = null;
			keyImageRemoved = null;
			DisplayImageItemClicked = null;
			addKeyImageToTeachingFile = null;
			updateKeyImageNoteDescription = null;

			this.Resize -= new EventHandler(KINListView_Resize);
			this.MouseEnter -= new EventHandler(KINListView_MouseEnter);
			this.Layout -= new LayoutEventHandler(KINListView_Layout);
			deleteKeyImageNote -= new DeleteKeyImageNoteDelegate(KINListView_deleteKeyImageNote);
		}

		#region Layout Related
		/// <summary>
		/// Flows items into rows, using the first item's width for every column.
		/// </summary>
		private void KINListView_Layout(object sender, LayoutEventArgs e)
		{
			int w = this.Width;
			int iw = 0;
			if (items.Count > 0) { iw = items[0].Width; }
			// Columns per row, each column counted as the item width plus two borders: a 300-pixel
			// panel with 100-pixel items gives 300 / 134 = 2. With no items the divisor is 34, so
			// it never divides by zero. If the panel is narrower than one column, maxwide is 0 and
			// the check below wraps after every item.
			int maxwide = w / (iw + BORDER + BORDER);

			int t = BORDER;
			int wcnt = 0;
			int l;
			foreach (KINListItem item in items)
			{
				// Left edge of the current column: with 100-pixel items, columns start at 17, 134
				// and 251.
				l = BORDER + (wcnt * (iw + BORDER));
				item.Location = new Point(l, t);
				wcnt++;
				// Wrapping moves down by the height of the item that ended the row plus one
				// border.
				if (wcnt >= maxwide)
				{
					wcnt = 0;
					t = t + item.Height + BORDER;
				}
			}
		}

		#endregion

		#region Key Image Layout Modifier
		/// <summary>
		/// Creates an item for a key image, replacing any existing item with the same KeyObjectRef
		/// so that one reference is never shown twice, and returns the new item.
		/// </summary>
		private KINListItem AddKeyImage(KeyImage ki, string tooltip, string tooltiptitle)
		{
			this.SuspendLayout();

			// When no bitmap is cached, the Hashtable indexer yields null and the item gets null
			// until UpdateImage supplies an image.
			KINListItem item = new KINListItem(ki, (Image)keyImageList[ki.KeyObjectRef]);
			item.showContextMenu += new KINListItem.ShowContextMenu(item_showContextMenu);
			item.displayKeyImage += new KINListItem.DisplayKeyImage(item_displayKeyImage);
			item.focusEvent += new KINListItem.FocusDelegate(item_focusEvent);
			item.SetToolTip(tooltip, tooltiptitle);
			item.EnableToolTip(true);
			items.RemoveAll(delegate(KINListItem x) { return (x.KeyImage.KeyObjectRef == ki.KeyObjectRef); });
			// Stops at the first match, because continuing to enumerate Controls after removing
			// from it would invalidate the enumeration.
			foreach (Control item2 in Controls)
			{
				if (item2 is KINListItem && ((KINListItem)item2).KeyImage.KeyObjectRef == ki.KeyObjectRef)
				{
					Controls.Remove(item2);
					item2.Dispose();
					break;
				}
			}
			items.Add(item);
			this.Controls.Add(item);

			this.ResumeLayout(true);
			return item;
		}

		/// <summary>
		/// Handler for the static deletion event. The note is compared with == against the one this
		/// view holds, so only views showing that note raise keyImageNoteDeleted.
		/// </summary>
		void KINListView_deleteKeyImageNote(object sender, KeyImageNote kin)
		{
			if (kin == keyImageNote && keyImageNoteDeleted != null)
			{
				keyImageNoteDeleted(this);
			}
		}

		void item_focusEvent()
		{
			if (focusEvent != null)
			{
				focusEvent();
			}
		}

		void item_displayKeyImage(KeyImage keyImage)
		{
			DisplayKeyImage(keyImage);
		}

		/// <summary>
		/// Height if items were stacked one per row: three 100-pixel items give 17 + 3 × 117 = 368.
		/// </summary>
		public int GetHeight()
		{
			int h = BORDER;
			foreach (KINListItem item in items)
			{
				h += item.Height + BORDER;
			}
			return h;
		}

		/// <summary>
		/// Estimates the height of a single-column layout at the given width, treating each item as
		/// a square with side width - 28. For width 200 and two items: 17 + 2 × (172 + 17) = 395.
		/// </summary>
		public int GetProjectedHeight(int width)
		{
			width -= 28;
			int h = BORDER;
			foreach (KINListItem item in items)
			{
				h += width + BORDER;
			}
			return h;
		}

		#region Resizing
		/// <summary>
		/// Last thumbnail width asked for, 0 before the first request; UpdateImage accepts only
		/// images of exactly this width.
		/// </summary>
		private int RequestedWidth;

		/// <summary>
		/// Asks for new thumbnails whose width is the panel width minus 34; a 200-pixel panel
		/// requests 166-pixel bitmaps. Nothing is requested when there are no items or no
		/// subscriber, and RequestedWidth then keeps its old value.
		/// </summary>
		private void KINListView_Resize(object sender, EventArgs e)
		{
			int viewWidth = Width;

			// Skips re-requesting when the thumbnail width for this view already equals the last
			// requested thumbnail width.
			if (viewWidth - 34 == RequestedWidth)
			{
				return;
			}
			if (items.Count > 0)
			{
				if (requestKeyImageBitmap != null)
				{
					foreach (KINListItem item in items)
					{
						RequestedWidth = viewWidth - 34;
						requestKeyImageBitmap(item.KeyImage, RequestedWidth);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Replaces the shown note entirely: old items are removed and disposed before the new
		/// note's images are added. No bitmaps are requested here, so items use whatever the cache
		/// holds.
		/// </summary>
		public void AddKeyImageNote(KeyImageNote kin)
		{
			Controls.Clear();
			foreach (KINListItem oldItem in items)
			{
				oldItem.Dispose();
			}
			items.Clear();

			keyImageNote = kin;

			foreach (KeyImage ki in keyImageNote.KeyImages)
			{
				AddKeyImage(ki, utilities.getToolTip(keyImageNote), utilities.getToolTipTitle(keyImageNote));
			}
		}

		private void KINListView_MouseEnter(object sender, EventArgs e)
		{
			if (focusEvent != null)
			{
				focusEvent();
			}
		}

		/// <summary>
		/// Brings the view in line with a changed note in three passes. First it drops items whose
		/// KeyObjectRef is no longer in the note, then it refreshes the remaining items' data and
		/// tooltips. Finally it adds every image of the note, which replaces existing items through
		/// AddKeyImage, and requests a bitmap for each.
		/// </summary>
		public void UpdateKeyImageNote(KeyImageNote kin)
		{
			keyImageNote = kin;

			ArrayList kil = new ArrayList();

			List<KeyImage> keyImages = kin.KeyImages;
			bool found;

			// First, walk through the existing images to see which ones need be deleted
			foreach (KINListItem item in items)
			{
				found = false;
				foreach(KeyImage keyImage in keyImages)
				{
					if (item.KeyImage.KeyObjectRef == keyImage.KeyObjectRef)
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					kil.Add(item);
				}
			}

			// Removal happens in a separate loop, because removing from items inside the loop that
			// enumerates it would throw.
			foreach(KINListItem k in kil)
			{
				items.Remove(k);
				Controls.Remove(k);
				k.Dispose();
			}

			// Then, walk through to update the new ones
			foreach(KINListItem item in items)
			{
				foreach (KeyImage keyImage in keyImages)
				{
					if (item.KeyImage.KeyObjectRef == keyImage.KeyObjectRef)
					{
						item.UpdateKeyImage(keyImage);
						item.SetToolTip(utilities.getToolTip(keyImageNote), utilities.getToolTipTitle(keyImageNote));
						break;
					}
				}
			}

			// Finally, walk through the list again to add those images
			KINListItem item2;
			int width;
			foreach (KeyImage keyImage in keyImages)
			{
				item2 = AddKeyImage(keyImage, utilities.getToolTip(keyImageNote), 
					utilities.getToolTipTitle(keyImageNote));
				if (item2 != null)
				{			
					width = Width;
					// Bitmaps are requested as if the panel were at least 128 pixels wide: a
					// 100-pixel panel still requests 94-pixel thumbnails, and RequestedWidth
					// matches so that UpdateImage accepts them.
					if (width < 128)
					{
						width = 128;
					}

					RequestedWidth = width - 34;
					requestKeyImageBitmap(item2.KeyImage, width - 34);
				}
			}
		}

		/// <summary>
		/// Adds or replaces items for the given note's images and requests their bitmaps. It does
		/// not change the held note or remove items missing from it.
		/// </summary>
		public void RefreshKeyImageNoteInView(KeyImageNote kin)
		{
			KINListItem listItem;
			int width;
			foreach (KeyImage keyImage in kin.KeyImages)
			{
				listItem = AddKeyImage(keyImage, utilities.getToolTip(kin), utilities.getToolTipTitle(kin));
				if (listItem != null)
				{			
					width = Width;
					if (width < 128)
					{
						width = 128;
					}

					RequestedWidth = width - 34;
					requestKeyImageBitmap(listItem.KeyImage, width - 34);
				}
			}
		}

		/// <summary>
		/// Accepts only bitmaps whose width equals the last requested width, so replies for an
		/// earlier size after a resize are ignored. Accepted bitmaps are cached and pushed to each
		/// item with that reference.
		/// </summary>
		public void UpdateImage(long koRef, Image img)
		{
			if (RequestedWidth == img.Width)
			{
				keyImageList[koRef] = img;
				foreach (KINListItem item in items)
				{
					if (koRef == item.KeyImage.KeyObjectRef)
					{
						item.UpdateImage(img);
					}
				}
			}
		}

		/// <summary>
		/// Extent of all item controls measured from the panel origin: Width and Height are the
		/// farthest right and bottom edges found.
		/// </summary>
		public Rectangle GetContentBounds()
		{
			Rectangle bounds = new Rectangle(0, 0, 0, 0);
			foreach (Control ctl in this.Controls)
			{
				KINListItem kinli = ctl as KINListItem;
				if (kinli != null)
				{
					Rectangle ctlbounds = kinli.Bounds;
					if (ctlbounds.Right > bounds.Right)
					{
						bounds.Width = ctlbounds.Right;
					}
					if (ctlbounds.Bottom > bounds.Bottom)
					{
						bounds.Height = ctlbounds.Bottom;
					}
				}
			}
			// With no items the content is reported as 42 pixels high rather than 0.
			if (bounds.Height == 0)
			{
				bounds.Height = 42;
			}
			return bounds;
		}

		public event FocusDelegate focusEvent;
		public delegate void FocusDelegate();
		#endregion

		#region Context Menu
		void item_showContextMenu(KINListItem item, Point point)
		{
			ShowContextMenu(item, point);
		}

		/// <summary>
		/// The menu is cleared before the null check, so an item without a key image gets no menu
		/// at all.
		/// </summary>
		private void ShowContextMenu(KINListItem item, Point point)
		{
			cm.MenuItems.Clear();
			if(item == null || item.KeyImage == null)
			{
				return;
			}

			cm.MenuItems.Add(displayImage);

			// Menu order is display, then teaching file when configured, edit comment when the
			// user is authorized for the note's study, view comment, and delete when authorized.
			// Editing and deleting use the same permission.
			if (ApplicationConfiguration.Current.UsingImpaxTeachingFiles)
			{
				cm.MenuItems.Add(teachingImage);
			}

			if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEY_IMAGES", keyImageNote.GSID))
			{
				cm.MenuItems.Add(editDescription);
			}
			cm.MenuItems.Add(viewDescription);

			if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEY_IMAGES", keyImageNote.GSID))
			{
				cm.MenuItems.Add(removeImage);
			}
			// Showing the menu on the item makes it the menu's SourceControl, which every click
			// handler reads to find the clicked item.
			cm.Show(item, point);
		}
		#endregion

		#region Display, etc.

		private void DisplayKeyImage(KeyImage keyImage)
		{
			if (DisplayImageItemClicked != null)
			{
				DisplayImageItemClicked(keyImage, keyImageNote.SeriesRef);
			}
		}

		private void DeleteKeyImageNote()
		{
			if (deleteKeyImageNote != null)
			{
				deleteKeyImageNote(this, keyImageNote);
			}
		}

		/// <summary>
		/// Notes whose Source is "IMPAX" allow removing a single image. Any other source offers
		/// only deletion of the whole note, so the confirmation text differs.
		/// </summary>
		private void removeImage_Click(object sender, EventArgs e)
		{
			GenericDialog.GenericDialogResult result;
			if (keyImageNote.Source == "IMPAX")
			{
				result = GenericDialog.Show(this, LR.GetString("LR_REMOVE_KEY_IMAGE"), LR.GetString("LR_CONFIRM_DELETE"),
					GenericDialog.GenericDialogButtons.YesNo, MessageBoxIcon.Question);
			}
			else
			{
				result = GenericDialog.Show(this, LR.GetString("LR_KEY_IMAGE_NOTE_MODIFICATION_NOT_PERMITTED") + "\n\n" +
					LR.GetString("LR_DELETE_ENTIRE_KEY_IMAGE_NOTE_AND_ALL_IMAGES"), LR.GetString("LR_CONFIRM_DELETE"),
					GenericDialog.GenericDialogButtons.YesNo, MessageBoxIcon.Question);
			}

			if (result == GenericDialog.GenericDialogResult.Yes)
			{
				// Finds the clicked item through the menu's SourceControl; nothing happens if any
				// link in that chain is missing.
				MenuItem mi = sender as MenuItem;
				if (mi != null)
				{
					System.Windows.Forms.ContextMenu cm = mi.Parent as System.Windows.Forms.ContextMenu;
					if (cm != null)
					{
						KINListItem kinli = cm.SourceControl as KINListItem;
						if (kinli != null)
						{
							if (keyImageRemoved != null)
							{
								if (keyImageNote.Source == "IMPAX")
								{
									// For a note with more than one image, subscribers get a new
									// note holding only the removed image, with the original GSID,
									// KosdRef and title, and lastImage false. Removing the last
									// image deletes the whole note instead.
									if (keyImageNote.NumberOfImages > 1)
									{
										// send a copy
										KeyImageNote tkin = new KeyImageNote()
										{
											GSID = keyImageNote.GSID,
											KosdRef = keyImageNote.KosdRef,
										};
										tkin.AddKeyImage(kinli.KeyImage);
										tkin.DocTitle = keyImageNote.DocTitle;
										keyImageRemoved(tkin, false);
									}
									else
									{
										// The deletion is announced on the static event before
										// keyImageRemoved is raised, so every view showing this
										// note, this one included, raises keyImageNoteDeleted
										// first.
										DeleteKeyImageNote();
										keyImageRemoved(keyImageNote, true);
									}
								}
								else
								{
									DeleteKeyImageNote();
									keyImageRemoved(keyImageNote, true);
								}

								// The item leaves the view only when keyImageRemoved has a
								// subscriber; layout is then redone to close the gap.
								this.Controls.Remove(kinli);
								items.Remove(kinli);
								this.PerformLayout();
							}
						}
					}
				}
			}
		}

		private void displayImage_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				System.Windows.Forms.ContextMenu cm = mi.Parent as System.Windows.Forms.ContextMenu;
				if (cm != null)
				{
					KINListItem kinli = cm.SourceControl as KINListItem;
					if (kinli != null)
					{
						DisplayKeyImage(kinli.KeyImage);
					}
				}
			}
		}

		/// <summary>
		/// Only "IMPAX" notes can be edited; for others it shows an information message and
		/// returns.
		/// </summary>
		private void editDescription_Click(object sender, EventArgs e)
		{
			if (keyImageNote.Source != "IMPAX")
			{
				GenericDialog.Show(this, LR.GetString("LR_KEY_IMAGE_NOTE_MODIFICATION_NOT_PERMITTED"), LR.GetString("LR_INFORMATION"),
					GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
				return;
			}

			MenuItem mi = sender as MenuItem;
			if(mi != null)
			{
				System.Windows.Forms.ContextMenu cm = mi.Parent as System.Windows.Forms.ContextMenu;
				if(cm != null)
				{
					KINListItem kinli = cm.SourceControl as KINListItem;
					if(kinli != null)
					{
						using (KINDescriptionForm descriptionForm = new KINDescriptionForm(false)
						{
							Description = keyImageNote.Description,
							DocTitle = DocumentTitleUtilities.GetTitleAndModifier(keyImageNote.DocTitle, "-"),
							Observers = utilities.getObserversForDisplay(keyImageNote.KeyObjectOwners),
						})
						{
							descriptionForm.Initialize();
							DialogResult dresult = descriptionForm.ShowDialog();
							// Any result other than Cancel writes the dialog's description back
							// into the held note and raises updateKeyImageNoteDescription.
							if (dresult != DialogResult.Cancel)
							{	// ok or delete
								keyImageNote.Description = descriptionForm.Description;
								if (updateKeyImageNoteDescription != null)
								{
									updateKeyImageNoteDescription(keyImageNote);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the same description, title and observers as the edit dialog, but writes nothing
		/// back.
		/// </summary>
		private void viewDescription_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if(mi != null)
			{
				System.Windows.Forms.ContextMenu cm = mi.Parent as System.Windows.Forms.ContextMenu;
				if(cm != null)
				{
					KINListItem kinli = cm.SourceControl as KINListItem;
					if(kinli != null)
					{
						using (KINDescriptionForm dispDesc = new KINDescriptionForm(true)
						{
							Description = keyImageNote.Description,
							DocTitle = DocumentTitleUtilities.GetTitleAndModifier(keyImageNote.DocTitle, "-"),
							Observers = utilities.getObserversForDisplay(keyImageNote.KeyObjectOwners),
						})
						{
							dispDesc.Initialize();
							dispDesc.ShowDialog();
						}
					}
				}
			}
		}

		/// <summary>
		/// Raises addKeyImageToTeachingFile for the clicked item's key image when the event has a
		/// subscriber.
		/// </summary>
		private void teachingImage_Click(object sender, EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				System.Windows.Forms.ContextMenu cm = mi.Parent as System.Windows.Forms.ContextMenu;
				if (cm != null)
				{
					KINListItem kinli = cm.SourceControl as KINListItem;
					if ((kinli != null) && (addKeyImageToTeachingFile != null))
					{
						addKeyImageToTeachingFile(kinli.KeyImage);
					}
				}
			}
		}
		#endregion
	}
}
