/*
 * Supplies the configurable GUI with per-wrapper components: a layout manager, a member handler, a
 * control and a plugin factory. The abstract base shares layout manager and member handler
 * creation and leaves the control and plugin factory to subclasses. The value-specified factory
 * pairs a name-value control with its plugin factory, while the outer factory builds a column
 * layout around an empty control.
 */
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
    public abstract class BaseControlComponentFactory : IComponentFactory
    {
        #region abstract methods
        public abstract System.Windows.Forms.Control CreateControl(IWrapper wrapper, object context);
        public abstract Quatenex.FentaRa.ConfigurableGui.Core.AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context);
        #endregion abstract methods
        public Quatenex.FentaRa.ConfigurableGui.LayoutManager.AbstractLayoutManager CreateLayoutManager(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper, object context)
        {
            // The context must be a boxed bool; a null context throws NullReferenceException on
            // unboxing, and any other type throws InvalidCastException.
            bool isPatientInfo = (bool)context;
            // True selects the patient-info layout manager, false the general control layout
            // manager.
            if (isPatientInfo)
            {
                return new ZenlaDex.TextArea.FormViewer.LayoutManager.PatientInfoControlLM(wrapper);
            }
            else
            {           
                return new ZenlaDex.TextArea.FormViewer.LayoutManager.ControlLayoutManager( wrapper );            
            }
        }

		public Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces.IMemberHandler CreateMemberHandler(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper, object context)
		{
			// Each call returns whatever the member handler factory creates; the wrapper and
			// context are not used.
			return MemberHandlerFactory.Create();
		}
	}

    public class ValueSpecifiedComponentFactory : BaseControlComponentFactory
	{
        public override Quatenex.FentaRa.ConfigurableGui.Core.AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
        {
            return new ZenlaDex.TextArea.FormViewer.Plugins.Factories.ValueSpecifiedPluginFactory();
        }
        public override System.Windows.Forms.Control CreateControl(IWrapper wrapper, object context)
        {
            return new ZenlaDex.TextArea.FormViewer.Controls.NameValueControl();
        }
    }


    public class OuterComponentFactory : IComponentFactory
	{
        public Quatenex.FentaRa.ConfigurableGui.LayoutManager.AbstractLayoutManager CreateLayoutManager(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper, object context)
        {
			// The context argument is ignored here, so outer wrappers always get a column layout.
			return new ZenlaDex.TextArea.FormViewer.LayoutManager.ColumnLM( wrapper );            
        }

		public Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces.IMemberHandler CreateMemberHandler(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper, object context)
		{
			return MemberHandlerFactory.Create();
		}

		public System.Windows.Forms.Control CreateControl(Quatenex.FentaRa.ConfigurableGui.Core.Interfaces.IWrapper wrapper, object context)
		{
			// Outer wrappers get an empty placeholder control.
			return new EmptyControl();
		}

		// Den PluginFactory nie abfragen!
		public Quatenex.FentaRa.ConfigurableGui.Core.AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
		{
			return new ZenlaDex.TextArea.FormViewer.Plugins.Factories.OuterWrapperPluginFactory();
		}
	}
}
