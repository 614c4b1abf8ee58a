using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using ZenlaDex.LanguageResources;
using ZenlaDex.Security;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Hierarchical model used to build the operations tree
    /// </summary>
    [Serializable()] 
    public class Operation : ICloneable, IComparable
    {
        /// <summary>
        /// A new node starts with no children (Operations is null), an empty lookup table and no
        /// inheritance sources; callers treat a null Operations as a leaf.
        /// </summary>
        public Operation()
        {
            operationMap = new Hashtable();
            //Used to store the DataSrcs of where the operation was inherited from
            attachedToSources = new SortedList();
        }

        /// <summary>
        /// Stores where the operations was set by its DataSrc
        /// </summary>
        private SortedList attachedToSources;

        /// <summary>
        /// Shared by every Operation, so changing it changes how all trees sort; CompareTo reads it
        /// on each comparison.
        /// </summary>
        private static SortProperty sortProperty;

        /// <summary>
        /// Stack used when rotating the row colours on the UI
        /// </summary>
        public Stack<int> PreviousColourStack = new Stack<int>();

        /// <summary>
        /// Level on which a Operations exist in the hirachy tree view.
        /// </summary>
        private int level;

        /// <summary>
        /// Level on which a Operations exist in the hirachy tree view.
        /// </summary>
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        private bool selected = false;

        /// <summary>
        /// Selected property. 
        /// 
        /// Only used by the print book permissions, because a tick is used to indicate authorization.
        /// Otherwise the ones above " Authorized" are only used for searching.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public int Colour { get; set; }
        public bool InheritedSelected { get; set; }
        public bool Inherited { get; set; }

        /// <summary>
        /// Gets the selected Operationss value.
        /// </summary>
        public ChildSelectionsEnum SelectedChildren
        {
            get
            {
                // Recomputed on every read by walking the whole subtree, so reading it inside a
                // sort costs a subtree walk per comparison.
                return CheckSelections(this, false);
            }
        }

        /// <summary>
        /// Gets the selected Operationss value.
        /// </summary>
        public ChildSelectionsEnum SelectedChildrenForValidation
        {
            get
            {
                // Same walk, but an inherited leaf counts as not selected, so this reports only
                // what was ticked directly.
                return CheckSelections(this, true);
            }
        }

        /// <summary>
        /// Does this operation have its child operations in detail level false?
        /// </summary>
        public bool DetailLevelChildren
        {
            get
            {
                // A leaf has no children, so it reports false rather than throwing.
                if (this.Operations == null) { return false; }
                foreach(Operation operation in Operations)
                {
                    if (operation.DetailLevel)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Name used for displaying in the gui
        /// </summary>
        private string displayName;

        /// <summary>
        /// Name used for displaying in the gui
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Loaded lazily on first read; once set, it is not reloaded if Name changes later.
                if (displayName == null)
                {
                    LoadDisplayName();
                }
                return displayName;
            }
        }


        /// <summary>
        /// Authorised property.
        /// 
        /// The ones above " Authorized" are only used for searching.
        /// </summary>
        public bool Authorized { get; set; }


        /// <summary>
        /// Name. Includes the hierachy.
        ///
        /// Used to show the operation name in the tooltip.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// List of Operation children
        /// </summary>
        [XmlIgnore]
        public ArrayList Operations { get; set; }

        /// <summary>
        /// Hashtable to speed up search in FindByDataSrcName
        /// </summary>
        private readonly Hashtable operationMap;

        /// <summary>
        /// Description of the operation
        /// </summary>
        private string description;

        /// <summary>
        /// Description of the operation.
        /// </summary>
        public string Description
        {
            get
            {
                if (description == null)
                {
                    LoadDescription();
                }
                return description;
            }
        }

        /// <summary>
        /// If false then this operation is not consider a details one, but a parent (folder).
        /// Parent operations can never be DETAIL_LEVEL = false.
        /// </summary>
        public bool DetailLevel { get; set; }

        /// <summary>
        /// The type of operation (shared, general, studybased)
        /// </summary>
        public FunctionType FunctionType { get; set; }

        /// <summary>
        /// Operation data source name.
        /// </summary>
        public string DataSrcName { get; set; }

        /// <summary>
        /// This field is used to link a specific row to it's "parent" in the flat data source.
        /// </summary>
        public string ParentDataSrcName { get; set; }

        /// <summary>
        /// The operation from which this one was inherited
        /// </summary>
        public Operation Parent { get; private set; }

        /// <summary>
        /// Whether we created this operation in memory, instead of reading it from the database
        /// </summary>
        public bool Inferred { get; set; }

        /// <summary>
        /// Sorting options
        /// </summary>
        public static SortProperty SortProperty
        {
            get { return sortProperty; }

            set { sortProperty = value; }
        }

        /// <summary>
        /// Stores the datasrcs of the operations from which this one was inherited.
        /// 
        /// This keeps track of multiple operations being linked to the same name,
        /// and allows us to display all the operations when mouse overing the cell
        /// </summary>
        public void AttachTo(string source)
        {
            // Keyed by the source itself, so attaching the same source twice keeps one entry, and
            // the SortedList keeps the sources in key order.
            attachedToSources[source] = source; 
        }

        /// <summary>
        /// Returns the datasrcs of the operations from which this one was inherited,
        /// formatted as a string
        /// </summary>
        public string GetAttachedToSourcesAsString()
        {
            StringBuilder sb = new StringBuilder();

            // Sources are joined in sorted key order with "; " between them, so "B" and "A"
            // attached in any order give "A; B"; an empty list gives an empty string.
            for (int i = 0; i < attachedToSources.Count; i++)
            {
                sb.Append(attachedToSources.GetKey(i));
                if (i < attachedToSources.Count - 1)
                {
                    sb.Append("; ");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns null when the name is not found anywhere below, and also when this node is a
        /// leaf; this node's own DataSrcName is never matched, only its descendants'.
        /// </summary>
        public Operation FindByDataSrcName(string dataSrcName)
        {
            if (Operations == null)
            {
                return null;
            }

            //Use the hashtable for fast dataSrcName searching
            object foundOperation = operationMap[dataSrcName];
            // operationMap holds direct children only, so a miss here falls through to a
            // depth-first search of each child's subtree.
            if (foundOperation != null)
            {
                return foundOperation as Operation;
            }

            //The operation was not found on this level, keep looking
            foreach(Operation operation in Operations)
            {
                foundOperation = operation.FindByDataSrcName(dataSrcName);
                if (foundOperation != null)
                {
                    return (Operation)foundOperation;
                }
            }
            return null;
        }

        /// <summary>
        /// treeLocation is a dot-separated path of cumulative names; for "A.B.C" the levels are
        /// looked up by Name as "A", "A.B" and "A.B.C", matching the Name-based Equals used by
        /// IndexOf.
        /// </summary>
        public void Add(string treeLocation, Operation operationToAdd)
        {
            Operation op = this;
            
            string[] part = treeLocation.Split(new char[] { '.' });
            
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < part.Length; i++)
            {
                sb.Append(part[i]);
                // A throwaway probe whose only use is the Name-based IndexOf; it becomes the real
                // node only when an intermediate level has to be created.
                Operation operationToSearch = new Operation();
                operationToSearch.Name = sb.ToString();

                if (op.Operations == null)
                {
                    op.Operations = new ArrayList();
                }

                // IndexOf relies on Equals, which compares Name only, so two nodes with the same
                // full path are treated as one.
                int pos = op.Operations.IndexOf(operationToSearch);

                //If the node doesn't exist then create it
                if (pos == -1) 
                {
                    //Last node receives the function type sent, and hierarchy information
                    if (i + 1 == part.Length) 
                    {
                        // The root has no DataSrcName, so its direct children get no Parent or
                        // ParentDataSrcName.
                        if (op.DataSrcName != null)
                        {
                            //Add hierarchy information
                            operationToAdd.ParentDataSrcName = op.DataSrcName;
                            operationToAdd.Parent = op;
                        }

                        op.Operations.Add(operationToAdd);
                        // Keyed by the added node's DataSrcName; a null DataSrcName here makes the
                        // Hashtable indexer throw.
                        op.operationMap[operationToAdd.DataSrcName] = operationToAdd;
                        
                        return;
                    }
                    else
                    {
                        if (op.DataSrcName != null)
                        {
                            //Add hierarchy information
                            operationToSearch.ParentDataSrcName = op.DataSrcName;
                            operationToSearch.Parent = op;
                        }

                        // The probe is always new, so this branch always runs: an intermediate
                        // level that is not in the data is marked Inferred and given a unique GUID
                        // key, so it still has a distinct operationMap entry.
                        if (operationToSearch.DataSrcName == null)
                        {
                            operationToSearch.Inferred = true;
                            operationToSearch.DataSrcName = Guid.NewGuid().ToString();
                        }

                        // A new probe always starts as FunctionType.None, so a created folder
                        // takes the type of the first operation added beneath it.
                        if (operationToSearch.FunctionType == FunctionType.None)
                        {
                            operationToSearch.FunctionType = operationToAdd.FunctionType;
                        }
                        op.Operations.Add(operationToSearch);
                        op.operationMap[operationToSearch.DataSrcName] = operationToSearch;
                        op = operationToSearch;
                    }
                }
                else //Item exists
                {
                    Operation operation = op.Operations[pos] as Operation;
                    if (operation != null)
                    {
                        if (op.DataSrcName != null)
                        {
                            //Add hierarchy information
                            operation.ParentDataSrcName = op.DataSrcName;
                            operation.Parent = op;
                        }

                        // A folder keeps a single type only while every operation added through it
                        // shares that type; a mismatch sets it to None, and None is never promoted
                        // back by later adds.
                        if (operation.FunctionType != operationToAdd.FunctionType)
                        {
                            operation.FunctionType = FunctionType.None;
                        }
                        else
                        {
                            operation.FunctionType = operationToAdd.FunctionType;
                        }

                        // The entry is re-added under the current DataSrcName; if the next lines
                        // replace that DataSrcName, the old key stays in the map as well.
                        op.operationMap[operation.DataSrcName] = operation;

                        // A node created earlier as an inferred folder becomes the real operation
                        // once its own path is added: it takes the real DataSrcName and
                        // DetailLevel and stops being Inferred.
                        if (i + 1 == part.Length)
                        {
                            operation.DataSrcName = operationToAdd.DataSrcName;
                            op.operationMap[operation.DataSrcName] = operation;
                            if (operation.Operations != null)
                            {
                                foreach (Operation child in operation.Operations)
                                {
                                    child.ParentDataSrcName = operation.DataSrcName;
                                }
                            }
                            operation.DetailLevel = operationToAdd.DetailLevel;
                            operation.Inferred = false;
                            return;
                        }
                        else
                        {
                            op = operation;
                        }
                    }
                }

                // The separator is appended only between segments, so the probe names match the
                // cumulative paths exactly.
                if (i + 1 < part.Length)
                {
                    sb.Append(".");
                }
            }
        }

        /// <summary>
        /// Overrode ToString() method to return the Model name,
        /// so it appears in the combobox on the users page
        /// </summary>
        public override string ToString()
        {
            // DisplayName is translated, so the text shown in lists follows the current language
            // rather than Name.
            return DisplayName;
        }

        public override bool Equals(object obj)
        {
            Operation operation = obj as Operation;
            if (operation == null)
            {
                return false;
            }
            // Equality and the hash both use Name only, so nodes that differ in DataSrcName or
            // state still compare equal; GetHashCode throws when Name is null.
            return (this.Name == operation.Name);
        }

        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }

        /// <summary>
        /// This should be called when the item gets added to datagrids
        /// so that the data is translated when the LanguageHasChanged event is fired
        /// </summary>
        public void InitDisplayProperties()
        {
            //Initialize the lazy loading fields and observe the LanguageHasChanged event
            LoadDescription();
            // Both loads skip fields that are already set, so a cached translation from an earlier
            // language is kept.
            LoadDisplayName();
            if (Operations != null)
            {
                foreach (Operation operation in Operations)
                {
                    operation.InitDisplayProperties();
                }
            }
        }

        #region Private Methods
        /// <summary>
        /// Loads the description field
        /// </summary>
        private void LoadDescription()
        {
            if (description == null)
            {
                description = OperationLRMap.GetTranslatedString(Name, LRMapType.Description);
            }
        }

        /// <summary>
        /// Loads the display name field
        /// </summary>
        private void LoadDisplayName()
        {
            if (displayName == null)
            {
                displayName = OperationLRMap.GetTranslatedString(Name, LRMapType.DisplayName);
            }
        }

        /// <summary>
        /// Checks the selections of the given operation and its children.
        /// </summary>
        /// <param name="operation">Operation in which to check</param>
        /// <param name="forValidation">Do we need to do extra check for validation?</param>
        /// <returns>Selections value</returns>
        private ChildSelectionsEnum CheckSelections(Operation operation, bool forValidation)
        {
            // A leaf reports All or None only; Some can only come from a node with children.
            if (operation.Operations == null)
            {
                if (operation.Authorized)
                {
                    //Operations will have their authorization set both by being directly
                    //flagged as such, or when being inherited. When validating we check
                    //whether it was actually selected (as apposed to inherited)
                    //Allowing checking whether any operations were actually selected.
                    if (forValidation)
                    {
                        // Used for validation: a leaf that is authorized only through inheritance
                        // counts as None, so it does not count as an explicit selection.
                        return (!(operation.Inherited || operation.InheritedSelected))
                                   ? ChildSelectionsEnum.All
                                   : ChildSelectionsEnum.None;
                    }
                    else
                    {
                        return ChildSelectionsEnum.All;
                    }
                }
                else
                {
                    return ChildSelectionsEnum.None;
                }
            }
            else
            {
                return CheckChildrenForSelection(operation.Operations, forValidation);
            }
        }

        /// <summary>
        /// Checks to see if the children of an operation are selected
        /// </summary>
        /// <param name="operations">Child operations to check</param>
        /// <param name="forValidation">Do we need to do extra check for validation?</param>
        /// <returns>Selections value</returns>
        private ChildSelectionsEnum CheckChildrenForSelection(ArrayList operations, bool forValidation)
        {
            // With an empty child list the result stays None.
            ChildSelectionsEnum resultSelection = ChildSelectionsEnum.None;

            bool someChildrenFound = false;
            // The flags are named the other way round from what they hold: allChildrenFound
            // records that a None was seen and someChildrenFound that an All was seen; only the
            // pair being set together matters.
            bool allChildrenFound = false;

            foreach (Operation operation in operations)
            {
                resultSelection = CheckSelections(operation, forValidation);
                //Immediate return if some children found
                if (resultSelection == ChildSelectionsEnum.Some)
                {
                    // A child that already reports Some makes the whole parent Some, so no other
                    // child can change the result.
                    break;
                }
                if (resultSelection == ChildSelectionsEnum.None)
                {
                    allChildrenFound = true;
                }
                else if (resultSelection == ChildSelectionsEnum.All)
                {
                    someChildrenFound = true;
                }
                //We know if two children have results different,
                //then we have Some children
                if (allChildrenFound && someChildrenFound)
                {
                    // One None child plus one All child means a partial selection, e.g. children
                    // All, None, All give Some as soon as the second child is read.
                    resultSelection = ChildSelectionsEnum.Some;
                    break;
                }
            }
            // With no mix, this is the last child's result, which equals every child's result.
            return resultSelection;
        }

        /// <summary>
        /// Clears authorized, inherited, inherited selected, and colour properties
        /// for all operations
        /// </summary>
        public void Clear()
        {
            Authorized = false;
            // A fresh list is created rather than emptied, so clones made earlier keep their own
            // sources.
            attachedToSources = new SortedList();
            Colour = 0;
            Inherited = false;
            InheritedSelected = false;
            selected = false;
            if (Operations != null)
            {
                foreach (Operation operation in (Operations))
                {
                    operation.Clear();
                }
            }
        }

        /// <summary>
        /// Known workflow steps get the sort keys "a" to "f" so they sort in that fixed order; any
        /// other step sorts after them by "z" plus its display name. The chain calls CompareTo on
        /// step, so a null step throws here.
        /// </summary>
        private static string GetWorkflowOrder(string step, string displayName)
        {
            if (step.CompareTo("LR_OPEN") == 0)
            {
                return @"a";
            }
            else if (step.CompareTo("LR_NEW") == 0)
            {
                return @"b";
            }
            else if (step.CompareTo("LR_DICTATED") == 0)
            {
                return @"c";
            }
            else if (step.CompareTo("LR_REPORTED") == 0)
            {
                return @"d";
            }
            else if (step.CompareTo("LR_APPROVED") == 0)
            {
                return @"e";
            }
            else if (step.CompareTo("LR_CACHED") == 0)
            {
                return @"f";
            }
            return "z" + displayName;
        }

        #endregion
        public int CompareTo(object obj)
        {
            Operation operation = obj as Operation;
            if (operation == null)
            {
                // A non-Operation compares as equal instead of throwing.
                return 0;
            }

            if (SortProperty == SortProperty.DisplayName)
            {
                return DisplayName.CompareTo(operation.DisplayName);
            }

            if (SortProperty == SortProperty.DisplayNameWorkflow)
            {
                // Null when Name has no entry in the constants table; GetWorkflowOrder then
                // throws.
                string step1 = OperationLRMapEntries.DisplayNameLRConstants[Name] as string;
                string step2 = OperationLRMapEntries.DisplayNameLRConstants[operation.Name] as string;
                return String.Compare(GetWorkflowOrder(step1, DisplayName), GetWorkflowOrder(step2, operation.DisplayName));
            }

            if (SortProperty == SortProperty.FunctionType)
            {
                // Types are compared by their translated labels, so the order depends on the
                // current language; every type other than GeneralStation and StudyBased, None
                // included, sorts as shared.
                string functionTypeString1 = LR.GetString("LR_SHARED");
                if (this.FunctionType == FunctionType.GeneralStation)
                {
                    functionTypeString1 = LR.GetString("LR_GENERAL");
                }
                else if (this.FunctionType == FunctionType.StudyBased)
                {
                    functionTypeString1 = LR.GetString("LR_STUDY_BASED");
                }


                string functionTypeString2 = LR.GetString("LR_SHARED");
                if (operation.FunctionType == FunctionType.GeneralStation)
                {
                    functionTypeString2 = LR.GetString("LR_GENERAL");
                }
                else if (operation.FunctionType == FunctionType.StudyBased)
                {
                    functionTypeString2 = LR.GetString("LR_STUDY_BASED");
                }
                return functionTypeString1.CompareTo(functionTypeString2);
            }

            if (SortProperty == SortProperty.InheritedFrom)
            {
                string inheritedFrom1 = this.GetAttachedToSourcesAsString();
                string inheritedFrom2 = operation.GetAttachedToSourcesAsString();
                return inheritedFrom1.CompareTo(inheritedFrom2);
            }

            // Default order: All before Some before None, then authorized before unauthorized
            // among nodes with equal selection.
            if (SelectedChildren == ChildSelectionsEnum.All)
            {
                if (operation.SelectedChildren == ChildSelectionsEnum.None ||
                    operation.SelectedChildren == ChildSelectionsEnum.Some)
                {
                    return -1;
                }
            }
            if (SelectedChildren == ChildSelectionsEnum.Some)
            {
                if (operation.SelectedChildren == ChildSelectionsEnum.None)
                {
                    return -1;
                }
            }

            if (operation.SelectedChildren == ChildSelectionsEnum.All)
            {
                if (SelectedChildren == ChildSelectionsEnum.None ||
                    SelectedChildren == ChildSelectionsEnum.Some)
                {
                    return 1;
                }
            }

            if (operation.SelectedChildren == ChildSelectionsEnum.Some)
            {
                if (SelectedChildren == ChildSelectionsEnum.None)
                {
                    return 1;
                }
            }

            if ((SelectedChildren == operation.SelectedChildren))
            {
                if (Authorized == operation.Authorized)
                {
                    return 0;
                }
                else
                {
                    if (Authorized)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            // Every pairing of selection values is handled by the checks above, so this line is
            // reached only if the enum has some other value.
            return 1;
        }

        /// <summary>
        /// Implement the ICloneable interface
        /// </summary>
        public object Clone()
        {
            // A deep copy of the child tree and the sources. Parent, Level, Colour, the
            // inheritance flags, Selected and the colour stack are not copied, so a clone starts
            // with default values for them.
            Operation operation = new Operation();
            operation.Name = Name;
            operation.displayName = displayName;
            operation.Authorized = Authorized;
            operation.description = description;
            operation.DetailLevel = DetailLevel;
            operation.FunctionType = FunctionType;
            operation.DataSrcName = DataSrcName;
            if (Operations != null) 
            {
                operation.Operations = new ArrayList();
                foreach (Operation op in Operations)
                {
                    Operation clonedOperation = (Operation)op.Clone();
                    operation.Operations.Add(clonedOperation);
                    // Rebuilds the lookup table from the cloned children, so searches on the clone
                    // return cloned nodes and never the originals.
                    operation.operationMap[clonedOperation.DataSrcName] = clonedOperation;
                }
            }
            foreach (string s in attachedToSources.Keys)
            {
                operation.attachedToSources[s] = s;
            }

            // ParentDataSrcName is copied but Parent is not, so the clone's Parent is null.
            operation.ParentDataSrcName = ParentDataSrcName;
            operation.Inferred = Inferred;
            return operation;
        }
    }
}
