/*
 * Shows two tree views of standard texts, a shared tree filled from the reports of one department
 * and a personal tree filled from the user's reports, and wires double-click and toolbar buttons
 * to act on them. Both trees are built the same way: the flat StandardReport list becomes a
 * LocalTreeNode hierarchy linked by Parent keys, which is then copied into TreeNodes whose Tag is
 * an ExtendedStandardReport. For the shared tree, Dep objects chained by department key hide any
 * text whose code also appears at a deeper department. Double-click hands a code or key to the
 * host through the insert delegates, and the copy, new, edit, folder and delete buttons either
 * open the editor through a state set on the controller's context or drop keys from the task data
 * cache, after which the personal tree is rebuilt. Which nodes are expanded is read from and
 * written to sticky user preferences as XML, and the selection highlight is tracked in static
 * fields that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Tree;
using ZenlaDex.Xml.Serialization;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using log4net;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.CodeDom.Compiler;
using Microsoft.Office.Interop.Word;


namespace ZenlaDex.TextArea.EmbeddedReporting.StandardText{
    /// <summary>
    /// Control containing the trees for the StandardTexts, like learnstrings as described in DD233-01.
    /// </summary>
    public class StandardTextControl : UserControl, Interactive.IObserver{
        /// <summary>
        /// Logger shared by every instance; it records failures from the tooltip, preference and
        /// edit paths.
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger(typeof(ReportOptionsDialogController));
        /// <summary>
        /// Gives access to the current prefix, suffix and language id, to the report edit control
        /// whose selection seeds the editor, and to the context whose CurrentState opens the
        /// editor.
        /// </summary>
        private readonly TypedOrOnlineController typedOrOnlineController;
        /// <summary>
        /// Last department code passed to SetDepartment; it starts as null, so the first call with
        /// a non-null code always builds the shared tree.
        /// </summary>
        private string currentDepartment;
        /// <summary>
        /// Top TreeNode most recently built; FillTree and FillTreeUser both overwrite it, so after
        /// SetUser it refers to the personal root.
        /// </summary>
        private TreeNode root;
        private readonly ToolTip toolTip;

        /// <summary>
        /// Department key pairs collected by CreateLocalTree; FillTree clears it before building
        /// the shared tree, but FillTreeUser does not clear it and still adds to it.
        /// </summary>
        private readonly List<Dep> deps = new List<Dep>();
        /// <summary>
        /// Flat working list of the reports being turned into a tree; each FillTree or FillTreeUser
        /// refills it, so it holds whichever list was loaded last.
        /// </summary>
        private readonly List<ExtendedStandardReport> reports = new List<ExtendedStandardReport>();

        #region Public Contructor

        /// <summary>
        /// InitializeComponent must run first, because every control subscribed and styled below is
        /// created there.
        /// </summary>
        public StandardTextControl(TypedOrOnlineController typedOrOnlineController){
            InitializeComponent();
            
            this.typedOrOnlineController = typedOrOnlineController;

            //Backcolor from datasheets
            tree.BackColor = CooperColors.Grey1;
            treeUser.BackColor = CooperColors.Grey1;

            //Delegates
            tree.GotFocus += TreeGotFocus;            
            tree.AfterSelect += TreeAfterSelect;
            tree.MouseLeave += ComponentMouseLeave;
            // Both trees share InsertStandartText, which uses the sender to decide which tree's
            // selection and which delegate to use.
            tree.DoubleClick += InsertStandartText;
            tree.MouseMove += TreeMouseMove;
            treeUser.GotFocus += TreeUserGotFocus;
            treeUser.AfterSelect += TreeUserAfterSelect;            
            // A click focuses the personal tree, which LR_DELETE asks for (Mono focuses a clicked control only while its form holds the focus).
            treeUser.MouseDown += (sender, e) => treeUser.Focus();
            treeUser.DoubleClick += InsertStandartText;
            treeUser.MouseMove += TreeUserMouseMove;
            treeUser.AfterExpand += TreeUserAfterExpand;
            treeUser.AfterCollapse += TreeUserAfterCollapse;
            // The shared tree reuses the personal tree's expand and collapse handlers; they only
            // switch a node between the closed-folder and open-folder icons.
            tree.AfterExpand += TreeUserAfterExpand;
            tree.AfterCollapse += TreeUserAfterCollapse;
            // Showing the control again restores a selection and its DimGray highlight in both
            // trees through SetActiveNodesGray.
            VisibleChanged += StandardTextControlVisibleChanged;
            LostFocus += StandardTextControlFocusChanged;


            //set text
            btnCopyToPersonal.Text = null;
            btnNew.Text = null;
            btnEdit.Text = null;
            btnNewFolder.Text = null;
            btnDelete.Text = null;
            // ShowAlways lets the tooltips appear even when the parent form is not active.
            toolTip = new ToolTip { ShowAlways = true };
            toolTip.SetToolTip(this.btnCopyToPersonal, LR.GetString("LR_COPY_TO_PERSONAL"));
            toolTip.SetToolTip(this.btnNew, LR.GetString("LR_NEW_STANDARD_TEXT"));
            toolTip.SetToolTip(this.btnEdit, LR.GetString("LR_EDIT"));
            toolTip.SetToolTip(this.btnNewFolder, LR.GetString("LR_NEW_STANDARD_TEXT_FOLDER"));
            toolTip.SetToolTip(this.btnDelete, LR.GetString("LR_DELETE"));



            //set panel-/control- and backcolor
            btnCopyToPersonal.BackColor = Color.FromArgb(51, 51, 51);
            btnNew.BackColor = Color.FromArgb(51, 51, 51);
            btnEdit.BackColor = Color.FromArgb(51, 51, 51);
            btnNewFolder.BackColor = Color.FromArgb(51, 51, 51);
            btnDelete.BackColor = Color.FromArgb(51, 51, 51);


            //set size
            btnCopyToPersonal.Size = new Size(22, 22);
            btnNew.Size = new Size(22, 22);
            btnEdit.Size = new Size(22, 22);
            btnNewFolder.Size = new Size(22, 22);
            btnDelete.Size = new Size(22, 22);

            // The order of these three images fixes the indices used elsewhere: 0 closed folder, 1
            // open folder, 2 document.
            treeImages = new ImageList();
            treeImages.Images.Add(ImpaxGraphics.GetBitmap("BMP_folder_closed_std.bmp"), Color.Cyan);
            treeImages.Images.Add(ImpaxGraphics.GetBitmap("BMP_folder_open_std.bmp"), Color.Cyan);
            treeImages.Images.Add(ImpaxGraphics.GetBitmap("BMP_document_std.bmp"), Color.Cyan);
            treeUser.ImageList = treeImages;
            tree.ImageList = treeImages;

            // Each EnabledChanged handler swaps in the normal or greyed-out bitmap, so any change
            // of Enabled keeps the icon in step.
            btnDelete.EnabledChanged += DeleteButtonEnabledChanged;
            btnCopyToPersonal.EnabledChanged += CopyButtonEnabledChanged;
            btnNew.EnabledChanged += NewButtonEnabledChanged;
            btnEdit.EnabledChanged += EditButtonEnabledChanged;
            btnNewFolder.EnabledChanged += NewFolderButtonEnabledChanged;


            // All buttons stay disabled until a node is selected. The image setters run afterwards
            // as well, because EnabledChanged fires only when Enabled actually changes, and a
            // button that was already disabled would otherwise have no image.
            DisableAllButtons();
            SetNewImage();
            SetDeleteImage();
            SetCopyImage();
            SetEditImage();
            SetNewFolderImage();


            // The control subscribes to interactive state changes only when a model exists and
            // UseInteractive is set; UpdateObserverStateChanged then switches the buttons.
            if (ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel != null && ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive)
            {
                Interactive.FacadeInteractive.Instance().RegisterObserver(this);
            }

            // Both trees are kept visible, with the shared one above and the personal one below.
            splitCont.Panel1Collapsed = false;
            splitCont.Panel2Collapsed = false;



        }
        #endregion



        /// <summary>
        /// Saves each button's Enabled value and then disables them all. While recordingState is
        /// true, selection and focus events no longer change the buttons. The snapshot holds a
        /// single level, so this must be paired with EnableButtonsToPreviousState.
        /// </summary>
        public void DisableButtonsOnRecord()
        {
            // The snapshot must be taken before disabling, since the disabling lines overwrite the
            // values being saved.
            btnCopyToPersonalState = btnCopyToPersonal.Enabled;
            btnNewState = btnNew.Enabled;
            btnNewFolderState = btnNewFolder.Enabled;
            btnDeleteState = btnDelete.Enabled;
            btnEditState = btnEdit.Enabled;
            btnCopyToPersonal.Enabled = false;
            btnNew.Enabled = false;
            btnNewFolder.Enabled = false;
            btnDelete.Enabled = false;
            btnEdit.Enabled = false;
            recordingState = true;
        }

        /// <summary>
        /// Puts back the values saved by DisableButtonsOnRecord and lets selection events drive the
        /// buttons again; each change also raises EnabledChanged and so updates the icon.
        /// </summary>
        public void EnableButtonsToPreviousState()
        {
            btnCopyToPersonal.Enabled = btnCopyToPersonalState;
            btnNew.Enabled = btnNewState;
            btnNewFolder.Enabled = btnNewFolderState;
            btnDelete.Enabled = btnDeleteState;
            btnEdit.Enabled = btnEditState;
            recordingState = false;
        }

        /// <summary>
        /// A collapsed node shows image 0, the closed folder, both normally and when selected.
        /// </summary>
        void TreeUserAfterCollapse(object sender, TreeViewEventArgs e)
        {
            e.Node.ImageIndex = 0;
            e.Node.SelectedImageIndex = 0;
        }

        /// <summary>
        /// An expanded node shows image 1, the open folder.
        /// </summary>
        void TreeUserAfterExpand(object sender, TreeViewEventArgs e)
        {
            e.Node.ImageIndex = 1;
            e.Node.SelectedImageIndex = 1;
        }

        /// <summary>
        /// Runs on LostFocus and paints the selected nodes of both trees DimGray only if the
        /// control itself still reports Focused at that moment.
        /// </summary>
        public void StandardTextControlFocusChanged(object sender, EventArgs e)
        {
            if (Focused)
            {
                if (tree.SelectedNode != null)
                {
                    tree.SelectedNode.BackColor = Color.DimGray;
                }
                if (treeUser.SelectedNode != null)
                {
                    treeUser.SelectedNode.BackColor = Color.DimGray;
                }
            }
        }

        /// <summary>
        /// Setting each button to false also swaps in its greyed image through the EnabledChanged
        /// handlers when the value changes.
        /// </summary>
        private void DisableAllButtons()
        {
            btnDelete.Enabled = false;
            btnCopyToPersonal.Enabled = false;
            btnNew.Enabled = false;
            btnEdit.Enabled = false;
            btnNewFolder.Enabled = false;
        }

        /// <summary>
        /// Picks the enabled or greyed bitmap from the current Enabled value, with Cyan as the
        /// transparent color, and repaints the button at once; the four setters below follow the
        /// same pattern.
        /// </summary>
        void SetNewImage()
        {
            btnNew.Image = ImpaxGraphics.GetBitmap(btnNew.Enabled ? "BMP_standard_text_new.bmp" : "BMP_standard_text_new_greyedout.bmp", Color.Cyan);
            btnNew.Refresh();
        }
        void SetDeleteImage()
        {
            btnDelete.Image = ImpaxGraphics.GetBitmap(btnDelete.Enabled ? "BMP_delete.bmp" : "BMP_delete_greyedout.bmp", Color.Cyan);
            btnDelete.Refresh();
        }
        void SetCopyImage()
        {
            btnCopyToPersonal.Image = ImpaxGraphics.GetBitmap(btnCopyToPersonal.Enabled ? "BMP_copy_down.bmp" : "BMP_copy_down_greyedout.bmp", Color.Cyan);
            btnCopyToPersonal.Refresh();
         }
        void SetEditImage()
        {
            btnEdit.Image = ImpaxGraphics.GetBitmap(btnEdit.Enabled ? "BMP_standard_text_edit.bmp" : "BMP_standard_text_edit_greyedout.bmp", Color.Cyan);
            btnEdit.Refresh();
         }
        void SetNewFolderImage()
        {
            btnNewFolder.Image = ImpaxGraphics.GetBitmap(btnNewFolder.Enabled ? "BMP_folder_add.bmp" : "BMP_folder_add_greyedout.bmp", Color.Cyan);
            btnNewFolder.Refresh();
        }

        /// <summary>
        /// Sets the focus to tree.Selected node for recognition if panel update is visible
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void StandardTextControlVisibleChanged(object sender, EventArgs e)
        {
            // Only the transition to visible matters; hiding the control leaves the highlight as
            // it is.
            if (Visible) SetActiveNodesGray();
        }

        #region Set Department
        /// <summary>
        /// Sets the parent standard report node.
        /// </summary>
        /// <param name="departmentCode"></param>
        public void SetDepartment(string departmentCode){
            // Passing the same code again keeps the existing shared tree, so reports changed under
            // that department are not reloaded until a different code is set.
            if (currentDepartment == departmentCode) return;
            tree.Nodes.Clear();
            currentDepartment = departmentCode;
            // The list is flat; FillTree rebuilds the hierarchy from each report's Key and Parent.
            List<StandardReport> standardReportListForDepartment = TaskData.Instance.GetStandardReportsForDepartment(departmentCode);

            FillTree(standardReportListForDepartment, departmentCode);
        }

        /// <summary>
        /// Always rebuilds the personal tree; the editor, copy and delete paths call it so that
        /// their changes appear.
        /// </summary>
        public void SetUser(){
            treeUser.Nodes.Clear();
            List<StandardReport> standardReportListForUser = TaskData.Instance.GetStandardReportsForUser();

            FillTreeUser(standardReportListForUser);
        }
        
        /// <summary>
        /// Restores the last selection of each tree, or else selects its first root, or else null.
        /// Assigning SelectedNode raises AfterSelect, which also updates the buttons and the saved
        /// previous node and color.
        /// </summary>
        private void SetActiveNodesGray()
        {
                tree.SelectedNode = previousSelectedNode != null ? previousSelectedNode : tree.Nodes.Count > 0 ? tree.Nodes[0] : null;
                treeUser.SelectedNode = previousSelectedUserNode != null ? previousSelectedUserNode : treeUser.Nodes.Count > 0 ? treeUser.Nodes[0] : null;
                if (tree.SelectedNode != null)
                {
                    tree.SelectedNode.BackColor = Color.DimGray;
                }
                if (treeUser.SelectedNode != null)
                {
                    treeUser.SelectedNode.BackColor = Color.DimGray;
                }

        }


        #endregion Set Parent NodeSet

        #region BaseEventHandling

        /// <summary>
        /// When a StandardText node in the StandardText tree is double clicked it will be added in the text control.
        /// </summary>
        /// <param name="sender"> The event sender. </param>
        /// <param name="e"> Event details. </param>
        private void InsertStandartText(object sender, EventArgs e){
            // Any sender other than the shared tree is handled as the personal tree.
            if (sender == tree)
            {
                if (tree.SelectedNode != null && tree.SelectedNode.Tag is ExtendedStandardReport)
                {
                    ExtendedStandardReport extendedStandardReport = (ExtendedStandardReport)tree.SelectedNode.Tag;
                    // Folders are ignored and the delegate may be unassigned. The shared tree
                    // sends the report Code, while the personal branch below sends the numeric
                    // Key.
                    if (!extendedStandardReport.Report.IsGroup && InsertStandardTextDelegate != null)
                    {
                        InsertStandardTextDelegate(extendedStandardReport.Report.Code);
                    }
                }
            }
            else
            {
                if (treeUser.SelectedNode != null && treeUser.SelectedNode.Tag is ExtendedStandardReport)
                {
                    ExtendedStandardReport extendedStandardReport = (ExtendedStandardReport)treeUser.SelectedNode.Tag;
                    if (!extendedStandardReport.Report.IsGroup && InsertStandardTextUserDelegate != null)
                    {
                        InsertStandardTextUserDelegate(extendedStandardReport.Report.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Re-raises the shared tree's MouseLeave as the control's own, so subscribers to this
        /// control see the pointer leaving the tree.
        /// </summary>
        private void ComponentMouseLeave(object sender, EventArgs e){
            OnMouseLeave(e);
        }

        /// <summary>
        /// Recomputes the buttons when the shared tree regains focus without a new selection.
        /// </summary>
        private void TreeGotFocus(object sender, EventArgs e){
            if (tree.SelectedNode != null)
                SetTreeButtonState(tree.SelectedNode);
        }

        /// <summary>
        /// Besides the buttons, this keeps the highlight bookkeeping. For example, selecting A with
        /// a white background stores A and white and paints A gray; then selecting B repaints A
        /// white, stores B's own color and paints B gray. Selecting the same node again only
        /// repaints it gray.
        /// </summary>
        private void TreeAfterSelect(object sender, TreeViewEventArgs e){
            if (tree.SelectedNode != null)
                SetTreeButtonState(tree.SelectedNode);
            if (previousSelectedNode == null)
            {
                previousSelectedNode = e.Node;
                previousColor = e.Node.BackColor;
            }
            else if (previousSelectedNode != e.Node)
            {
                previousSelectedNode.BackColor = previousColor;
                previousColor = e.Node.BackColor;
                previousSelectedNode = e.Node;
            }
            e.Node.BackColor = Color.DimGray;
        }
        #endregion

        /// <summary>
        /// With a shared node selected, only copying can apply, so the four personal-tree buttons
        /// are disabled. The personal side of the copy test uses the last personal selection.
        /// Nothing changes while recording.
        /// </summary>
        private void SetTreeButtonState(TreeNode selectedNode)
        {
            if(!recordingState)
            {
            btnCopyToPersonal.Enabled = IsCopyPossible(selectedNode,previousSelectedUserNode);
            btnDelete.Enabled = false;
            btnNew.Enabled = false;
            btnEdit.Enabled = false;
            btnNewFolder.Enabled = false;
            
            btnCopyToPersonal.Refresh();
            btnDelete.Refresh();
            btnNew.Refresh();
            btnEdit.Refresh();
            btnNewFolder.Refresh();
            }
        }

        /// <summary>
        /// Copying needs both selections. The shared node must carry a report that is not a folder,
        /// and the personal target must be a folder or the node labelled with the localized
        /// personal root text. Both Tags are cast to ExtendedStandardReport. For example, a shared
        /// text together with the personal root gives true, while a shared folder gives false.
        /// </summary>
        private static bool IsCopyPossible(TreeNode sharedSelectedNode, TreeNode personalSelectedNode)
        {
            if (personalSelectedNode == null || sharedSelectedNode == null)
                return false;
            if (((ExtendedStandardReport)sharedSelectedNode.Tag).Report != null 
                && !((ExtendedStandardReport) sharedSelectedNode.Tag).Report.IsGroup
                && (((ExtendedStandardReport)personalSelectedNode.Tag).Report.IsGroup
                 || personalSelectedNode.Text == LR.GetString("LR_PERSONAL")))
                 return (sharedSelectedNode.Text != LR.GetString("LR_SHARED"));
            return false;
        }

        /// <summary>
        /// Same highlight bookkeeping as TreeAfterSelect, but with separate fields for the personal
        /// tree, so each tree remembers its own selection and saved color.
        /// </summary>
        void TreeUserAfterSelect(object sender, TreeViewEventArgs e)
        {
            SetTreeUserButtonState(e.Node);
            if (previousSelectedUserNode == null)
            {
                previousSelectedUserNode = e.Node;
                previousUserColor = e.Node.BackColor;
            }
            else if (previousSelectedUserNode != e.Node)
            {
                previousSelectedUserNode.BackColor = previousUserColor;
                previousUserColor = e.Node.BackColor;
                previousSelectedUserNode = e.Node;
            }
            e.Node.BackColor = Color.DimGray;

        }

        /// <summary>
        /// Recomputes the buttons when focus returns to the personal tree, which matters for delete
        /// since that check depends on focus.
        /// </summary>
        void TreeUserGotFocus(object sender, EventArgs e)
        {
            if (treeUser.SelectedNode != null)
                SetTreeUserButtonState(treeUser.SelectedNode);
        }

        /// <summary>
        /// Every button is derived from the personal selection. Copy also uses the shared tree's
        /// current selection. SetCopyImage is called directly so the copy icon is redrawn even when
        /// Enabled kept its value.
        /// </summary>
        private void SetTreeUserButtonState(TreeNode personalSelectedNode)
        {
            if(!recordingState){
            btnNew.Enabled = IsNewPossible(personalSelectedNode);
            btnEdit.Enabled = IsEditPossible(personalSelectedNode);
            btnNewFolder.Enabled = IsNewFolderPossible(personalSelectedNode);
            btnDelete.Enabled = IsDeletePossible();
            btnCopyToPersonal.Enabled = IsCopyPossible(tree.SelectedNode, personalSelectedNode);
            SetCopyImage();

            btnDelete.Refresh();
            btnNew.Refresh();
            btnEdit.Refresh();
            btnNewFolder.Refresh();
            btnCopyToPersonal.Refresh();
            
            }
         }

        /// <summary>
        /// Delete depends on the personal tree holding keyboard focus, which is why a mouse-down
        /// focuses it. Any selected node passes, the personal root included.
        /// </summary>
        private bool IsDeletePossible()
        {
            return treeUser.Focused && treeUser.SelectedNode != null;
        }

        /// <summary>
        /// Any personal node can be edited except the one whose text equals the localized personal
        /// root label; folders pass this test.
        /// </summary>
        private static bool IsEditPossible(TreeNode selectedNode)
        {
            if (selectedNode == null)
                return false;
            if (selectedNode.Text != LR.GetString("LR_PERSONAL"))
            return true;
            return false;
        }

        /// <summary>
        /// A new folder can go only under a folder or under the personal root; a selected text
        /// fails. The Tag is cast without a check.
        /// </summary>
        private static bool IsNewFolderPossible(TreeNode selectedNode)
        {
            if (selectedNode == null)
                return false;
            StandardReport report = ((ExtendedStandardReport)selectedNode.Tag).Report;
            if (report.IsGroup || selectedNode.Text == LR.GetString("LR_PERSONAL"))
                return true;
            return false;
        }

        /// <summary>
        /// Same rule as for folders: a new text needs a folder or the personal root selected.
        /// </summary>
        private static bool IsNewPossible(TreeNode selectedNode)
        {
            if (selectedNode == null)
                return false;
            StandardReport report = ((ExtendedStandardReport)selectedNode.Tag).Report;
            if (report.IsGroup || selectedNode.Text == LR.GetString("LR_PERSONAL"))
                return true;
            return false;
        }


        #region create tree
        /// <summary>
        /// For the given node, every report whose Parent equals that node's Key becomes a child,
        /// and folder children are expanded recursively. The whole list is scanned once per node.
        /// For example, with top Key 0, a folder with Key 1 and Parent 0, and a text with Key 2 and
        /// Parent 1, the result is top, then 1, then 2. The level value is passed along but
        /// LocalTreeNode does not store it.
        /// </summary>
        private void CreateLocalTree(LocalTreeNode node, int level)
        {
            int tlevel = level;

            foreach (ExtendedStandardReport standardReport in reports)
            {
                if (node.Tag.Report.Key == standardReport.Report.Parent)
                {
                    //create Department nodes for filter
                    Dep newDep = new Dep(standardReport.Report.DepartmentKey, standardReport.Report.DepartmentKeyParent);
                    // Each department and parent-department pair is recorded only once;
                    // CreateDepartmentTree later links these entries into a chain.
                    Dep dep = deps.Find(arg =>
                    {
                        if (arg.dep == newDep.dep && arg.parentdep == newDep.parentdep)
                        {
                            return true;
                        }
                        return false;
                    });

                    if (dep == null)
                    {
                        deps.Add(newDep);
                    }


                    LocalTreeNode childNode = new LocalTreeNode(tlevel, standardReport);
                    node.Children.Add(childNode);
                    childNode.Parent = node;
                    if (standardReport.Report.IsGroup)
                    {
                        tlevel++;
                        CreateLocalTree(childNode, tlevel);
                    }
                }
            }
        }


        /// <summary>
        /// Copies the local hierarchy into TreeNodes, skipping entries whose Show was cleared.
        /// Folders get image 0 and texts get image 2.
        /// </summary>
        private static void FillLocalTree(TreeNode node, LocalTreeNode localnode)
        {
            foreach (LocalTreeNode local in localnode.Children)
            {
                if (local.Tag.Show)
                {

                    TreeNode child = new TreeNode { Text = local.Tag.Report.Name, Tag = local.Tag };
                    node.Nodes.Add(child);
                    if (local.Tag.Report.IsGroup)
                    {
                        child.ImageIndex = 0;
                        child.SelectedImageIndex = 0;
                    }
                    else
                    {
                        child.ImageIndex = 2;
                        child.SelectedImageIndex = 2;
                    }
                    if (local.Children.Count > 0)
                    {
                        FillLocalTree(child, local);
                        // A folder that had local children but ended with no visible ones is
                        // removed. For example, a folder whose only text was hidden by department
                        // filtering disappears, while a folder with no children at all is kept.
                        if (child.Nodes.Count == 0)//If Group has no Childrens, delete it
                        {
                            child.Remove();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each department, attaches the reports carrying its key; reports stays null when
        /// there are none. It then links the first other department whose parentdep equals this
        /// department's key as its Child, so each department gets at most one child and the links
        /// form a single chain.
        /// </summary>
        private void CreateDepartmentTree()
        {
            foreach (Dep dep in deps)
            {
                Dep dep1 = dep;
                List<ExtendedStandardReport> standardReports = reports.FindAll(r => r.Report.DepartmentKey == dep1.dep);

                if (standardReports.Count > 0)
                {
                    dep1.reports = standardReports;
                }

                Dep child = deps.Find(arg => (arg.dep != dep1.dep || arg.parentdep != dep1.parentdep) && arg.parentdep == dep1.dep);
                if (child != null)
                {
                    child.Parent = dep1;
                    dep1.Child = child;
                }
            }
        }

        /// <summary>
        /// Walks the chain from the start department downwards and, for every report at each level,
        /// asks SearchChildReport whether a deeper department also has it.
        /// </summary>
        private static void FilterByDepartment(Dep start)
        {
            //Fill the parenttrees with report from children and delete doubles
            for ( ;start != null; start = start.Child)
            {
                if (start.Child != null && start.reports != null)
                {
                    foreach (var report in start.reports)
                    {
                        SearchChildReport(start.Child, report);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the deepest departments first and then this one. Any text with the same code at
        /// this level or below hides the report being searched. For example, if department 10 and
        /// its child 20 both contain code "ABC", the copy under 10 gets Show false, so the deeper
        /// department's version is the one displayed.
        /// </summary>
        private static void SearchChildReport(Dep dep, ExtendedStandardReport tolook)
        {
            if (dep.Child != null)
            {
                SearchChildReport(dep.Child, tolook);
            }

            foreach (var report in dep.reports)
            {
                if (report.Report.Code == tolook.Report.Code && tolook.Show && !report.Report.IsGroup)
                {
                    tolook.Show = false;
                    break;
                }
            }
        }

        #endregion

        #region fill tree
        /// <summary>
        /// filling the standard/train_of_thoughts/learning_strings tree with the previously filled list.
        /// </summary>
        /// <param name="stdrs">the list resulting from reading the xml-file with the standard/train_of_thoughts/learning_strings.</param>
        /// <param name="departmentCode">the code of the department used for the root node</param>
        private void FillTree(IEnumerable<StandardReport> stdrs, string departmentCode)
        {
            // Both working lists are cleared so reports and departments from an earlier department
            // do not remain. Null entries in the input are skipped.
            reports.Clear();
            deps.Clear();
            foreach (StandardReport standardReport in stdrs){
                if (standardReport == null) continue;
                reports.Add(new ExtendedStandardReport(standardReport, true));
            }

            // A synthetic folder with Key 0 acts as the top, so reports whose Parent is 0 become
            // the first level. It gets the department code as its Code.
            StandardReport root = new StandardReport { Code = departmentCode, IsGroup = true, Key = 0 };
            ExtendedStandardReport rootStandardText = new ExtendedStandardReport(root, true);
            LocalTreeNode top = new LocalTreeNode(0, rootStandardText) { Parent = null };

            CreateLocalTree(top, 1);
            CreateDepartmentTree();
            // The visible root is labelled with the localized shared text but carries the
            // synthetic top report as its Tag.
            this.root = new TreeNode(LR.GetString("LR_SHARED")) { Tag = top.Tag };


            // Filtering starts at the last department with parentdep -1. If there is none, start
            // is null and the loop in FilterByDepartment does nothing.
            Dep start = deps.FindLast(arg => arg.parentdep == -1);

            FilterByDepartment(start);

            // This must follow filtering, because FillLocalTree skips entries whose Show is false.
            FillLocalTree(this.root, top);
            tree.Nodes.Add(this.root);
            tree.Nodes[0].Expand();

            // Get returns an empty list rather than null when nothing is stored, and SetNodes then
            // expands folders whose saved entries are marked expanded.
            nodes = GetStandardTree();
            if (nodes != null)
            {
                foreach (TreeNode item in tree.Nodes)
                {
                    SetNodes(item);
                }
            }
        }

        /// <summary>
        /// The personal tree gets no department filtering. The same working list is refilled and a
        /// synthetic folder with Key 0 is used as the top.
        /// </summary>
        private void FillTreeUser(IEnumerable<StandardReport> stdrs)
        {
            reports.Clear();
            foreach (StandardReport standardReport in stdrs )
            {
                if (standardReport == null) continue;
                reports.Add(new ExtendedStandardReport(standardReport, true));
            }

            StandardReport root = new StandardReport {Code = "USER", IsGroup = true, Key = 0};
            ExtendedStandardReport rootStandardText = new ExtendedStandardReport(root, true);
            LocalTreeNode top = new LocalTreeNode(0, rootStandardText) { Parent = null };
            // The root is added and expanded before its children are filled; FillLocalTree adds
            // them to it afterwards.
            this.root = new TreeNode(LR.GetString("LR_PERSONAL")) { Tag = top.Tag };
            treeUser.Nodes.Add(this.root);
            treeUser.Nodes[0].Expand();
            
            CreateLocalTree(top, 1);
            FillLocalTree(this.root, top);
            
            nodes = GetStandardTreeUser();
            
            if (nodes != null)
            {
                foreach (TreeNode item in treeUser.Nodes)
                {
                    SetNodes(item);
                }
            }
            
            // A rebuild replaces every TreeNode, so the saved personal selection is looked up
            // again by text, case-insensitively. If no node has that text, the selection is
            // cleared.
            if (previousSelectedUserNode != null && !FindNodeInHierarchy(treeUser, previousSelectedUserNode.Text))
            {
                previousSelectedUserNode = null;
            }
        }

        /// <summary>
        /// Besides returning whether a match exists, this rebinds previousSelectedUserNode to the
        /// first matching node the wrapper yields and expands its ancestors. A null or empty search
        /// text returns false as soon as the view has a root node.
        /// </summary>
        protected bool FindNodeInHierarchy(TreeView view, string strSearchValue)
        {
            foreach (TreeNode item in view.Nodes)
            {
                TreeNodeWrapper tp = new TreeNodeWrapper
                {
                    Value = item,
                };

                if (string.IsNullOrEmpty(strSearchValue))
                    return false;
                foreach (TreeNodeWrapper itemin in tp.GetDescendantsAndSelf())
                {
                    if (itemin.Value.Text.Equals(strSearchValue, StringComparison.OrdinalIgnoreCase))
                    {
                        ExpandParents(itemin);
                        previousSelectedUserNode = itemin.Value;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Expands every ancestor yielded by GetAncestors, so the found node is reachable in the
        /// view.
        /// </summary>
        private static void ExpandParents(ITreeNode child)
        {
            foreach (TreeNodeWrapper itemin in child.GetAncestors())
            {
                itemin.Value.Expand();
            }
        }

        /// <summary>
        /// Recurses into children that have their own children, then for each child checks this
        /// node's own Tag code against every saved entry and expands this node when an entry with
        /// that code is marked expanded. A node with no children is never tested.
        /// </summary>
        private void SetNodes(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Nodes.Count > 0)
                {
                    SetNodes(child);
                }
                foreach (Entry entry in nodes)
                {
                    ExtendedStandardReport standardText = node.Tag as ExtendedStandardReport;
                    if (standardText != null && standardText.Report.Code == entry.Name && entry.Expanded)
                    {
                        node.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Temporary hierarchy used only while building a tree; the level argument is accepted but
        /// not kept.
        /// </summary>
        private class LocalTreeNode
        {
            public readonly ExtendedStandardReport Tag;
            public LocalTreeNode Parent;
            public readonly List<LocalTreeNode> Children = new List<LocalTreeNode>();

            public LocalTreeNode(int level, ExtendedStandardReport tag)
            {
                Tag = tag;
            }
        }

        /// <summary>
        /// A department key with its parent department key; Child and Parent are set by
        /// CreateDepartmentTree to form the chain that FilterByDepartment walks.
        /// </summary>
        private class Dep
        {
            /// <summary>
            /// Department key taken from the report's DepartmentKey.
            /// </summary>
            public readonly int dep;
            /// <summary>
            /// Key of the parent department; -1 marks the department where filtering starts.
            /// </summary>
            public readonly int parentdep;

            //reverse construct for 3 levels
            public Dep Parent;
            public Dep Child;

            public List<ExtendedStandardReport> reports; //reports with this dep, will be Filterd by Child reports

            public Dep(int dep, int parentdep)
            {
                this.dep = dep;
                this.parentdep = parentdep;
            }
        }

        /// <summary>
        /// Pairs a report with a Show flag. SearchChildReport clears Show to hide duplicates, and
        /// instances are used directly as TreeNode Tags, which the button checks and handlers cast
        /// back.
        /// </summary>
        private class ExtendedStandardReport
        {
			/// <summary>
			/// Gets the report.
			/// </summary>
            public StandardReport Report { get; private set; }
            /// <summary>
            /// Gets or sets a value indicating whether show.
            /// </summary>
            public bool Show { get; set; }
            /// <summary>
            /// Initializes a new instance of the <see cref="ExtendedStandardReport"/> class.
            /// </summary>
            /// <param name="report">The report.</param>
            /// <param name="show">if set to <c>true</c> [show].</param>
            public ExtendedStandardReport(StandardReport report, bool show)
            {
                Report = report;
                Show = show;
            }
        }

        /// <summary>
        /// Tree Helper class
        /// </summary>
        public class TreeNodeWrapper : ITreeNode<TreeNode>
        {
			/// <summary>
			/// Gets the children.
			/// </summary>
            public IEnumerable<ITreeNode> Children
            {
                // Each enumeration wraps the child TreeNodes anew, with Parent set to this
                // wrapper, so GetAncestors can walk upward from any node reached through Children.
                // A wrapper created for a top node has no Parent.
                get
                {
                    foreach (TreeNode item in Value.Nodes)
                    {

                        TreeNodeWrapper tp = new TreeNodeWrapper
                        {
                            Value = item,
                            Parent = this
                        };

                        yield return tp;
                    }
                }
            }

            /// <summary>
            /// Gets the parent.
            /// </summary>
            public ITreeNode Parent { get; private set; }
            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            public TreeNode Value { get; set; }
        }

        /// <summary>
        /// Entry to Save in ini File
        /// </summary>
        [Serializable]
        public class Entry
        {
            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Gets or sets the expanded.
            /// </summary>
            public bool Expanded { get; set; }
			/// <summary>
			/// Initializes a new instance of the <see cref="Entry"/> class.
			/// </summary>
            public Entry() {}
			/// <summary>
			/// Initializes a new instance of the <see cref="Entry"/> class.
			/// </summary>
			/// <param name="name">The name.</param>
			/// <param name="expanded">if set to <c>true</c> [expanded].</param>
            public Entry(string name, bool expanded)
            {
                // Name holds a report code when read back by SetNodes, and Expanded says whether
                // that node should be expanded.
                Name = name;
                Expanded = expanded;
            }

			/// <summary>
			/// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
			/// </summary>
			/// <returns>
			/// A hash code for the current <see cref="T:System.Object"/>.
			/// </returns>
            public override int GetHashCode()
            {
                // Combines both fields, matching Equals, which treats two entries as equal only
                // when Name and Expanded both match.
                return IdentityUtilities.CombineHashCodes(Name, this.Expanded);
            }

			/// <summary>
			/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
			/// </summary>
			/// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
			/// <returns>
			/// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
			/// </returns>
            public override bool Equals(object obj)
            {
                // Any object that is not an Entry, null included, compares unequal.
                Entry entry = obj as Entry;

                if (entry != null)
                {
                    if (entry.Name == Name)
                    {
                        return entry.Expanded.Equals(Expanded);
                    }
                    return false;
                }
            	return false;
            }
        }
        #endregion

        #region create treenode info

        /// <summary>
        /// Each call starts a new list in the shared nodeinfo field, fills it from the shared tree
        /// and returns it, so the result of a later call replaces the field but not a list already
        /// returned.
        /// </summary>
        public List<Entry> CreateNodeInfo()
        {
            nodeinfo = new List<Entry>();
            foreach (TreeNode item in tree.Nodes)
            {
                SaveNodes(item);
            }
            return nodeinfo;
        }

        /// <summary>
        /// Same as CreateNodeInfo for the personal tree.
        /// </summary>
        public List<Entry> CreateNodeInfoUser()
        {
            nodeinfo = new List<Entry>();
            foreach (TreeNode item in treeUser.Nodes)
            {
                SaveNodes(item);
            }
            return nodeinfo;
        }

        /// <summary>
        /// Adds an entry for the node's Name, then for each child recurses into it when it has
        /// children and adds one entry with this node's own code and expanded state. A folder with
        /// three children therefore adds its code three times.
        /// </summary>
        private void SaveNodes(TreeNode node)
        {
            nodeinfo.Add(new Entry(node.Name, node.IsExpanded));

            foreach (TreeNode child in node.Nodes)
            {
                if (child.Nodes.Count > 0)
                {
                    SaveNodes(child);
                }
                ExtendedStandardReport standardText = node.Tag as ExtendedStandardReport;
                if (standardText != null)
                {
                    nodeinfo.Add(new Entry(standardText.Report.Code, node.IsExpanded));
                }
            }
            
        }

        /// <summary>
        /// Groups and missing reports give an empty tooltip. In interactive mode, a text in the
        /// current language that has spoken content shows its code on the first line, then prefix,
        /// spoken text and suffix. For example, code "XY", prefix "insert", spoken "normal" and an
        /// empty suffix give "XY", a line break, and "insert normal" once trailing spaces are
        /// trimmed. Otherwise only the code is shown.
        /// </summary>
        private string TreeNodeTooltip(ExtendedStandardReport extendedStandardReport)
        {
            try
            {
                if (extendedStandardReport == null) return string.Empty;
                if (extendedStandardReport.Report == null) return string.Empty;
                if (extendedStandardReport.Report.IsGroup) return string.Empty;
                string standardTextPrefix;
                string standardTextPrefixPhonetics;
                string standardTextSuffix;
                string standardTextSuffixPhonetics;
                int standardTextCurrentLanguageId;

                // The model is read without a null check; any exception is logged and yields an
                // empty tooltip.
                if (ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive && extendedStandardReport.Report != null)
                {
                    typedOrOnlineController.GetPrefixAndSuffix(out standardTextCurrentLanguageId,
                                                               out standardTextPrefix,
                                                               out standardTextPrefixPhonetics,
                                                               out standardTextSuffix,
                                                               out standardTextSuffixPhonetics);
                    if (extendedStandardReport.Report.LanguageId == standardTextCurrentLanguageId && !string.IsNullOrEmpty(extendedStandardReport.Report.Spoken))
                    {
                        return
                            (extendedStandardReport.Report.Code + "\r\n" + standardTextPrefix + " " + extendedStandardReport.Report.Spoken + " " + standardTextSuffix).Trim();
                    }
                }
                return extendedStandardReport.Report != null ? extendedStandardReport.Report.Code : string.Empty;
            }
            catch (Exception ex)
            {
                Log.Error("string TreeNodeTooltip(ExtendedStandardReport extendedStandardReport)", ex);
                return string.Empty;
                }
            }
        #endregion

        #region Get and Set Tree Properties
        /// <summary>
        ///set Standard TreeProperty
        /// </summary>
        /// <param name="nodeInfo"></param>
        public void SetStandardTree(List<Entry> nodeInfo)
        {
            // Stores the shared tree's expanded-state entries under their own preference key; the
            // personal tree uses a separate key.
            Set("StandardTextTreeShared", nodeInfo);
        }
        /// <summary>
        ///set User TreeProperty
        /// </summary>
        /// <param name="nodeInfo"></param>
        public void SetStandardTreeUser(List<Entry> nodeInfo)
        {//load after DBGetUserStandardReports!

            Set("StandardTextTreeUser", nodeInfo);
        }
        /// <summary>
        /// generic set
        /// </summary>
        /// <param name="key"></param>
        /// <param name="nodeInfo"></param>
        private void Set(string key, ICollection<Entry> nodeInfo)
        {
            // A null or empty list writes nothing, so the previously stored preference stays in
            // place. Serialization failures are logged, not thrown.
            try
            {
                if (nodeInfo != null && nodeInfo.Count > 0)
                {
                    // The list is serialized to XML text and parsed into an element so it can be
                    // stored as a preference value.
                    XElement preference = XElement.Parse(SerializationHelper.ToXml(nodeInfo));
                    SetUserPreference(key, preference);
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("{0} Problem serializing using {1}", "Set(): ", key), e);
            }
        }
        /// <summary>
        /// get standard treeproperty
        /// </summary>
        /// <returns></returns>
        protected List<Entry> GetStandardTree()
        {
            // Reads back what SetStandardTree stored.
            return Get("StandardTextTreeShared");
        }

        protected List<Entry> GetStandardTreeUser()
        {
            return Get("StandardTextTreeUser");
        }
        /// <summary>
        /// generic get
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private List<Entry> Get(string key)
        {
            // The stored element's first child is the serialized list. A missing preference, a
            // value of another type, or a parse failure all yield an empty list, so callers never
            // receive null.
            try
            {
                XElement xElement = GetStickyPreference(key);
                if (xElement != null && xElement.FirstNode != null)
                {
                        return SerializationHelper.FromXml(typeof(List<Entry>),
                                                           xElement.FirstNode.ToString(SaveOptions.DisableFormatting))
                                   as List<Entry> ?? new List<Entry>();
                }
            }
            catch (Exception e)
            {
                Log.Error(string.Format("{0} Problem Deserializing from {1}", "Get(): ", key), e);
            }
            return new List<Entry>();
        }


        /// <summary>
        /// Set user specific preference virtual for mocking
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        protected virtual void SetUserPreference(string key, XElement value)
        {
            // Virtual so a test subclass can replace the preference store; every key is written in
            // the same sticky section.
            UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", key, value, false, false);
        }


        /// <summary>
        /// Get user specific preference virtual for mocking
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected virtual XElement GetStickyPreference(string key)
        {
            // Reads from the same section SetUserPreference writes to.
            return UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", key);
        }

        #endregion Read and write of treeproperties

        /// <summary>
        /// Copies the selected shared standard text into the selected personal folder
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event containing informations about the event.</param>
        private void btnCopyToPersonal_Click(object sender, EventArgs e)
        {
            // The target folder comes from the last personal selection saved in the static field,
            // not from the personal tree's current SelectedNode. Without one, an error dialog is
            // shown and nothing is copied.
            if (tree.SelectedNode != null)
            {
                if (previousSelectedUserNode == null)
                {
                    GenericDialog.Show(
                        ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_STANDARD_TEXT_CHOOSE_USERSPECIFIC"),
                        LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    StandardReport standardReport = ((ExtendedStandardReport) tree.SelectedNode.Tag).Report;
                    // A folder target becomes the parent itself, while a text target puts the copy
                    // beside it under its Parent. For example, selecting folder 7 gives 7, and
                    // selecting a text with Parent 7 also gives 7.
                    int parentKey = ((ExtendedStandardReport) previousSelectedUserNode.Tag).Report.IsGroup
                                        ? ((ExtendedStandardReport) previousSelectedUserNode.Tag).Report.Key
                                        : ((ExtendedStandardReport) previousSelectedUserNode.Tag).Report.Parent;
                    ShowStandardTextEditor(StandardReportEditMode.Copy, standardReport, parentKey);
                    
                }
            }
            // Runs whether or not a shared node was selected, resetting shared highlights to the
            // saved color.
            ClearNodes();
        }

        /// <summary>
        /// Does all the ugly work of finding out what state we are in and filling the CurrentStateData with all needed
        /// stuff to show the editor dialog (either fo cloning, creating, editing or new folder
        /// </summary>
        /// <param name="standardReportEditMode">edit mode Edit, New, Clone, NewFolder</param>
        /// <param name="standardReport">standardReport</param>
        /// <param name="parentKey">parent</param>
        private void ShowStandardTextEditor(StandardReportEditMode standardReportEditMode, StandardReport standardReport, int parentKey)
        {
            // Gathers everything the editor needs. This includes the codes of the personal tree
            // for duplicate checks, so the personal root must exist, which means SetUser must
            // already have run.
            string standardTextPrefix;
            string standardTextPrefixPhonetics;
            string standardTextSuffix;
            string standardTextSuffixPhonetics;
            int standardTextCurrentLanguageId;
            typedOrOnlineController.GetPrefixAndSuffix(out standardTextCurrentLanguageId,
                                                       out standardTextPrefix,
                                                       out standardTextPrefixPhonetics,
                                                       out standardTextSuffix,
                                                       out standardTextSuffixPhonetics);

            temporaryStandardReportCodeList = new List<string>();
            
            BuildStandardReportCodeList(treeUser.Nodes[0]);

            //handling if prefix is not from user
            string selectedText = string.Empty;
            // Text selected in the report editor becomes the proposed content; the selection is
            // read twice, once for the test and once for the value.
            if (!string.IsNullOrEmpty(typedOrOnlineController.ReportEditControl.ActiveDocument.Application.Selection.Text))
            {
                selectedText = typedOrOnlineController.ReportEditControl.ActiveDocument.Application.Selection.Text;
            }
            // A selection of one character or less counts as no selection.
            if (selectedText.Length <= 1)
            {
                selectedText = string.Empty;
            }

            StandardTextDataContainer standardTextDataContainer = new StandardTextDataContainer
            {
                Codes = temporaryStandardReportCodeList,
                Location = getLocation(),
                NewSelectedText = selectedText,
                ParentKey = parentKey,
                StandardReport = standardReport,
                StandardReportEditMode = standardReportEditMode,
                StandardTextCurrentLanguageId = standardTextCurrentLanguageId,
                StandardTextPrefix = standardTextPrefix,
                StandardTextSuffix = standardTextSuffix
            };

            // The setup state does its work when it is made current, since the very next statement
            // already switches the context back to that state's PreviousState. The personal tree
            // is rebuilt afterwards so edited language ids and reports appear.
            typedOrOnlineController.Context.CurrentState = new StandardTextSetupState(
                typedOrOnlineController.Context, standardTextDataContainer);
            typedOrOnlineController.Context.CurrentState =
                typedOrOnlineController.Context.CurrentState.PreviousState;
            //Refill Tree to refresh LanguageId (Display String) and changed Reports
            SetUser();
        }

        /// <summary>
        /// Sends the delete Method to the dialog constroller
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event containing informations about the event.</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Asks for confirmation with a folder or text warning, then removes keys through the
            // task data cache and rebuilds the personal tree. For a folder, the keys of all its
            // descendants are collected as well. For example, folder 5 holding text 6 and folder 7
            // with text 8 gives the list 5, 6, 7, 8.
            if (treeUser.SelectedNode != null)
            {
                string warningText = ((ExtendedStandardReport)treeUser.SelectedNode.Tag).Report.IsGroup ? LR.GetString("LR_STANDARD_TEXT_DELETE_FOLDER") : LR.GetString("LR_STANDARD_TEXT_DELETE");

                if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, warningText, LR.GetString("LR_WARNING"),
                                       GenericDialog.GenericDialogButtons.YesNo,
                                       MessageBoxIcon.Warning) == GenericDialog.GenericDialogResult.Yes)
                {
                    TreeNode deleteNode = treeUser.SelectedNode;
                    tempKeyList = new List<int>();
                    //may recursive direct delete childs
                    if (((ExtendedStandardReport) deleteNode.Tag).Report.IsGroup)
                    {
						//First delete parent, childs wont be shown in tree
                        tempKeyList.Add(((ExtendedStandardReport) deleteNode.Tag).Report.Key);
                        BuildStandardReportKeyList(deleteNode);
                        
                    }
                    else
                    {
                        tempKeyList.Add(((ExtendedStandardReport) deleteNode.Tag).Report.Key);
                    }

                    TaskData.Instance.UpdateStandardReportCache(tempKeyList);
                    SetUser();
                    
                }
            }
        }

        /// <summary>
        /// Opens the standard text editor for the selected personal standard text
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event containing informations about the event.</param>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Edits the selected personal node with parent key -1. In interactive mode, a text
            // whose non-zero language id differs from the current one is refused with a message.
            // Folders and language id 0 always pass.
            if (treeUser.SelectedNode != null)
            {
                ExtendedStandardReport extendedStandardReport = treeUser.SelectedNode.Tag as ExtendedStandardReport;
                if (Equals(extendedStandardReport, null))
                {
                    return;
                }

                string standardTextPrefix;
                string standardTextPrefixPhonetics;
                string standardTextSuffix;
                string standardTextSuffixPhonetics;
                int standardTextCurrentLanguageId;
                typedOrOnlineController.GetPrefixAndSuffix(out standardTextCurrentLanguageId,
                                                           out standardTextPrefix,
                                                           out standardTextPrefixPhonetics,
                                                           out standardTextSuffix,
                                                           out standardTextSuffixPhonetics);

                // Logs the values returned by GetPrefixAndSuffix before the language check uses
                // them.
                Log.DebugFormat(
                    "standardTextCurrentLanguageId = {0},standardTextPrefix = {1} standardTextPrefixPhonetics = {2}",
                    standardTextCurrentLanguageId
                    ,
                    standardTextPrefix
                    ,
                    standardTextPrefixPhonetics);
                Log.DebugFormat("standardTextSuffix = {0} standardTextSuffixPhonetics = {1}", standardTextSuffix,
                                standardTextSuffixPhonetics);

                if (ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive)
                    {
                        Log.DebugFormat("extendedStandardReport.Report.LanguageId ({0}) != standardTextCurrentLanguageId ({1})",
                                extendedStandardReport.Report.LanguageId, standardTextCurrentLanguageId);
                        //edit only if currelangid (interactive) == standardtext langid
                        //allow old xml schema without languageid (only load from xml, not from table)
                        if (extendedStandardReport.Report.LanguageId != standardTextCurrentLanguageId && !extendedStandardReport.Report.IsGroup && extendedStandardReport.Report.LanguageId != 0)
                        {
                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_STANDARD_TEXT_EDIT_NOT_POSSIBLE_LANGUAGE"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }

                ShowStandardTextEditor(StandardReportEditMode.Edit, extendedStandardReport.Report, -1);
            }
        }

        /// <summary>
        /// Builds for recursive delete of group
        /// </summary>
        /// <param name="node">parentnode</param>
        private void BuildStandardReportKeyList(TreeNode node)
        {
            // Depth-first walk that appends every descendant's key to tempKeyList, which the
            // caller must create first.
            foreach (TreeNode child in node.Nodes)
            {
                tempKeyList.Add(((ExtendedStandardReport) child.Tag).Report.Key);
                if (((ExtendedStandardReport) child.Tag).Report.IsGroup)
                {
                    BuildStandardReportKeyList(child);
                }
            }
        }

        /// <summary>
        /// Builds for duplicates check
        /// </summary>
        /// <param name="node">parentnode</param>
        private void BuildStandardReportCodeList(TreeNode node)
        {
            // Depth-first walk that appends the code of every node below the given one, folders
            // included, to temporaryStandardReportCodeList.
            foreach (TreeNode child in node.Nodes)
            {
                temporaryStandardReportCodeList.Add(((ExtendedStandardReport)child.Tag).Report.Code);
                if (((ExtendedStandardReport)child.Tag).Report.IsGroup)
                {
                    BuildStandardReportCodeList(child);
                }
            }
        }

        /// <summary>
        /// Each of these keeps a button's icon in step with its Enabled value.
        /// </summary>
        private void NewButtonEnabledChanged(object sender, EventArgs e) { SetNewImage(); }
        private void DeleteButtonEnabledChanged(object sender, EventArgs e) { SetDeleteImage(); }
        private void CopyButtonEnabledChanged(object sender, EventArgs e) { SetCopyImage(); }
        private void EditButtonEnabledChanged(object sender, EventArgs e){ SetEditImage(); }
        private void NewFolderButtonEnabledChanged(object sender, EventArgs e){ SetNewFolderImage(); }

        /// <summary>
        /// Without a personal selection, an error is shown. Otherwise the new folder goes into the
        /// selected folder, or beside the selected text under its Parent, and no report is passed
        /// since one is being created.
        /// </summary>
        private void btnNewFolder_Click(object sender, EventArgs e)
        {

            if (treeUser.SelectedNode == null)
            {
                GenericDialog.Show(
                                ViewRegistry.Instance.ApplicationForm,
                                LR.GetString("LR_STANDARD_TEXT_CHOOSE_USERSPECIFIC"),
                                LR.GetString("LR_ERROR"),
                                GenericDialog.GenericDialogButtons.OK,
                                MessageBoxIcon.Error);
            }
            else
            {
                int parentKey = ((ExtendedStandardReport)treeUser.SelectedNode.Tag).Report.IsGroup ? ((ExtendedStandardReport)treeUser.SelectedNode.Tag).Report.Key : ((ExtendedStandardReport)treeUser.SelectedNode.Tag).Report.Parent;
                ShowStandardTextEditor(StandardReportEditMode.NewFolder, null, parentKey);
            }

        }

        /// <summary>
        /// Same parent rule as for a new folder, but opens the editor in New mode and afterwards
        /// resets shared highlights.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (treeUser.SelectedNode == null)
            {
                GenericDialog.Show(
                                ViewRegistry.Instance.ApplicationForm,
                                LR.GetString("LR_STANDARD_TEXT_CHOOSE_USERSPECIFIC"),
                                LR.GetString("LR_ERROR"),
                                GenericDialog.GenericDialogButtons.OK,
                                MessageBoxIcon.Error);
            }
            else
            {
                int parentKey = ((ExtendedStandardReport)treeUser.SelectedNode.Tag).Report.IsGroup ? ((ExtendedStandardReport)treeUser.SelectedNode.Tag).Report.Key : ((ExtendedStandardReport)treeUser.SelectedNode.Tag).Report.Parent;
                ShowStandardTextEditor(StandardReportEditMode.New, null, parentKey);
                ClearNodes();
            }
        }

        /// <summary>
        /// Resets the background of the direct children of the shared tree's topmost visible node
        /// to the color saved for the last shared selection.
        /// </summary>
        private void ClearNodes()
        {
            foreach (TreeNode node in tree.TopNode.Nodes)
            {
                node.BackColor = previousColor;
            }
        }

        private void TreeMouseMove(object sender, MouseEventArgs e)
        {
            TreeView p = tree;
            RetrieveTooltipMouseMove(p, e);
        }
        private void TreeUserMouseMove(object sender, MouseEventArgs e)
        {
            TreeView p = treeUser;
            RetrieveTooltipMouseMove(p, e);
        }
        /// <summary>
        /// Finds the node under the pointer. Folders leave the current tooltip unchanged, and empty
        /// space clears it. The text is reassigned only when it differs, so the tooltip is not set
        /// again on every mouse move over the same node.
        /// </summary>
        private void RetrieveTooltipMouseMove(TreeView treeView,MouseEventArgs e){
            TreeNode nd = treeView.GetNodeAt(e.X, e.Y);
            if (nd != null && nd.Tag != null)
            {
                ExtendedStandardReport standardReport = (ExtendedStandardReport)nd.Tag;
                if (standardReport.Report.IsGroup){ return;}
                if (TreeNodeTooltip(standardReport) != toolTip.GetToolTip(treeView))
                {
                    toolTip.SetToolTip(treeView, TreeNodeTooltip(standardReport));
                }
            }
            else
            {
                toolTip.SetToolTip(treeView, "");
            }
        }
        #region Update Observer
        /// <summary>
        /// Notifications this control does not react to are implemented as empty methods to satisfy
        /// the observer interface.
        /// </summary>
        public void UpdateObserverBadQuality(){}

        public void UpdateObserverStandardText(int semanticValue){}

        public void UpdateObserverCustomCommand(int id){}

        /// <summary>
        /// Used to marshal UpdateObserverStateChanged onto the UI thread.
        /// </summary>
        public delegate void UpdateObserverStateChangedDelegate(string newState);

        /// <summary>
        /// Called to update the observer that the Interactive state has changed
        /// </summary>
        /// <param name="newState"></param>
        public void UpdateObserverStateChanged(string newState)
        {
            // Notifications can arrive on another thread, so the call is repeated synchronously on
            // the thread that owns the control.
            if (InvokeRequired)
            {
                Invoke(new UpdateObserverStateChangedDelegate(UpdateObserverStateChanged), new object[] { newState });
                return;
            }
            if (!ReportStates.EmbeddedReportingContext.Instance.EmbeddedReportingModel.UseInteractive) return;
            // While hidden, updates are ignored, and the buttons keep their old state until the
            // next selection or focus event.
            if (!Visible) return; //ignore updates when control is not visible
            TreeNode personalSelectedNode = treeUser.SelectedNode;
            TreeNode sharedSelectedNode = tree.SelectedNode;
            switch (newState)
            {
                // In the idle state, every button is recomputed from the current selections and
                // recording ends. Any other state disables all buttons without taking a snapshot
                // and without changing recordingState.
                case "sstIdle":
                    btnCopyToPersonal.Enabled = IsCopyPossible(sharedSelectedNode,personalSelectedNode);
                    btnNew.Enabled = IsNewPossible(personalSelectedNode);
                    btnEdit.Enabled = IsEditPossible(personalSelectedNode);
                    btnNewFolder.Enabled = IsNewFolderPossible(personalSelectedNode);
                    btnDelete.Enabled = IsDeletePossible();
                    recordingState = false;
                    break;
                default:
                    btnCopyToPersonal.Enabled = false;
                    btnNew.Enabled = false;
                    btnEdit.Enabled = false;
                    btnNewFolder.Enabled = false;
                    btnDelete.Enabled = false;
                    break;
            }
        }

        public void UpdateObserverError(){}

        public void UpdateObserverAudioWizardResults(int silenceDetectionLevel) { }

        public void UpdateObserverAudioWizardFailed(){}

        public void UpdateObserverRecognitionModeChanged() { }

        public void UpdateObserverNavigationCommand(int id) { }

        #endregion


        /// <summary>
        /// Returns the FullPath of the selected personal node's parent, meaning the labels from the
        /// root joined by the tree's path separator. For example, a text under folder "Chest" under
        /// the personal root gives the root label, the separator, then "Chest". With nothing
        /// selected or the root selected, it returns the localized personal label.
        /// </summary>
        private string getLocation()
        {
            //if we learn a standard text on node personal it should be saved for user otherwise for shared
            if ( treeUser != null && treeUser.SelectedNode != null && treeUser.SelectedNode.Parent != null )
            {
                return treeUser.SelectedNode.Parent.FullPath;
            }
            return LR.GetString("LR_PERSONAL");
        }
        /// <summary>
        /// The used components.
        /// </summary>
        private IContainer components;


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing){
            // Disposes the designer container when one exists, then lets the base class release
            // the control.
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows-Formularbereich-generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.splitCont = new System.Windows.Forms.SplitContainer();
            this.tree = new System.Windows.Forms.TreeView();
            this.panelSharedHeader = new System.Windows.Forms.Panel();
            this.panelSharedHeaderButtons = new System.Windows.Forms.Panel();
            this.btnCopyToPersonal = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.treeUser = new System.Windows.Forms.TreeView();
            this.panelPersonalHeader = new System.Windows.Forms.Panel();
            this.panelPersonalHeaderButtons = new System.Windows.Forms.Panel();
            this.btnNew = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.btnEdit = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.btnNewFolder = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.btnDelete = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperButton();
            this.splitCont.Panel1.SuspendLayout();
            this.splitCont.Panel2.SuspendLayout();
            this.splitCont.SuspendLayout();
            this.panelSharedHeader.SuspendLayout();
            this.panelSharedHeaderButtons.SuspendLayout();
            this.panelPersonalHeader.SuspendLayout();
            this.panelPersonalHeaderButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitCont
            // 
            this.splitCont.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.splitCont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitCont.Location = new System.Drawing.Point(0, 0);
            this.splitCont.Name = "splitCont";
            this.splitCont.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitCont.Panel1
            // 
            this.splitCont.Panel1.Controls.Add(this.tree);
            this.splitCont.Panel1.Controls.Add(this.panelSharedHeader);
            // 
            // splitCont.Panel2
            // 
            this.splitCont.Panel2.Controls.Add(this.treeUser);
            this.splitCont.Panel2.Controls.Add(this.panelPersonalHeader);
            this.splitCont.Size = new System.Drawing.Size(467, 459);
            this.splitCont.SplitterDistance = 217;
            this.splitCont.TabIndex = 0;
            // 
            // tree
            // 
            this.tree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tree.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.tree.Location = new System.Drawing.Point(0, 23);
            this.tree.Margin = new System.Windows.Forms.Padding(0);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(467, 194);
            this.tree.TabIndex = 1;
            // 
            // panelSharedHeader
            // 
            this.panelSharedHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSharedHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelSharedHeader.Controls.Add(this.panelSharedHeaderButtons);
            this.panelSharedHeader.Location = new System.Drawing.Point(1, 1);
            this.panelSharedHeader.Name = "panelSharedHeader";
            this.panelSharedHeader.Size = new System.Drawing.Size(465, 23);
            this.panelSharedHeader.TabIndex = 0;
            // 
            // panelSharedHeaderButtons
            // 
            this.panelSharedHeaderButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSharedHeaderButtons.Controls.Add(this.btnCopyToPersonal);
            this.panelSharedHeaderButtons.Location = new System.Drawing.Point(398, 0);
            this.panelSharedHeaderButtons.Name = "panelSharedHeaderButtons";
            this.panelSharedHeaderButtons.Size = new System.Drawing.Size(65, 22);
            this.panelSharedHeaderButtons.TabIndex = 1;
            // 
            // btnCopyToPersonal
            // 
            this.btnCopyToPersonal.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCopyToPersonal.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCopyToPersonal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyToPersonal.Location = new System.Drawing.Point(39, 1);
            this.btnCopyToPersonal.Margin = new System.Windows.Forms.Padding(0);
            this.btnCopyToPersonal.MaximumSize = new System.Drawing.Size(22, 22);
            this.btnCopyToPersonal.Name = "btnCopyToPersonal";
            this.btnCopyToPersonal.Size = new System.Drawing.Size(22, 22);
            this.btnCopyToPersonal.TabIndex = 0;
            this.btnCopyToPersonal.Text = "CopyToPersonal";
            this.btnCopyToPersonal.UseVisualStyleBackColor = false;
            this.btnCopyToPersonal.Click += new System.EventHandler(this.btnCopyToPersonal_Click);
            // 
            // treeUser
            // 
            this.treeUser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeUser.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.treeUser.Location = new System.Drawing.Point(0, 25);
            this.treeUser.Margin = new System.Windows.Forms.Padding(0);
            this.treeUser.Name = "treeUser";
            this.treeUser.Size = new System.Drawing.Size(467, 213);
            this.treeUser.TabIndex = 1;
            // 
            // panelPersonalHeader
            // 
            this.panelPersonalHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPersonalHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panelPersonalHeader.Controls.Add(this.panelPersonalHeaderButtons);
            this.panelPersonalHeader.Location = new System.Drawing.Point(1, -1);
            this.panelPersonalHeader.Name = "panelPersonalHeader";
            this.panelPersonalHeader.Size = new System.Drawing.Size(464, 28);
            this.panelPersonalHeader.TabIndex = 0;
            // 
            // panelPersonalHeaderButtons
            // 
            this.panelPersonalHeaderButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPersonalHeaderButtons.Controls.Add(this.btnNew);
            this.panelPersonalHeaderButtons.Controls.Add(this.btnEdit);
            this.panelPersonalHeaderButtons.Controls.Add(this.btnNewFolder);
            this.panelPersonalHeaderButtons.Controls.Add(this.btnDelete);
            this.panelPersonalHeaderButtons.Location = new System.Drawing.Point(348, 0);
            this.panelPersonalHeaderButtons.Name = "panelPersonalHeaderButtons";
            this.panelPersonalHeaderButtons.Size = new System.Drawing.Size(113, 25);
            this.panelPersonalHeaderButtons.TabIndex = 1;
            // 
            // btnNew
            // 
            this.btnNew.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnNew.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNew.Location = new System.Drawing.Point(3, 0);
            this.btnNew.Margin = new System.Windows.Forms.Padding(0);
            this.btnNew.MaximumSize = new System.Drawing.Size(22, 22);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(22, 22);
            this.btnNew.TabIndex = 1;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnEdit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEdit.Location = new System.Drawing.Point(25, 0);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(0);
            this.btnEdit.MaximumSize = new System.Drawing.Size(22, 22);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(22, 22);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNewFolder
            // 
            this.btnNewFolder.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnNewFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNewFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewFolder.Location = new System.Drawing.Point(67, 0);
            this.btnNewFolder.Margin = new System.Windows.Forms.Padding(0);
            this.btnNewFolder.MaximumSize = new System.Drawing.Size(22, 22);
            this.btnNewFolder.Name = "btnNewFolder";
            this.btnNewFolder.Size = new System.Drawing.Size(22, 22);
            this.btnNewFolder.TabIndex = 4;
            this.btnNewFolder.Text = "NewFolder";
            this.btnNewFolder.UseVisualStyleBackColor = true;
            this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Location = new System.Drawing.Point(89, 0);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(0);
            this.btnDelete.MaximumSize = new System.Drawing.Size(22, 22);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(22, 22);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "DeleteFolder";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // StandardTextControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.splitCont);
            this.Name = "StandardTextControl";
            this.Size = new System.Drawing.Size(467, 459);
            this.splitCont.Panel1.ResumeLayout(false);
            this.splitCont.Panel2.ResumeLayout(false);
            this.splitCont.ResumeLayout(false);
            this.panelSharedHeader.ResumeLayout(false);
            this.panelSharedHeaderButtons.ResumeLayout(false);
            this.panelPersonalHeader.ResumeLayout(false);
            this.panelPersonalHeaderButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Image list shared by both trees; see the index order set in the constructor.
        /// </summary>
        private ImageList treeImages;
        /// <summary>
        /// The five fields below hold each button's Enabled value saved by DisableButtonsOnRecord.
        /// </summary>
        private bool btnCopyToPersonalState;
        private bool btnNewState;
        private bool btnNewFolderState;
        private bool btnDeleteState;
        private bool btnEditState;
        /// <summary>
        /// While true, SetTreeButtonState and SetTreeUserButtonState leave the buttons unchanged.
        /// </summary>
        private bool recordingState;
        /// <summary>
        /// Static, so every instance shares the last personal selection and its saved background
        /// color; copy, FillTreeUser and SetActiveNodesGray all read it.
        /// </summary>
        private static TreeNode previousSelectedUserNode;
        private static Color previousUserColor;
        /// <summary>
        /// Static pair for the shared tree: the highlighted node and its original background color.
        /// </summary>
        private static TreeNode previousSelectedNode;
        private static Color previousColor;
        /// <summary>
        /// Expanded-state entries loaded from preferences for SetNodes.
        /// </summary>
        private List<Entry> nodes;
        /// <summary>
        /// List being filled by SaveNodes; CreateNodeInfo and CreateNodeInfoUser replace it on each
        /// call.
        /// </summary>
        private List<Entry> nodeinfo;
        /// <summary>
        /// Keys gathered for deletion by btnDelete_Click and BuildStandardReportKeyList.
        /// </summary>
        private List<int> tempKeyList;
        /// <summary>
        /// Personal codes gathered for the editor's duplicate check.
        /// </summary>
        private List<string> temporaryStandardReportCodeList;
        #endregion
        #region standard
        public delegate void InsertStandartTextDelegate(string code);
        /// <summary>
        /// Set by the host; receives the code of a shared text on double-click.
        /// </summary>
        public InsertStandartTextDelegate InsertStandardTextDelegate;

        public delegate void InsertStandartTextUserDelegate(int key);
        /// <summary>
        /// Set by the host; receives the key of a personal text on double-click.
        /// </summary>
        public InsertStandartTextUserDelegate InsertStandardTextUserDelegate;

        private SplitContainer splitCont;
        private Panel panelSharedHeader;
        private Panel panelPersonalHeader;
        private Panel panelPersonalHeaderButtons;
        private Panel panelSharedHeaderButtons;
        private CooperButton btnCopyToPersonal;
        private CooperButton btnNew;
        private CooperButton btnEdit;
        private CooperButton btnNewFolder;
        private CooperButton btnDelete;
        /// <summary>
        /// Upper tree with the department's shared texts.
        /// </summary>
        private TreeView tree;
        /// <summary>
        /// Lower tree with the user's personal texts; all buttons except copy act on it.
        /// </summary>
        private TreeView treeUser;
        #endregion
    }
}
