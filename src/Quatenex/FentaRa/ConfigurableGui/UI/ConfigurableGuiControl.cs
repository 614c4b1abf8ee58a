using System;
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.UI
{
    /// <summary>
    /// Shows a view as a form: builds the wrappers of the view, sets their properties and lays
    /// them out. Subclasses hook in before and after the first layout and give the context that the
    /// component factories receive.
    /// </summary>
    public class ConfigurableGuiControl : UserControl
    {
        protected IComposedWrapper _outerWrapper;
        protected IView _view;
        protected string _id;

        public ConfigurableGuiControl()
        {
            _id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Handed to every component factory of the form.
        /// </summary>
        protected virtual object Context
        {
            get { return null; }
        }

        /// <summary>
        /// Replaces the form shown by the form of the view.
        /// </summary>
        public void ShowForm(IView view)
        {
            if (_outerWrapper != null)
            {
                Controls.Remove(_outerWrapper.WrapperControl);
            }
            _view = view;
            _outerWrapper = (IComposedWrapper)WrapperFactory.Create(view, null, _id, Context);
            // The form takes the control's width (and follows it, OnResize); its layout gives it on to the columns and rows.
            _outerWrapper.PreferredWidth = Width;
            _outerWrapper.SetProperties();
            _outerWrapper.CancelLayouting();
            Controls.Add(_outerWrapper.WrapperControl);
            OnBeforeFormLayouting();
            _outerWrapper.RecalculateLayout();
            _outerWrapper.ContinueLayouting();
            OnAfterFormLayouting();
        }

        /// <summary>
        /// Removes the form shown, leaving the control empty.
        /// </summary>
        public void ClearForm()
        {
            if (_outerWrapper != null)
            {
                Controls.Remove(_outerWrapper.WrapperControl);
            }
            _outerWrapper = null;
            _view = null;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_outerWrapper != null)
            {
                _outerWrapper.PreferredWidth = Width;
            }
        }

        protected virtual void OnBeforeFormLayouting()
        {
        }

        protected virtual void OnAfterFormLayouting()
        {
        }
    }
}
