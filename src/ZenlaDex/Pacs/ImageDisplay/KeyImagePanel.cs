/*
 * A WinForms panel that lists a study's key image notes under a header strip with a button and a
 * label. Beneath the header is a scrolling area in which each shown note appears as a read-only
 * caption TextBox followed by its KINListView. A KeyImageController passed to
 * InitializeKeyImageController drives the content through its events: it adds, updates or removes
 * notes, hands arriving images to the views and clears the list. Actions inside the views are
 * passed back to the controller. The layout code and both removal paths assume each caption sits
 * directly before its view in thumbViewPanel.Controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Panel that displays the key image notes of the current study.
	/// </summary>
	public class KeyImagePanel : Panel
	{
		/// <summary>
		/// Log4net logger
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.BaseComponentView"); 

		private Panel controlPanel;
		private Label labelKeyImages;
		private Button keyImageButton;
		private CustomToolTip toolTip;
		/// <summary>
		/// Only notes whose DocTitle code value equals this constant, and which hold at least one
		/// image, get a caption and view.
		/// </summary>
		private const string ForReportAttachmentDocTitleValue = "113020";
		/// <summary>
		/// Holds caption and view pairs in add order. Layout stacks them from top to bottom in that
		/// order.
		/// </summary>
		private Panel thumbViewPanel;
		/// <summary>
		/// Null until InitializeKeyImageController runs. Most view handlers check for null and then
		/// do nothing.
		/// </summary>
		private KeyImageController keyImageController;

		public delegate void KeyImageNoteAdded(KeyImageNote keyImageNote);
		public event KeyImageNoteAdded keyImageNoteAdded;

		public delegate void KeyImageRemoved();
		public event KeyImageRemoved keyImageRemoved;

		public delegate void KeyImagesClicked();
		public event KeyImagesClicked keyImagesClicked;

		public bool EnableToolTip
		{
			set
			{
				toolTip.Enabled = value;
			}
		}

		/// <summary>
		/// Counts every child, so a caption with no view would also make this true.
		/// </summary>
		public bool KeyImagesExist
		{
			get
			{
				return thumbViewPanel.Controls.Count > 0;
			}
		}

		public KeyImagePanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// thumbViewPanel has no Dock setting. Layout positions and sizes it below controlPanel
		/// each time it runs.
		/// </summary>
		private void InitializeComponent()
		{
			keyImageButton = new Button
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Left,
				Location = new System.Drawing.Point(3, 4),
				Name = "keyImageButton",
				Size = new System.Drawing.Size(32, 20),
				Image = ImpaxGraphics.GetBitmap("BMP_key-images.bmp", System.Drawing.Color.Cyan),
				TabIndex = 2,
				TabStop = false
			};
			keyImageButton.Click += keyImages_Click;

			labelKeyImages = new Label
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Left,
				ForeColor = System.Drawing.Color.FromArgb(204, 204, 204),
				Location = new System.Drawing.Point(40, 4),
				Name = "labelKeyImages",
				Size = new System.Drawing.Size(124, 20),
				TabIndex = 5,
				Font = GuiFonts.NormalBold(this),
				Text = LR.GetString("LR_KEY_IMAGES"),
				AutoSize = true,
			};
			labelKeyImages.Click += keyImages_Click;

			// This panel needs to stay here because it's need to draw the background color of the tab
			controlPanel = new Panel
			{ 
				Name = "controlPanel", 
				Dock = DockStyle.Top
			};
			controlPanel.Controls.Add(keyImageButton);
			controlPanel.Controls.Add(labelKeyImages);

			thumbViewPanel = new Panel
			{
				Name = "thumbViewPanel",
				AutoScroll = true,
			};
			toolTip = new CustomToolTip(ToolTipType.Normal);
			toolTip.SetBalloonText(keyImageButton, keyImageButton.Handle, LR.GetString("LR_CLICK_TO_VIEW_KEY_IMAGES"));

			Controls.Add(thumbViewPanel);
			Controls.Add(controlPanel);

			Layout += KeyImageReportPanel_Layout;
		}

		/// <summary>
		/// Passing null stores null and subscribes to nothing, so the panel then gets no content
		/// from a controller.
		/// </summary>
		public void InitializeKeyImageController(KeyImageController controller)
		{
			keyImageController = controller;

			if (keyImageController != null)
			{
				keyImageController.suspendLayout += keyImageController_suspendLayout;
				keyImageController.resumeLayout += keyImageController_resumeLayout;
				keyImageController.clearKeyImages += keyImageController_clearKeyImages;
				keyImageController.updateKeyImageNoteEvent += keyImageController_updateKeyImageNoteEvent;
				keyImageController.KeyImageArrivedEvent += keyImageController_keyImageArrivedEvent;
				keyImageController.refreshKeyImageNotesInViewEvent += keyImageController_refreshKeyImageNotesInViewEvent;
			}
		}

		/// <summary>
		/// Every view that holds a note receives the object reference and image. PerformLayout runs
		/// after each one, since an image can change a view's height.
		/// </summary>
		void keyImageController_keyImageArrivedEvent(long koRef, System.Drawing.Image img)
		{
			foreach (Control freeTextObject in thumbViewPanel.Controls)
			{
				KINListView t = freeTextObject as KINListView;
				if (t != null && t.KeyImageNote != null)
				{
					t.UpdateImage(koRef, img);
					PerformLayout();
				}
			}
		}

		private void keyImageController_suspendLayout()
		{
			SuspendLayout();
			thumbViewPanel.SuspendLayout();
		}

		private void keyImageController_resumeLayout()
		{
			ResumeLayout();
			thumbViewPanel.ResumeLayout();
		}

		/// <summary>
		/// Merges the incoming notes into the shown views by KosdRef. For example, with views for
		/// refs 1 and 2 and incoming notes 2 and 3: view 2 is updated, view 1 and its caption are
		/// removed, and note 3 is added at the end if it passes the filter. A null argument changes
		/// nothing, and an empty one removes every view.
		/// </summary>
		private void keyImageController_updateKeyImageNoteEvent(IEnumerable<KeyImageNote> keyImageNotes)
		{
			if (keyImageNotes == null)
			{
				return;
			}

			// Incoming notes that matched an existing view; the add loop skips them.
			List<KeyImageNote> usedKeyImageNote = new List<KeyImageNote>();
			// Removals are collected here and done after the scan, so the scan walks a collection
			// that does not change under it.
			List<Control> controlsToRemove = new List<Control>();
			// First, we clear away any key image notes that is removed from current view.
			foreach (Control freeTextObject in thumbViewPanel.Controls)
			{
				KINListView t = freeTextObject as KINListView;
				if (t != null && t.KeyImageNote != null)
				{
					bool keyImgNoteStillValid = false;
					foreach (KeyImageNote ft in keyImageNotes)
					{
						if (t.KeyImageNote.KosdRef == ft.KosdRef)
						{
							t.UpdateKeyImageNote(ft);
							keyImgNoteStillValid = true;
							usedKeyImageNote.Add(ft);
							break;
						}
					}
					if (!keyImgNoteStillValid)
					{
						controlsToRemove.Add(freeTextObject);
					}
				}
			}

			//removing controls one by one for now
			foreach (Control ctrl in controlsToRemove)
			{
				// The caption sits just before its view. A view at index 0 has no caption to
				// remove.
				int childIndex = thumbViewPanel.Controls.GetChildIndex(ctrl);
				if(childIndex >0)
				{
					Control caption = thumbViewPanel.Controls[childIndex - 1];
					thumbViewPanel.Controls.RemoveAt(childIndex - 1);
					caption.Dispose();
				}
				thumbViewPanel.Controls.Remove(ctrl);
				ctrl.Dispose();
			}

			//then we display added key images
			foreach (KeyImageNote keyImageNote in keyImageNotes)
			{
				if (!usedKeyImageNote.Contains(keyImageNote))
				{
					// A matched note that stays unmatched here because it fails this filter is
					// never shown.
					if ((keyImageNote.DocTitle.CodingId.CodeValue == ForReportAttachmentDocTitleValue) && (keyImageNote.NumberOfImages > 0))
					{
						var thumbView = new KINListView { Name = "thumbView" };
						thumbView.focusEvent += thumbView_focusEvent;
						thumbView.requestKeyImageBitmap += thumbView_requestKeyImageBitmap;
						thumbView.keyImageRemoved += thumbView_keyImageRemoved;
						thumbView.DisplayImageItemClicked += thumbView_DisplayImageItemClicked;
						thumbView.addKeyImageToTeachingFile += thumbView_addKeyImageToTeachingFile;
						thumbView.keyImageNoteDeleted += thumbView_keyImageNoteDeleted;
						thumbView.AddKeyImageNote(keyImageNote);
						thumbView.updateKeyImageNoteDescription += thumbView_updateKeyImageNoteDescription;

						var from = new TextBox
						{
							BorderStyle = BorderStyle.FixedSingle,
							BackColor = GuiColors.TextareaBackground,
							ForeColor = GuiColors.TextareaText,
							Font = GuiFonts.SmallRegular(this),
							Multiline = true,
							ReadOnly = true,
							WordWrap = true,
							Text = keyImageNote.Source
						};
                        // The caption reads as the note's source, a dash, then the formatted
                        // content date.
                        from.Text += " - ";
                        from.Text += Utilities.FormatDate(keyImageNote.ContentDate);
						// The caption must be added before its view, because layout and removal
						// rely on that order.
						thumbViewPanel.Controls.Add(from);
                        
                        thumbViewPanel.Controls.Add(thumbView);

						// Raised once for each newly shown note, after both of its controls are in
						// place.
						if (keyImageNoteAdded != null)
						{
							keyImageNoteAdded(keyImageNote);
						}
					}
				}
			}
		}

		private void keyImageController_refreshKeyImageNotesInViewEvent()
		{
			foreach (Control freeTextObject in thumbViewPanel.Controls)
			{
				KINListView t = freeTextObject as KINListView;
				if (t != null && t.KeyImageNote != null)
				{
					t.RefreshKeyImageNoteInView(t.KeyImageNote);
				}
			}
		}

		private void keyImageController_clearKeyImages()
		{
			// The children are copied before Clear so they can be disposed after they leave the
			// collection. keyImageRemoved is raised even when the list was already empty.
			Control[] children = new Control[thumbViewPanel.Controls.Count];
			thumbViewPanel.Controls.CopyTo(children, 0);
			thumbViewPanel.Controls.Clear();
			foreach (Control child in children)
			{
				child.Dispose();
			}
			if (keyImageRemoved != null)
				keyImageRemoved();
		}

		/// <summary>
		/// Upon panel layout, we need to determine the size and location of each displayed 
		/// freetext and the free text itself.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void KeyImageReportPanel_Layout(object sender, LayoutEventArgs e)
		{
			//resize the controlPanel
			controlPanel.Height = keyImageButton.Height + 6;
			//Relocate the scroll region to below the control panel
			thumbViewPanel.Location = new System.Drawing.Point(0, controlPanel.Bottom + 1);

			// Starts at minus the scroll offset, so children are placed in scrolled coordinates.
			// For example, with the view scrolled 40 px down, the first child goes at y = -40.
			int vScrollBarValue = -thumbViewPanel.VerticalScroll.Value;
			thumbViewPanel.Width = Width;
			thumbViewPanel.Height = Height - controlPanel.Height;

			// Leaves 17 px for the vertical scroll bar. For example, a 300 px wide panel gives 283
			// px for each child.
			int usableWidth = thumbViewPanel.Width - 17;
			foreach (Control freeTextObject in thumbViewPanel.Controls)
			{
				KINListView t = freeTextObject as KINListView;
				if (t != null)
				{
					t.Location = new System.Drawing.Point(0, vScrollBarValue);

					if (t.Width != usableWidth)
					{
						t.Width = usableWidth;
					}

					// The view reports its own needed height, which can change as images arrive.
					int newFreeTextObjectHeight = t.GetHeight();
					if (t.Height != newFreeTextObjectHeight)
					{
						t.Height = newFreeTextObjectHeight;
					}

					// The next child starts at this one's bottom edge, so the stack has no gaps.
					// Children that are neither type do not move the position.
					vScrollBarValue = t.Bottom;
				}
				else
				{
					var tb = freeTextObject as TextBox;
					if (tb != null)
					{
						int usablewidth = usableWidth;

						tb.Location = new System.Drawing.Point(0, vScrollBarValue);

						if (tb.Width != usablewidth)
						{
							tb.Width = usablewidth;
						}

						// The text is measured 17 px narrower than the box. At 283 px wide, it
						// wraps as if it were 266 px wide.
						tb.Height = GetStringHeight(tb.Text, tb.Font, tb.Width - 17, tb.Handle);

						vScrollBarValue = tb.Bottom;
					}
				}
			}
		}

	private static int GetStringHeight(string measure, System.Drawing.Font stringFont, int width, IntPtr hwnd)
		{
			//Get the graph object that the view will be rendered to...
			using (var g = System.Drawing.Graphics.FromHwnd(hwnd))
			{
				// Rounds the measured height up and adds 5 px of padding. For example, 31.2
				// becomes 32 + 5 = 37.
				return (int)Math.Ceiling(g.MeasureString(measure, stringFont, width).Height) + 5;
			}			
		}

		/// <summary>
		/// Unsubscribes from the controller so that the controller's events no longer reference
		/// this panel, then disposes the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (keyImageController != null)
			{
				keyImageController.suspendLayout -= keyImageController_suspendLayout;
				keyImageController.resumeLayout -= keyImageController_resumeLayout;
				keyImageController.clearKeyImages -= keyImageController_clearKeyImages;
				keyImageController.updateKeyImageNoteEvent -= keyImageController_updateKeyImageNoteEvent;
				keyImageController.KeyImageArrivedEvent -= keyImageController_keyImageArrivedEvent;
				keyImageController.refreshKeyImageNotesInViewEvent -= keyImageController_refreshKeyImageNotesInViewEvent;
			}
			if (toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Asks the display controller for the bitmap at the width the view wants. Nothing is
		/// returned to the view here.
		/// </summary>
		private void thumbView_requestKeyImageBitmap(KeyImage ki, int width)
		{
			keyImageController.DisplayController.GetKeyImage(ki.GlobalStudyId, ki.KeyObjectRef, width);
		}

		private void thumbView_focusEvent()
		{
			thumbViewPanel.Focus();
		}

		/// <summary>
		/// Removes the caption and the view from the panel only. Neither the controller nor
		/// keyImageRemoved is notified here.
		/// </summary>
		private void thumbView_keyImageNoteDeleted(KINListView sender)
		{
			int childIndex = thumbViewPanel.Controls.GetChildIndex(sender);
			if (childIndex > 0)
			{
				Control caption = thumbViewPanel.Controls[childIndex - 1];
				thumbViewPanel.Controls.RemoveAt(childIndex - 1);
				caption.Dispose();
			}
			thumbViewPanel.Controls.Remove(sender);
			// The view raises this from its own menu click, which still calls the view's handlers
			// afterwards, so the view is disposed once that click has returned.
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(sender.Dispose));
			else
				sender.Dispose();
		}

		/// <summary>
		/// keyImageRemoved is raised even when no controller is set.
		/// </summary>
		private void thumbView_keyImageRemoved(KeyImageNote keyImageNote, bool lastImage)
		{
			if (keyImageController != null)
			{
				keyImageController.RemoveKeyImage(keyImageNote, lastImage);
			}
			if (keyImageRemoved != null)
				keyImageRemoved();
		}

		private void thumbView_addKeyImageToTeachingFile(KeyImage keyImage)
		{
			if (keyImageController != null)
			{
				keyImageController.AddImageToTeachingFile(keyImage);
			}
		}

		private void thumbView_DisplayImageItemClicked(KeyImage keyImage, long seriesRef)
		{
			if (keyImageController != null)
			{
				keyImageController.ShowKeyImage(keyImage, seriesRef);
			}
		}

		private void thumbView_updateKeyImageNoteDescription(KeyImageNote keyImageNote)
		{
			if (keyImageController != null)
			{
				keyImageController.UpdateKeyImageNoteDescription(keyImageNote);
			}
		}

		/// <summary>
		/// Both the header button and the header label are routed here.
		/// </summary>
		private void keyImages_Click(object sender, EventArgs e)
		{
			if (keyImagesClicked != null)
				keyImagesClicked();
		}
	}
}
