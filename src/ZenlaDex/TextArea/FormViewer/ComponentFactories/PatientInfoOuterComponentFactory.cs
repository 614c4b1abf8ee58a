/*
 * Component factory for the outer patient-info container. It supplies a DockLeftLM layout manager
 * bound to the wrapper, a member handler from MemberHandlerFactory, an EmptyControl as the visible
 * control and an OuterWrapperPluginFactory for plugins. No method uses the context, and only the
 * layout manager uses the wrapper.
 */
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.LayoutManager;
using Quatenex.FentaRa.ConfigurableGui.MemberHandler.Interfaces;
using ZenlaDex.TextArea.FormViewer.LayoutManager;
using ZenlaDex.TextArea.FormViewer.Plugins.Factories;
using Control = System.Windows.Forms.Control;

namespace ZenlaDex.TextArea.FormViewer.ComponentFactories
{
	public class PatientInfoOuterComponentFactory : IComponentFactory
	{
		#region Interface IComponentFactory

		public AbstractLayoutManager CreateLayoutManager(IWrapper wrapper, object context)
		{
			return new DockLeftLM(wrapper);
		}

		public IMemberHandler CreateMemberHandler(IWrapper wrapper, object context)
		{
			return MemberHandlerFactory.Create();
		}

		public Control CreateControl(IWrapper wrapper, object context)
		{
			return new EmptyControl();
		}

		public AbstractPluginFactory CreatePluginFactory(IWrapper wrapper, object context)
		{
			return new OuterWrapperPluginFactory();
		}

		#endregion

	}
}
