/*
 * Dialog that collects a station container name and a start–end IP range, then hands them back to
 * the caller through AddNewRowItems. With the parameterless constructor the user picks a container
 * from a drop-down; with the three-argument constructor the name is fixed in a read-only box and
 * the two addresses are prefilled. Both paths run stationContainerLayout, which builds the extra
 * controls in code, loads the container table through GetStations and chooses which name control
 * to show. On Add, the input is validated and the list receives four strings in order: container
 * name, the matching table key, start address and end address; then the dialog closes. Closing any
 * other way leaves the list empty.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// A form to add a new row to the station container mapping list
    /// 
    /// If passed a container name and IP range
    ///	then the fields will already be filled in and the user will be
    /// prohibitted from editing the container name
    /// 
    /// On successful completion, AddNewRowItems will contain the new values
    /// </summary>
    /// 
    public class StationContainerMapping : System.Windows.Forms.Form
    {
        /// <summary>
        /// Logger for errors raised while constructing or laying out the dialog.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.StationContainerMapping");
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnIPVerifyAndAdd;
        private System.Windows.Forms.MaskedTextBox txtEndIPAddress;
        private System.Windows.Forms.MaskedTextBox txtStartIPAddress;
        private System.Windows.Forms.Button btnClose;
        /// <summary>
        /// Created in stationContainerLayout rather than in InitializeComponent; it is shown only
        /// in drop-down mode.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbContainerNames;
        /// <summary>
        /// Created in stationContainerLayout and shown only in prefilled mode, in the same position
        /// as the drop-down.
        /// </summary>
        private System.Windows.Forms.TextBox txtContainerName;
        /// <summary>
        /// True selects drop-down mode and false the fixed-name mode; being readonly it can only be
        /// set in a constructor, before stationContainerLayout reads it.
        /// </summary>
        private readonly bool fillContainerListNames;
        /// <summary>
        /// Prefilled start and end addresses from the three-argument constructor; they stay null
        /// when parsing fails and are only used to fill the text boxes.
        /// </summary>
        private System.Net.IPAddress startIp;
        private System.Net.IPAddress endIp;
        /// <summary>
        /// Filled by GetStations; its values supply the drop-down items and the Add handler
        /// searches it for the key whose value matches the chosen name.
        /// </summary>
        private System.Collections.Hashtable getAllStations; //contains station id, container name pairs
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnIPVerifyAndAdd = new System.Windows.Forms.Button();
            this.txtEndIPAddress = new System.Windows.Forms.MaskedTextBox();
            this.txtStartIPAddress = new System.Windows.Forms.MaskedTextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnIPVerifyAndAdd
            // 
            this.btnIPVerifyAndAdd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnIPVerifyAndAdd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.btnIPVerifyAndAdd.Location = new System.Drawing.Point(222, 73);
            this.btnIPVerifyAndAdd.Name = "btnIPVerifyAndAdd";
            this.btnIPVerifyAndAdd.Size = new System.Drawing.Size(75, 23);
            this.btnIPVerifyAndAdd.TabIndex = 2;
            this.btnIPVerifyAndAdd.UseVisualStyleBackColor = false;
            this.btnIPVerifyAndAdd.Click += new System.EventHandler(this.btnIPVerifyAndAdd_Click);
            // 
            // txtEndIPAddress
            // 
            this.txtEndIPAddress.Location = new System.Drawing.Point(222, 38);
            this.txtEndIPAddress.Name = "txtEndIPAddress";
            this.txtEndIPAddress.Size = new System.Drawing.Size(120, 20);
            this.txtEndIPAddress.TabIndex = 1;
            // 
            // txtStartIPAddress
            // 
            this.txtStartIPAddress.Location = new System.Drawing.Point(222, 12);
            this.txtStartIPAddress.Name = "txtStartIPAddress";
            this.txtStartIPAddress.Size = new System.Drawing.Size(120, 20);
            this.txtStartIPAddress.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.btnClose.Location = new System.Drawing.Point(303, 73);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // StationContainerMapping
            // 
            this.AcceptButton = this.btnIPVerifyAndAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(453, 120);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnIPVerifyAndAdd);
            this.Controls.Add(this.txtEndIPAddress);
            this.Controls.Add(this.txtStartIPAddress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StationContainerMapping";
            this.ShowInTaskbar = false;
            this.Text = "Station Container Mapping";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.StationContainerMapping_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        //Gets or sets the containername associated with IP configuration
        public Hashtable ContainerName { get; set; }
        //When the add has been pressed, newly added rows will add so that they can be passed back to the IP container class in the IP configuration area

        public System.Collections.ArrayList AddNewRowItems { get; set; }

        //gets or sets the container name to be filled when adding the particular ip configurations
        public string SingleContainerName { get; set; }

        public static ArrayList StationContainerNames { get; set; }
        /// <summary>
        /// Construct the dialog from scratch
        /// </summary>
        /// <remarks>
        /// No parameters passed, so we are adding a new resource and the fields will
        /// be blank.
        /// </remarks>
        public StationContainerMapping()
        {
            // The list is created first so it exists even if the layout below throws.
            this.AddNewRowItems = new ArrayList();
            this.InitializeComponent();

            // Set form colors.
            BackColor = GuiColors.ConfigAreaBackground;
            try
            {
                // Must be set before stationContainerLayout, which reads it to choose the
                // drop-down.
                this.fillContainerListNames = true;
                stationContainerLayout();
            }
            catch (Exception e)
            {
                // Failures are only logged; the dialog is still constructed and can be shown.
                log.Error("Initialization: StationContainerMappingThere was an exception initialising station container mapping. The error is " + e);
            }

        }

        /// <summary>
        /// Lays out the dialog as a column under the description: container name, start address and
        /// end address rows 10 pixels apart, inputs aligned with the drop-down's left edge, buttons
        /// below; it then sizes the form, loads stations and picks the name control.
        /// </summary>
        public void stationContainerLayout()
        {
            Label lblDescription = new Label();
            Label lblStartIP = new Label();
            Label lblEndIP = new Label();
            Label lblContainerName = new Label();
            this.txtContainerName = new TextBox();
            this.cmbContainerNames = new ComboBox();
            this.cmbContainerNames.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbContainerNames.Width = 260;
            this.txtContainerName.Width = 260;
            this.txtStartIPAddress.Width = 260;
            this.txtEndIPAddress.Width = 260;
            lblStartIP.Text = LR.GetString("LR_START_IP");
            lblEndIP.Text = LR.GetString("LR_END_IP");
            lblDescription.Text = LR.GetString("LR_STATION_MAPPING_DESCRIPTION");
            lblContainerName.Text = LR.GetString("LR_STATION_CONTAINER_NAME");
            this.btnIPVerifyAndAdd.Text = LR.GetString("LR_ADD");
            this.btnClose.Text = LR.GetString("LR_CLOSE");
            lblDescription.AutoSize = false;
            lblStartIP.AutoSize = true;
            lblEndIP.AutoSize = true;
            lblDescription.Location = new Point(this.Left + 30, this.Top + 10);
            using (Graphics g = lblDescription.CreateGraphics())
            {
                // Width is the measured text width less 170 and height the measured height plus
                // 30, so the label wraps onto more lines; e.g. text measuring 500 by 15 gives a
                // 330 by 45 label.
                lblDescription.Width = (int)(g.MeasureString(lblDescription.Text, lblDescription.Font).Width) - 170;
                lblDescription.Height = (int)(g.MeasureString(lblDescription.Text, lblDescription.Font).Height) + 30;
            }
            lblContainerName.Location = new Point(lblDescription.Left + 30, lblDescription.Bottom + 10);
            this.cmbContainerNames.Location = new Point(lblContainerName.Right + 105, lblContainerName.Top);
            lblStartIP.Location = new Point(lblContainerName.Left, lblContainerName.Bottom + 10);
            lblEndIP.Location = new Point(lblStartIP.Left, lblStartIP.Bottom + 10);
            this.txtStartIPAddress.Location = new Point(this.cmbContainerNames.Left, lblStartIP.Top);
            this.txtEndIPAddress.Location = new Point(this.txtStartIPAddress.Left, lblEndIP.Top);
            //now to reset the add and close button into place
            this.btnIPVerifyAndAdd.Location = new Point(this.txtEndIPAddress.Left, txtEndIPAddress.Bottom + 20);
            this.btnClose.Location = new Point(this.btnIPVerifyAndAdd.Right + 10, btnIPVerifyAndAdd.Top);
            //set the properties to view the form control in a proper way
            lblDescription.ForeColor = GuiColors.CaptionTextColor;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = GuiFonts.NormalRegular(this);

            lblStartIP.ForeColor = GuiColors.CaptionTextColor;
            lblStartIP.BackColor = Color.Transparent;
            lblStartIP.Font = GuiFonts.NormalRegular(this);
            
            lblEndIP.ForeColor = GuiColors.CaptionTextColor;
            lblEndIP.BackColor = Color.Transparent;
            lblEndIP.Font = GuiFonts.NormalRegular(this);

            this.btnIPVerifyAndAdd.BackColor = GuiColors.ButtonBackColor;
            this.btnIPVerifyAndAdd.ForeColor = GuiColors.ButtonForeColor;
            this.btnIPVerifyAndAdd.Font = GuiFonts.NormalRegular(this);

            this.btnClose.BackColor = GuiColors.ButtonBackColor;
            this.btnClose.ForeColor = GuiColors.ButtonForeColor;
            this.btnClose.Font = GuiFonts.NormalRegular(this);

            this.cmbContainerNames.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.cmbContainerNames.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            this.cmbContainerNames.Font = GuiFonts.NormalRegular(this);


            lblContainerName.ForeColor = GuiColors.CaptionTextColor;
            lblContainerName.BackColor = Color.Transparent;
            lblContainerName.Font = GuiFonts.NormalRegular(this);
            lblContainerName.AutoSize = true;
            this.txtStartIPAddress.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.txtStartIPAddress.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            this.txtStartIPAddress.Font = GuiFonts.NormalRegular(this);

            this.txtEndIPAddress.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.txtEndIPAddress.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            this.txtEndIPAddress.Font = GuiFonts.NormalRegular(this);

            this.txtContainerName.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            this.txtContainerName.ForeColor = GuiColors.ConfigAreaUserControlTextColor;
            // In fixed-name mode the container name cannot be edited.
            this.txtContainerName.ReadOnly = true;
            this.txtContainerName.Font = GuiFonts.NormalRegular(this);


            this.Controls.Add(lblDescription);
            this.Controls.Add(lblStartIP);
            this.Controls.Add(lblEndIP);
            this.Controls.Add(this.cmbContainerNames);
            this.Controls.Add(lblContainerName);
            this.Controls.Add(this.txtContainerName);
            // The form size is derived from the drop-down's right edge and the Add button's
            // bottom, each plus a 40-pixel margin.
            this.Width = this.cmbContainerNames.Right + 40;
            this.Height = this.btnIPVerifyAndAdd.Bottom + 40;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Refresh();

            {
                try
                {
                    // The station table is loaded in both modes, because the Add handler needs it
                    // to find the container key even when the drop-down stays hidden.
                    GetStations();
                    if (!this.fillContainerListNames)
                    {
                        // SingleContainerName was set by the constructor before this call; the
                        // text box takes the drop-down's place.
                        this.txtContainerName.Text = SingleContainerName;
                        this.txtContainerName.Left = this.cmbContainerNames.Left;
                        this.txtContainerName.Top = this.cmbContainerNames.Top;
                        // A null address from a failed parse shows as an empty box.
                        this.txtStartIPAddress.Text = startIp == null ? string.Empty : this.startIp.ToString();
                        this.txtEndIPAddress.Text = endIp == null ? string.Empty : this.endIp.ToString();
                        this.cmbContainerNames.Visible = false;
                        this.txtContainerName.Visible = true;
                    }
                    else
                    {
                        this.cmbContainerNames.Visible = true;
                        this.txtContainerName.Visible = false;
                    }
                }
                catch (Exception e) { log.Error("StationContainerLayoutThere was an error in the station container. The error is " + e); }
            }
        }


        /// <summary>
        /// Opens the dialog with a fixed container name and prefilled addresses. An address that
        /// is not accepted by IPAddress.TryParse is left empty, and the layout step still runs.
        /// </summary>
        public StationContainerMapping(string stationContainerName, string startIPAddress, string endIPAddress)
        {
            // Created outside the try so the list exists even if initialization throws.
            this.AddNewRowItems = new ArrayList();
            try
            {
                this.InitializeComponent();

                // Set form colors.
                BackColor = GuiColors.ConfigAreaBackground;
                fillContainerListNames = false;
                // The name and both addresses are stored before stationContainerLayout, which
                // reads them to fill the fields.
                SingleContainerName = stationContainerName;
                System.Net.IPAddress.TryParse(startIPAddress, out this.startIp);
                System.Net.IPAddress.TryParse(endIPAddress, out this.endIp);
                stationContainerLayout();
            }
            catch (Exception e) { log.Error("StationContainerMappingThere was an error in the station container mapping. The error is " + e); }

        }
        /// <summary>
        /// User pressed Add
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// Verify that the user has entered at least a start and end IP and copy the values
        /// to the class params
        /// </remarks>
        public void btnIPVerifyAndAdd_Click(object sender, System.EventArgs e)
        {
            // Checks run in order: start address, end address, container name, then range; each
            // failure shows an error and returns with the dialog still open and the list
            // untouched.
            System.Net.IPAddress ipTest;
            if (!System.Net.IPAddress.TryParse(this.txtStartIPAddress.Text.Trim(), out ipTest)) 
            {
                //invalid address
                GenericDialog.Show(null, LR.GetString("LR_INVALID_START_IP_ADDRESS"),
                    LR.GetString("LR_START_IP"),
                    GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                this.txtStartIPAddress.Focus();
                return;
            }
            System.Net.IPAddress ipEnd;
            if (!System.Net.IPAddress.TryParse(this.txtEndIPAddress.Text.Trim(), out ipEnd)) 
            {
                //invalid address
                GenericDialog.Show(null, LR.GetString("LR_INVALID_END_IP_ADDRESS"),
                    LR.GetString("LR_END_IP"),
                    GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                this.txtEndIPAddress.Focus();
                return;
            }

            //to check container name not null
            if (this.txtContainerName.Text.Trim() == string.Empty & this.cmbContainerNames.Text.Trim() == string.Empty)
            {
                //invalid container name
                GenericDialog.Show(null, LR.GetString("LR_INVALID_CONTAINER_NAME"),
                    LR.GetString("LR_STATION_CONTAINER_NAME"),
                    GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                return;
            }

            IPComparer ipComparer = new IPComparer();
            // A positive Compare result from IPComparer means the start address comes after the
            // end address, and the range is rejected.
            if (ipComparer.Compare(ipTest, ipEnd) > 0)
            {
                // start IP cannot be greater than end IP
                GenericDialog.Show(null, LR.GetString("LR_START_IP_GREATER_THAN_END_IP"), LR.GetString("LR_ERROR_UPDATE_IPSCOPE_MESSAGE"),
                    GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The list order is fixed: name first, then its key. The key is found by matching
            // table values to the trimmed name; with no match null is added, and with several
            // matches the last one enumerated wins. E.g. a table {"7": "Lobby"} with "Lobby"
            // chosen gives "Lobby", "7".
            if (!this.fillContainerListNames)
            {
                string containerID = null;
                AddNewRowItems.Add(this.txtContainerName.Text.Trim());
                foreach (string key in getAllStations.Keys)
                {
                    if (string.Compare(getAllStations[key].ToString(), this.txtContainerName.Text.Trim()) == 0)
                        containerID = key;
                }
                AddNewRowItems.Add(containerID);
                
            }

            else
            {
                string containerID = null;
                AddNewRowItems.Add(this.cmbContainerNames.Text.Trim());
                foreach (string key in getAllStations.Keys)
                {
                    if (string.Compare(getAllStations[key].ToString(), this.cmbContainerNames.Text.Trim()) == 0)
                        containerID = key;
                }
                AddNewRowItems.Add(containerID);
            }

            // The addresses are stored as the trimmed text the user typed, not as the parsed
            // IPAddress values.
            this.AddNewRowItems.Add(this.txtStartIPAddress.Text.Trim());
            this.AddNewRowItems.Add(this.txtEndIPAddress.Text.Trim());
            // This button sets no DialogResult, so a caller should test whether AddNewRowItems
            // holds entries to know that a row was added.
            Close();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void GetStations()
        {
            // Replaces the table on each call and appends its values to the drop-down in the
            // table's enumeration order.
            StationMappingController smController = new StationMappingController();
            getAllStations = smController.GetStationContainers();
            foreach (string item in getAllStations.Keys)
            {
                this.cmbContainerNames.Items.Add(getAllStations[item]);
            }
        }


        private void StationContainerMapping_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Character 27 is Escape, which closes the dialog without adding anything.
            if (e.KeyChar == (char)27)
            {
                Close();
            }
        }

    }
}
