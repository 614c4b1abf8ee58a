/*
 * Builds the preferences configuration tab area and reacts to tab changes. Initialize adds four
 * tab pages through the base class in a fixed sequence and stops at the first failure. Each tab
 * change then goes through OnTabPageSelectedChanged: the printer presets tab publishes an
 * aggregator event, the printer preferences tab raises PrinterPreferencesTabSelectedEvent, and
 * ShowPrinterPreset stays true only while presets is selected. One DrawerStickySettings instance
 * is reused by StickySettingsDrawer and dropped on ShutDown, and as expander content the view
 * reports fixed height bounds and ignores resize and caption subscriptions.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex;
using ZenlaDex.Framework;
using LanguageResources = ZenlaDex.LanguageResources.LR;

#endregion

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The PreferenceConfigDisplayAreaView
    /// </summary>
    internal class PreferenceConfigDisplayAreaView : BaseConfigDetailsTabView, IXPanderContent
    {
        /// <summary>
        /// Logger name is a literal string, so renaming the class does not change where its
        /// messages are routed.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.PreferenceConfigDisplayAreaView");
        /// <summary>
        /// Used only to publish the presets tab event; it is not null-checked, so a null here only
        /// fails once that tab is selected.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose when disposing is true.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// Written on every tab change, and also through ShowPrinterPreset; a later tab change
        /// overwrites whatever the setter stored.
        /// </summary>
        private bool showPrinterPreset;

        #region Events
        /// <summary>
        /// Raised synchronously with this view as sender each time the printer preferences tab
        /// becomes selected; it stays null until a handler subscribes.
        /// </summary>
        public event PrinterPreferencesTabSelected PrinterPreferencesTabSelectedEvent;
        #endregion

        #region Constructor
        /// <summary>
        /// The aggregator is stored before InitializeComponent so it is in place before any tab can
        /// be selected.
        /// </summary>
        public PreferenceConfigDisplayAreaView(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            InitializeComponent();

            // The Dock change is wrapped in Suspend/ResumeLayout, and ResumeLayout(false) skips an
            // immediate layout pass.
            SuspendLayout();
            Dock = DockStyle.Fill;
            ResumeLayout(false);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose; the finalizer path
            // (disposing false) goes straight to the base class.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
        #endregion

        #endregion

        #region Public methods
        /// <summary>
        /// Returns false at the first failing step, leaving any tabs already added in place and
        /// never calling ShowTabs; true means all four tabs were added.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // The first three tabs pass the constant again as a third argument, while patient data
            // formats uses the two-argument overload; the constant must equal the name
            // OnTabPageSelectedChanged switches on.
            bool tabAdded = AddTabPage(PreferenceConfigConstants.COMPOSITE_LAYOUT_EDITOR, LanguageResources.LR.GetString("LR_COMPOSITE_LAYOUT"),
                                       PreferenceConfigConstants.COMPOSITE_LAYOUT_EDITOR);
            if (!tabAdded)
            {
                log.Error("Initialize(): Adding tab page for Composite Layout Editor failed");
                return false;
            }

            tabAdded = AddTabPage(PreferenceConfigConstants.PRINTER_PREFERENCES, LanguageResources.LR.GetString("LR_PRINTER_PREFERENCES"),
                                  PreferenceConfigConstants.PRINTER_PREFERENCES);
            if (!tabAdded)
            {
                log.Error("Initialize(): Adding tab page for the Printer Preferences failed");
                return false;
            }

            tabAdded = AddTabPage(PreferenceConfigConstants.PRINTER_PRESETS, LanguageResources.LR.GetString("LR_PRINT_PRESETS"),
                                  PreferenceConfigConstants.PRINTER_PRESETS);
            if (!tabAdded)
            {
                log.Error("Initialize(): Adding tab page for Composite Layout Editor failed");
                return false;
            }

            tabAdded = AddTabPage(PreferenceConfigConstants.PATIENT_DATA_FORMATS, LanguageResources.LR.GetString("LR_PATIENT_DATA_FORMATS"));
            if (!tabAdded)
            {
                log.Error("Initialize(): Adding tab page for patient data formats failed");
                return false;
            }
            
            // Reached only after all four AddTabPage calls succeeded.
            ShowTabs();
            return true;
        }

        /// <summary>
        /// An exception from base.ShutDown goes to ConfigAreaHelper and skips clearing the field.
        /// After a normal shutdown the field is null, so StickySettingsDrawer must not be called
        /// afterwards.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                base.ShutDown();
                drawerStickySettings = null;
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Plain accessor over the field the tab handler writes; the next tab change overwrites a
        /// value set here.
        /// </summary>
        public bool ShowPrinterPreset
        {
            get
            {
                return showPrinterPreset;
            }
            set
            {
                showPrinterPreset = value;
            }
        }

        /// <summary>
        /// Mutates and returns the same shared instance each call. Calling with "A" and then "B"
        /// leaves both returned references showing DrawerName "B" and the tab selected at the
        /// second call.
        /// </summary>
        public DrawerStickySettings StickySettingsDrawer(string drawerName)
        {
            drawerStickySettings.DrawerName = drawerName;
            drawerStickySettings.TabName = SelectedTabName;
            return drawerStickySettings;
        }

        /// <summary>
        /// Selecting PRINTER_PRESETS publishes a new
        /// PreferenceConfigDisplayAreaSelectedTabChangedEvent and sets the flag true.
        /// PRINTER_PREFERENCES raises the local event, and it and every other name clear the flag.
        /// </summary>
        protected override void OnTabPageSelectedChanged(string tabPageName)
        {
            switch (tabPageName)
            {
                case PreferenceConfigConstants.PRINTER_PRESETS:
                    log.Debug("OnTabPageSelectedChanged(): printer presets tab selected, raise event");
                    eventAggregator.Publish(new PreferenceConfigDisplayAreaSelectedTabChangedEvent());
                    showPrinterPreset = true;	    
                    break;
                case PreferenceConfigConstants.PRINTER_PREFERENCES:
                    log.Debug("OnTabPageSelectedChanged(): printer prefernces tab selected, raise event");
                    // The delegate is null when nothing has subscribed, so invoking it unchecked
                    // would throw.
                    if (PrinterPreferencesTabSelectedEvent != null)
                    {
                        PrinterPreferencesTabSelectedEvent(this);
                    }
                    showPrinterPreset = false;
                    break;
                default:
                    showPrinterPreset = false;
                    break;
            }
        }

        #endregion

        #region IXPanderContent Members

        /// <summary>
        /// Always declines both captions and returns empty strings, so the expander keeps its own
        /// captions.
        /// </summary>
        public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested,
                                              out string subCaption)
        {
            mainCaptionRequested = false;
            mainCaption = "";
            subCaptionRequested = false;
            subCaption = "";
        }


        /// <summary>
        /// Signature for PrinterPreferencesTabSelectedEvent; the only argument is the raising view.
        /// </summary>
        public delegate void PrinterPreferencesTabSelected(object sender);

        /// <summary>
        /// Created with the view and set to null in ShutDown.
        /// </summary>
        private DrawerStickySettings drawerStickySettings = new DrawerStickySettings();

        #region Resize Events
        /// <summary>
        /// Fixed bounds from 0 to 10000, independent of the tabs' content.
        /// </summary>
        public int MaxHeight
        {
            get { return 10000; }
        }

        public int MinHeight
        {
            get { return 0; }
        }
        
        /// <summary>
        /// Empty accessors discard every subscription, so no handler is kept and ResizeRequest is
        /// never raised.
        /// </summary>
        public event ResizeRequestEventHandler ResizeRequest
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Subscriptions are discarded as with ResizeRequest, which matches
        /// GetXPanderCaptionRequest never asking for a caption.
        /// </summary>
        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest
        {
            add { }
            remove { }
        }
        #endregion

        #endregion
    }
}
