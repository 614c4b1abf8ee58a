/*
 * Shows the installed printer configurations in a grid and turns the user's button clicks into
 * events for whatever code subscribes to them. Initialize styles the controls and sets the flag
 * that lets fixLayout run; LoadPrinters then binds the grid to the data set, hides all but five
 * columns and shows either the grid or a "no printers" label. Grid clicks and key-ups call
 * manageButtons, which counts the selected rows and enables Copy, Edit and Remove to match. The
 * button handlers raise events carrying AeRef values and pciData, so LoadPrinters must run before
 * they have anything to pass.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1FlexGrid;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
    public partial class PrinterListPageView : SimpleConfigDetailsPageView
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region public types

        public delegate void AddButtonEvent(object sender);

        /// <summary>
        /// Receives the AeRef of every selected row, in grid row order.
        /// </summary>
        public delegate void RemoveButtonEvent(object sender, long[] printerAERefs);

        /// <summary>
        /// Receives the AeRef of the first selected row and the data last given to LoadPrinters.
        /// </summary>
        public delegate void EditButtonEvent(object sender, long printerAERef, PrinterConfigInstalledData installedPrinterList);

        public delegate void CopyButtonEvent(object sender, long printerAERef, PrinterConfigInstalledData installedPrinterList);
        #endregion

        #region public events

        public event AddButtonEvent addButtonEvent;

        public event RemoveButtonEvent removeButtonEvent;

        public event EditButtonEvent editButtonEvent;

        public event CopyButtonEvent copyButtonEvent;

        #endregion

        #region public methods

        public PrinterListPageView()
        {
            // required for window forms designer support
            InitializeComponent();
        }

        /// <summary>
        /// Returns false without styling anything if the base fails; initialized is set only at the
        /// end, so fixLayout stays a no-op until styling is done.
        /// </summary>
        public override bool Initialize() 
        {
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            // Batches the property changes below into one layout pass; ResumeLayout(false) does
            // not force an immediate layout.
            SuspendLayout();

            Dock = DockStyle.Fill;
            BackColor = GuiColors.ConfigAreaBackground;

            label1.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            label1.Font = GuiFonts.LargeBold(this);
            label1.BackColor = GuiColors.ConfigAreaBackground;

            label2.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            label2.Font = GuiFonts.LargeBold(this);
            label2.BackColor = GuiColors.ConfigAreaBackground;
            label2.TextAlign = ContentAlignment.MiddleCenter;
            label2.BorderStyle = BorderStyle.Fixed3D;


			printersGrid.FocusRect = FocusRectEnum.None;
			printersGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;

            printersGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
            CellStyle sc = printersGrid.Styles.Fixed;
            sc.BackColor = GuiColors.FormBackColor;
            sc.ForeColor = GuiColors.LabelForeColor;
            CellStyle sn = printersGrid.Styles.Normal;
            sn.BackColor = GuiColors.GridBackColor;
            sn.ForeColor = GuiColors.GridForeColor;
            CellStyle sh = printersGrid.Styles.Highlight;
            sh.BackColor = GuiColors.GridSelectedBackColor;
            sh.ForeColor = GuiColors.GridSelectedForeColor;

            printersGrid.Font = GuiFonts.LargeRegular(this);
            printersGrid.Font = GuiFonts.NormalRegular(this);
            cmdAdd.BackColor = GuiColors.ButtonBackColor;
            cmdAdd.ForeColor = GuiColors.ButtonForeColor;
            cmdCopy.BackColor = GuiColors.ButtonBackColor;
            cmdCopy.ForeColor = GuiColors.ButtonForeColor;
            cmdEdit.BackColor = GuiColors.ButtonBackColor;
            cmdEdit.ForeColor = GuiColors.ButtonForeColor;
            cmdRemove.BackColor = GuiColors.ButtonBackColor;
            cmdRemove.ForeColor = GuiColors.ButtonForeColor;

            ResumeLayout(false);

            initialized = true;
            return true;
        }

        #region IShutDown methods

        /// <summary>
        /// Clears initialized first so that a layout pass fired during teardown returns early from
        /// fixLayout instead of touching disposed controls. Handlers are detached before the
        /// controls are disposed, and any exception is handed to ConfigAreaHelper rather than
        /// thrown.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                initialized = false;
            
                if (cmdCopy       != null) { cmdCopy.Click       -= new EventHandler(this.cmdCopy_Click);                 }
                if (cmdEdit       != null) { cmdEdit.Click       -= new EventHandler(this.cmdEdit_Click);                 }
                if (cmdRemove     != null) { cmdRemove.Click     -= new EventHandler(this.cmdRemove_Click);               }
                if (cmdAdd        != null) { cmdAdd.Click        -= new EventHandler(this.cmdAdd_Click);                  }
                if (printersGrid != null) { printersGrid.Click -= new EventHandler(this.printersGrid_Click);
											printersGrid.KeyUp -= new KeyEventHandler(this.printersGrid_KeyUp);            }
            
                if (cmdCopy       != null) { cmdCopy.Dispose();                                                             }
                if (cmdEdit       != null) { cmdEdit.Dispose();                                                             }
                if (cmdRemove     != null) { cmdRemove.Dispose();                                                           }
                if (cmdAdd        != null) { cmdAdd.Dispose();                                                              }
                if (printersGrid != null) { printersGrid.Dispose();                                                        }
            
                cmdCopy       = null;
                cmdEdit       = null;
                cmdRemove     = null;
                cmdAdd        = null;
                printersGrid = null;

                // pciData is static, so disposing and clearing it here also affects every other
                // instance of this page.
                if (pciData != null) { pciData.Dispose(); }
                pciData = null;

                base.ShutDown();
            }
            catch (Exception ex) { ConfigAreaHelper.HandleShutDownException(ex); }
        }

        #endregion

        #region methods of ConfigDetailsPageView

        /// <summary>
        /// The base lays out first; fixLayout then places this page's own controls.
        /// </summary>
        protected override void LayoutChildControls()
        {
            base.LayoutChildControls();
            fixLayout();
        }

        #endregion

        #endregion

        #region private methods

        /// <summary>
        /// Static, so every instance of this page shares one value; LoadPrinters replaces it.
        /// </summary>
        public static PrinterConfigInstalledData pciData;
        /// <summary>
        /// AeRef of the first selected row, with 0 meaning no selection; Copy, Edit and Remove do
        /// nothing while it is 0.
        /// </summary>
        private long selectedPrinter;

        private bool initialized;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Runs on every LoadPrinters call, so the captions follow the current language each time
        /// the list is reloaded.
        /// </summary>
        private void setLRStrings()
        {
            cmdAdd.Text = LR.GetString("LR_ADD");
            cmdRemove.Text = LR.GetString("LR_REMOVE");
            cmdEdit.Text = LR.GetString("LR_EDIT");
            cmdCopy.Text = LR.GetString("LR_COPY");
            label2.Text = LR.GetString("LR_NO_PRINTERS_CURRENTLY_INSTALLED");
            label1.Text = LR.GetString("LR_INSTALLED_PRINTERS");
        }

        /// <summary>
        /// Gives all four buttons the width of the widest one and lays them out in a row, then
        /// applies three width checks in turn. Each later, narrower check overrides the one before
        /// it. With a spacing of 8 and a button width of 80: a width of 300 trips only the first
        /// check (364 &gt; 300), giving Add, Copy and Edit on one row and Remove below; 250 also
        /// trips the second check (280), giving two rows of two; 190 trips all three (196), giving
        /// a single column.
        /// </summary>
        private void fixLayout()
        {
            if (!initialized) { return; }

            SuspendLayout();

            GuiUtilities.SizeButton(this, cmdAdd);
            GuiUtilities.SizeButton(this, cmdEdit);
            GuiUtilities.SizeButton(this, cmdCopy);
            GuiUtilities.SizeButton(this, cmdRemove);

            // The widest button sets the common width, so a long translated caption widens all
            // four buttons.
            int width = cmdAdd.Width;
            if (cmdEdit.Width > width)
                width = cmdEdit.Width;
            if (cmdCopy.Width > width)
                width = cmdCopy.Width;
            if (cmdRemove.Width > width)
                width = cmdRemove.Width;

            cmdAdd.Width = width;
            cmdEdit.Width = width;
            cmdCopy.Width = width;
            cmdRemove.Width = width;

            label1.Location = new Point(GuiUtilities.HorizontalSpacing, GuiUtilities.VerticalSpacing);
            label1.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;
            label1.Height = GuiUtilities.ControlHeight(label1);

            printersGrid.Location = new Point(GuiUtilities.HorizontalSpacing, label1.Bottom + GuiUtilities.VerticalSpacing);

            // Add is the top-left button in every arrangement below, so its Top marks the upper
            // edge of the button block.
            cmdAdd.Location = new Point(GuiUtilities.HorizontalSpacing, Bottom - GuiUtilities.HorizontalSpacing - cmdAdd.Height);
            cmdCopy.Location = new Point(cmdAdd.Left + cmdAdd.Width + GuiUtilities.HorizontalSpacing / 2, cmdAdd.Top);
            cmdEdit.Location = new Point(cmdCopy.Left + cmdCopy.Width + GuiUtilities.HorizontalSpacing / 2, cmdAdd.Top);
            cmdRemove.Location = new Point(cmdEdit.Left + cmdEdit.Width + GuiUtilities.HorizontalSpacing / 2, cmdAdd.Top);

            if (width * 4 + (int)(GuiUtilities.HorizontalSpacing * 5.5) > Width)
            {
                // Moves the top row up by one button height to make room for Remove on a second
                // row.
                cmdAdd.Top = Bottom - GuiUtilities.VerticalSpacing - cmdAdd.Height * 2 - GuiUtilities.VerticalSpacing / 2;
                cmdCopy.Top = cmdAdd.Top;
                cmdEdit.Top = cmdAdd.Top;
                cmdRemove.Location = new Point(cmdAdd.Left, cmdAdd.Bottom + 5);
            }

            if (width * 3 + (int)(GuiUtilities.HorizontalSpacing * 5) > Width)
            {
                cmdAdd.Top = Bottom - GuiUtilities.VerticalSpacing - cmdAdd.Height * 2 - GuiUtilities.VerticalSpacing / 2;
                cmdCopy.Top = cmdAdd.Top;
                cmdEdit.Location = new Point(cmdAdd.Left, cmdAdd.Bottom + GuiUtilities.VerticalSpacing / 2);
                cmdRemove.Location = new Point(cmdEdit.Left + cmdEdit.Width + GuiUtilities.HorizontalSpacing / 2, cmdEdit.Top);
            }

            if (width * 2 + (int)(GuiUtilities.HorizontalSpacing * 4.5) > Width)
            {
                // Four button heights plus spacing, one for each button stacked in the single
                // column.
                cmdAdd.Top = Bottom - GuiUtilities.VerticalSpacing - cmdAdd.Height * 4 - GuiUtilities.VerticalSpacing;
                cmdCopy.Location = new Point(cmdAdd.Left, cmdAdd.Bottom + GuiUtilities.VerticalSpacing / 2);
                cmdEdit.Location = new Point(cmdAdd.Left, cmdCopy.Bottom + GuiUtilities.VerticalSpacing / 2);
                cmdRemove.Location = new Point(cmdAdd.Left, cmdEdit.Bottom + GuiUtilities.VerticalSpacing / 2);
            }

            // The grid fills the space from below label1 to one spacing above the button block.
            printersGrid.Size = new Size(panelLeft.Width - GuiUtilities.HorizontalSpacing * 2,
               cmdAdd.Top - GuiUtilities.VerticalSpacing - printersGrid.Top);

            // label2 covers the same area as the grid and is shown in its place when the list is
            // empty.
            label2.Top = label1.Bottom + GuiUtilities.VerticalSpacing;
            label2.Left = GuiUtilities.HorizontalSpacing;

            label2.Height = cmdAdd.Top - label2.Top - GuiUtilities.VerticalSpacing;
            label2.Width = panelLeft.Width - GuiUtilities.HorizontalSpacing * 2;

            ResumeLayout();
        }

        /// <summary>
        /// Throws if given null, because pciData is dereferenced without a check. The grid binds to
        /// the data set's "InstalledPrinterConfig" table, and the row count checked below comes
        /// from that same table.
        /// </summary>
        public void LoadPrinters(PrinterConfigInstalledData printerConfigInstalledData) 
        {
            // reload the LR strings
            setLRStrings();
            
            pciData = printerConfigInstalledData;

            printersGrid.DataSource = pciData.InstalledPrinterConfig.DataSet;
            printersGrid.DataMember = "InstalledPrinterConfig";
            for (int i = 0; i < printersGrid.Cols.Count; i++)
            {
                // Names are compared case-sensitively; every other column, AeRef included, is
                // hidden but can still be read through GetData.
                if (printersGrid.Cols[i].Name != "Name"              &&
                    printersGrid.Cols[i].Name != "Alias"             &&
                    printersGrid.Cols[i].Name != "Host"              &&
                    printersGrid.Cols[i].Name != "Port"              &&
                    printersGrid.Cols[i].Name != "PrinterType_GUI")
                {
                    printersGrid.Cols[i].Visible = false;
                }
            }
            printersGrid.Cols["PrinterType_GUI"].Caption  = LR.GetString("LR_TYPE"     );
            // Puts the type column at grid index 4.
            printersGrid.Cols.Move(printersGrid.Cols["PrinterType_GUI"].Index, 4);

            printersGrid.Cols["Name"].Caption = LR.GetString("LR_AE_TITLE"    );
            printersGrid.Cols["Alias"].Caption = LR.GetString("LR_ALIAS"    );
            printersGrid.Cols["Host"].Caption = LR.GetString("LR_HOST_NAME"    );
            printersGrid.Cols["Port"].Caption = LR.GetString("LR_PORT"    );

            // Sizes columns to their content after the captions are set, so the headings count
            // toward the width.
            printersGrid.AutoSizeCols(5);

            /* Make sure that no rows are initially selected */
            for (int i = 0; i < printersGrid.Rows.Count; i++) 
                if (printersGrid.Rows[i].Selected) 
                    printersGrid.Rows[i].Selected = false;

			label1.Visible = true;
            // With no rows, only Add stays usable. The grid's visibility is left unchanged in this
            // branch, and label2 is shown over its area.
            if (pciData.InstalledPrinterConfig.Rows.Count == 0)
            {
                cmdCopy.Enabled = false;
                cmdEdit.Enabled = false;
                cmdRemove.Enabled = false;
                cmdAdd.Visible = true;
                label2.Visible = true;
            }
            else
            {
                label2.Visible = false;
                printersGrid.Visible = true;
                cmdCopy.Visible = true;
                cmdEdit.Visible = true;
                cmdRemove.Visible = true;
                cmdAdd.Visible = true;
                printersGrid.Visible = true;
                // Enables buttons for the selection just cleared above; with no rows selected,
                // Copy, Edit and Remove end up disabled.
                manageButtons();
            }
        }

        /// <summary>
        /// Ignores clicks before data is bound, on the heading row (MouseRow 0 or less) and outside
        /// any column (MouseCol -1).
        /// </summary>
        private void printersGrid_Click(object sender, EventArgs e) 
        {
            if (printersGrid.GetData(0, 1) == null) { return; }
            if (printersGrid.Rows.Count == 0) { return; }
            int row = printersGrid.MouseRow;
            int col = printersGrid.MouseCol;

            /* Make sure neither headings nor scroll bars were clicked ... */
			if (row <= 0 || col == -1) { return; }

			if (pciData.InstalledPrinterConfig.Rows.Count == 0) { return; }

            // The AeRef cell must hold a boxed long, or this cast throws.
            selectedPrinter = (long) printersGrid.GetData(row, "AeRef");

            // manageButtons resets selectedPrinter to the first selected row's AeRef, which
            // overwrites the value read from the clicked row just above.
            manageButtons();
        }

        /// <summary>
        /// Counts the selected rows and remembers the AeRef of the first one. For example, with
        /// rows 2 and 5 selected, rows is 2, selectedPrinter is row 2's AeRef, and only Remove is
        /// enabled, because Copy and Edit act on a single printer.
        /// </summary>
        private void manageButtons() 
        {
            int rows = 0;
            selectedPrinter = 0;
            for (int i = 0; i < printersGrid.Rows.Count; i++)
            {
                if (printersGrid.Rows[i].Selected)
                {
                    ++rows;
                    if (selectedPrinter == 0)
                    {
                        selectedPrinter = (long)printersGrid.GetData(i, "AeRef");
                    }
                }
            }
            switch (rows) 
            {
                case 0: 
                    cmdCopy.Enabled = cmdEdit.Enabled = cmdRemove.Enabled = false; 
                    break;
                case 1: 
                    cmdCopy.Enabled = cmdEdit.Enabled = cmdRemove.Enabled = true; 
                    break;
                default:
                    cmdCopy.Enabled = cmdEdit.Enabled = false; cmdRemove.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Hides the list and the buttons and centres label2 in panelLeft to show the message. A
        /// later LoadPrinters call makes the controls visible again; in its empty branch only Add
        /// comes back.
        /// </summary>
        public void DisplayError(string message) {

            cmdAdd.Visible = false;
            cmdEdit.Visible = false;
            cmdCopy.Visible = false;
            cmdRemove.Visible = false;
            printersGrid.Visible = false;
            label1.Visible = false;
            label2.Visible = true;

            label2.Text = message;

            label2.Top = panelLeft.Height / 2 - label2.Height / 2;
            label2.Left = panelLeft.Width / 2 - label2.Width / 2; 
        }

        private void cmdAdd_Click(object sender, EventArgs e) {
            // Does nothing if no handler is subscribed.
            if (addButtonEvent != null) { addButtonEvent(sender); }
        }

        private void cmdCopy_Click(object sender, EventArgs e) {
            // Passes the first selected row's AeRef together with the static pciData.
            if ((selectedPrinter != 0) && (copyButtonEvent != null)) { copyButtonEvent(sender, selectedPrinter, pciData); }
        }

        private void cmdEdit_Click(object sender, EventArgs e) {
            if ((selectedPrinter != 0) && (editButtonEvent != null)) { editButtonEvent(sender, selectedPrinter, pciData); }
        }

        /// <summary>
        /// Asks for confirmation before checking the selection, so the question appears even when
        /// there is nothing to remove.
        /// </summary>
        private void cmdRemove_Click(object sender, EventArgs e) 
        {
            // Anything but an explicit Yes aborts here, including Cancel or closing the dialog.
            if  (GenericDialog.Show(this, LR.GetString("LR_DELETE_THIS_PRINTER_QUESTION") + "\n" + LR.GetString("LR_NOTE_PRESET_REMOVAL"),
                                    LR.GetString("LR_DELETE"),  GenericDialog.GenericDialogButtons.YesNoCancel, 
                                    System.Windows.Forms.MessageBoxIcon.Question) != GenericDialog.GenericDialogResult.Yes) 
            {
                return;
            }
            // A zero selectedPrinter means manageButtons found no selected row.
            if (selectedPrinter == 0) { return; }
            if (removeButtonEvent == null) { return; }

            // Collects the AeRef of every selected row, not just selectedPrinter. Each value is
            // then unboxed to long, which requires the column to hold longs.
            ArrayList selected = new ArrayList();
            for (int i = 0; i < printersGrid.Rows.Count; i++) 
            {
				if (printersGrid.Rows[i].Selected) 
                {
				    selected.Add(printersGrid.GetData(i, "AeRef"));
				}
			}

            // Guards against the selection having been cleared since selectedPrinter was last set.
            if (selected.Count == 0) { return; }

            long[] printersToDelete = new long[selected.Count];
            for (int i = 0; i < selected.Count; i++) { printersToDelete[i] = (long)selected[i]; }

            removeButtonEvent(sender, printersToDelete);
        }

		/// <summary>
		/// Keeps the button states in step when the selection is changed from the keyboard; the
		/// guards match the ones in printersGrid_Click.
		/// </summary>
		private void printersGrid_KeyUp(object sender, KeyEventArgs e) 
        {
            if (printersGrid.GetData(0, 1) == null) { return; }
            if (printersGrid.Rows.Count == 0) { return; }
            
            manageButtons();
		}

        #endregion
	}
}
