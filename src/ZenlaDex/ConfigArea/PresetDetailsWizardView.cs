/*
 * Keeps seven page views in panelLeft, all hidden, and shows one at a time through ShowPage, which
 * also shows the wizard itself. Initialize must run first: it builds and wires the pages in order
 * and stops at the first that fails. A load method then sets the edit mode and preset ref and
 * opens the identification page. The printer request that page raises is answered by
 * ContinueAddNewPrinter, which fills the six later pages with the same data. Back, Next, Cancel
 * and Finish only switch pages or raise the wizard's events; saving is left to the handler of
 * saveNewPresetEvent.
 */
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The wizard that adds a print preset (new, or copied from another one): the same pages as
    /// the preset tabs, one after the other - identification, film format, magnification,
    /// density, look-up tables, logos and custom configuration. After the identification page
    /// the printer's supported settings are requested (getPrinterDetailsRequestEvent) and arrive
    /// through ContinueAddNewPrinter; Finish hands the new preset to saveNewPresetEvent.
    /// </summary>
    public class PresetDetailsWizardView : BaseConfigDetailsPageView
    {
        /// <summary>
        /// One logger shared by every wizard instance, used for initialization failures.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(PresetDetailsWizardView));

        public delegate void CancelEditEvent(object sender);
        public event CancelEditEvent cancelEditEvent;

        public delegate void SaveNewPresetEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData);
        public event SaveNewPresetEvent saveNewPresetEvent;

        public delegate void GetPrinterDetailsRequestEvent(object sender, long printerRef, PrinterConfigInstalledData newPrinterInstalledData);
        public event GetPrinterDetailsRequestEvent getPrinterDetailsRequestEvent;

        private PresetDetailsMainPageView mainView;
        private PresetFilmFormatPageView filmView;
        private PresetMagnificationPageView magnificationView;
        private PresetDensityPageView densityView;
        private PresetLutsPageView lutsView;
        private PresetLogosPageView logosView;
        private PresetCustomConfigStringPageView customView;
        /// <summary>
        /// Set by the load methods and handed to every page; ContinueAddNewPrinter then replaces
        /// presetRef with the ref of the preset being built.
        /// </summary>
        private PresetDetailsEditMode editMode;
        private long presetRef;

        public PresetDetailsWizardView()
        {
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Builds the pages hidden inside panelLeft and wires their buttons; false when a page
        /// fails.
        /// </summary>
        public override bool Initialize()
        {
            Dock = DockStyle.Fill;
            // The wizard stays hidden until the first ShowPage call, which shows it together with
            // a page.
            Hide();
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            mainView = new PresetDetailsMainPageView();
            // The page's own Initialize runs before Add is called. If it failed, Add logs the page
            // type and Initialize returns false, leaving this and all later page fields null, so
            // ShutDown and ShowPage skip null pages.
            if (!Add(mainView, mainView.Initialize()))
            {
                return false;
            }
            mainView.cancelButtonEvent += page_cancelButtonEvent;
            // Next on the identification page does not change page; it forwards a printer details
            // request.
            mainView.nextButtonEvent += mainView_nextButtonEvent;

            filmView = new PresetFilmFormatPageView();
            if (!Add(filmView, filmView.Initialize()))
            {
                return false;
            }
            filmView.cancelButtonEvent += page_cancelButtonEvent;
            // These anonymous handlers read the page fields at click time, so linking Next to
            // magnificationView works although that field is still null here.
            filmView.backButtonEvent += delegate { ShowPage(mainView); };
            filmView.nextButtonEvent += delegate { ShowPage(magnificationView); };

            magnificationView = new PresetMagnificationPageView();
            if (!Add(magnificationView, magnificationView.Initialize()))
            {
                return false;
            }
            magnificationView.cancelButtonEvent += page_cancelButtonEvent;
            magnificationView.backButtonEvent += delegate { ShowPage(filmView); };
            magnificationView.nextButtonEvent += delegate { ShowPage(densityView); };

            densityView = new PresetDensityPageView();
            if (!Add(densityView, densityView.Initialize()))
            {
                return false;
            }
            densityView.cancelButtonEvent += page_cancelButtonEvent;
            densityView.backButtonEvent += delegate { ShowPage(magnificationView); };
            densityView.nextButtonEvent += delegate { ShowPage(lutsView); };

            lutsView = new PresetLutsPageView();
            if (!Add(lutsView, lutsView.Initialize()))
            {
                return false;
            }
            lutsView.cancelButtonEvent += page_cancelButtonEvent;
            lutsView.backButtonEvent += delegate { ShowPage(densityView); };
            lutsView.nextButtonEvent += delegate { ShowPage(logosView); };

            logosView = new PresetLogosPageView();
            if (!Add(logosView, logosView.Initialize()))
            {
                return false;
            }
            logosView.cancelButtonEvent += page_cancelButtonEvent;
            logosView.backButtonEvent += delegate { ShowPage(lutsView); };
            logosView.nextButtonEvent += delegate { ShowPage(customView); };

            customView = new PresetCustomConfigStringPageView();
            if (!Add(customView, customView.Initialize()))
            {
                return false;
            }
            customView.cancelButtonEvent += page_cancelButtonEvent;
            customView.backButtonEvent += delegate { ShowPage(logosView); };
            // The last page has Finish in place of Next and ends the chain.
            customView.finishButtonEvent += customView_finishButtonEvent;
            return true;
        }

        private bool Add(Control page, bool initialized)
        {
            if (!initialized)
            {
                log.Error("Initialize(): " + page.GetType().Name + " initialization failed");
                return false;
            }
            // All pages share panelLeft and start hidden, so only ShowPage makes one visible.
            page.Parent = panelLeft;
            page.Hide();
            return true;
        }

        /// <summary>
        /// Starts adding a new preset for the user.
        /// </summary>
        public void LoadNewPresetData(PrinterConfigInstalledData printerConfigInstalledData, string userProfileID)
        {
            editMode = PresetDetailsEditMode.ADD;
            // ADD mode passes ref 0 to the identification page, while COPY mode passes the source
            // preset's ref.
            presetRef = 0;
            mainView.LoadPresetData(printerConfigInstalledData, editMode, presetRef, userProfileID);
            ShowPage(mainView);
        }

        /// <summary>
        /// Starts adding a copy of an existing preset for the user.
        /// </summary>
        public void LoadCopyPrinterData(PrinterConfigInstalledData printerConfigInstalledData, string userProfileID, long originalPresetRef)
        {
            editMode = PresetDetailsEditMode.COPY;
            presetRef = originalPresetRef;
            mainView.LoadPresetData(printerConfigInstalledData, editMode, presetRef, userProfileID);
            ShowPage(mainView);
        }

        /// <summary>
        /// Goes on from the identification page once the chosen printer's supported settings have
        /// arrived: every later page gets them and the preset, and the film format page is shown.
        /// </summary>
        public void ContinueAddNewPrinter(PrinterConfigInstalledData printerConfigInstalledData, PrinterConfigSupportedData printerConfigSupportedData)
        {
            // With either argument null the call returns silently, and the identification page
            // stays on screen with no later page loaded.
            if (printerConfigInstalledData == null || printerConfigSupportedData == null)
            {
                return;
            }
            // The later pages keep only the preset being built (ref -1 from the identification page's Next).
            presetRef = printerConfigInstalledData.Presets[0].PresetRef;
            // Each later page gets the supported settings first and then the same installed data,
            // edit mode and ref.
            filmView.LoadSupportedPrinterData(printerConfigSupportedData);
            filmView.LoadPresetData(printerConfigInstalledData, editMode, presetRef);
            magnificationView.LoadSupportedPrinterData(printerConfigSupportedData);
            magnificationView.LoadPresetData(printerConfigInstalledData, editMode, presetRef);
            densityView.LoadSupportedPrinterData(printerConfigSupportedData);
            densityView.LoadPresetData(printerConfigInstalledData, editMode, presetRef);
            lutsView.LoadSupportedPrinterData(printerConfigSupportedData);
            lutsView.LoadPresetData(printerConfigInstalledData, editMode, presetRef);
            logosView.LoadSupportedPrinterData(printerConfigSupportedData);
            logosView.LoadPresetData(printerConfigInstalledData, editMode, presetRef);
            customView.LoadSupportedPrinterData(printerConfigSupportedData);
            customView.LoadPresetData(printerConfigInstalledData, editMode, presetRef);
            ShowPage(filmView);
        }

        public override void ShutDown()
        {
            // Shuts down each page that was built, then the base view.
            foreach (ZenlaDex.Framework.BaseComponentView page in new ZenlaDex.Framework.BaseComponentView[] { mainView, filmView, magnificationView, densityView, lutsView, logosView, customView })
            {
                if (page != null)
                {
                    page.ShutDown();
                }
            }
            base.ShutDown();
        }

        private void ShowPage(Control page)
        {
            // Hides every built page except the target; the target itself must not be null, as
            // Show is called on it directly.
            foreach (Control other in new Control[] { mainView, filmView, magnificationView, densityView, lutsView, logosView, customView })
            {
                if (other != null && other != page)
                {
                    other.Hide();
                }
            }
            page.Show();
            Show();
        }

        private void mainView_nextButtonEvent(object sender, long printerAeRef, PrinterConfigInstalledData printerConfigInstalledData)
        {
            if (getPrinterDetailsRequestEvent != null)
            {
                // With no subscriber the request goes nowhere and the wizard stays on the
                // identification page.
                getPrinterDetailsRequestEvent(this, printerAeRef, printerConfigInstalledData);
            }
        }

        private void customView_finishButtonEvent(object sender, PrinterConfigInstalledData printerConfigInstalledData)
        {
            if (saveNewPresetEvent != null)
            {
                // Passes on the data the last page gives with Finish; the wizard does not hide or
                // reset itself here.
                saveNewPresetEvent(this, printerConfigInstalledData);
            }
        }

        private void page_cancelButtonEvent(object sender)
        {
            if (cancelEditEvent != null)
            {
                // The sender is the wizard, not the page whose Cancel was pressed, so handlers
                // cannot tell pages apart.
                cancelEditEvent(this);
            }
        }
    }
}
