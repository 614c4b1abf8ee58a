using System;
using System.Data;
using System.Collections;
using System.ComponentModel;

namespace ZenlaDex.Data
{
    /// <summary>
    /// this class handles the properties of the entity that concern the primary dataset of the entity.
    /// </summary>
    public class DataSetEntityBase : EntityBase, System.ComponentModel.IListSource
    {
        #region initialization
        /// <summary>
        /// a basic component needed for all the initialization.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// the primary dataset to keep in memory (synchronize with DB in some way)
        /// </summary>
        private DataSet primaryDataSet = null;

        /// <summary>
        /// the base constructor for this object, it takes care of all the initialization needed.
        /// </summary>
        public DataSetEntityBase()
        {
            // The container must exist before Dispose can release it.
            this.InitializeComponent();
            // The rule manager's column notifications are forwarded to the entity's own events. It
            // raises no row notifications, so the Row* events never fire.
            Rules.ColumnValidationPrompt += new RuleManager.ColumnValidationEventHandler(rulesColumnValidationPrompt);
            Rules.ColumnValidationAlert += new RuleManager.ColumnValidationEventHandler(rulesColumnValidationAlert);
            Rules.ColumnRejected += new RuleManager.ColumnValidationEventHandler(rulesColumnRejected);
            Rules.ColumnFixed += new RuleManager.ColumnValidationEventHandler(rulesColumnFixed);
        }

        /// <summary>
        /// this method disposes of the component if need be (is usefull to be called back from the child class)
        /// </summary>
        /// <param name="disposing">an indicator wether to dispose or not</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // 
            // DataSetEntityBase
            // 
            this.components = new System.ComponentModel.Container();

        }

        #endregion
        
        #region Events
        /// <summary>
        /// this event occurs if one of the columns in the dataset has an irregular value.
        /// </summary>
        public event RuleManager.ColumnValidationEventHandler ColumnValidationAlert;

        /// <summary>
        /// this event occurs if one of the columns in the dataset has a value to prompt about.
        /// </summary>
        public event RuleManager.ColumnValidationEventHandler ColumnValidationPrompt;

        /// <summary>
        /// this event occurs if one of the columns in the dataset has been rejected in their values.
        /// </summary>
        public event RuleManager.ColumnValidationEventHandler ColumnRejected;

        /// <summary>
        /// this event occurs if one of the columns in the dataset has been fixed in their values.
        /// </summary>
        public event RuleManager.ColumnValidationEventHandler ColumnFixed;

        /// <summary>
        /// this event occurs if one of the rows in the dataset has an irregular value.
        /// </summary>
        public event RuleManager.RowValidationEventHandler RowValidationAlert;

        /// <summary>
        /// this event occurs if one of the rows in the dataset has a value to prompt about.
        /// </summary>
        public event RuleManager.RowValidationEventHandler RowValidationPrompt;

        /// <summary>
        /// this event occurs if one of the rows in the dataset has been rejected in their values.
        /// </summary>
        public event RuleManager.RowValidationEventHandler RowValidationRejected;

        #endregion
        
        #region subscriptions
        /// <summary>
        /// this method listens to occurance of a change on a column in any of the tables of the primary dataset.
        /// </summary>
        /// <param name="sender">the owner of the column subscribed (all should be the same as the data set)</param>
        /// <param name="e">the event arguments</param>
        private void OnColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Guarded by IsDirty so the made-dirty notification is not raised again for every
            // later edit while the entity already has changes.
            if (!IsDirty)
            {
                this.OnMadeDirty(this, e);
            }
        }

        /// <summary>
        /// this method listens to occurance of a change (attemp to change) on a column in any of the tables of the primary dataset.
        /// </summary>
        /// <param name="sender">the owner of the column subscribed (all should be the same as the data set)</param>
        /// <param name="e">the event arguments</param>
        private void OnColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // With EnforceValidations off, proposed column values are accepted without running any
            // column validator.
            if (EnforceValidations)
            {
                ColumnValidator cv;
                foreach (ValidatorBase theValue in Rules.Validators)
                {
                    if (theValue is ColumnValidator)
                    {
                        cv = (ColumnValidator)theValue;
                        // Only validators bound to this exact column object run; a validator for a
                        // same-named column in another table is skipped.
                        if (cv.Column == e.Column)
                        {
                            // Runs during ColumnChanging, so the validator sees the proposed value
                            // before it is stored in the row.
                            cv.OnValidate(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// this method listens to occurance of a change (attemp to change) on a row in any of the tables of the primary dataset.
        /// </summary>
        /// <param name="sender">the owner of the column subscribed (all should be the same as the data set)</param>
        /// <param name="e">the event arguments</param>
        private void OnRowChanging(object sender, DataRowChangeEventArgs e)
        {
            if (EnforceValidations)
            {
                RowValidator rv;
                foreach (ValidatorBase theValue in Rules.Validators)
                {
                    if (theValue is RowValidator)
                    {
                        rv = (RowValidator)theValue;
                        // Validators are matched by table, so every row validator of the table
                        // runs on each row change.
                        if (rv.Table == e.Row.Table)
                        {
                            rv.OnValidate(e);
                        }
                    }
                }
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// a method that decides which DataSet to use to use to bind 
        /// the entity properties to.
        /// </summary>
        [System.ComponentModel.Description("Set the Primary DataSet for Binding")]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

        public DataSet PrimaryDataSet
        {
            get
            {
                return primaryDataSet;
            }
            set
            {
                // Handlers must be removed from the old dataset's tables first; otherwise its
                // edits would still drive validation and dirty tracking, and reassigning the same
                // dataset would attach each handler twice.
                if (primaryDataSet != null)
                {
                    foreach (DataTable dt in primaryDataSet.Tables)
                    {
                        dt.ColumnChanged -= new DataColumnChangeEventHandler(OnColumnChanged);
                        dt.ColumnChanging -= new DataColumnChangeEventHandler(OnColumnChanging);
                        dt.RowChanging -= new DataRowChangeEventHandler(OnRowChanging);
                    }
                }
                // Setting null detaches all handlers and leaves the entity unbound.
                primaryDataSet = value;
                if (primaryDataSet != null)
                {
                    // Only tables present at assignment are hooked; tables added to the dataset
                    // afterwards get no validation or dirty tracking.
                    foreach (DataTable dt in primaryDataSet.Tables)
                    {
                        dt.ColumnChanged += new DataColumnChangeEventHandler(OnColumnChanged);
                        dt.ColumnChanging += new DataColumnChangeEventHandler(OnColumnChanging);
                        dt.RowChanging += new DataRowChangeEventHandler(OnRowChanging);
                    }
                }
            }
        }

        /// <summary>
        /// this method returns whether the Primary DataSet has changes in a boolean format
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool IsDirty
        {
            get
            {
                bool isDirty = false;
                isDirty = base.IsDirty;
                if (PrimaryDataSet != null)
                {
                    // The entity counts as dirty if either its own state or any row of the bound
                    // dataset has pending changes.
                    isDirty = isDirty || PrimaryDataSet.HasChanges();
                }
                return isDirty;
            }
        }
        #endregion

        /// <summary>
        /// this method returns whether the entity is dirty, the Primary DataSet satisfies its constraints
        /// and has no errors; a constraint violation raises the OnInValidated notification.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool IsValid
        {
            get
            {
                bool isValid = false;
                if (PrimaryDataSet == null)
                {
                    return base.IsDirty;
                }
                // The caller's EnforceConstraints setting is saved so the check below leaves it as
                // it was.
                bool enforceConstraints = PrimaryDataSet.EnforceConstraints;
                try
                {
                    // Switching EnforceConstraints on makes the dataset check all existing rows
                    // and throw ConstraintException on the first violation.
                    PrimaryDataSet.EnforceConstraints = true;
                    isValid = true;
                }
                catch (ConstraintException)
                {
                    // A constraint failure is reported through the notification and leaves isValid
                    // false instead of throwing to the caller.
                    OnInValidated(this, new EventArgs());
                }
                finally
                {
                    // Restored in finally so the original setting comes back whether or not the
                    // check threw.
                    PrimaryDataSet.EnforceConstraints = enforceConstraints;
                }
                // The constraint result alone is not enough: the entity's own dirty state and the
                // row and column errors of the dataset are also required.
                isValid = isValid && base.IsDirty && !PrimaryDataSet.HasErrors;
                return isValid;
            }
        }

        /// <summary>
        /// handler method called any time something changes the setting of the object (This time when a value is not correct)
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">a set of values containing more information about the event that has been fired</param>
        private void rulesColumnValidationAlert(object sender, ColumnValidationEventArgs e)
        {
            if (ColumnValidationAlert != null)
                ColumnValidationAlert(sender, e);
        }

        /// <summary>
        /// handler method called any time something changes the setting of the object
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">a set of values containing more information about the event that has been fired</param>
        private void rulesColumnValidationPrompt(object sender, ColumnValidationEventArgs e)
        {
            if (ColumnValidationPrompt != null)
                ColumnValidationPrompt(sender, e);
        }

        /// <summary>
        /// handler method called any time something changes the setting of the object (This time when a value has been rejected)
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">a set of values containing more information about the event that has been fired</param>
        private void rulesColumnRejected(object sender, ColumnValidationEventArgs e)
        {
            if (ColumnRejected != null)
                ColumnRejected(sender, e);
        }

        /// <summary>
        /// handler method called any time something changes the setting of the object (This time when a value has been fixed)
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">a set of values containing more information about the event that has been fired</param>
        private void rulesColumnFixed(object sender, ColumnValidationEventArgs e)
        {
            if (ColumnFixed != null)
                ColumnFixed(sender, e);
        }

        /// <summary>
        /// handler method called any time something changes the setting of the object (This time when a value is not correct)
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">a set of values containing more information about the event that has been fired</param>
        private void rulesRowValidationAlert(object sender, RowValidationEventArgs e)
        {
            if (RowValidationAlert != null)
                RowValidationAlert(sender, e);
        }

        /// <summary>
        /// handler method called any time something changes the setting of the object
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">a set of values containing more information about the event that has been fired</param>
        private void rulesRowValidationAPrompt(object sender, RowValidationEventArgs e)
        {
            if (RowValidationPrompt != null)
                RowValidationPrompt(sender, e);
        }

        /// <summary>
        /// handler method called any time something changes the setting of the object (This time when a value has been rejected)
        /// </summary>
        /// <param name="sender">the object that fired this event</param>
        /// <param name="e">a set of values containing more information about the event that has been fired</param>
        private void rulesRowValidationRejected(object sender, RowValidationEventArgs e)
        {
            if (RowValidationRejected != null)
                RowValidationRejected(sender, e);
        }

        /// <summary>
        /// this method calls the base and 
        /// in addition it sets the primary dataset to clean.
        /// this is usefull for the case of forcefull setting of the entity into clean state
        /// </summary>
        /// <param name="sender">the sender of the subscription</param>
        /// <param name="e">the event args</param>
        protected override void OnMadeClean(object sender, EventArgs e)
        {
            // The dataset is accepted before the base notification, so handlers of the clean
            // notification already see IsDirty as false for the dataset.
            if (PrimaryDataSet != null)
                PrimaryDataSet.AcceptChanges();
            base.OnMadeClean(sender, e);
        }
        [System.ComponentModel.Browsable(false)]
        public bool ContainsListCollection
        {
            get
            {
                bool returnResult = false;
                if (primaryDataSet != null)
                {
                    // Delegates to the bound dataset; with no dataset bound the entity reports
                    // that it holds no list collection.
                    returnResult = ((IListSource)primaryDataSet).ContainsListCollection;
                }
                return returnResult;
            }
        }
        /// <summary>
        /// Lets binding controls use the entity as a data source; returns null while no dataset is
        /// bound.
        /// </summary>
        public IList GetList()
        {
            IList returnResult = null;
            if (primaryDataSet != null)
            {
                returnResult = ((IListSource)primaryDataSet).GetList();
            }
            return returnResult;
        }

        public override void Clear()
        {
            // Dataset rows are removed before the base clears its own state.
            if (PrimaryDataSet != null)
                PrimaryDataSet.Clear();
            base.Clear();
        }
    }
}
