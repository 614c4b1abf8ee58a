/*
 * Shows a tree of LDAP groups, built from the XML string in LdapTree, as check-box nodes and
 * checks groups by their ID. Initialize must be called after LdapTree is set; it rebuilds the
 * nodes, keeps each level alphabetical, and stores an LdapRole in each node's Tag. In
 * single-selection mode currentSelected remembers the one checked node, so both
 * CheckSelectedGroups and mouse clicks uncheck the previous node. BeforeCheck records a node and
 * its prior check state, and the next MouseDown compares against them to tell OnTreeMouseDown
 * whether the click changed a check.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using System.ComponentModel;
using System.Collections;
using System.Xml;
using log4net;

namespace ZenlaDex.Framework
{
    public class GroupTree : TreeControl
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.GroupTree");

        public delegate void TreeMouseDownHandler(object sender, GroupTreeMouseDownEventArgs args);

        public event TreeMouseDownHandler OnTreeMouseDown;

        private Container components;
        private Node currentSelected;
        private Node nodeBeingChecked;
        private Boolean checkState;

        /// <summary>
        /// true maps to SingleRecursive check states and false to Multiple.
        /// </summary>
        public Boolean SingleSelection
        {
            get
            {
                return CheckStates == CheckStates.SingleRecursive;
            }
            set
            {
                CheckStates = value ? CheckStates.SingleRecursive : CheckStates.Multiple;
            }
        }

        public string LdapTree { get; set; }

        public GroupTree()
        {
            InitializeComponent();
            Size = new System.Drawing.Size(300, 400);
            CheckStates = CheckStates.Multiple;
            CheckDrawStyle = DrawStyle.CheckBoxDrawStyle;
            SelectMode = SelectMode.Single;
            LabelEdit = false;
            AutoEdit = false;
            Tooltips = true;
            SelectedNoFocusBackColor = SelectedBackColor;
        }

        /// <summary>
        /// Throws if LdapTree is null. Returns false only when the XML cannot be parsed. Errors
        /// while building nodes are logged, and it still returns true.
        /// </summary>
        public Boolean Initialize()
        {
            log.Debug("Initialize(): setting up group tree");
            if (LdapTree == null)
            {
                throw new ArgumentNullException("LDAPTree");
            }

            XmlDocument xDoc = new XmlDocument();
            try
            {
                xDoc.LoadXml(LdapTree);
            }
            catch(XmlException ex)
            {
                string errorMessage = "Initialize(): could not process LDAP tree: " + ex.Message;
                log.Error(errorMessage, ex);
                return false;
            }

            log.Debug("Initialize(): populating the LDAP tree");
            this.Nodes.Clear();
            try
            {
                // The XML is expected to have a root element whose first child holds the top-level
                // group elements.
                XmlNode xNodeList = xDoc.DocumentElement.FirstChild;
                foreach (XmlNode xNode in xNodeList.ChildNodes)
                {
                    this.AddNodeToTree(xNode, this.Nodes);
                }
                // An empty tree throws here; the catch below logs it.
                this.Nodes[0].Expand();
            }
            catch (Exception e)
            {
                string errorMessage = "could not populate the LDAP tree: " + e.Message;
                log.Error(errorMessage);
            }
            return true;
        }

        /// <summary>
        /// Returns the position of the first sibling whose text sorts after the new text, or Count
        /// to append. Example: siblings ["Admin","Radiology"] with "Cardiology" added gives 1.
        /// Equal texts go after the existing ones.
        /// </summary>
        private int FindIndex(Node nodeAdd, NodeCollection nodeTo)
        {
            int index = nodeTo.Count;

            foreach (Node node in nodeTo)
            {
                // if string to add preceeds current then insert here
                // by alphabetical order
                string addNodeText = nodeAdd.Text;

                if (addNodeText.CompareTo(node.Text) < 0)
                {
                    index = node.Index;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// A missing NAME, DN or ID attribute becomes an empty string in the LdapRole.
        /// </summary>
        private void AddNodeToTree(XmlNode xmlNode, NodeCollection currentNodeCollection)
        {            
            Node currentNode = new Node();
            XmlNode nameNode = xmlNode.Attributes.GetNamedItem("NAME");
            XmlNode dnNode = xmlNode.Attributes.GetNamedItem("DN");
            XmlNode idNode = xmlNode.Attributes.GetNamedItem("ID");
            string nameValue = "";
            string dnValue = "";
            string idValue = "";
            if (nameNode != null)
            {
                nameValue = nameNode.Value;
            }
            if (dnNode != null)
            {
                dnValue = dnNode.Value;
            }
            if (idNode != null)
            {
                idValue = idNode.Value;
            }
            currentNode.Text = nameValue;
            LdapRole role = new LdapRole(nameValue, dnValue, idValue);
            currentNode.Tag = role;
            int index = FindIndex(currentNode, currentNodeCollection);
            currentNodeCollection.Insert(index, currentNode);
            // Only child elements named CHILD become sub-nodes; any other children are ignored.
            if (xmlNode.ChildNodes.Count > 0)
            {
                XmlNodeList xlist = xmlNode.SelectNodes("CHILD");
                
                foreach (XmlNode childNode in xlist)
                {
                    AddNodeToTree(childNode, currentNode.Nodes);
                }
            }
        }

        /// <summary>
        /// Walks the whole subtree depth-first and checks every node whose RoleId equals group. In
        /// single mode each match unchecks the previous one, so the last match in traversal order
        /// stays checked.
        /// </summary>
        private void CheckSelectedGroup(string group, NodeCollection collection)
        {
            LdapRole roleObj;
            string roleGroup;
            foreach (Node node in collection)
            {
                roleObj = node.Tag as LdapRole;
                if (roleObj != null)
                {
                    roleGroup = roleObj.RoleId;
                    if (roleGroup != null && roleGroup == group)
                    {
                        if (SingleSelection)
                        {
                            if (currentSelected != null)
                            {
                                currentSelected.Checked = false;
                            }
                            node.Checked = true;
                            currentSelected = node;
                        }
                        else
                        {
                            node.Checked = true;
                        }
                    }
                }
                if (node.Nodes.Count > 0)
                {
                    CheckSelectedGroup(group, node.Nodes);
                }
            }
            nodeBeingChecked = null;
        }

        /// <summary>
        /// Only checks nodes and never unchecks ones missing from groupList. In single mode the
        /// last match for the last ID wins.
        /// </summary>
        public void CheckSelectedGroups(ArrayList groupList)
        {
            foreach (string group in groupList)
            {                                
                CheckSelectedGroup(group, this.Nodes);
            }
        }

        /// <summary>
        /// The tree's ImageList is disposed here too, together with the designer container.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (ImageList != null)
                {
                    ImageList.Dispose();
                    ImageList = null;
                }
            }

            // These are cleared on both the disposing and the finalizer paths.
            OnTreeMouseDown = null;
            currentSelected = null;

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BeforeCheck += new CancelNodeEventHandler(this.GroupTree_BeforeCheck);
            this.MouseDown += this.GroupTree_MouseDown;
        }

        private void GroupTree_BeforeCheck(TreeControl tc, CancelNodeEventArgs e)
        {
            this.nodeBeingChecked = e.Node;
            this.checkState = this.nodeBeingChecked.Checked;
        }

        private void GroupTree_MouseDown(object sender, MouseEventArgs e)
        {
            Node node = this.GetNodeAt(e.X, e.Y);
            Boolean checkChanged = false;

            
            if (this.nodeBeingChecked != null)
            {
                // A check change is reported only when the clicked node is the one BeforeCheck
                // recorded and its Checked state now differs from the recorded one.
                if (node == this.nodeBeingChecked && node.Checked != this.checkState)
                {
                    checkChanged = true;
                }
            }

            if (SingleSelection)
            {
                // In single mode, a click that misses every node returns without raising
                // OnTreeMouseDown or clearing nodeBeingChecked.
                if (node == null)
                {
                    return;
                }

                if (node.Checked)
                {
                    if (this.currentSelected != null && this.currentSelected != node)
                    {
                        this.currentSelected.Checked = false;
                    }
                    this.currentSelected = node;
                }
                else
                {
                    if (this.currentSelected == node)
                    {
                        this.currentSelected = null;
                    }
                }
            }
            
            if (OnTreeMouseDown != null)
            {
                OnTreeMouseDown(this, new GroupTreeMouseDownEventArgs(node, e, checkChanged));
            }
            // Clearing the record stops the next click from comparing against a stale node.
            this.nodeBeingChecked = null;
        }
    }
}
