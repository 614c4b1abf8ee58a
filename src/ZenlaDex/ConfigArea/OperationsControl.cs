/*
 * Lets the user tick which operations a permission grants, using a category drop-down, a tree grid
 * of that category's operations and, for study permissions only, a second grid of the selected
 * operation's detail-level operations. LoadData reads the current permission from the model, fills
 * the drop-down, and restores the remembered category. Restoring the category fires
 * ddlAssignFrom_SelectedIndexChanged, which builds the main tree through LoadGrid; selecting a row
 * there rebuilds the detail grid. Ticking a box runs SetOperationAuthorization, which pushes the
 * new state down to descendants and up to ancestors. It finds the affected rows through
 * operationMap, raises OperationStateChanged for each changed operation and revalidates the whole
 * list. The category name is remembered in a static field, so every instance shares it.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs;
using ZenlaDex.Pacs.Data.User;
using ZenlaDex.Security;
using ZenlaDex.Tree;
using C1.Win.C1FlexGrid;
using log4net;

#endregion

namespace ZenlaDex.ConfigArea
{
    public sealed class OperationsControl : BaseComponentView
    {
        /// <summary>
        /// Both heights are applied as fixed sizes by OnRedrawView, not as lower bounds.
        /// </summary>
        private const int MinOperationsGridHeight = 376;
        private const int MinSuboperationsGridHeight = 168;

        /// <summary>
        /// SortItems sorts tree levels 0 to 3 inclusive, so nodes nested deeper keep their load
        /// order.
        /// </summary>
        private const int MaximumOperationTreeDepth = 3;
        /// <summary>
        /// Suffix added to an operation's style name to form the style used while its row is
        /// selected.
        /// </summary>
        private const string Selected = "Selected";

        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.ConfigArea.OperationsControl");

        /// <summary>
        /// Static, so a category chosen in one instance is also preselected by every later LoadData
        /// in any instance.
        /// </summary>
        private static string stickyCategoryName = "ZENLADEX.PACS_CLIENT";

        /// <summary>
        /// Maps operation name to the grid row showing it, across both grids; a later load of the
        /// same name overwrites the earlier entry.
        /// </summary>
        private readonly IDictionary<string, OperationRowAndGrid> operationMap =
            new Dictionary<string, OperationRowAndGrid>();

        private bool initialized;
        private bool keyColouring;
        private Label lblHeading;
        private ComboBox ddlAssignFrom;
        private C1FlexGrid operationsGrid;
        private C1FlexGrid subOperationsGrid;
        private OperationList operationList;
        /// <summary>
        /// -1 means no permission is shown; it is also sent as OriginalPermissionID with each state
        /// change.
        /// </summary>
        private int displayedByPermissionID;
        private bool inheritedPermissionSelected;
        private CustomToolTip toolTip;
        private IContainer components;
        /// <summary>
        /// True while LoadData fills and preselects the drop-down, so that programmatic selection
        /// does not overwrite the sticky category name.
        /// </summary>
        private bool loadingCategories;
        /// <summary>
        /// Index of the main-grid row the user last selected; LoadData reselects the row at this
        /// index.
        /// </summary>
        private int opGridSelectedRow;
        private bool loadingData;
        /// <summary>
        /// Colour of the current permission, 0 when there is none, passed to OperationNode when
        /// states and descendant colours are computed.
        /// </summary>
        private int colour;

        /// <summary>
        /// Raised once per operation whose state changes, except for inferred operations.
        /// </summary>
        public event AccessControlEventHandler OperationStateChanged;
        public event ValidationHandler ControlValidated;

        public FunctionType FunctionType { get; set; }

        public Control OperationsGrid
        {
            get { return operationsGrid; }
        }

        public OperationsControl(FunctionType functionType)
        {
            // Must be set before InitializeComponent, which builds the main grid's name from it.
            FunctionType = functionType;
            displayedByPermissionID = -1;
            InitializeComponent();
            toolTip.EnableTracking = true;
            toolTip.MaximumWidth = 300;
            toolTip.Initial = 1000;
            toolTip.AutoPop = 32;
            // One header row and two columns: column 0 holds the check box and column 1 holds the
            // Operation object and draws the tree.
            operationsGrid.Rows.Count = 1;
            operationsGrid.Cols.Count = 2;
            operationsGrid.Cols.Fixed = 0;
            operationsGrid[0, 0] = "  ";
            operationsGrid[0, 1] = " " + LR.GetString("LR_OPERATIONS");
            operationsGrid.Cols[0].ImageAlign = ImageAlignEnum.CenterCenter;
            operationsGrid.Cols[1].DataType = typeof(Operation);
            operationsGrid.Tree.Column = 1;
            operationsGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
            operationsGrid.Cols[1].AllowEditing = false;
            subOperationsGrid.Rows.Count = 1;
            subOperationsGrid.Cols.Count = 2;
            subOperationsGrid.Cols.Fixed = 0;
            subOperationsGrid[0, 0] = "  ";
            subOperationsGrid[0, 1] = " " + LR.GetString("LR_DETAILS_FORM_CAPTION");
            subOperationsGrid.Cols[0].ImageAlign = ImageAlignEnum.CenterCenter;
            subOperationsGrid.Cols[1].DataType = typeof(Operation);
            subOperationsGrid.Tree.Column = 1;
            subOperationsGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
            subOperationsGrid.Cols[1].AllowEditing = false;
            BackColor = GuiColors.ConfigAreaBackground;
            ForeColor = GuiColors.ConfigAreaRegularTextColor;

            operationsGrid.Styles[CellStyleEnum.Fixed].WordWrap = true;
            operationsGrid.Styles[CellStyleEnum.Fixed].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            operationsGrid.Styles[CellStyleEnum.Fixed].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;

            operationsGrid.Styles[CellStyleEnum.EmptyArea].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            operationsGrid.Styles[CellStyleEnum.Normal].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            operationsGrid.Styles[CellStyleEnum.Alternate].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            operationsGrid.Styles[CellStyleEnum.Fixed].Border.Style = BorderStyleEnum.Raised;

            subOperationsGrid.Styles[CellStyleEnum.Fixed].WordWrap = true;
            subOperationsGrid.Styles[CellStyleEnum.Fixed].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            subOperationsGrid.Styles[CellStyleEnum.Fixed].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;

            subOperationsGrid.Styles[CellStyleEnum.EmptyArea].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            subOperationsGrid.Styles[CellStyleEnum.Normal].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            subOperationsGrid.Styles[CellStyleEnum.Alternate].BackColor = GuiColors.ConfigAreaListBoxBackColor;
            subOperationsGrid.Styles[CellStyleEnum.Fixed].Border.Style = BorderStyleEnum.Raised;

            ddlAssignFrom.BackColor = GuiColors.ConfigAreaListBoxBackColor;
            lblHeading.Text = LR.GetString("LR_ASSIGN_OPERATIONS_FROM");
            lblHeading.AutoSize = true;
            operationsGrid.AllowDragging = AllowDraggingEnum.None;
            operationsGrid.AutoSizeRows();
            operationsGrid.AutoSizeCol(0, 20);
            subOperationsGrid.AutoSizeRows();
            subOperationsGrid.AutoSizeCol(0, 20);
            // OnRedrawView does nothing until this is set, and ShutDown clears it again.
            initialized = true;
            Layout += OnRedrawView;

            // Owner drawing lets OnGridOwnerDrawCell swap in the per-operation colour styles when
            // key colouring is on.
            operationsGrid.DrawMode = DrawModeEnum.OwnerDraw;
            operationsGrid.OwnerDrawCell += OnGridOwnerDrawCell;

            subOperationsGrid.DrawMode = DrawModeEnum.OwnerDraw;
            subOperationsGrid.OwnerDrawCell += OnGridOwnerDrawCell;
            loadingData = false;
            opGridSelectedRow = -1;
        }

        public bool HasValidationErrors()
        {
            // Inherited permissions cannot be edited here, so they are never reported as invalid.
            if (inheritedPermissionSelected)
                return false;
            return (ValidationHelper.ValidateOperations(operationList) != null);
        }

        /// <summary>
        /// Returns every authorized operation at any depth under every category, each parent ahead
        /// of its own descendants.
        /// </summary>
        public ArrayList GetSelectedOperations()
        {
            var selectedOperations = new ArrayList();
            foreach (Operation operation in ddlAssignFrom.Items)
            {
                GatherSelectedOperations(selectedOperations, operation);
            }
            return selectedOperations;
        }

        /// <summary>
        /// Stacks the label, drop-down and both grids top to bottom with a 10 pixel margin. For
        /// example, a client width of 288 gives each wide control a width of 268. The control's
        /// height follows the bottom of the detail grid, even when that grid is hidden.
        /// </summary>
        private void OnRedrawView(object sender, LayoutEventArgs e)
        {
            if (!initialized)
                return;
            SuspendLayout();

            lblHeading.Location = new Point(10, 10);
            ddlAssignFrom.Location = new Point(10, lblHeading.Bottom + 20);
            ddlAssignFrom.Size = new Size(ClientSize.Width - (ddlAssignFrom.Left * 2), ConfigAreaHelper.ControlHeight(ddlAssignFrom));

            operationsGrid.Location = new Point(10, ddlAssignFrom.Bottom + 5);
            operationsGrid.Size = new Size(ClientSize.Width - (operationsGrid.Left * 2), MinOperationsGridHeight);

            subOperationsGrid.Location = new Point(10, operationsGrid.Bottom + 10);
            subOperationsGrid.Size = new Size(ClientSize.Width - (subOperationsGrid.Left * 2), MinSuboperationsGridHeight);

            Height = subOperationsGrid.Bottom;
            ResumeLayout();
        }

        /// <summary>
        /// Adds the operation if it is authorized, then recurses into its children, whether or not
        /// the parent was added.
        /// </summary>
        private static void GatherSelectedOperations(ArrayList operations, Operation operation)
        {
            if (operation.Authorized)
            {
                operations.Add(operation);
            }
            if (operation.Operations != null)
            {
                foreach (Operation child in operation.Operations)
                {
                    GatherSelectedOperations(operations, child);
                }
            }
        }

        /// <summary>
        /// The grid is hidden and loadingData is set for the whole rebuild, so
        /// operationsGrid_SelChange ignores the selection changes that the rebuild causes.
        /// </summary>
        public new void LoadData(AccessControlModel model, string container)
        {
            operationsGrid.Hide();
            loadingData = true;

            var customColour = model.GetColour(model.CurrentRoleDN);
            colour = customColour;
            keyColouring = model.KeyColouring;

            // The permission, its colour and whether the detail grid is shown all depend on
            // whether the container is study based or user based.
            int permissionId;
            if (container == "StudyBasedContainer")
            {
                permissionId = model.CurrentStudyPermission == null ? -1 : model.CurrentStudyPermission.ID;
                customColour = model.CurrentStudyPermission == null ? 0 : model.CurrentStudyPermission.Colour;
            }
            else
            {
                permissionId = model.CurrentUserPermission == null ? -1 : model.CurrentUserPermission.ID;
                customColour = model.CurrentUserPermission == null ? 0 : model.CurrentUserPermission.Colour;
            }
            displayedByPermissionID = permissionId;
            // This replaces the colour read from the role above, so colour ends up as the
            // permission's own colour, or 0 when there is none.
            colour = customColour;
            subOperationsGrid.Visible = container == "StudyBasedContainer";

            inheritedPermissionSelected = model.InheritedPermissionSelected;

            ddlAssignFrom.Items.Clear();
            operationsGrid.Rows.Count = 1;
            subOperationsGrid.Rows.Count = 1;

            // With no permission the grids keep only their header rows and the drop-down stays
            // empty.
            if (displayedByPermissionID == -1)
            {
                operationsGrid.Show();
                return;
            }
            // An inherited permission is shown in the inherited text colour, and its check boxes
            // are made read-only.
            if (inheritedPermissionSelected)
            {
                operationsGrid.Styles[CellStyleEnum.Normal].ForeColor = GuiColors.ConfigAreaListBoxForeColorInherited;
                operationsGrid.Styles[CellStyleEnum.Alternate].ForeColor = GuiColors.ConfigAreaListBoxForeColorInherited;
                operationsGrid.Styles[CellStyleEnum.Highlight].ForeColor = GuiColors.ConfigAreaListBoxForeColorInherited;

                subOperationsGrid.Styles[CellStyleEnum.Normal].ForeColor = GuiColors.ConfigAreaListBoxForeColorInherited;
                subOperationsGrid.Styles[CellStyleEnum.Alternate].ForeColor = GuiColors.ConfigAreaListBoxForeColorInherited;
                subOperationsGrid.Styles[CellStyleEnum.Highlight].ForeColor = GuiColors.ConfigAreaListBoxForeColorInherited;

                ddlAssignFrom.ForeColor = GuiColors.ConfigAreaListBoxForeColorInherited;

                operationsGrid.Cols[0].AllowEditing = false;
                subOperationsGrid.Cols[0].AllowEditing = false;
            }
            else
            {
                operationsGrid.Styles[CellStyleEnum.Normal].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
                operationsGrid.Styles[CellStyleEnum.Alternate].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
                operationsGrid.Styles[CellStyleEnum.Highlight].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;

                subOperationsGrid.Styles[CellStyleEnum.Normal].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
                subOperationsGrid.Styles[CellStyleEnum.Alternate].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
                subOperationsGrid.Styles[CellStyleEnum.Highlight].ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;

                ddlAssignFrom.ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;

                operationsGrid.Cols[0].AllowEditing = true;
                subOperationsGrid.Cols[0].AllowEditing = true;
            }
            operationsGrid.AutoSizeRows();
            subOperationsGrid.AutoSizeRows();

            // Filling the drop-down does not select anything; ApplyCategoryStickySettings below
            // makes the selection that loads the main grid.
            loadingCategories = true;
            if (FunctionType == FunctionType.STUDY && model.CurrentStudyOperations != null)
                LoadAssignFromDdl(model.CurrentStudyOperations);
            else if (FunctionType == FunctionType.USER && model.CurrentUserOperations != null)
                LoadAssignFromDdl(model.CurrentUserOperations);

            var errorMessage = ValidationHelper.ValidateOperations(operationList);
            if (inheritedPermissionSelected)
            {
                errorMessage = null;
            }
            OnControlValidated(ValidationHelper.FillEventArgs(operationsGrid, errorMessage));

            ApplyCategoryStickySettings();

            loadingCategories = false;

            // Reselects the remembered row by index and loads its detail operations. This is done
            // here because SelChange is still suppressed by loadingData.
            if (opGridSelectedRow != -1)
            {
                operationsGrid.RowSel = opGridSelectedRow;
                operationsGrid.Row = opGridSelectedRow;
                operationsGrid.Rows[opGridSelectedRow].Node.Select();

                var sel = operationsGrid.GetData(opGridSelectedRow, 1) as Operation;
                subOperationsGrid.Rows.Count = 1;
                subOperationsGrid.Redraw = false;
                LoadGrid(subOperationsGrid, sel, true);
                operationsGrid.Col = 0;
                subOperationsGrid.AutoSizeRows();
                subOperationsGrid.Redraw = true;
            }
            loadingData = false;
            operationsGrid.Show();
        }

        /// <summary>
        /// Selects the drop-down item named by stickyCategoryName, or the first item in the
        /// drop-down's sorted order if none matches. Because the list was just cleared, this
        /// selection fires ddlAssignFrom_SelectedIndexChanged.
        /// </summary>
        private void ApplyCategoryStickySettings()
        {
            if (ddlAssignFrom.Items.Count > 0)
            {
                var score = false;
                if (stickyCategoryName != null)
                {
                    for (var i = 0; i < ddlAssignFrom.Items.Count; ++i)
                    {
                        var op = ddlAssignFrom.Items[i] as Operation;
                        if (op != null && op.Name == stickyCategoryName)
                        {
                            ddlAssignFrom.SelectedIndex = i;
                            score = true;
                            break;
                        }
                    }
                }

                if (!score)
                    ddlAssignFrom.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Collapses every node that has children, so a freshly loaded tree shows only its top
        /// level.
        /// </summary>
        private static void CollapseGrid(C1FlexGridBase flexGrid)
        {
            for (var i = 0; i < flexGrid.Rows.Count; ++i)
            {
                if (flexGrid.Rows[i].IsNode && flexGrid.Rows[i].Node.Children > 0)
                {
                    flexGrid.Rows[i].Node.Expanded = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The tooltip is also disposed and cleared in ShutDown; clearing it there makes
                // this step skip it.
                if (toolTip != null)
                {
                    toolTip.Dispose();
                    toolTip = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Detaches every handler attached in InitializeComponent and the constructor before
        /// disposing the child controls. Clearing initialized stops OnRedrawView from touching the
        /// controls once they are null.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                initialized = false;
                Layout -= OnRedrawView;
                if (operationsGrid != null)
                {
                    operationsGrid.AfterEdit -= OnAfterEdit;
                    operationsGrid.SelChange -= operationsGrid_SelChange;
                    operationsGrid.MouseMove -= OnShowToolTip;
                    operationsGrid.BeforeSort -= OnBeforeSort;
                    operationsGrid.OwnerDrawCell -= OnGridOwnerDrawCell;
                }

                if (ddlAssignFrom != null)
                {
                    ddlAssignFrom.SelectedIndexChanged -= ddlAssignFrom_SelectedIndexChanged;
                }

                if (subOperationsGrid != null)
                {
                    subOperationsGrid.AfterEdit -= OnAfterEdit;
                    subOperationsGrid.MouseMove -= OnShowToolTip;
                    subOperationsGrid.BeforeSort -= OnBeforeSort;
                    subOperationsGrid.OwnerDrawCell -= OnGridOwnerDrawCell;
                }

                if (ddlAssignFrom != null) ddlAssignFrom.Dispose();
                if (operationsGrid != null) operationsGrid.Dispose();
                if (subOperationsGrid != null) subOperationsGrid.Dispose();
                if (toolTip != null) toolTip.Dispose();

                ddlAssignFrom = null;
                operationsGrid = null;
                subOperationsGrid = null;
                operationList = null;
                SelectedCategory = null;
                toolTip = null;

                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        /// <summary>
        /// Keeps the list for later validation calls and adds one drop-down item per category.
        /// </summary>
        private void LoadAssignFromDdl(OperationList list)
        {
            operationList = list;
            foreach (Operation operation in list.Categories.Values)
            {
                ddlAssignFrom.Items.Add(operation);
            }
        }

        /// <summary>
        /// Builds tree rows from the operation's children whose DetailLevel matches, using an
        /// explicit stack instead of recursion. A row is appended only when its entry is popped, so
        /// every parent row comes before its descendants, which the outline levels need. Siblings
        /// come out in reverse order, and SortItems restores the order afterwards. For example,
        /// children A and B at level 0, with A having a child A1, give the rows B, A, A1 at levels
        /// 0, 0, 1.
        /// </summary>
        private void LoadGrid(C1FlexGridBase flexGrid, Operation operation, bool detailLevel)
        {
            if (operation == null || operation.Operations == null)
                return;

            var stack = new Stack<OperationLevel>();
            foreach (Operation op in operation.Operations)
            {
                if (op.DetailLevel == detailLevel)
                    stack.Push(new OperationLevel {Operation = op, Level = 0});
            }

            while (stack.Count > 0)
            {
                var row = flexGrid.Rows.Count;
                flexGrid.Rows.Add();
                var ol = stack.Pop();
                flexGrid[row, 1] = ol.Operation;
                flexGrid.Rows[row].IsNode = true;
                flexGrid.Rows[row].Node.Level = ol.Level;
                var rowAndGrid = new OperationRowAndGrid(flexGrid.Rows[row], flexGrid);
                operationMap[ol.Operation.Name] = rowAndGrid;

                // A parent's box shows the combined state of its descendants, and the parent
                // counts as authorized unless that state is fully unchecked.
                bool hasDescendants = (ol.Operation.Operations != null);
                if (hasDescendants)
                {
                    var on = new OperationNode(ol.Operation);
                    // An uncoloured parent takes its descendants' colour, and its old value is
                    // pushed onto PreviousColourStack.
                    if (ol.Operation.Colour == 0)
                    {
                        int newColour = on.DescendantColour(colour);
                        if (newColour != 0)
                        {
                            ol.Operation.PreviousColourStack.Push(ol.Operation.Colour);
                            ol.Operation.Colour = newColour;
                        }
                    }
                    var allChildrenChecked = on.DescendantsCheckedState;
                    flexGrid.SetCellCheck(row, 0, allChildrenChecked);
                    ol.Operation.Authorized = (allChildrenChecked != CheckEnum.TSUnchecked);

                    // Only children at the same detail level go into this grid; the others appear
                    // only through the detail grid.
                    foreach (Operation op in ol.Operation.Operations)
                    {
                        if (op.DetailLevel == detailLevel)
                            stack.Push(new OperationLevel {Operation = op, Level = ol.Level + 1});
                    }
                }
                else
                {
                    flexGrid.SetCellCheck(row, 0, ol.Operation.Authorized ? CheckEnum.TSChecked : CheckEnum.TSUnchecked);
                }
                if (keyColouring)
                    rowAndGrid.SetColour(ol.Operation.Colour);
            }

            CollapseGrid(flexGrid);
        }

        /// <summary>
        /// With key colouring on, a coloured operation's cells are drawn with the two styles made
        /// by OperationRowAndGrid.SetColour. The selected style is used when the row is inside the
        /// grid selection. If the lookup yields no style, the Focus style is used instead.
        /// </summary>
        private void OnGridOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (keyColouring)
            {
                var flexGrid = (C1FlexGridBase) sender;
                var op = flexGrid.GetData(e.Row, 1) as Operation;
                if (op != null && op.Colour != 0)
                {
                    var cr = flexGrid.Selection;
                    if (cr.Contains(e.Row, 0) || flexGrid.Selection.Contains(e.Row, 1))
                    {
                        e.Style = flexGrid.Styles[op + Selected];
                    }
                    else
                    {
                        e.Style = flexGrid.Styles[op.ToString()];
                    }
                }
                if (e.Style == null)
                {
                    e.Style = flexGrid.Styles[CellStyleEnum.Focus];
                }
            }
        }

        /// <summary>
        /// Applies the new state to the operation and every descendant and updates any row that is
        /// loaded. Each ancestor's box is then recomputed from its descendants as checked,
        /// unchecked or grayed. Operations with no row in either grid are still changed and still
        /// reported.
        /// </summary>
        private void SetOperationAuthorization(Operation operation, bool isAuthorized)
        {
            var branchOn = new OperationNode(operation);
            foreach (OperationNode on in branchOn.GetDescendantsAndSelf())
            {
                on.SetAuthorized(isAuthorized, colour);
                if (operationMap.ContainsKey(on.Name))
                {
                    var rowAndGrid = operationMap[on.Name];
                    rowAndGrid.SetAuthorized(isAuthorized ? CheckEnum.TSChecked : CheckEnum.TSUnchecked);
                    if (keyColouring)
                        rowAndGrid.SetColour(on.Value.Colour);
                }
                OnOperationStateChanged(new AccessControlEventArgs {Operation = on.Value, OriginalPermissionID = displayedByPermissionID});
            }

            var ancestors = new OperationNode(operation).GetAncestors();
            foreach (OperationNode ancestor in ancestors)
            {
                ancestor.SetAuthorized(isAuthorized, colour);
                if (operationMap.ContainsKey(ancestor.Name))
                {
                    var rowAndGrid = operationMap[ancestor.Name];
                    rowAndGrid.SetAuthorized(ancestor.DescendantsCheckedState);
                    if (keyColouring)
                        rowAndGrid.SetColour(ancestor.DescendantColour(colour));
                }
                OnOperationStateChanged(new AccessControlEventArgs {Operation = ancestor.Value, OriginalPermissionID = displayedByPermissionID});
            }

            // An uncoloured branch that has just been unauthorized takes its descendants' colour
            // for its own row.
            if (keyColouring)
            {
                if ((branchOn.Value.Colour == 0) && (!branchOn.Value.Authorized))
                {
                    var count = branchOn.GetDescendantsAndSelf().Count();
                    if ((count > 0) && (operationMap.ContainsKey(operation.Name)))
                    {
                        var rowAndGrid = operationMap[operation.Name];
                        var color = branchOn.DescendantColour(colour);
                        branchOn.Value.Colour = color;
                        rowAndGrid.SetColour(color);
                    }
                }
            }
        }

        /// <summary>
        /// Fires both for user choices and for programmatic selection from
        /// ApplyCategoryStickySettings. It clears the main grid down to its header, then loads and
        /// sorts the category's non-detail operations.
        /// </summary>
        private void ddlAssignFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            operationsGrid.Rows.Count = 1;
            operationsGrid.Redraw = false;
            var sel = ddlAssignFrom.SelectedItem as Operation;
            LoadGrid(operationsGrid, sel, false);
            SortItems(operationsGrid, SortFlags.Ascending);
            SelectedCategory = sel;

            // Only a user's choice changes the remembered category, not the selection made while
            // loading.
            if (!loadingCategories && sel != null)
                stickyCategoryName = sel.Name;

            operationsGrid.Redraw = true;
        }

        /// <summary>
        /// Drops the map entries for the detail rows before deleting the rows, so later
        /// authorization changes do not write to rows that no longer exist. The loop starts at 1 to
        /// skip the header row.
        /// </summary>
        private void CleanSubOperations()
        {
            for (var i = 1; i < subOperationsGrid.Rows.Count; ++i)
            {
                var row = subOperationsGrid.Rows[i];
                var op = (Operation) row[1];
                operationMap.Remove(op.Name);
            }
            subOperationsGrid.Rows.Count = 1;
        }

        /// <summary>
        /// Negative Row or Col means no cell is selected. The detail grid is rebuilt only while it
        /// is visible, that is, for study permissions.
        /// </summary>
        private void operationsGrid_SelChange(object sender, EventArgs e)
        {
            if (!loadingData && operationsGrid.Row > -1 && operationsGrid.Col > -1)
            {
                opGridSelectedRow = operationsGrid.Row;
                if (subOperationsGrid.Visible)
                {
                    var sel = operationsGrid.GetData(operationsGrid.Row, 1) as Operation;
                    CleanSubOperations();
                    subOperationsGrid.Redraw = false;
                    LoadGrid(subOperationsGrid, sel, true);
                    SortItems(subOperationsGrid, SortFlags.Ascending);
                    operationsGrid.Col = 0;
                    subOperationsGrid.AutoSizeRows();
                    subOperationsGrid.Redraw = true;
                }
            }
        }

        /// <summary>
        /// Shared by both grids. The edited row's new check state decides the state applied to its
        /// whole branch. The entire operation list is then revalidated, and the result is reported
        /// against the grid that was edited.
        /// </summary>
        private void OnAfterEdit(object sender, RowColEventArgs e)
        {
            var flexGrid = (C1FlexGridBase) sender;
            var check = flexGrid.GetCellCheck(e.Row, 0);
            bool isAuthorized = (check == CheckEnum.TSGrayed);
            var operation = (Operation)flexGrid.Rows[e.Row][1];
            SetOperationAuthorization(operation, isAuthorized);

            var errorMessage = ValidationHelper.ValidateOperations(operationList);
            OnControlValidated(ValidationHelper.FillEventArgs(flexGrid, errorMessage));
        }

        #region Component Designer generated code

        /// <summary>
        /// The handlers attached here are the ones ShutDown detaches; a handler added here must
        /// also be removed there.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblHeading = new System.Windows.Forms.Label();
            this.operationsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.ddlAssignFrom = new System.Windows.Forms.ComboBox();
            this.subOperationsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolTip = new ZenlaDex.Framework.CustomToolTip(ZenlaDex.Framework.ToolTipType.Normal);
            ((System.ComponentModel.ISupportInitialize)(this.operationsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subOperationsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeading
            // 
            this.lblHeading.Location = new System.Drawing.Point(8, 16);
            this.lblHeading.Name = "lblHeading";
            this.lblHeading.Size = new System.Drawing.Size(264, 40);
            this.lblHeading.TabIndex = 1;
            this.lblHeading.Text = "lblHeading";
            // 
            // operationsGrid
            // 
            this.operationsGrid.BackColor = System.Drawing.Color.WhiteSmoke;
            this.operationsGrid.ColumnInfo = "10,1,0,0,0,110,Columns:0{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t1{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t2{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t" +
                "3{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t4{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t5{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}" +
                "\t6{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t7{TextAlign:LeftCenter;Text" +
                "AlignFixed:LeftCenter;}\t8{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t9{" +
                "TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t";
            this.operationsGrid.ExtendLastCol = true;
            this.operationsGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.operationsGrid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.operationsGrid.Location = new System.Drawing.Point(8, 88);
            this.operationsGrid.Name = "operationsGrid"+FunctionType;
            this.operationsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.operationsGrid.Size = new System.Drawing.Size(272, 376);
            this.operationsGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:WhiteSmoke;TextAlign:LeftCenter;Border:None,1,Black,Both;}\tFixed" +
                "{BackColor:LightGray;ForeColor:ControlText;}\tHighlight{BackColor:Black;ForeColor" +
                ":White;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor" +
                ":Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tG" +
                "randTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark" +
                ";ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtota" +
                "l2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDa" +
                "rk;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
                "tal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.operationsGrid.TabIndex = 0;
            this.operationsGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.OnAfterEdit);
            this.operationsGrid.SelChange += new System.EventHandler(this.operationsGrid_SelChange);
            this.operationsGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnShowToolTip);
            this.operationsGrid.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.OnBeforeSort);
            // 
            // ddlAssignFrom
            // 
            this.ddlAssignFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlAssignFrom.Location = new System.Drawing.Point(8, 56);
            this.ddlAssignFrom.Name = "ddlAssignFrom";
            this.ddlAssignFrom.Size = new System.Drawing.Size(272, 25);
            this.ddlAssignFrom.Sorted = true;
            this.ddlAssignFrom.TabIndex = 2;
            this.ddlAssignFrom.SelectedIndexChanged += new System.EventHandler(this.ddlAssignFrom_SelectedIndexChanged);
            // 
            // subOperationsGrid
            // 
            this.subOperationsGrid.BackColor = System.Drawing.Color.WhiteSmoke;
            this.subOperationsGrid.ColumnInfo = "10,1,0,0,0,110,Columns:0{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t1{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t2{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t" +
                "3{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t4{TextAlign:LeftCenter;Text" +
                "AlignFixed:LeftCenter;}\t5{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t6{T" +
                "extAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t7{TextAlign:LeftCenter;TextAlign" +
                "Fixed:LeftCenter;}\t8{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t9{TextAli" +
                "gn:LeftCenter;TextAlignFixed:LeftCenter;}\t";
            this.subOperationsGrid.ExtendLastCol = true;
            this.subOperationsGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.subOperationsGrid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.subOperationsGrid.Location = new System.Drawing.Point(8, 472);
            this.subOperationsGrid.Name = "subOperationsGrid";
            this.subOperationsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.subOperationsGrid.Size = new System.Drawing.Size(272, 168);
            this.subOperationsGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{BackColor:WhiteSmoke;TextAlign:LeftCenter;Border:None,1,Black,Both;}\tFixed" +
                "{BackColor:LightGray;ForeColor:ControlText;}\tHighlight{BackColor:Black;ForeColor" +
                ":White;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor" +
                ":Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tG" +
                "randTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark" +
                ";ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtota" +
                "l2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDa" +
                "rk;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
                "tal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.subOperationsGrid.TabIndex = 3;
            this.subOperationsGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.OnAfterEdit);
            this.subOperationsGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnShowToolTip);
            this.subOperationsGrid.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.OnBeforeSort);
            // 
            // OperationsControl
            // 
            this.Controls.Add(this.lblHeading);
            this.Controls.Add(this.subOperationsGrid);
            this.Controls.Add(this.ddlAssignFrom);
            this.Controls.Add(this.operationsGrid);
            this.Name = "OperationsControl";
            this.Size = new System.Drawing.Size(288, 648);
            ((System.ComponentModel.ISupportInitialize)(this.operationsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subOperationsGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Shows the Description of the operation under the mouse in column 1, and clears the
        /// balloon anywhere else, including the header row. The text is only set again when it
        /// changes, so moving within one cell does not reset the balloon. Any exception is logged
        /// rather than thrown.
        /// </summary>
        private void OnShowToolTip(object sender, MouseEventArgs e)
        {
            try
            {
                C1FlexGridBase flexGrid = (C1FlexGridBase) sender;
                Operation op = flexGrid.MouseCol == 1 && flexGrid.MouseRow > 0
                                   ? (Operation) flexGrid.GetData(flexGrid.MouseRow, 1)
                                   : null;
                if (op == null)
                {
                    toolTip.SetBalloonText(flexGrid, "");
                    return;
                }
                else
                {
                    if (op.Description != toolTip.GetBalloonText(flexGrid))
                    {
                        toolTip.SetBalloonText(flexGrid, op.Description);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("OnShowToolTip(): Error setting tooltip. Exception is: " + ex);
            }
        }

        private void OnBeforeSort(object sender, SortColEventArgs e)
        {
            SortItems((C1FlexGridBase) sender, e.Order);
            // The tree is sorted level by level above; the grid's own flat sort would scramble it.
            e.Handled = true;
        }

        /// <summary>
        /// Operation.SortProperty is static, so the property chosen for this grid also applies to
        /// every other Operation comparison made after this call. Each tree level is sorted on
        /// column 1. The first data row is then selected, and the columns are resized to fit.
        /// </summary>
        private void SortItems(C1FlexGridBase flexGrid, SortFlags flags)
        {
            if (flexGrid == operationsGrid)
            {
                Operation.SortProperty = SortProperty.DisplayName;
            }
            else if (flexGrid == subOperationsGrid)
            {
                Operation.SortProperty = SortProperty.DisplayNameWorkflow;
            }
            else
            {
                Operation.SortProperty = SortProperty.Authorized;
            }
            for (var i = 0; i <= MaximumOperationTreeDepth; ++i)
                flexGrid.Tree.Sort(i, flags, 1, 1);

            if (flexGrid.Rows.Count > 1)
            {
                flexGrid.Row = 1;
                flexGrid.AutoSizeCol(0, 20);
                flexGrid.AutoSizeCol(1);
            }
        }

        /// <summary>
        /// Inferred operations are changed in place but are never reported to listeners.
        /// </summary>
        private void OnOperationStateChanged(AccessControlEventArgs e)
        {
            if (e.Operation.Inferred)
                return;

            if (OperationStateChanged != null)
                OperationStateChanged(this, e);
        }

        private void OnControlValidated(ValidationEventArgs e)
        {
            if (ControlValidated != null)
                ControlValidated(this, e);
        }

        /// <summary>
        /// Keeps the Row object rather than its index, so row.Index is read at each call and still
        /// finds the row after sorting has moved it.
        /// </summary>
        private class OperationRowAndGrid
        {
            private readonly Row row;
            private readonly C1FlexGridBase grid;

            public OperationRowAndGrid(Row row, C1FlexGridBase grid)
            {
                this.row = row;
                this.grid = grid;
            }

            public void SetAuthorized(CheckEnum checkedState)
            {
                grid.SetCellCheck(row.Index, 0, checkedState);
            }

            /// <summary>
            /// Creates the two named styles for this operation: the normal style keeps the grid's
            /// normal back colour and the selected style keeps the highlight back colour. The
            /// colour is read as packed ARGB, and 0 means the regular text colour. Only the normal
            /// style is set on the cell; OnGridOwnerDrawCell swaps in the selected one.
            /// </summary>
            public void SetColour(int color)
            {
                var op = (Operation) (row[1]);
                var normalStyle = grid.Styles.Add(op.ToString());
                var selStyle = grid.Styles.Add(op + Selected);
                normalStyle.BackColor = grid.Styles[CellStyleEnum.Normal].BackColor;
                selStyle.BackColor = grid.Styles[CellStyleEnum.Highlight].BackColor;
                if (color != 0)
                {
                    var c = Color.FromArgb(color);
                    normalStyle.ForeColor = c;
                    selStyle.ForeColor = c;
                }
                else
                {
                    normalStyle.ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
                    selStyle.ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
                }
                grid.SetCellStyle(row.Index, 1, normalStyle);
            }
        }

        /// <summary>
        /// Set each time a category is loaded into the main grid, and cleared by ShutDown.
        /// </summary>
        public Operation SelectedCategory { get; set; }

        /// <summary>
        /// Stack entry that pairs an operation with its tree depth while LoadGrid builds the rows.
        /// </summary>
        private class OperationLevel
        {
            public Operation Operation { get; set; }

            public int Level { get; set; }
        }
    }
}
