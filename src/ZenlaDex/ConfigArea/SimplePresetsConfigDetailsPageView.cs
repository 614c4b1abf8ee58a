using System.Windows.Forms;
using System.ComponentModel;
using log4net;

using ZenlaDex;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Base page view for simple preset settings: fills its host, keeps panelLeft sized to the
	/// page, and tracks field validation through one shared errorProvider.
	/// </summary>
	public class SimplePresetsConfigDetailsPageView : BaseComponentView
	{
		#region Private Members
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Protected Members

		protected object dataSource;
		protected System.Windows.Forms.Panel panelLeft;

		protected System.Windows.Forms.ErrorProvider errorProvider;

		#endregion

		#region Constructors
		public SimplePresetsConfigDetailsPageView()
		{
			// Required designer variable.
			InitializeComponent();

			Dock = DockStyle.Fill;

			BackColor = GuiColors.ConfigAreaXPanderBackColor;
		}

		/// <summary>
		/// Pages built with this constructor bind against dataSource; the parameterless one leaves
		/// it null for the designer.
		/// </summary>
		public SimplePresetsConfigDetailsPageView(object dataSource)
		{
			// Required designer variable.
			InitializeComponent();

			Dock = DockStyle.Fill;

			BackColor = GuiColors.ConfigAreaXPanderBackColor;

			this.dataSource = dataSource;
		}
		#endregion

		#region Overridden Members
		/// <summary>
		/// Initializes component
		/// </summary>
		/// <returns>True if initialization successful, false otherwise</returns>
		public override bool Initialize()
		{
			// A failed base initialization aborts before the error icon is loaded or layout
			// handling is attached.
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			// init error icon
			errorProvider.Icon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico");

			// Layout handling is attached here rather than in the constructor so that it only
			// starts once base initialization has succeeded.
			this.Layout += new LayoutEventHandler(SimpleConfigDetailsPageView_Layout);

			return true;
		}
		#endregion

		#region Public Members

		#region Public Methods
		/// <summary>
		/// End any pending edits.  Useful when you want to immediately see the 
		/// results of an edit without waiting for an event to take place (such
		/// a focus change)
		/// </summary>
		public virtual void EndCurrentEdit()
		{
			// BindingContext creates a manager on demand for a new data source, so this lookup
			// also works before any binding has been made.
			BindingManagerBase bm = this.BindingContext[this.dataSource];
			if (bm != null)
			{
				bm.EndCurrentEdit();
			}
		}

		/// <summary>
		/// Resets error providers on all this view's children controls.  That is, for
		/// every child control that causes validation, remove any error provider text.
		/// 
		/// The effect of doing so is that the error providers' error icon will no-longer
		/// be displayed on the control, nor will the description text.
		/// </summary>
		public virtual void ResetErrorProviders()
		{
			// The page itself is never reset, only its descendants, since errors are set on the
			// individual fields.
			foreach (Control child in this.Controls)
			{
				ResetErrorProvidersHelper(child);
			}
		}

		private void ResetErrorProvidersHelper(Control container)
		{
			if (container == null)
			{
				log.Debug("ResetErrorProvidersHelper(): container is null, returning immediately");
				return;
			}

			foreach (Control child in container.Controls)
			{
				log.Debug("ResetErrorProvidersHelper(): determining whether or not to reset error provider text for control '" + child.Name + "'");

				// if the control causes validation, then it very likely has an error provider associated with it
				// so remove all error text to hide any error icons
				if (child.CausesValidation)
				{
					log.Debug("ResetErrorProvidersHelper(): resetting error provider text for control '" + child.Name + "'");

					// SetError with empty text removes the icon and tooltip for this control;
					// controls that do not cause validation are left untouched.
					this.errorProvider.SetError(child, "");
				}

				// Recursion is needed because validated fields usually sit inside nested panels,
				// not directly on the page.
				ResetErrorProvidersHelper(child);
			}
		}

		/// <summary>
		/// Indicates whether this view's children controls are in a valid state.  Returns false
		/// if at least one child control is found in an invalid state, true otherwise.
		/// </summary>
		/// <returns>'true' if this view's children controls are in a valid state, 'false' otherwise</returns>
		public virtual bool IsValid()
		{
			// Stops at the first control with an error, so later controls are not visited.
			foreach (Control child in this.Controls)
			{
				if(!IsValidHelper(child))
					return false;
			}

			return true;
		}

		private bool IsValidHelper(Control container)
		{
			// A null container counts as valid so that it never blocks the whole page.
			if (container == null)
			{
				log.Debug("isValidHelper(): container is null, returning immediately");
				return true;
			}

			foreach (Control child in container.Controls)
			{
				log.Debug("isValidHelper(): validating control '" + child.Name + "'");

				// if the control doesn't cause validation, there's no reason to check it
				if (child.CausesValidation)
				{
					// if an error provider indicates there's an error with the control,
					// we're done -- return false
					if(errorProvider.GetError(child) != "")
					{
						log.Debug("isValidHelper(): error found for control '" + child.Name + "'");
						return false;
					}
				}

				// Children are checked even when the parent does not cause validation, because a
				// field deep in the tree may still carry an error.
				if (IsValidHelper(child) == false)
				{
					log.Debug("isValidHelper(): error found in one of the children of control '" + child.Name + "'");
					return false;
				}
			}

			return true;
		}
		#endregion

		#endregion

		#region Protected Methods

		/*
		 * Layout child controls within the bounds of this control and its children.
		 * 
		 * For optimal laying out by the windows form's layout engine, child controls 
		 * should be left un-docked, which they should be by default.  However, there
		 * may be some child controls that are being kept docked for aesthetic reasons.
		 * The LayoutChildControls method gets called at the end of the SimpleConfigDetailsPageView_Layout
		 * event allowed child controls docked to the view to be laid out.
		 */
		protected virtual void LayoutChildControls()
		{
		}
		#endregion

		#region protected Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Private Methods

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelLeft = new System.Windows.Forms.Panel();
			this.components = new System.ComponentModel.Container();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(624, 304);
			this.panelLeft.TabIndex = 1;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// SimpleConfigDetailsPageView
			// 
			this.Controls.Add(this.panelLeft);
			this.Name = "BasicPresetsConfigDetailsPageView";
			this.Size = new System.Drawing.Size(624, 304);
			this.Resize += new System.EventHandler(this.BaseConfigDetailsPageView_Resize);
			this.SizeChanged += new System.EventHandler(this.BaseConfigDetailsPageView_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		// positions the left panel across the size of the control
		protected void ResizePanels()
		{
			// panelLeft is already docked Fill; setting its bounds explicitly keeps it matching
			// the page on both Resize and SizeChanged.
			panelLeft.Width = this.Width;
			panelLeft.Top  = 0;
			panelLeft.Height = this.Height;
		}

		private void BaseConfigDetailsPageView_Resize(object sender, System.EventArgs e)
		{
			ResizePanels();
		}

		private void BaseConfigDetailsPageView_SizeChanged(object sender, System.EventArgs e)
		{
			ResizePanels();
		}

		/*
		 * For various reasons, we don't allow child controls to be docked to the user
		 * control.  That means we need to properly position (and size) those controls
		 * in code.  We do this within the body of the layout event.  It gets triggered
		 * any time the size of the control changes.  We disable the layout handling while
		 * we make our changes so that we don't send the control into a layout loop.
		 * 
		 * We also disable layout handling, performing the spacing of several widgets that
		 * are aligned vertically ourselves.  Similarly, we do this to avoid sending the
		 * layout engine into a loop.
		 */
		private void SimpleConfigDetailsPageView_Layout(object sender, LayoutEventArgs e)
		{
			// Suspending layout keeps the panel resize and the subclass layout from raising
			// further Layout events and looping.
			SuspendLayout ();

			ResizePanels();

			// Subclasses position their docked children here, after panelLeft has its final size.
			LayoutChildControls();

			ResumeLayout ();
		}
		#endregion

		#region Private Members
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.SimplePresetsConfigDetailsPageView");
		#endregion
	}
}
