/*
 * A base view for the text area that holds a model and a controller and offers overridable hooks
 * for attaching a model and embedding child views.
 */
using System.Diagnostics;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{   
    public class TextAreaBaseView : BaseComponentView, IView, IControllerUser
    {
        protected IModel m_Model;
        protected TextAreaBaseController m_Controller;
    
        public virtual IModel Model
        {
            [DebuggerStepThrough]
            get { return m_Model; }
            [DebuggerStepThrough]
            set
            {
                m_Model = value;
                // The hook runs after the field is set, so overrides already see the new model.
                OnModelAttached();
            }
        }

        public virtual bool EmbedChildView(string childViewId, Control childView)
        {
            // By default no child view is embedded; views that can embed one override this method.
            return false;
        }

        protected virtual void OnControllerAttached()
        {
        }

        protected virtual void OnModelAttached()
        {
        }

        public override void ShutDown()
        {
            // The references are cleared before the base shutdown runs.
            this.m_Controller = null;
            this.m_Model = null;
            base.ShutDown();
        }

        #region IView Members

        bool IView.Initialize()
        {
            return Initialize();
        }

        void IView.ShutDown()
        {
            this.ShutDown();
        }

        #endregion    
    }
}
