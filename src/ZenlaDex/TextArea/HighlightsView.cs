/*
 * Shows the study highlights as a form viewer control that fills this view and is bound to the
 * attached model. Initialize creates, sizes and docks that control, stores the model in a field
 * and passes the control to the base class before calling base initialization. Once a model is
 * attached, each ModelChanged event refreshes the form viewer from the model's loaded state and
 * use context. The handler reads the model field that Initialize assigns, so it relies on
 * Initialize having run first. The configuration overrides supply the dialog caption and the
 * exposable property groups.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.DataServices.Interfaces;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.ViewConfiguration;
using Image = System.Drawing.Image;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Implements IView to provide a highlight view
    /// </summary>
    public class HighlightsView : TextAreaConfigurableControlBaseView
    {
        #region Private members

        private HighlightsModel _highlightsModel;
        private FormViewerControl _formViewer;
        private readonly Container components;

        public const string ViewId = "Highlights";
        private const int c_formViewerPadding = 8;

        #endregion Private members

        public HighlightsView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region IView Interface implementation

        public override bool Initialize()
        {

            // Model is cast twice: to HighlightsModel for the change handler, and to IDataBroker
            // for the form viewer. A direct cast throws if Model implements neither type.
            _highlightsModel = (HighlightsModel)Model;
			_formViewer = new FormViewerControl();

            _formViewer.Model = (IDataBroker)Model;
            _formViewer.Location = new Point(c_formViewerPadding, c_formViewerPadding);
            // The 800 width and screen-height height are only initial values, because the Fill
            // docking set below resizes the control to the parent's client area.
            _formViewer.Size = new Size(800, Screen.GetBounds(this).Height);
            _formViewer.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
            _formViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            _formViewer.AutoScroll = true;
            Controls.Add(_formViewer);

            FormViewerControl = _formViewer;
            return base.Initialize();
        }
		
		#endregion IView Interface implementation

        #region Disposing
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose call, not when called from the
            // finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion 
        private void InitializeComponent()
        {
            this.DockPadding.All = c_formViewerPadding;
            this.AutoScroll = true;
            this.Name = "HighlightsView";
        }

        protected override void OnModelAttached()
        {
            (Model as HighlightsModel).ModelChanged += HighlightsView_ModelChanged;

            base.OnModelAttached();
        }

		private void HighlightsView_ModelChanged(object sender, EventArgs e)
		{
			bool dataLoaded = _highlightsModel.DataLoaded;
			// The study use context is queried only when data is loaded; otherwise the enum's
			// default value is passed on.
			TaUseContexts useCtx = dataLoaded ? _highlightsModel.GetUseContextForShownStudy(true) : default(TaUseContexts);
			UpdateFormViewer(dataLoaded, useCtx);
		}
	
        protected override string GetConfigDialogCaption()
        {
            return LR.GetString("LR_CONFIGURING_STUDY_HIGHLIGHTS");
        }

        protected override void GetConfigurationSettings(out bool patientPropsExposable, out bool orderPropsExposable, out bool studyPropsExposable, out bool reportPropsExposable, out FormViewerLayouts fvLayout)
        {
            // Patient, order, study and report properties can all be exposed, and the form viewer
            // uses a column layout.
            patientPropsExposable = true;
            orderPropsExposable = true;
            studyPropsExposable = true;
            reportPropsExposable = true;
            fvLayout = FormViewerLayouts.ColumnLayout;
        }
    }
}
