/*
 * Wraps a business entity and a rule manager inside a COM+ serviced component so that it can be
 * data-bound as a list source and report validity and dirty state. List-binding calls go straight
 * to the primary entity, and that entity's dirty and clean notifications are re-raised with this
 * component as sender. The rule manager's column and validity events are hooked when a manager is
 * attached and unhooked when it is replaced, then passed on to the component's own subscribers.
 * Load and Save throw unless a derived class overrides them, and OnSaving lets subscribers veto a
 * save by setting Cancel, which surfaces as an exception.
 */
using System;
using System.Collections;
using System.Data;
using System.EnterpriseServices;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenlaDex.EnterpriseServices
{
    public class ServicedBusinessBase : ServicedComponent, IComponent, IDisposable, IListSource
    {
        /// <summary>
        /// Backing store for Site; the component only holds it and never reads it itself.
        /// </summary>
        private ISite site;

        /// <summary>
        /// Backing delegate for the Disposed event, invoked as the last step of Dispose.
        /// </summary>
        EventHandler _disposedDelegate;

        /// <summary>
        /// Unhooks from the primary entity before the base dispose runs so the entity no longer
        /// calls back into a disposed component; Disposed is raised afterwards, and on both the
        /// disposing and finalizer paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (primaryEntity != null)
                {
                    // Removing a freshly created delegate works because delegate equality compares
                    // target and method, not instance.
                    primaryEntity.MadeDirty -= new EventHandler(onPrimaryEntityMadeDirty);
                    primaryEntity.MadeClean -= new EventHandler(onPrimaryEntityMadeClean);
                }
            }

            base.Dispose(disposing);
            if (_disposedDelegate != null)
            {
                _disposedDelegate(this, EventArgs.Empty);
            }
        }

        public event EventHandler Disposed
        {
            // Synchronized locks on this instance, so concurrent add and remove cannot lose a
            // subscriber.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _disposedDelegate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _disposedDelegate -= value; }
        }

        #region Constructor

        public ServicedBusinessBase()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The rules' column and validity events are wired here and move with the rules when
            // Rules is set. The rules raise no row events, so the Row* events never fire.
            connectRules(true);
        }
        #endregion

        #region properties
        public virtual ISite Site
        {
            get { return site; }
            set { site = value; }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// required method for Designer support - do not modify
        /// the contents of this method with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region data bind methods

        [Browsable(false)]
        public bool ContainsListCollection
        {
            // With no primary entity this reports false instead of failing; otherwise the entity
            // must implement IListSource or the cast throws.
            get
            {
                bool returnValue = false;

                if (primaryEntity != null)
                {
                    returnValue = ((IListSource)primaryEntity).ContainsListCollection;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Returns null when no primary entity is set, so binders see no list rather than an empty
        /// one.
        /// </summary>
        public IList GetList()
        {
            IList resultList = null;

            if (primaryEntity != null)
            {
                resultList = ((IListSource)primaryEntity).GetList();
            }

            return resultList;
        }

        #endregion

        #region data bind properties

        [Browsable(false)]
        protected ZenlaDex.Data.RuleManager Rules
        {
            get { return rules; }
            // Disconnecting before the assignment is needed so handlers come off the old manager;
            // connectRules returns early on null, so assigning null simply leaves no manager
            // hooked.
            set
            {
                connectRules(false);
                rules = value;
                connectRules(true);
            }
        }

        /// <summary>
        /// Initialised with the field so the constructor's connectRules(true) already has a manager
        /// to hook.
        /// </summary>
        ZenlaDex.Data.RuleManager rules = new ZenlaDex.Data.RuleManager();

        /// <summary>
        /// Pass true to subscribe to all six rule events and false to remove the same six; the two
        /// calls must stay symmetric or handlers leak onto a replaced manager.
        /// </summary>
        private void connectRules(bool connect)
        {
            if (rules == null)
            {
                return;
            }
            if (connect)
            {
                rules.ColumnValidationAlert += new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnValidationAlert);
                rules.ColumnValidationPrompt += new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnValidationPrompt);
                rules.ColumnRejected += new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnRejected);
                rules.ColumnFixed += new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnFixed);
                rules.Validated += new EventHandler(Rules_Validated);
                rules.Invalidated += new EventHandler(Rules_Invalidated);
            }
            else
            {
                rules.ColumnValidationAlert -= new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnValidationAlert);
                rules.ColumnValidationPrompt -= new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnValidationPrompt);
                rules.ColumnRejected -= new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnRejected);
                rules.ColumnFixed -= new ZenlaDex.Data.RuleManager.ColumnValidationEventHandler(rules_ColumnFixed);
                rules.Validated -= new EventHandler(Rules_Validated);
                rules.Invalidated -= new EventHandler(Rules_Invalidated);
            }
        }

        /// <summary>
        /// Allows for binding data to the state holder
        /// Also assists with validation and rules based logic
        /// </summary>
        [Browsable(true), System.ComponentModel.Description("set { the Primary Entity for Binding"), Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ZenlaDex.Data.EntityBase PrimaryEntity
        {
            get
            {
                return primaryEntity;
            }
            // Because the old handlers are always removed first, assigning the same entity again
            // leaves exactly one subscription, not two.
            set
            {
                // disconnect from old entity
                if (primaryEntity != null)
                {
                    primaryEntity.MadeDirty -= new EventHandler(onPrimaryEntityMadeDirty);
                    primaryEntity.MadeClean -= new EventHandler(onPrimaryEntityMadeClean);
                }

                // connect to new entity
                primaryEntity = value;

                if (primaryEntity != null)
                {
                    primaryEntity.MadeDirty += new EventHandler(onPrimaryEntityMadeDirty);
                    primaryEntity.MadeClean += new EventHandler(onPrimaryEntityMadeClean);
                }
            }
        }
        private ZenlaDex.Data.EntityBase primaryEntity;

        [Browsable(false)]
        public virtual bool IsValid
        {
            get
            {
                // Short-circuits, so PrimaryEntity is read only when the rules are valid; a null
                // Rules always throws, and a null entity throws only in that case.
                bool returnValue = this.Rules.IsValid && this.PrimaryEntity.IsValid;
                return returnValue;
            }
        }

        /// <summary>
        /// Public delegate fields rather than events, so outside code can invoke or overwrite them
        /// as well as subscribe.
        /// </summary>
        public EventHandler MadeDirty;
        public EventHandler MadeClean;
        
        [Browsable(false)]
        public virtual bool IsDirty
        {
            get
            {
                // Defaults to false when no entity is set, so a component with nothing bound never
                // reports changes.
                bool returnValue = false;
                // optimal, but exposes internals
                if (PrimaryEntity != null)
                {
                    returnValue = PrimaryEntity.IsDirty;
                }

                return returnValue;
            }
        }
        #endregion

        #region data bind methods
        public virtual int Load(Hashtable parameters)
        {
            // Derived classes must override; the base always throws InvalidOperationException.
            throw new System.InvalidOperationException("Load must be overridden");
        }

        // an object calls SAVING and passes sender of the event
        // so state holder (to call save) and the tranaction are passed to the business object
        public virtual int Save()
        {
            // Same contract as Load: the base implementation always throws.
            throw new System.InvalidOperationException("Save must be overridden");
        }

        public delegate void SavingEventHandler(object sender, ZenlaDex.Data.SavingEventArgs e);
        /// <summary>
        /// A plain delegate field like MadeDirty, raised only through OnSaving.
        /// </summary>
        public SavingEventHandler Saving;

        public virtual void Clear()
        {
            // Requires a primary entity; with none set this throws NullReferenceException.
            PrimaryEntity.Clear();
        }
        #endregion

        #region create events for the enitity
        /// <summary>
        /// Re-raises with this component as sender and a new EventArgs, so subscribers never see
        /// the entity or its original arguments.
        /// </summary>
        private void onPrimaryEntityMadeDirty(Object sender, EventArgs e)
        {
            if (this.MadeDirty != null)
            {
                MadeDirty(this, new EventArgs());
            }
        }

        private void onPrimaryEntityMadeClean(Object sender, EventArgs e)
        {
            if (this.MadeClean != null)
            {
                MadeClean(this, new EventArgs());
            }
        }

        /// <summary>
        /// All Saving handlers share one SavingEventArgs built around trans, and Cancel is read
        /// only after every handler has run, so a handler that sets Cancel turns the save into an
        /// InvalidOperationException unless a later handler clears it. With no subscribers it
        /// returns quietly.
        /// </summary>
        public void OnSaving(Object sender, IDbTransaction trans)
        {
            ZenlaDex.Data.SavingEventArgs savingArgs = new ZenlaDex.Data.SavingEventArgs(trans);
            if (Saving != null)
            {
                Saving(sender, savingArgs);

                if (savingArgs.Cancel)
                {
                    throw new System.InvalidOperationException("Linked object Save failed");
                }
            }
        }
        #endregion

        #region Create valid events offthe rules logic
        public EventHandler Validated;
        public event EventHandler Invalidated;

        /// <summary>
        /// Raised only if the combined check also passes: when the rules report valid but the
        /// entity is still invalid, Validated stays silent. The sender passed on is the rule
        /// manager, not this component.
        /// </summary>
        private void Rules_Validated(Object sender, EventArgs e)
        {
            if (this.IsValid)
            {
                if (Validated != null)
                {
                    Validated(sender, new EventArgs());
                }
            }
        }


        /// <summary>
        /// Mirror of Rules_Validated: fires only while IsValid is false, again forwarding the rule
        /// manager as sender.
        /// </summary>
        private void Rules_Invalidated(Object sender, EventArgs e)
        {
            if (!this.IsValid)
            {
                if (Invalidated != null)
                {
                    Invalidated(sender, new EventArgs());
                }
            }
        }
        #endregion

        #region Raise the column events for the Rules

        public event ZenlaDex.Data.RuleManager.ColumnValidationEventHandler ColumnValidationAlert;
        public event ZenlaDex.Data.RuleManager.ColumnValidationEventHandler ColumnValidationPrompt;
        public event ZenlaDex.Data.RuleManager.ColumnValidationEventHandler ColumnRejected;
        public event ZenlaDex.Data.RuleManager.ColumnValidationEventHandler ColumnFixed;

        /// <summary>
        /// The column forwarders pass sender and arguments unchanged, so subscribers see the rule
        /// manager as sender and any change they make to e is seen by the manager.
        /// </summary>
        private void rules_ColumnValidationAlert(Object sender, ZenlaDex.Data.ColumnValidationEventArgs e)
        {
            if (ColumnValidationAlert != null)
            {
                ColumnValidationAlert(sender, e);
            }
        }
        private void rules_ColumnValidationPrompt(Object sender, ZenlaDex.Data.ColumnValidationEventArgs e)
        {
            if (ColumnValidationPrompt != null)
            {
                ColumnValidationPrompt(sender, e);
            }
        }

        private void rules_ColumnRejected(Object sender, ZenlaDex.Data.ColumnValidationEventArgs e)
        {
            if (ColumnRejected != null)
            {
                ColumnRejected(sender, e);
            }
        }

        private void rules_ColumnFixed(Object sender, ZenlaDex.Data.ColumnValidationEventArgs e)
        {
            if (ColumnFixed != null)
            {
                ColumnFixed(sender, e);
            }
        }
        #endregion

        #region Raise the row events for the Rules

        public event ZenlaDex.Data.RuleManager.RowValidationEventHandler RowValidationAlert;
        public event ZenlaDex.Data.RuleManager.RowValidationEventHandler RowValidationPrompt;
        public event ZenlaDex.Data.RuleManager.RowValidationEventHandler RowValidationRejected;

        /// <summary>
        /// Forward sender and arguments unchanged, in the same way as the column forwarders.
        /// </summary>
        private void rules_RowValidationAlert(Object sender, ZenlaDex.Data.RowValidationEventArgs e)
        {
            if (RowValidationAlert != null)
            {
                RowValidationAlert(sender, e);
            }
        }
        private void rules_RowValidationAPrompt(Object sender, ZenlaDex.Data.RowValidationEventArgs e)
        {
            if (RowValidationPrompt != null)
            {
                RowValidationPrompt(sender, e);
            }
        }

        private void rules_RowValidationRejected(Object sender, ZenlaDex.Data.RowValidationEventArgs e)
        {
            if (RowValidationRejected != null)
            {
                RowValidationRejected(sender, e);
            }
        }
        #endregion
    }
}
