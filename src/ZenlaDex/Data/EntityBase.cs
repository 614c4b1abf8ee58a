using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenlaDex.Data
{
    /// <summary>
    /// Base of the entities: a component that tracks whether it has unsaved changes, raises
    /// MadeDirty and MadeClean when that changes, and holds the rule manager its validators are
    /// registered with. It implements IComponent itself rather than deriving from Component,
    /// because entities travel as XML and the XmlSerializer cannot handle Component's Site.
    /// </summary>
    public class EntityBase : IComponent
    {
        private ISite site;
        private bool isDirty;
        private RuleManager rules = new RuleManager();
        private bool enforceValidations = true;

        public EntityBase()
        {
        }

        public event EventHandler MadeDirty;
        public event EventHandler MadeClean;
        public event EventHandler InValidated;
        public event EventHandler Disposed;

        /// <summary>
        /// The designer site is not part of the entity's XML.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public ISite Site
        {
            get { return site; }
            set { site = value; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Leaves the container the entity was added to and raises Disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (site != null && site.Container != null)
                {
                    site.Container.Remove(this);
                }
                if (Disposed != null)
                {
                    Disposed(this, EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        protected RuleManager Rules
        {
            get { return rules; }
            set { rules = value; }
        }

        /// <summary>
        /// When false, registered validators are not run on edits.
        /// </summary>
        [Browsable(false)]
        protected bool EnforceValidations
        {
            get { return enforceValidations; }
            set { enforceValidations = value; }
        }

        [Browsable(false)]
        public virtual bool IsDirty
        {
            get { return isDirty; }
        }

        [Browsable(false)]
        public virtual bool IsValid
        {
            get { return rules.IsValid; }
        }

        protected virtual void OnMadeDirty(object sender, EventArgs e)
        {
            isDirty = true;
            if (MadeDirty != null)
            {
                MadeDirty(sender, e);
            }
        }

        protected virtual void OnMadeClean(object sender, EventArgs e)
        {
            isDirty = false;
            if (MadeClean != null)
            {
                MadeClean(sender, e);
            }
        }

        protected virtual void OnInValidated(object sender, EventArgs e)
        {
            if (InValidated != null)
            {
                InValidated(sender, e);
            }
        }

        /// <summary>
        /// Resets the entity to its initial, clean state.
        /// </summary>
        public virtual void Clear()
        {
            OnMadeClean(this, new EventArgs());
        }
    }
}
