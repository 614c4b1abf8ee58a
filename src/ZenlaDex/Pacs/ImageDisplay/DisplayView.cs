using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay.ContextMenu;
using ZenlaDex.Scripting;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// The view of the image display: the containers of the display layout (the study image viewer, the cycle control,
	/// the status bars), the top toolbar and, per screen, the exam and study navigation toolbars and the context menu
	/// (the display's menu form, with the context toolbar's buttons) that the viewer asks for. Handlers added by event
	/// type reach every toolbar and menu that raises that event, also those made later.
	/// While no images are loaded it shows the unavailable text.
	/// </summary>
	public class DisplayView : BaseComponentView, IDisplayView
	{
		public delegate void ActiveImageAreaChangedHandler(int screenNumber);
		public delegate void WindowDestroyingEvent(object sender);
		public delegate void WindowResizedEvent(object sender);

		public event ActiveImageAreaChangedHandler ActiveImageAreaChanged;
		public event WindowDestroyingEvent windowDestroyingEvent;
		public event WindowResizedEvent windowResizedEvent;

		private static readonly ILog log = LogManager.GetLogger(typeof(DisplayView));

		private readonly Dictionary<Type, Delegate> eventHandlers = new Dictionary<Type, Delegate>();
		private readonly Dictionary<string, Control> ownContainers = new Dictionary<string, Control>();
		private readonly ZenlaDex.Pacs.Framework.ContainersCollection ownLayout = new ZenlaDex.Pacs.Framework.ContainersCollection();
		private readonly DisplayTopToolbar topToolbar;
		private readonly List<DisplayExamToolbar> examToolbars = new List<DisplayExamToolbar>();
		private readonly List<DisplayStudyNavToolbar> navToolbars = new List<DisplayStudyNavToolbar>();
		private readonly List<DisplayMenuForm> contextMenus = new List<DisplayMenuForm>();
		private string unavailableText = "";
		private Font viewFont;

		public DisplayView()
		{
			this.Name = "DisplayView";
			// The toolbars are built from the display configuration login loaded (once per session); the features their
			// buttons name are kept per screen by the display's feature state provider (the one screen the display model starts with).
			DisplayFeatureStateProvider.Initialize(1);
			string displayConfig = ApplicationConfiguration.Current.DisplayConfigDataXML;
			DisplayBaseToolbar.InitializeToolbars(new DisplayButtonFactory(displayConfig, false), displayConfig, false);
			topToolbar = new DisplayTopToolbar("TOP_TOOLBAR");
			topToolbar.Dock = DockStyle.Top;
			// The place of its container (the top edge, its collapsed height), which it grows and shrinks as it expands;
			// its buttons show the feature states of the first screen (setting it sizes the toolbar to its tools).
			topToolbar.ContainerDetail = new ContainerDetail(0, 0, 1, 0, 0, 0, 0, topToolbar.Height, topToolbar, this);
			topToolbar.ScreenNumber = 0;
			topToolbar.ContainerDetail.UpdateContainerLocationAndSize();
			AttachHandlers(topToolbar);
			Controls.Add(topToolbar);
			if (Containers == null)
			{
				// Without a layout the view makes its own: the image viewer above the cycle control and status bar, these
				// two placed by their edges as a layout places its containers (whatever the controller docks or anchors).
				Panel bottom = new Panel { Name = "CYCLE_AND_STATUS", Dock = DockStyle.Bottom, Height = 40 };
				Controls.Add(bottom);
				Control cycle = OwnContainer("CYCLE_CONTROL", DockStyle.None);
				Control status = OwnContainer("STATUS_BAR0", DockStyle.None);
				bottom.Controls.Add(cycle);
				bottom.Controls.Add(status);
				ContainerDetail[] places = { new ContainerDetail(0, 0, 1, -200, 0, 0, 1, 0, cycle, bottom), new ContainerDetail(1, -200, 1, 0, 0, 0, 1, 0, status, bottom) };
				bottom.Layout += delegate { foreach (ContainerDetail place in places) place.UpdateContainerLocationAndSize(); };
				GetContainer("STUDY_IMAGE_VIEWER");
			}
		}

		/// <summary>
		/// The containers of the display layout; without a layout, the view's own.
		/// </summary>
		ZenlaDex.Pacs.Framework.ContainersCollection IDisplayView.Containers
		{
			get { return Containers ?? ownLayout; }
		}

		void IUserControl.HideContainer(string container)
		{
			((IDisplayView)this).Containers[container].Hide();
		}

		void IUserControl.ShowContainer(string container)
		{
			((IDisplayView)this).Containers[container].Show();
		}

		#region IDisplayView

		public Font ViewFont
		{
			get { return viewFont; }
			set
			{
				viewFont = value;
				if (value != null)
				{
					Font = value;
				}
			}
		}

		public string UnavailableText
		{
			set
			{
				unavailableText = value ?? "";
				Invalidate();
			}
		}

		public bool IsTopVisible
		{
			get { return topToolbar.Visible; }
			set { topToolbar.Visible = value; }
		}

		public IImageAreaStudies ImageAreaStudies { get; set; }

		/// <summary>
		/// Whether the study navigation toolbars offer the button that shows the text area (set by the controller's owner).
		/// </summary>
		public static bool ShowTextAreaButton { get; set; }

		public void AddEventHandler(Type eventType, Delegate del)
		{
			Delegate existing;
			eventHandlers.TryGetValue(eventType, out existing);
			eventHandlers[eventType] = Delegate.Combine(existing, del);
			foreach (DisplayBaseToolbar toolbar in AllToolbars())
			{
				Attach(toolbar, eventType, del, true);
			}
			foreach (DisplayMenuForm menu in contextMenus)
			{
				Attach(menu, eventType, del, true);
			}
		}

		public void RemoveEventHandler(Type eventType, Delegate del)
		{
			Delegate existing;
			if (eventHandlers.TryGetValue(eventType, out existing))
			{
				eventHandlers[eventType] = Delegate.Remove(existing, del);
			}
			foreach (DisplayBaseToolbar toolbar in AllToolbars())
			{
				Attach(toolbar, eventType, del, false);
			}
			foreach (DisplayMenuForm menu in contextMenus)
			{
				Attach(menu, eventType, del, false);
			}
		}

		/// <summary>
		/// Hides the open context menus; they come back with ShowContextToolbars.
		/// </summary>
		public void HideContextToolbars()
		{
			foreach (DisplayMenuForm menu in contextMenus)
			{
				if (menu.Visible)
				{
					menu.RestoreVisibleState = true;
					menu.Hide();
				}
			}
		}

		public void ShowContextToolbars()
		{
			foreach (DisplayMenuForm menu in contextMenus)
			{
				if (menu.RestoreVisibleState)
				{
					menu.ShowMenu();
				}
			}
		}

		/// <summary>
		/// Hides the buttons of every toolbar (no study is shown).
		/// </summary>
		public void ClearToolbars()
		{
			foreach (DisplayBaseToolbar toolbar in AllToolbars())
			{
				toolbar.ShowControls(false);
			}
		}

		public void UpdateDictationToolStatus(IWorkListItem item, PacsStudyStatus status)
		{
			PacsStudy study = item as PacsStudy;
			foreach (DisplayStudyNavToolbar toolbar in navToolbars)
			{
				DisplayToolbarButtonDictation button = toolbar.DictationButton;
				if (button != null && study != null && button.StudiesNeedUpdate(study, status))
				{
					button.UpdateButtonState();
				}
			}
		}

		public void UpdateStudyPriority(IWorkListItem item)
		{
			foreach (DisplayStudyNavToolbar toolbar in navToolbars)
			{
				if (toolbar.StudyContext != null && toolbar.StudyContext == item)
				{
					toolbar.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The dictation button of the first visible study navigation toolbar that has one.
		/// </summary>
		public DisplayToolbarButtonDictation GetActiveDictationButton()
		{
			foreach (DisplayStudyNavToolbar toolbar in navToolbars)
			{
				DisplayToolbarButtonDictation button = toolbar.DictationButton;
				if (button != null && toolbar.Visible)
				{
					return button;
				}
			}
			return null;
		}

		public void RefreshRadiologist(List<PacsStudy> studies)
		{
			foreach (DisplayStudyNavToolbar toolbar in navToolbars)
			{
				if (toolbar.StudyContext != null && studies != null && studies.Contains(toolbar.StudyContext))
				{
					toolbar.Invalidate(true);
				}
			}
		}

		public void ShowButtonsInToolbars(bool bShow)
		{
			foreach (DisplayBaseToolbar toolbar in AllToolbars())
			{
				toolbar.ShowControls(bShow);
			}
		}

		/// <summary>
		/// The study of the screen's study navigation toolbar (null when the screen shows none).
		/// </summary>
		public PacsStudy GetActiveStudyOnScreen(int iScreenNumber)
		{
			return (iScreenNumber >= 0 && iScreenNumber < navToolbars.Count) ? navToolbars[iScreenNumber].StudyContext : null;
		}

		/// <summary>
		/// Redraws the study navigation toolbars, whose claim button follows the claim of their study.
		/// </summary>
		public void DrawClaimOrUnclaimButton()
		{
			foreach (DisplayStudyNavToolbar toolbar in navToolbars)
			{
				toolbar.Invalidate(true);
			}
		}

		public void SetToolbarVisibility(int screen, bool bShow)
		{
			EnsureScreenToolbars(screen);
			examToolbars[screen].Visible = bShow;
			navToolbars[screen].Visible = bShow;
		}

		public bool HasStudyContext(int screen)
		{
			return GetActiveStudyOnScreen(screen) != null;
		}

		/// <summary>
		/// Screen bounds of the top toolbar (one top toolbar serves all screens).
		/// </summary>
		public Rectangle GetTopToolbarBounds(int screen)
		{
			return topToolbar.Visible ? topToolbar.RectangleToScreen(topToolbar.ClientRectangle) : Rectangle.Empty;
		}

		/// <summary>
		/// Shows the screen's context menu for the image the user acts on; the actions on the image (export, key image,
		/// teaching file, transmit, work list) only for an image of a station that is not banned.
		/// </summary>
		public void ShowContextToolbar(int screenNumber, string imageUID, int selectedImage, int keyImage,
									   bool bannedStation, SelectionModeEnum selectionMode,
									   GlobalStudyId studyContext, bool showTextMenu)
		{
			EnsureScreenToolbars(screenNumber);
			DisplayMenuForm menu = contextMenus[screenNumber];
			menu.Gsid = studyContext;
			menu.ValidImage = !bannedStation && !string.IsNullOrEmpty(imageUID);
			menu.SelectedImage = selectedImage != 0;
			menu.KeyImage = keyImage != 0;
			menu.SelectionMode = selectionMode;
			menu.ShowTextMenu = showTextMenu;
			menu.ShowMenu();
		}

		public void RefreshToolbarLayout()
		{
			foreach (DisplayBaseToolbar toolbar in AllToolbars())
			{
				toolbar.FitButtonsToWindow();
			}
			PerformLayout();
		}

		/// <summary>
		/// Shows on the dictation buttons whether the displayed study is the one in the reporting list.
		/// </summary>
		public void HighlightToolbars(bool syncFlag)
		{
			foreach (DisplayStudyNavToolbar toolbar in navToolbars)
			{
				toolbar.ContextIsInTalk = syncFlag;
			}
		}

		/// <summary>
		/// The exam toolbars, one per screen (the first screen's always there).
		/// </summary>
		public DisplayExamToolbar[] StandardToolbars
		{
			get { EnsureScreenToolbars(0); return examToolbars.ToArray(); }
		}

		/// <summary>
		/// Applies the toolbars the viewer asks for on one screen: the top toolbar, the screen's study navigation and
		/// context toolbars, with the study they act on.
		/// </summary>
		public void UpdateToolbars(ScreenToolbars info)
		{
			if (info == null)
			{
				return;
			}
			EnsureScreenToolbars(info.ScreenIndex);
			if (!string.IsNullOrEmpty(info.TopToolbarXml))
			{
				topToolbar.SetupButtons(info.TopToolbarXml);
			}
			DisplayStudyNavToolbar navToolbar = navToolbars[info.ScreenIndex];
			if (!string.IsNullOrEmpty(info.StudyNavToolbarXml))
			{
				navToolbar.SetupButtons(info.StudyNavToolbarXml);
				navToolbar.ResizeWindowToFitTools();
			}
			contextMenus[info.ScreenIndex].UpdateContextToolbar(info);
			PacsStudy study = (ImageAreaStudies != null && info.StudyContext != null) ? ImageAreaStudies.GetStudy(info.StudyContext) : null;
			navToolbar.StudyContext = study;
			navToolbar.Visible = info.Visible;
			navToolbar.ShowControls(info.Visible);
		}

		#endregion

		#region containers

		/// <summary>
		/// The container of the display layout; a container the layout does not have is made here, filling the view.
		/// </summary>
		public override Control GetContainer(string componentIdentifier)
		{
			Control container = Containers != null ? base.GetContainer(componentIdentifier) : null;
			if (container != null)
			{
				return container;
			}
			if (!ownContainers.TryGetValue(componentIdentifier, out container))
			{
				log.Debug("GetContainer: no container " + componentIdentifier + " in the layout, making one");
				container = OwnContainer(componentIdentifier, DockStyle.Fill);
				Controls.Add(container);
				container.BringToFront();
			}
			return container;
		}

		private Control OwnContainer(string componentIdentifier, DockStyle dock)
		{
			Control container = new Panel { Name = componentIdentifier, Dock = dock };
			ownContainers[componentIdentifier] = container;
			ownLayout[componentIdentifier] = container;
			return container;
		}

		public override Control GetContainer(string componentIdentifier, string componentData)
		{
			return GetContainer(componentIdentifier);
		}

		#endregion

		/// <summary>
		/// Tells the handlers that the viewer's active screen changed.
		/// </summary>
		public void OnActiveImageAreaChanged(int screenNumber)
		{
			if (ActiveImageAreaChanged != null)
			{
				ActiveImageAreaChanged(screenNumber);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (windowResizedEvent != null)
			{
				windowResizedEvent(this);
			}
		}

		/// <summary>
		/// The context menus are forms of their own: they close with the view.
		/// </summary>
		public override void ShutDown()
		{
			foreach (DisplayMenuForm menu in contextMenus)
			{
				menu.ShutDown();
				menu.Close();
			}
			contextMenus.Clear();
			base.ShutDown();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (windowDestroyingEvent != null)
			{
				windowDestroyingEvent(this);
			}
			base.OnHandleDestroyed(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (unavailableText.Length > 0)
			{
				TextRenderer.DrawText(e.Graphics, unavailableText, Font, ClientRectangle, ForeColor,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
			}
		}

		private void EnsureScreenToolbars(int screen)
		{
			while (navToolbars.Count <= screen)
			{
				int index = navToolbars.Count;
				DisplayExamToolbar examToolbar = new DisplayExamToolbar("EXAM_TOOLBAR");
				DisplayStudyNavToolbar navToolbar = new DisplayStudyNavToolbar("STUDYNAV_TOOLBAR");
				DisplayMenuForm contextMenu = new DisplayMenuForm(index);
				foreach (KeyValuePair<Type, Delegate> entry in eventHandlers)
				{
					if (entry.Value != null)
					{
						Attach(contextMenu, entry.Key, entry.Value, true);
					}
				}
				foreach (DisplayBaseToolbar toolbar in new DisplayBaseToolbar[] { examToolbar, navToolbar })
				{
					toolbar.ScreenNumber = index;
					// Its buttons' tooltips, as the palette factory gives a toolbar it builds from the configuration.
					toolbar.ResetTooltips();
					toolbar.Dock = DockStyle.Top;
					AttachHandlers(toolbar);
					Controls.Add(toolbar);
				}
				examToolbars.Add(examToolbar);
				navToolbars.Add(navToolbar);
				contextMenus.Add(contextMenu);
				// Docked in reverse order: the top toolbar stays at the top edge, the screens' toolbars below it.
				topToolbar.SendToBack();
			}
		}

		private IEnumerable<DisplayBaseToolbar> AllToolbars()
		{
			yield return topToolbar;
			foreach (DisplayExamToolbar toolbar in examToolbars) yield return toolbar;
			foreach (DisplayStudyNavToolbar toolbar in navToolbars) yield return toolbar;
		}

		private void AttachHandlers(DisplayBaseToolbar toolbar)
		{
			foreach (KeyValuePair<Type, Delegate> entry in eventHandlers)
			{
				if (entry.Value != null)
				{
					Attach(toolbar, entry.Key, entry.Value, true);
				}
			}
		}

		/// <summary>
		/// Adds (or removes) a handler to the context menu's event of the handler's type, where the menu has one.
		/// </summary>
		private static void Attach(DisplayMenuForm menu, Type eventType, Delegate del, bool add)
		{
			if (eventType == typeof(FeatureClickEventHandler))
			{
				if (add) menu.FeatureClick += (FeatureClickEventHandler)del; else menu.FeatureClick -= (FeatureClickEventHandler)del;
			}
			else if (eventType == typeof(DisplayMenuForm.ContextActionHandler))
			{
				if (add) menu.ContextAction += (DisplayMenuForm.ContextActionHandler)del;
				else menu.ContextAction -= (DisplayMenuForm.ContextActionHandler)del;
			}
			else if (eventType == typeof(DisplayMenuForm.AddKeyImageHandler))
			{
				if (add) menu.addKeyImageEvent += (DisplayMenuForm.AddKeyImageHandler)del;
				else menu.addKeyImageEvent -= (DisplayMenuForm.AddKeyImageHandler)del;
			}
		}

		/// <summary>
		/// Adds (or removes) a handler to the toolbar's event of the handler's type, where the toolbar has one.
		/// </summary>
		private static void Attach(DisplayBaseToolbar toolbar, Type eventType, Delegate del, bool add)
		{
			if (eventType == typeof(FeatureClickEventHandler))
			{
				if (add) toolbar.FeatureClick += (FeatureClickEventHandler)del; else toolbar.FeatureClick -= (FeatureClickEventHandler)del;
				return;
			}
			DisplayStudyNavToolbar nav = toolbar as DisplayStudyNavToolbar;
			if (nav == null)
			{
				return;
			}
			if (eventType == typeof(DisplayStudyNavToolbar.ShowText))
			{
				if (add) nav.ShowTextAreaEvent += (DisplayStudyNavToolbar.ShowText)del; else nav.ShowTextAreaEvent -= (DisplayStudyNavToolbar.ShowText)del;
			}
			else if (eventType == typeof(ShowHideReportingFacilityHandler))
			{
				if (add) nav.ShowHideReportingFacility += (ShowHideReportingFacilityHandler)del; else nav.ShowHideReportingFacility -= (ShowHideReportingFacilityHandler)del;
			}
			else if (eventType == typeof(SyncPacsToReportingListHandler))
			{
				if (add) nav.SyncPacsToReportingList += (SyncPacsToReportingListHandler)del; else nav.SyncPacsToReportingList -= (SyncPacsToReportingListHandler)del;
			}
			else if (eventType == typeof(SyncReportingListToPacsHandler))
			{
				if (add) nav.SyncReportingListToPacs += (SyncReportingListToPacsHandler)del; else nav.SyncReportingListToPacs -= (SyncReportingListToPacsHandler)del;
			}
			else if (eventType == typeof(SendToCorrectionistHandler))
			{
				if (add) nav.SendToCorrectionist += (SendToCorrectionistHandler)del; else nav.SendToCorrectionist -= (SendToCorrectionistHandler)del;
			}
			else if (eventType == typeof(SyncTextAreaReportHandler))
			{
				if (add) nav.SyncTextAreaReport += (SyncTextAreaReportHandler)del; else nav.SyncTextAreaReport -= (SyncTextAreaReportHandler)del;
			}
		}
	}
}
