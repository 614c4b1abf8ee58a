using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Scripting;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// The view of the image display: the containers of the display layout (the study image viewer, the cycle control,
	/// the status bars), the top toolbar and, per screen, the exam, study navigation and context toolbars that the viewer
	/// asks for. Handlers added by event type reach every toolbar that raises that event, also toolbars made later.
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
		private readonly List<DisplayContextToolbar> contextToolbars = new List<DisplayContextToolbar>();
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
			AttachHandlers(topToolbar);
			Controls.Add(topToolbar);
			if (Containers == null)
			{
				// Without a layout the view makes its own: the image viewer above the cycle control and status bar.
				Panel bottom = new Panel { Name = "CYCLE_AND_STATUS", Dock = DockStyle.Bottom, Height = 40 };
				Controls.Add(bottom);
				bottom.Controls.Add(OwnContainer("CYCLE_CONTROL", DockStyle.Fill));
				bottom.Controls.Add(OwnContainer("STATUS_BAR0", DockStyle.Right));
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
		}

		public void HideContextToolbars()
		{
			foreach (DisplayContextToolbar toolbar in contextToolbars)
			{
				toolbar.Visible = false;
			}
		}

		public void ShowContextToolbars()
		{
			foreach (DisplayContextToolbar toolbar in contextToolbars)
			{
				toolbar.Visible = true;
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
		/// Shows the screen's context toolbar for the image the user acts on; on a banned station it stays hidden.
		/// </summary>
		public void ShowContextToolbar(int screenNumber, string imageUID, int selectedImage, int keyImage,
									   bool bannedStation, SelectionModeEnum selectionMode,
									   GlobalStudyId studyContext, bool showTextMenu)
		{
			EnsureScreenToolbars(screenNumber);
			DisplayContextToolbar toolbar = contextToolbars[screenNumber];
			toolbar.StudyContext = (ImageAreaStudies != null && studyContext != null) ? ImageAreaStudies.GetStudy(studyContext) : null;
			toolbar.Visible = !bannedStation && !string.IsNullOrEmpty(imageUID);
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
			DisplayContextToolbar contextToolbar = contextToolbars[info.ScreenIndex];
			if (!string.IsNullOrEmpty(info.StudyNavToolbarXml))
			{
				navToolbar.SetupButtons(info.StudyNavToolbarXml);
			}
			if (!string.IsNullOrEmpty(info.ContextToolbarXml))
			{
				contextToolbar.SetupButtons(info.ContextToolbarXml);
			}
			PacsStudy study = (ImageAreaStudies != null && info.StudyContext != null) ? ImageAreaStudies.GetStudy(info.StudyContext) : null;
			navToolbar.StudyContext = study;
			contextToolbar.StudyContext = study;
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
				DisplayContextToolbar contextToolbar = new DisplayContextToolbar();
				foreach (DisplayBaseToolbar toolbar in new DisplayBaseToolbar[] { examToolbar, navToolbar, contextToolbar })
				{
					toolbar.ScreenNumber = index;
					toolbar.Dock = DockStyle.Top;
					AttachHandlers(toolbar);
					Controls.Add(toolbar);
				}
				examToolbars.Add(examToolbar);
				navToolbars.Add(navToolbar);
				contextToolbars.Add(contextToolbar);
			}
		}

		private IEnumerable<DisplayBaseToolbar> AllToolbars()
		{
			yield return topToolbar;
			foreach (DisplayExamToolbar toolbar in examToolbars) yield return toolbar;
			foreach (DisplayStudyNavToolbar toolbar in navToolbars) yield return toolbar;
			foreach (DisplayContextToolbar toolbar in contextToolbars) yield return toolbar;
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
