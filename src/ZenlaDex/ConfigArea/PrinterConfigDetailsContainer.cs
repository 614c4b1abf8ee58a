/*
 * Hosts three printer views inside detailsPanel and swaps which one is visible: a printer list
 * created in Initialize, an edit tab view created on first edit and kept for reuse, and an
 * add/copy wizard created per session and discarded after save or cancel. Button and edit events
 * from these child views are re-raised through this control's own public events, and outside code
 * answers by calling the public Load and Display methods. Two header labels above the panel show
 * the printer name at the top right and a modified marker at the top left. Initialize must succeed
 * before the Load methods are used, because they use printerListView without a null check.
 * ShutDown unhooks every child handler and releases the views.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using log4net;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	public class PrinterConfigDetailsContainer : BaseComponentView
	{
		/// <summary>
		/// Shared logger for all instances; reports initialization failures and changes to the
		/// modified label.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(PrinterConfigDetailsContainer));


		#region Events

		public delegate void ListAddButtonEvent( Object sender );										// Event for the Add Button on the list page
		public delegate void ListRemoveButtonEvent( Object sender, long[] printerAERefs );					// Event for the remove button on the list page
		public delegate void ListCopyButtonEvent( Object sender, long printerAERef,
			PrinterConfigInstalledData installedPrinterList );											// Event for the copy button on the list page
		public delegate void ListEditButtonEvent( Object sender, long printerAERef, 
			PrinterConfigInstalledData installedPrinterList );											// Event for the double click of the list
		public delegate void NewPrinterAddEvent( Object sender, string newPrinterXML );							// Event for adding a new printer
		public delegate void SaveEditEvent( Object sender, PrinterConfigInstalledData printerConfigInstalledData );	// Event to save the detail view for an existing printer                     
        /// <summary>
        /// Raised after a cancel in either the edit view or the wizard, with this container as
        /// sender rather than the child view, so outside code can reload the list.
        /// </summary>
        public delegate void RefreshEvent(Object sender);
		public delegate void GetPrinterTypeDetailsRequestEvent( Object sender, string printerType, 
			PrinterConfigInstalledData newPrinterInstalledConfigData);										// Event to get new printer details
        public delegate void PrintTestEvent(Object sender, long printerAeRef, string filmSize);					// Event to print test film
		#endregion

		
		/// <summary>
		/// Each public event is raised only when it has subscribers; with none, the child view's
		/// action changes only what this control shows.
		/// </summary>
		public event ListAddButtonEvent listAddButtonEvent;
		public event ListRemoveButtonEvent listRemoveButtonEvent;
		public event ListCopyButtonEvent listCopyButtonEvent;
		public event ListEditButtonEvent listEditButtonEvent;												
		public event NewPrinterAddEvent newPrinterAddEvent;										
		public event SaveEditEvent saveEditEvent;	
        public event RefreshEvent refreshEvent;
		public event GetPrinterTypeDetailsRequestEvent getPrinterTypeDetailsRequestEvent;
        public event PrintTestEvent printTestEvent;
		
		/// <summary>
		/// Created in Initialize and used directly by most public methods, so those methods need a
		/// successful Initialize first.
		/// </summary>
		private PrinterListPageView printerListView;
		/// <summary>
		/// Null until the first edit; after that it is hidden rather than destroyed, so later edits
		/// reuse it.
		/// </summary>
		private PrinterDetailsTabView printerTabView;
		/// <summary>
		/// Null outside an add or copy session; ShutDownWizardView sets it back to null after save
		/// or cancel, so each session builds a new wizard.
		/// </summary>
		private PrinterDetailsWizardView wizardView;		// print-object-view for adding a new printer
		
		private System.Windows.Forms.Label printerNameLabel;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Panel detailsPanel;
        private System.Windows.Forms.Label printerModifiedLabel;
		
		
		/// <summary>
		/// Set only after the list view loads and cleared at the start of ShutDown; the resize
		/// handlers do nothing while it is false.
		/// </summary>
		private bool initialized = false;

       public PrinterConfigDetailsContainer()
		{
			InitializeComponent();
			Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Returns false if the base class or the list view fails to initialize; initialized then
		/// stays false.
		/// </summary>
		public override bool Initialize()
		{
			if ( !base.Initialize() )
			{
				log.Error("Initialize(): call to base.Initialize() failed");					
				return false;
			}

			printerNameLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			printerNameLabel.Font = GuiFonts.NormalBold(this);
			printerNameLabel.BackColor = GuiColors.ConfigAreaBackground;
			// Keeps the name label above its sibling controls in the z-order.
			printerNameLabel.BringToFront();
			// With AutoSize the label's width follows its text, which is why UpdatePrinterLabel
			// works out the X position from Width after setting Text.
			printerNameLabel.AutoSize = true;

			printerModifiedLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			printerModifiedLabel.Font = GuiFonts.NormalBold(this);
			printerModifiedLabel.BackColor = GuiColors.ConfigAreaBackground;
			printerModifiedLabel.AutoSize = true;
			
			bool success = false;
			success = loadListView();
			if (!success)
			{
				return false;
			}
			
			initialized = true;

			return true;
		}

		
		/// <summary>
		/// Called once at startup to load up the list view
		/// </summary>
		private bool loadListView()
		{
			bool success = false;

			printerListView = new PrinterListPageView();
			printerListView.Parent = detailsPanel;
			success = printerListView.Initialize();

			if (!success)
			{
				log.Error("loadListView() : model initialization failed");
				return false;
			}

			// Handlers are attached only after a successful Initialize; ShutDownPrinterListView
			// removes them again, and removing a handler that was never added has no effect in C#.
			printerListView.addButtonEvent += new PrinterListPageView.AddButtonEvent(list_addButtonEvent);
			printerListView.removeButtonEvent += new PrinterListPageView.RemoveButtonEvent(list_removeButtonEvent);
			printerListView.editButtonEvent += new PrinterListPageView.EditButtonEvent(list_editButtonEvent);
			printerListView.copyButtonEvent += new PrinterListPageView.CopyButtonEvent(printerListView_copyButtonEvent);
				
			return true;
		}


		/// <summary>
		/// Called once, executed when user selects a printer to edit to load up the tab view
		/// </summary>
		private bool loadTabView()
		{
			// Later calls return at once, so the slow setup of the tab view runs once per
			// instance.
			if (printerTabView != null)
			{
				return true;
			}

			printerTabView = new PrinterDetailsTabView();
			printerTabView.Parent = detailsPanel;
			// Hidden before Initialize so the list stays the visible view until
			// LoadPrinterEditData swaps them.
			printerTabView.Hide();
			
			bool success = false;
			success = printerTabView.Initialize();
		
			if (!success)
			{
				log.Error("loadTabView() : printerTabView initialization failed");
				return false;
			}

			printerTabView.cancelEditEvent += new PrinterDetailsTabView.CancelEditEvent(edit_cancelEvent);
			printerTabView.saveEditEvent += new PrinterDetailsTabView.SaveEditEvent(edit_saveEvent);
			printerTabView.displayModifiedEvent += new PrinterDetailsTabView.DisplayModifiedEvent(edit_displayModifiedEvent);
			printerTabView.aliasModifiedEvent += new PrinterDetailsTabView.AliasModifiedEvent(printerTabView_aliasModifiedEvent);
            printerTabView.printTestEvent += new PrinterDetailsTabView.PrintTestEvent(printerTabView_printTestEvent);

			return true;
		}

		/// <summary>
		/// Right-aligns the label with a 10 pixel margin: for example, with Right at 696 and a
		/// label width of 200, X becomes 696 - 200 - 10 = 486, and Y stays 8.
		/// </summary>
		public void UpdatePrinterLabel(string printerName)
		{
			printerNameLabel.Text = printerName;
			printerNameLabel.Location = new Point(
				Right - printerNameLabel.Width - 10,
				8);

		}


		/// <summary>
		/// True shows the localized modified text; false sets empty text, which clears the marker.
		/// </summary>
		public void UpdatePrinterLabelModified(bool modifiedFlag)
		{
			if (modifiedFlag)
			{
				log.Debug("UpdatePrinterLabel(): updating the modified label");
				printerModifiedLabel.Text = LR.GetString("LR_MODIFIED");
			}
			else
			{
				log.Debug("UpdatePrinterLabel(): clearing the modified label");
				printerModifiedLabel.Text = "";
			}
		}
		
		#region outside calls made to ConfigIISPrinters

		/// <summary>
		/// Runs Initialize on the existing list view again and ignores its result, then shows the
		/// list.
		/// </summary>
		public void ResetList()
		{
			printerListView.Initialize();
			printerListView.Show();
		}

		/// <summary>
		/// Copies the passed PrinterConfigInstalledData into the listview
		/// </summary>
		/// <param name="printerConfigInstalledData"></param>
		public void LoadPrinterListData(PrinterConfigInstalledData printerConfigInstalledData)
		{
			// The list view is shown only after LoadPrinters has copied the data in.
			if (printerTabView != null)			// check for a null from calls that start at the list view
			{
				printerTabView.Hide();
			}

			if (printerListView != null)
			{
				printerListView.Hide();
				printerListView.LoadPrinters(printerConfigInstalledData);		// copy the dataset into the list
				printerListView.Show();
			}
			
			UpdatePrinterLabelModified(false);
		}


		/// <summary>
		/// Shows the message inside the list view instead of in a dialog, and brings the list into
		/// view.
		/// </summary>
		public void DisplayError(string message)
		{
			printerListView.DisplayError(message);
			printerListView.Show();
		}
		
		
		/// <summary>
		/// Modal OK dialog owned by this control; DisplayErrorMsg uses the same icon and differs
		/// only in its caption resource.
		/// </summary>
		public void DisplaySuccessMsg(string message)
		{
			GenericDialog.Show(
				this,
				message,
				LR.GetString( "LR_SUCCESS_VALUE" ),
				GenericDialog.GenericDialogButtons.OK,
				MessageBoxIcon.Asterisk); // Success
		}


		public void DisplayErrorMsg(string message)
		{
			GenericDialog.Show(
				this,
				message,
				LR.GetString( "LR_ERROR" ),
				GenericDialog.GenericDialogButtons.OK,
				MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Copies a DataSet into the printer tab view
		/// </summary>
		/// <param name="printerConfigDataSets"></param>
		/// <param name="installedPrinterList"></param>
		public void LoadPrinterEditData(PrinterConfigDataSets printerConfigDataSets, PrinterConfigInstalledData installedPrinterList)
		{
			loadTabView();					// Need to initialize this once only because the text boxes take a length of time to load


			// display the detailsview
			printerTabView.LoadPrinterData(printerConfigDataSets, installedPrinterList);	// copy the dataset into the list
			// The data is loaded into the tab view before the views are swapped, so the tab view
			// never appears with stale values.
			UpdatePrinterLabelModified(false);

			printerListView.Hide();
			printerTabView.Show();

		}


		/// <summary>
		/// Prepares the wizard but does not show it; LoadNewPrinterAddData shows it once the
		/// new-printer data arrives.
		/// </summary>
		public void LoadAddWizardView()
		{
			printerListView.Hide();
			UpdatePrinterLabelModified(false);
			UpdatePrinterLabel(LR.GetString("LR_ADDING_A_NEW_PRINTER"));

			bool success = false;
			// An existing wizard is reused as it is, so handlers are attached only when the wizard
			// is first created.
			if (wizardView == null)
			{
				wizardView = new PrinterDetailsWizardView();
				wizardView.Parent = detailsPanel;
				wizardView.Hide();
				
				success = wizardView.Initialize();
				
				if ( !success )
				{
					log.Error("LoadAddWizardView(): wizardView initialization failed");					
					return;
				}

				wizardView.cancelEditEvent += new PrinterDetailsWizardView.CancelEditEvent(wizardView_cancelEditEvent);
				wizardView.getPrinterTypeDetailsRequestEvent += new PrinterDetailsWizardView.GetPrinterTypeDetailsRequestEvent(wizardView_getPrinterTypeDetailsRequestEvent);
				wizardView.saveNewPrinterEvent += new PrinterDetailsWizardView.SaveNewPrinterEvent(wizardView_saveNewPrinterEvent);
			}
			
			
		}

		/// <summary>
		/// Needs wizardView to exist already, created by LoadAddWizardView or
		/// LoadCopyPrinterAddData, because it is used here without a null check.
		/// </summary>
		public void LoadNewPrinterAddData(PrinterConfigDataSets printerConfigDataSets)
		{
			// The wizard may be loaded from a worker thread's callback, so the whole call, data
			// load and Show, is marshalled onto the control's thread with BeginInvoke.
			if (wizardView.InvokeRequired) 
			{ 
				// It's on a different thread, so run this method again on the control's thread. 
				PrinterDetailsWizardView.LoadWizardDataDelegate handler = new PrinterDetailsWizardView.LoadWizardDataDelegate(LoadNewPrinterAddData);
				// The argument array matches the single parameter of LoadWizardDataDelegate.
				object[] args = {printerConfigDataSets};    		
				wizardView.BeginInvoke(handler, args); 
				return;
			} 
			else 
			{ 
				// It's on the same thread, so no error handling needed. 
				wizardView.LoadNewPrinterData (printerConfigDataSets); 
			} 
			
			// Reached only on the control's own thread; the BeginInvoke branch returns early, and
			// the call it queues reaches this line instead.
			wizardView.Show();
		}

		/// <summary>
		/// Sets up the wizard the same way LoadAddWizardView does, but loads the copy data and
		/// shows the wizard at once.
		/// </summary>
		public void LoadCopyPrinterAddData(PrinterConfigDataSets printerConfigDataSets, string originalAlias, PrinterConfigInstalledData installedPrinterList)
		{
			printerListView.Hide();
			UpdatePrinterLabelModified(false);
			UpdatePrinterLabel(LR.GetString("LR_ADDING_A_NEW_PRINTER"));

			bool success = false;
			if (wizardView == null)
			{
				wizardView = new PrinterDetailsWizardView();
				wizardView.Parent = detailsPanel;
				wizardView.Hide();
				
				success = wizardView.Initialize();
				
				if ( !success )
				{
					log.Error("LoadCopyPrinterAddData(): wizardView initialization failed");					
					return;
				}

				wizardView.cancelEditEvent += new PrinterDetailsWizardView.CancelEditEvent(wizardView_cancelEditEvent);
				wizardView.getPrinterTypeDetailsRequestEvent += new PrinterDetailsWizardView.GetPrinterTypeDetailsRequestEvent(wizardView_getPrinterTypeDetailsRequestEvent);
				wizardView.saveNewPrinterEvent += new PrinterDetailsWizardView.SaveNewPrinterEvent(wizardView_saveNewPrinterEvent);
			}

			wizardView.LoadCopyPrinterData(printerConfigDataSets, originalAlias, installedPrinterList);
			wizardView.Show();
		}


		/// <summary> Called because the original printerType was 'not' found in the database!</summary>
		public void LoadSupportedPrinterData(PrinterConfigDataSets printerConfigDataSets)
		{
			// If the wizard has already been shut down by save or cancel, the data is dropped.
			if (wizardView != null)
			{
				wizardView.ContinueAddNewPrinter(printerConfigDataSets);
			}
		}

		
		#endregion


		
		#region Clean up any resources being used.
		/// <summary>
		/// Frees the designer component container; the base class handles the child controls.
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

		/// <summary>
		/// Clearing initialized first makes any resize event during teardown return early. If a
		/// child shutdown throws, base.ShutDown is skipped and the exception goes to
		/// ConfigAreaHelper.HandleShutDownException.
		/// </summary>
		override public void ShutDown()
		{
			try
			{
                initialized = false;

                Resize -= new EventHandler(PrinterConfigDetailsContainer_Resize);
                SizeChanged -= new EventHandler(PrinterConfigDetailsContainer_SizeChanged);

				// event handlers
				ShutDownPrinterListView();

				// event handlers
				ShutDownPrinterTabView();

                // event handlers
                ShutDownWizardView();
                
				base.ShutDown();
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}

		/// <summary>
		/// Unsubscribing with new delegate instances works because delegates compare equal when
		/// they have the same target and method.
		/// </summary>
		private void ShutDownWizardView()
		{
			if (wizardView != null)
			{
				wizardView.cancelEditEvent -= new PrinterDetailsWizardView.CancelEditEvent(wizardView_cancelEditEvent);
				wizardView.getPrinterTypeDetailsRequestEvent -= new PrinterDetailsWizardView.GetPrinterTypeDetailsRequestEvent(wizardView_getPrinterTypeDetailsRequestEvent);
				wizardView.saveNewPrinterEvent -= new PrinterDetailsWizardView.SaveNewPrinterEvent(wizardView_saveNewPrinterEvent);

				wizardView.ShutDown();
				// Clearing the field makes the next add or copy create and wire up a new wizard.
				wizardView = null;
			}
		}

		private void ShutDownPrinterTabView()
		{
			if (printerTabView != null)
			{
				printerTabView.cancelEditEvent -= new PrinterDetailsTabView.CancelEditEvent(edit_cancelEvent);
				printerTabView.saveEditEvent -= new PrinterDetailsTabView.SaveEditEvent(edit_saveEvent);
				printerTabView.displayModifiedEvent -= new PrinterDetailsTabView.DisplayModifiedEvent(edit_displayModifiedEvent);
				printerTabView.aliasModifiedEvent -= new PrinterDetailsTabView.AliasModifiedEvent(printerTabView_aliasModifiedEvent);
                printerTabView.printTestEvent -= new PrinterDetailsTabView.PrintTestEvent(printerTabView_printTestEvent);

				printerTabView.ShutDown();
				printerTabView = null;
			}
		}

		private void ShutDownPrinterListView()
		{
			if (printerListView != null)
			{
				printerListView.addButtonEvent -= new PrinterListPageView.AddButtonEvent(list_addButtonEvent);
				printerListView.removeButtonEvent -= new PrinterListPageView.RemoveButtonEvent(list_removeButtonEvent);
				printerListView.editButtonEvent -= new PrinterListPageView.EditButtonEvent(list_editButtonEvent);
				printerListView.copyButtonEvent -= new PrinterListPageView.CopyButtonEvent(printerListView_copyButtonEvent);

				printerListView.ShutDown();
				printerListView = null;
			}
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// The panel starts at Y 32 and is 360 high, so in the 392 pixel control it fills the area
		/// below the label strip, and its four-way anchor keeps it that way when the control is
		/// resized.
		/// </summary>
		private void InitializeComponent()
		{
			this.detailsPanel = new System.Windows.Forms.Panel();
			this.printerNameLabel = new System.Windows.Forms.Label();
			this.printerModifiedLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// detailsPanel
			// 
			this.detailsPanel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.detailsPanel.Location = new System.Drawing.Point(0, 32);
			this.detailsPanel.Name = "detailsPanel";
			this.detailsPanel.Size = new System.Drawing.Size(696, 360);
			this.detailsPanel.TabIndex = 0;
			// 
			// printerNameLabel
			// 
			this.printerNameLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.printerNameLabel.Location = new System.Drawing.Point(Right - printerNameLabel.Width - 10, 8);
			this.printerNameLabel.Name = "printerNameLabel";
			this.printerNameLabel.Size = new System.Drawing.Size(272, 24);
			this.printerNameLabel.TabIndex = 3;
			this.printerNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// printerModifiedLabel
			// 
			this.printerModifiedLabel.Location = new System.Drawing.Point(8, 10);
			this.printerModifiedLabel.Name = "printerModifiedLabel";
			this.printerModifiedLabel.Size = new System.Drawing.Size(244, 23);
			this.printerModifiedLabel.TabIndex = 4;
			this.printerModifiedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PrinterConfigDetailsContainer
			// 
			this.Controls.Add(this.printerModifiedLabel);
			this.Controls.Add(this.printerNameLabel);
			this.Controls.Add(this.detailsPanel);
			this.Name = "PrinterConfigDetailsContainer";
			this.Size = new System.Drawing.Size(696, 392);
			this.Resize += new System.EventHandler(this.PrinterConfigDetailsContainer_Resize);
			this.SizeChanged += new System.EventHandler(this.PrinterConfigDetailsContainer_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Keeps the name label at 10 pixels from the right edge and the modified label at (10, 8)
		/// after a resize; Invalidate(true) repaints the panel together with its children.
		/// </summary>
		private void PrinterConfigDetailsContainer_Resize(object sender, System.EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			detailsPanel.Invalidate(true);

            printerNameLabel.Location = new Point(
                Right - printerNameLabel.Width - 10,
                8);
            printerModifiedLabel.Location = new Point(
                10,
                8);
		}

		/// <summary>
		/// Only repaints; the labels are repositioned in the Resize handler.
		/// </summary>
		private void PrinterConfigDetailsContainer_SizeChanged(object sender, System.EventArgs e)
		{
			if (!initialized)
			{
				return;
			}

			detailsPanel.Invalidate(true);
		}


		#region List view button event handlers
		
		// ADD BUTTON EVENT -- From the List View to ConfigIISPrinters.cs
		private void list_addButtonEvent(Object sender)
		{		
			if (listAddButtonEvent != null)
			{
				listAddButtonEvent(sender);
			}
		}


        // LIST EDIT BUTTON EVENT -- From the List View to ConfigIISPrinters.cs
		private void list_editButtonEvent(Object sender, long printerAERef, PrinterConfigInstalledData installedPrinterList)
		{
			if (listEditButtonEvent != null)
			{
				listEditButtonEvent(sender, printerAERef, installedPrinterList);
			}
		}

		// Remove the selected listview items from the datasets
		// REMOVE BUTTON EVENT -- From the List View to ConfigIISPrinters.cs
		private void list_removeButtonEvent(Object sender, long[] printerAERefs)
		{
			if (listRemoveButtonEvent != null)
			{
				listRemoveButtonEvent(sender, printerAERefs);
			}
		}

		#endregion

		#region Edit Printer event handlers
		
		// CANCEL EDIT EVENT -- from the Print Edit View to here and then over to ConfigIISPrinters.cs
		private void edit_cancelEvent(Object sender)
		{
			printerTabView.Hide();
			printerListView.Show();
			UpdatePrinterLabelModified(false);
            if (refreshEvent != null)
            {
                refreshEvent(this);
            }
		}


		/// <summary>
		/// The save button has been pressed from within the PrinterTabView
		/// </summary>
		/// <param name="printerConfigInstalledData"></param>
		private void edit_saveEvent(Object sender, PrinterConfigInstalledData printerConfigInstalledData)
		{
			if (saveEditEvent != null)
			{
				saveEditEvent(sender, printerConfigInstalledData);
			}
			UpdatePrinterLabelModified(false);
		}


		/// <summary>
		/// The tab view reports whether its contents differ from what was loaded, and this toggles
		/// the header marker.
		/// </summary>
		private void edit_displayModifiedEvent(object sender, bool displayLabel)
		{
			UpdatePrinterLabelModified(displayLabel);
		}

		#endregion

		#region New Printer event handlers


		// CANCEL ADD NEW PRINTER EVENT -- From the PrinterDetailsWizardView to here, then a refresh is requested
		private void wizardView_cancelEditEvent(object sender)
		{
			wizardView.Hide();
			ShutDownWizardView();				// clean up events
			printerListView.Show();
			UpdatePrinterLabelModified(false);
            if (refreshEvent != null)
            {
                refreshEvent(this);
            }
		}
		
		
		// WIZARD NEW PRINTER SUPPORT CHECK -- From the PrinterDetailsWizardView to and over to ConfigIISPrinters.cs
		private void wizardView_getPrinterTypeDetailsRequestEvent(Object sender, string printerType, PrinterConfigInstalledData newPrinterInstalledData)
		{
			if (getPrinterTypeDetailsRequestEvent != null)
			{
				getPrinterTypeDetailsRequestEvent(sender, printerType, newPrinterInstalledData);
			}
		}


		/// <summary>
		/// New printer save has arrived, throw the default/edited dataset from the details view up to ConfigIISPrinters.cs
		/// </summary>
		/// <param name="printerConfigInstalledData">The printer config dataset</param>
		private void wizardView_saveNewPrinterEvent(Object sender, PrinterConfigInstalledData printerConfigInstalledData)
		{
			string newPrinterXML = "";
			// The new printer goes out as an XML string from GetXml, not as the data object
			// itself.
			newPrinterXML = printerConfigInstalledData.GetXml();
			
			if (newPrinterAddEvent != null)
			{
				newPrinterAddEvent(sender, newPrinterXML);		// send XML over to ConfigIISPrinters.cs
			}
			
			wizardView.Hide();
			ShutDownWizardView();				// clean up events
		}
		/// <summary>
		/// Keeps the header in step with the alias as it is edited, using the localized edit
		/// format.
		/// </summary>
		private void printerTabView_aliasModifiedEvent(object sender, string aliasText)
		{
			UpdatePrinterLabel( LR.GetString("LR_EDIT_COLON_BLAH",aliasText) ); //Edit: (Alias)
		}

		#endregion

		#region Copy Printer event handlers
		/// <summary>
		/// Forwards the selected printer reference and the installed-printer data unchanged.
		/// </summary>
		private void printerListView_copyButtonEvent(object sender, long printerAERef, PrinterConfigInstalledData installedPrinterData)
		{
			if (listCopyButtonEvent != null)
			{
				listCopyButtonEvent(sender, printerAERef, installedPrinterData);
			}
		}
		#endregion

        #region Print Test event handlers
        /// <summary>
        /// Forwards the printer reference and film size unchanged to subscribers of printTestEvent.
        /// </summary>
        private void printerTabView_printTestEvent(object sender, long printerAeRef, string filmSize)
        {
            if (printTestEvent != null)
            {
                printTestEvent(sender, printerAeRef, filmSize);
            }
        }
        #endregion
    }
}
