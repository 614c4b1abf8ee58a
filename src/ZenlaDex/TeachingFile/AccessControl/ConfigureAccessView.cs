/*
 * Shows a dialog whose grid lists roles as a tree, with one checkbox column each for read, write
 * and modify, and edits an AccessCollection that maps each permission name to role profile DNs. A
 * ConfigureAccessModel feeds it: model_RolesRefreshed only stores the roles, and
 * model_SecurityRefreshed stores the accesses and rebuilds the grid, so roles must arrive first to
 * be shown. A checked cell is an explicit grant and a grayed cell is one inherited from an
 * ancestor row; modify implies write and read, and write implies read. gridRoleAccess_StartEdit
 * handles every checkbox click itself, updating both cells and collection and setting isDirty. OK
 * raises SaveRequest with the collection only when isDirty is set, then hides the form.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.Framework;
using C1.Win.C1FlexGrid;
using ZenlaDex.TextArea.Services;
using ZenlaDex.TextArea.Views;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea;
using log4net;

using ZenlaDex.Pacs.Framework;

#endregion

namespace ZenlaDex.TeachingFile.AccessControl
{
	internal class ConfigureAccessView : Form
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(ConfigureAccessView).FullName);
        /// <summary>
        /// Besides naming grid columns, these strings are the keys used to look up entries in the
        /// AccessCollection, so they must match the access names the model supplies.
        /// </summary>
        private const string ROLE_PROFILE_KEY = "RoleProfile";
        private const string ROLE_KEY = "Role";
        private const string READ_KEY = "Read Teaching Files";
        private const string WRITE_KEY = "Write Teaching Files";
        private const string MOD_PERMS_KEY = "Modify Teaching Files";

		/// <summary>
		/// Field initializers run before the constructor body, so this index is already set when
		/// InitializeComponent reads it for the grid font.
		/// </summary>
		private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		private System.ComponentModel.Container components = null;
		private C1.Win.C1FlexGrid.C1FlexGrid gridRoleAccess;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Raised from btnOK_Click with the edited collection and a null EventArgs.
		/// </summary>
		public delegate void SaveRequestHandler(ConfigureAccessView sender, AccessCollection accesses, EventArgs e);
		public event SaveRequestHandler SaveRequest;

        private RoleCollection roles;
        private AccessCollection accesses;

        /// <summary>
        /// Set by any check or uncheck in StartEdit and cleared after a successful OK. Entries that
        /// loadGridLevel adds while loading do not set it.
        /// </summary>
        private Boolean isDirty = false;

		public ConfigureAccessView()
		{
			InitializeComponent();

			this.Font = GuiFonts.SmallRegular(screenIndex);
			this.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.BackColor = GuiColors.ConfigAreaUserControlBackColor;

			gridRoleAccess.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			gridRoleAccess.ExtendLastCol = false;

			//	Basic grid settings
			gridRoleAccess.Styles.Normal.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			gridRoleAccess.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
			gridRoleAccess.Styles.Normal.Border.Color = GuiColors.ConfigAreaUserControlBackColor;

			//	Settings of used gridstyles
			gridRoleAccess.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaBackground;
			gridRoleAccess.Styles["Normal"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
			gridRoleAccess.Styles["Normal"].BackColor = GuiColors.ConfigAreaBackground;
			gridRoleAccess.Styles["Highlight"].ForeColor = GuiColors.ConfigAreaBackground;
			gridRoleAccess.Styles["Highlight"].BackColor = GuiColors.ConfigAreaListBoxForeColorNormal;
			gridRoleAccess.Styles["Editor"].BackColor = GuiColors.ConfigAreaBackgroundEditingActive;
			gridRoleAccess.Styles["Editor"].ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			gridRoleAccess.Styles["Fixed"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
			gridRoleAccess.Styles["Fixed"].ForeColor = GuiColors.ConfigAreaRegularTextColor;

			//	Row and colums of the table
			gridRoleAccess.Rows.Count = 1;
			gridRoleAccess.Cols.Count = 5;
			gridRoleAccess.Cols.Fixed = 0;
			gridRoleAccess.ExtendLastCol = true;

			// Col for the profile of the Role
			Column col1 = gridRoleAccess.Cols[0];
			col1.Name = ConfigureAccessView.ROLE_PROFILE_KEY;
			col1.Caption = LR.GetString("LR_ROLE_PROFILE");
			col1.Visible = false;

			//	Columns to show in the grid
			Column col2 = gridRoleAccess.Cols[1];
			col2.Name = ConfigureAccessView.ROLE_KEY;
			col2.Caption = LR.GetString("LR_ROLE");
			col2.AllowEditing = false;

			Column col3 = gridRoleAccess.Cols[2];
			col3.Name = ConfigureAccessView.READ_KEY;
			col3.Caption = LR.GetString("LR_READ");
			col3.ImageAlign = ImageAlignEnum.CenterCenter;
			col3.Width = 80;

			Column col4 = gridRoleAccess.Cols[3];
			col4.Name = ConfigureAccessView.WRITE_KEY;
			col4.Caption = LR.GetString("LR_WRITE_ACCESS");
			col4.ImageAlign = ImageAlignEnum.CenterCenter;
			col4.Width = 80;

			Column col5 = gridRoleAccess.Cols[4];
			col5.Name = ConfigureAccessView.MOD_PERMS_KEY;
			col5.Caption = LR.GetString("LR_MODIFY_PERMISSIONS");
			col5.ImageAlign = ImageAlignEnum.CenterCenter;
			col5.Width = 120;
			
			// Treenodes
			gridRoleAccess.Tree.Column = 1;
			gridRoleAccess.Tree.Style = TreeStyleFlags.Symbols | TreeStyleFlags.Lines | TreeStyleFlags.Leaf;
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Adds one row for a role, fills its three permission cells, then recurses into its
        /// children one level deeper. Each parent flag says the permission is already held above,
        /// so the cell is grayed rather than looked up. The flags are passed by value and
        /// reassigned here only to set what the children receive. Example: a parent with explicit
        /// write gets write and read checked; its child then gets read and write grayed and only
        /// modify looked up.
        /// </summary>
        private void loadGridLevel(Role role, AccessCollection accesses, int level,
            Boolean parentReadPerm, Boolean parentWritePerm, Boolean parentModifyPerm)
        {
            Row row = gridRoleAccess.Rows.Add();
            try
            {
                row[ROLE_PROFILE_KEY] = role.ProfileDN;
                row[ROLE_KEY] = role.Name;
                if (parentReadPerm)
                {
                    // Inherited: shown grayed, and the role is not looked up in the access.
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSGrayed);
                    parentReadPerm = true;
                }
                else if (hasAccess(role.ProfileDN, accesses[READ_KEY]))
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSChecked);
                    parentReadPerm = true;
                }
                else
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSUnchecked);
                    parentReadPerm = false;
                }

                if (parentWritePerm)
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[WRITE_KEY].Index, CheckEnum.TSGrayed);
                    parentWritePerm = true;
                }
                else if (hasAccess(role.ProfileDN, accesses[WRITE_KEY]))
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[WRITE_KEY].Index, CheckEnum.TSChecked);
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSChecked);
                    parentWritePerm = true;
                    parentReadPerm = true;

                    AbstractAccess readAccess = accesses[gridRoleAccess.Cols[READ_KEY].Name];
                    if (readAccess == null)
                    {
                        readAccess = new GenericAccess(gridRoleAccess.Cols[READ_KEY].Name,
                            gridRoleAccess.Cols[READ_KEY].Name);
                        accesses.Add(readAccess);
                    }
                    readAccess.AddRole(role.ProfileDN);
                }
                else
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[WRITE_KEY].Index, CheckEnum.TSUnchecked);
                    parentWritePerm = false;
                }

                if (parentModifyPerm)
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[MOD_PERMS_KEY].Index, CheckEnum.TSGrayed);
                    parentModifyPerm = true;
                }
                else if (hasAccess(role.ProfileDN, accesses[MOD_PERMS_KEY]))
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[MOD_PERMS_KEY].Index, CheckEnum.TSChecked);
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[WRITE_KEY].Index, CheckEnum.TSChecked);
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSChecked);
                    parentModifyPerm = true;
                    parentWritePerm = true;
                    parentReadPerm = true;

                    AbstractAccess readAccess = accesses[gridRoleAccess.Cols[READ_KEY].Name];
                    if (readAccess == null)
                    {
                        readAccess = new GenericAccess(gridRoleAccess.Cols[READ_KEY].Name,
                            gridRoleAccess.Cols[READ_KEY].Name);
                        accesses.Add(readAccess);
                    }
                    readAccess.AddRole(role.ProfileDN);

                    AbstractAccess writeAccess = accesses[gridRoleAccess.Cols[WRITE_KEY].Name];
                    if (writeAccess == null)
                    {
                        writeAccess = new GenericAccess(gridRoleAccess.Cols[WRITE_KEY].Name,
                            gridRoleAccess.Cols[WRITE_KEY].Name);
                        accesses.Add(writeAccess);
                    }
                    writeAccess.AddRole(role.ProfileDN);
                }
                else
                {
                    gridRoleAccess.SetCellCheck(row.Index, gridRoleAccess.Cols[MOD_PERMS_KEY].Index, CheckEnum.TSUnchecked);
                    parentModifyPerm = false;
                }

                // Every row is made a tree node; StartEdit relies on this through row.Node when it
                // reads Level and the child range.
                row.IsNode = true;
                row.Node.Level = level;

                // A null Children means a leaf and ends the recursion.
                if (role.Children != null)
                {
                    foreach (Role child in role.Children.Values)
                    {
                        loadGridLevel(child, accesses, level + 1,
                            parentReadPerm, parentWritePerm, parentModifyPerm);
                    }
                }
            }
            catch (Exception ex)
            {
                row[ROLE_KEY] = "Exception loading role.";
                log.Error("Error loading the grid level", ex);
            }
        }

        /// <summary>
        /// A null DN or a permission with no access entry counts as no access rather than an error.
        /// </summary>
        private Boolean hasAccess(String roleProfileDN, AbstractAccess access)
        {
            if (roleProfileDN == null || access == null)
            {
                return false;
            }
            return access.ContainsRole(roleProfileDN);
        }

        /// <summary>
        /// Runs after all rows are loaded, once for each permission column.
        /// </summary>
        private void AllRolesSelected()
        {
            CheckTopRow(READ_KEY);
            CheckTopRow(WRITE_KEY);
            CheckTopRow(MOD_PERMS_KEY);
        }

        /// <summary>
        /// Sets row 1 checked when no row from 2 on is unchecked in the column; grayed cells count
        /// as covered. Example: rows 2–4 grayed under row 1 makes row 1 checked, and one unchecked
        /// row leaves it as loaded. With a single row the loop does not run and row 1 is checked.
        /// </summary>
        private void CheckTopRow(String permissionColumn)
        {
            Boolean checkTopRow = true;
            // The top row is the list of roles: start at row 2
            for (int i = 2; i < gridRoleAccess.Rows.Count; i++)
            {
                if (CheckEnum.TSUnchecked == gridRoleAccess.GetCellCheck(i, gridRoleAccess.Cols[permissionColumn].Index))
                {
                    checkTopRow = false;
                    break;
                }
            }

            if (checkTopRow)
            {
                gridRoleAccess.SetCellCheck(1, gridRoleAccess.Cols[permissionColumn].Index, CheckEnum.TSChecked);
            }
        }

		/// <summary>
		/// Clears every row except the header, then rebuilds from roles and accesses. With no roles
		/// the grid is left empty. A retry repeats the whole pass, including the clear, so rows
		/// from a failed attempt do not stay.
		/// </summary>
		public void LoadGrid()
		{
			Boolean retry = true;

			do
			{
				try
				{
                    // Removes rows from index 1 to the end; with only the header, the count is 0
                    // and nothing is removed.
                    gridRoleAccess.Rows.RemoveRange(1, gridRoleAccess.Rows.Count - 1);
                    if (roles != null)
                    {
                        foreach (Role role in roles.Values)
                        {
                            loadGridLevel(role, accesses, 0, false, false, false);
                        }
                        AllRolesSelected();
                    }
					retry = false;
				}
				catch (Exception ex)
				{
					ErrorDialog ed = new ErrorDialog(ex);
					this.BringToFront();
					if (ed.ShowDialog() != DialogResult.Retry)
					{
						retry = false;
					}
				}
			}
			while (retry==true);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.gridRoleAccess = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridRoleAccess)).BeginInit();
            this.SuspendLayout();
            // 
            // gridRoleAccess
            // 
            this.gridRoleAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRoleAccess.BackColor = System.Drawing.SystemColors.Window;
            this.gridRoleAccess.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.gridRoleAccess.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this.gridRoleAccess.ExtendLastCol = true;
            this.gridRoleAccess.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridRoleAccess.Location = new System.Drawing.Point(0, 0);
            this.gridRoleAccess.Name = "gridRoleAccess";
            this.gridRoleAccess.Size = new System.Drawing.Size(752, 416);
            this.gridRoleAccess.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Margins:3, 3, 3, 3;Border:Flat,4,Control,Horizontal;}\tFixed{BackC" +
                    "olor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{" +
                    "BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeCo" +
                    "lor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;B" +
                    "order:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;" +
                    "}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:Con" +
                    "trolDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:Wh" +
                    "ite;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor" +
                    ":ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor" +
                    ":White;}\t");
            this.gridRoleAccess.Font = ZenlaDex.Framework.GuiFonts.SmallRegular(this.screenIndex);
            this.gridRoleAccess.TabIndex = 0;
            this.gridRoleAccess.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridRoleAccess_StartEdit);
            this.gridRoleAccess.Resize += new System.EventHandler(this.GridRoleAccess_Resize);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(608, 456);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(64, 24);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = ZenlaDex.LanguageResources.LR.GetString("LR_OK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(680, 456);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = ZenlaDex.LanguageResources.LR.GetString("LR_CANCEL");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ConfigureAccessView
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(752, 486);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gridRoleAccess);
            this.Name = "ConfigureAccessView";
            this.Text = ZenlaDex.LanguageResources.LR.GetString("LR_CONFIGURE_ACCESS");
            ((System.ComponentModel.ISupportInitialize)(this.gridRoleAccess)).EndInit();
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Acts on the checkbox click itself and sets e.Cancel, so the grid's own edit never
		/// changes the cell. Grayed cells are locked until the ancestor grant that causes them is
		/// removed.
		/// </summary>
		private void gridRoleAccess_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
            CheckEnum oldValue = gridRoleAccess.GetCellCheck(e.Row, e.Col);
            if (oldValue == CheckEnum.TSGrayed)
            {
                e.Cancel = true;
                return;
            }

            Row row = gridRoleAccess.Rows[e.Row];
            Column col = gridRoleAccess.Cols[e.Col];

            String roleProfileDN = row[ROLE_PROFILE_KEY].ToString();
            // The access is found by column name and created empty if missing, so the collection
            // gains an entry for any column the user clicks.
            AbstractAccess access = accesses[col.Name];
            if (access == null)
            {
                access = new GenericAccess(col.Name, col.Name);
                accesses.Add(access);
            }

            // Unchecking affects only the clicked column: write or read on the same row stay
            // checked.
            if (oldValue == CheckEnum.TSChecked)
            {
                gridRoleAccess.SetCellCheck(e.Row, e.Col, CheckEnum.TSUnchecked);
                access.RemoveRole(roleProfileDN);
                isDirty = true;

                if (row.IsNode)
                {
                    row.Node.EnsureVisible();
                    // The node's range starts at the node's own row, so this loop also covers the
                    // clicked row. Every descendant is unchecked and removed from the access,
                    // including rows that were grayed or explicitly checked.
                    CellRange range = row.Node.GetCellRange();
                    for (int i = range.r1; i <= range.r2; i++)
                    {
                        Row childRow = gridRoleAccess.Rows[i];
                        gridRoleAccess.SetCellCheck(childRow.Index, e.Col, CheckEnum.TSUnchecked);
                        access.RemoveRole(childRow[ROLE_PROFILE_KEY].ToString());
                    }
                }
                e.Cancel = true;
            }

            // Checking grants the permission to the clicked role and grays it for all descendants.
            if (oldValue == CheckEnum.TSUnchecked)
            {
                gridRoleAccess.SetCellCheck(e.Row, e.Col, CheckEnum.TSChecked);
                // A top-level row is not added to the access itself; its descendants are added one
                // by one instead. Example: checking read on a level-0 role with two children adds
                // the two child DNs, not the parent's. At level 1 or deeper, only the clicked role
                // is added and its descendants are grayed.
                if (row.Node.Level > 0)
                {
                    access.AddRole(roleProfileDN);
                }
                isDirty = true;

                if (row.IsNode)
                {
                    row.Node.EnsureVisible();
                    CellRange range = row.Node.GetCellRange();
                    // Start at 'range.r1 + 1' because range.r1 is the current node
                    for (int i = range.r1 + 1; i <= range.r2; i++)
                    {
                        Row childRow = gridRoleAccess.Rows[i];

                        if (row.Node.Level == 0)
                        {
                            access.AddRole(childRow[ROLE_PROFILE_KEY].ToString());
                        }
                        gridRoleAccess.SetCellCheck(childRow.Index, e.Col, CheckEnum.TSGrayed);

                        // Under a new modify grant, a descendant's own write and read grants are
                        // dropped and those cells grayed, since they are now implied.
                        if (e.Col == gridRoleAccess.Cols[MOD_PERMS_KEY].Index)
                        {
                            if (CheckEnum.TSChecked == gridRoleAccess.GetCellCheck(childRow.Index,
                                gridRoleAccess.Cols[WRITE_KEY].Index))
                            {
                                String writeRoleProfileDN = childRow[ROLE_PROFILE_KEY].ToString();
                                AbstractAccess writeAccess = accesses[gridRoleAccess.Cols[WRITE_KEY].Name];
                                if (writeAccess == null)
                                {
                                    writeAccess = new GenericAccess(gridRoleAccess.Cols[WRITE_KEY].Name,
                                        gridRoleAccess.Cols[WRITE_KEY].Name);
                                    accesses.Add(writeAccess);
                                }
                                writeAccess.RemoveRole(writeRoleProfileDN);
                            }
                            gridRoleAccess.SetCellCheck(childRow.Index, gridRoleAccess.Cols[WRITE_KEY].Index, CheckEnum.TSGrayed);

                            if (CheckEnum.TSChecked == gridRoleAccess.GetCellCheck(childRow.Index,
                                gridRoleAccess.Cols[READ_KEY].Index))
                            {
                                String readRoleProfileDN = childRow[ROLE_PROFILE_KEY].ToString();
                                AbstractAccess readAccess = accesses[gridRoleAccess.Cols[READ_KEY].Name];
                                if (readAccess == null)
                                {
                                    readAccess = new GenericAccess(gridRoleAccess.Cols[READ_KEY].Name,
                                        gridRoleAccess.Cols[READ_KEY].Name);
                                    accesses.Add(readAccess);
                                }
                                readAccess.RemoveRole(readRoleProfileDN);
                            }
                            gridRoleAccess.SetCellCheck(childRow.Index, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSGrayed);
                        }

                        // Likewise under a new write grant, a descendant's own read grant is
                        // dropped and its read cell grayed.
                        if (e.Col == gridRoleAccess.Cols[WRITE_KEY].Index)
                        {
                            if (CheckEnum.TSChecked == gridRoleAccess.GetCellCheck(childRow.Index,
                                gridRoleAccess.Cols[READ_KEY].Index))
                            {
                                String readRoleProfileDN = childRow[ROLE_PROFILE_KEY].ToString();
                                AbstractAccess readAccess = accesses[gridRoleAccess.Cols[READ_KEY].Name];
                                if (readAccess == null)
                                {
                                    readAccess = new GenericAccess(gridRoleAccess.Cols[READ_KEY].Name,
                                        gridRoleAccess.Cols[READ_KEY].Name);
                                    accesses.Add(readAccess);
                                }
                                readAccess.RemoveRole(readRoleProfileDN);
                            }
                            gridRoleAccess.SetCellCheck(childRow.Index, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSGrayed);
                        }
                    }
                }
                
                // Modify on the clicked row also checks write and read unless those are already
                // grayed from above. As with the clicked permission, the role is only added to the
                // accesses below the top level.
                if (e.Col == gridRoleAccess.Cols[MOD_PERMS_KEY].Index)
                {
                    AbstractAccess writeAccess = accesses[gridRoleAccess.Cols[WRITE_KEY].Name];
                    if (writeAccess == null)
                    {
                        writeAccess = new GenericAccess(gridRoleAccess.Cols[WRITE_KEY].Name,
                            gridRoleAccess.Cols[WRITE_KEY].Name);
                        accesses.Add(writeAccess);
                    }
                    AbstractAccess readAccess = accesses[gridRoleAccess.Cols[READ_KEY].Name];
                    if (readAccess == null)
                    {
                        readAccess = new GenericAccess(gridRoleAccess.Cols[READ_KEY].Name,
                            gridRoleAccess.Cols[READ_KEY].Name);
                        accesses.Add(readAccess);
                    }
                    if (CheckEnum.TSGrayed != gridRoleAccess.GetCellCheck(e.Row,
                        gridRoleAccess.Cols[WRITE_KEY].Index))
                    {
                        gridRoleAccess.SetCellCheck(e.Row, gridRoleAccess.Cols[WRITE_KEY].Index, CheckEnum.TSChecked);
                        if (row.IsNode && row.Node.Level > 0)
                        {
                            writeAccess.AddRole(roleProfileDN);
                        }
                    }

                    if (CheckEnum.TSGrayed != gridRoleAccess.GetCellCheck(e.Row,
                        gridRoleAccess.Cols[READ_KEY].Index))
                    {
                        gridRoleAccess.SetCellCheck(e.Row, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSChecked);
                        if (row.IsNode && row.Node.Level > 0)
                        {
                            readAccess.AddRole(roleProfileDN);
                        }
                    }
                }

                // Write implies read on the clicked row under the same grayed and top-level rules.
                if (e.Col == gridRoleAccess.Cols[WRITE_KEY].Index)
                {
                    AbstractAccess readAccess = accesses[gridRoleAccess.Cols[READ_KEY].Name];
                    if (readAccess == null)
                    {
                        readAccess = new GenericAccess(gridRoleAccess.Cols[READ_KEY].Name,
                            gridRoleAccess.Cols[READ_KEY].Name);
                        accesses.Add(readAccess);
                    }
                    if (CheckEnum.TSGrayed != gridRoleAccess.GetCellCheck(e.Row,
                        gridRoleAccess.Cols[READ_KEY].Index))
                    {
                        gridRoleAccess.SetCellCheck(e.Row, gridRoleAccess.Cols[READ_KEY].Index, CheckEnum.TSChecked);
                        if (row.IsNode && row.Node.Level > 0)
                        {
                            readAccess.AddRole(roleProfileDN);
                        }
                    }
                }
                
                e.Cancel = true;
            }
		}

		/// <summary>
		/// Gives the role-name column whatever width the permission columns leave. Example: a
		/// 752-wide grid with columns of 80, 80 and 120 gives 752 − 280 − 25 = 447. The hidden
		/// profile column is skipped by starting at index 2.
		/// </summary>
		private void GridRoleAccess_Resize(object sender, EventArgs e)
		{
			int colWidths = 0;
			
			for (int j=2;j<gridRoleAccess.Cols.Count;j++)
			{
				colWidths = colWidths + gridRoleAccess.Cols[j].WidthDisplay;
			}
			gridRoleAccess.Cols[ROLE_KEY].WidthDisplay = gridRoleAccess.Width - colWidths - 25;
		}

		/// <summary>
		/// Saves only through SaveRequest; nothing is written here. If a handler throws, the error
		/// dialog offers a retry of the save; any other choice leaves the form open with isDirty
		/// still set.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
            Boolean retry = true;
            do
            {
                try
                {
                    if (SaveRequest != null && isDirty)
                    {
                        SaveRequest(this, accesses, null);
                    }
                    // Cleared only after the handlers return without an exception, so a failed
                    // save stays dirty.
                    isDirty = false;
                    // Returns focus to the main application window before this form is hidden.
                    ViewRegistry.Instance.ApplicationForm.Activate();
                    // Hidden rather than closed, so the same form is shown again and refilled by
                    // model_SecurityRefreshed. The result ends ShowDialog, as LR_CANCEL's does.
                    this.DialogResult = DialogResult.OK;
                    this.Hide();
                    retry = false;
                }
                catch (Exception ex)
                {
                    ErrorDialog ed = new ErrorDialog(ex);
                    this.BringToFront();
                    if (ed.ShowDialog() != DialogResult.Retry)
                    {
                        retry = false;
                    }
                }
            }
            while (retry);
		}

		/// <summary>
		/// Raises no SaveRequest. The grid is rebuilt the next time model_SecurityRefreshed runs.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
            ViewRegistry.Instance.ApplicationForm.Activate();
            this.Hide();
		}

		/// <summary>
		/// Does not reload the grid; the new roles appear on the next model_SecurityRefreshed.
		/// </summary>
		internal void model_RolesRefreshed(ConfigureAccessModel sender, EventArgs args)
		{
            roles = sender.Roles;
		}

		/// <summary>
		/// Replaces the accesses and reloads the grid, using whichever roles were stored last.
		/// </summary>
		internal void model_SecurityRefreshed(ConfigureAccessModel sender, EventArgs args)
		{
            accesses = sender.Accesses;
            LoadGrid();
		}
	}
}
