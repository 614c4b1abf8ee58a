/*
 * Builds and keeps a tree of wrappers for a view. For each control definition of the view, the
 * constructor creates a child wrapper through WrapperFactory and puts its wrapper control inside
 * this wrapper's wrapped control. AddChildWrapper and RemoveChildWrapper change the wrapper list,
 * the control tree and the view's definitions together. SetProperties goes from this wrapper to
 * its children, and Reset goes from the children to this wrapper.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.View.Controls
{
    /// <summary>
    /// The wrapper of a view: its wrapped control holds the wrapper controls of the view's
    /// children, which its layout manager places. Children added or removed later are added to or
    /// removed from the view as well, so the view always describes what is shown.
    /// </summary>
    internal class ComposedWrapper : AbstractWrapper, IComposedWrapper
    {
        private WrapperCollection _childWrappers = new WrapperCollection();
        private IView _view;

        public ComposedWrapper(IView view, IComposedWrapper parentWrapper, string containerId, object context)
            : base(view, parentWrapper, containerId, context)
        {
            _view = view;
            // The wrapped control is the children's work area: it takes the size the layout gives the wrapper.
            WrappedControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // These definitions are already in the view, so they are attached without being added
            // to it again. That is why the constructor calls AttachChildWrapper and not
            // AddChildWrapper.
            foreach (IControlDefinition childDefinition in view.ControlDefinitions)
            {
                AttachChildWrapper(WrapperFactory.Create(childDefinition, this, containerId, context));
            }
        }

        public IWrapperCollection ChildWrappers
        {
            get { return _childWrappers; }
        }

        public IView View
        {
            get { return _view; }
        }

        public void AddChildWrapper(IWrapper childWrapper)
        {
            // An uninitialized wrapper is initialized before it is attached; an initialized one is
            // attached as is.
            if (!childWrapper.Initialized)
            {
                childWrapper.Initialize();
            }
            AttachChildWrapper(childWrapper);
            _view.ControlDefinitions.Add(childWrapper.ControlDefinition);
        }

        public void RemoveChildWrapper(IWrapper childWrapper)
        {
            _childWrappers.Remove(childWrapper);
            // A wrapper control with no parent is only dropped from the list and from the view.
            if (childWrapper.WrapperControl.Parent != null)
            {
                childWrapper.WrapperControl.Parent.Controls.Remove(childWrapper.WrapperControl);
            }
            _view.ControlDefinitions.Remove(childWrapper.ControlDefinition);
        }

        /// <summary>
        /// Checks this wrapper's id, then each child in order, descending into a composed child
        /// before moving to the next sibling; the first match wins. Example: A holds B and B holds
        /// C; A.FindWrapperWithId("C", false) returns null, and with true it returns C.
        /// </summary>
        public IWrapper FindWrapperWithId(string id, bool recursive)
        {
            if (this.Id == id)
            {
                return this;
            }
            foreach (IWrapper childWrapper in _childWrappers)
            {
                if (childWrapper.Id == id)
                {
                    return childWrapper;
                }
                IComposedWrapper composedChild = childWrapper as IComposedWrapper;
                if (recursive && composedChild != null)
                {
                    IWrapper found = composedChild.FindWrapperWithId(id, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public override void SetProperties()
        {
            base.SetProperties();
            foreach (IWrapper childWrapper in _childWrappers)
            {
                childWrapper.SetProperties();
            }
        }

        public override void Reset(bool disposeInnerControl)
        {
            // Children are reset before this wrapper, the reverse of the order in SetProperties.
            foreach (IWrapper childWrapper in _childWrappers)
            {
                childWrapper.Reset(disposeInnerControl);
            }
            base.Reset(disposeInnerControl);
        }

        private void AttachChildWrapper(IWrapper childWrapper)
        {
            // ParentWrapper is set only on AbstractWrapper instances; other IWrapper
            // implementations are attached without it.
            AbstractWrapper abstractChild = childWrapper as AbstractWrapper;
            if (abstractChild != null)
            {
                abstractChild.ParentWrapper = this;
            }
            _childWrappers.Add(childWrapper);
            this.WrappedControl.Controls.Add(childWrapper.WrapperControl);
        }
    }
}
