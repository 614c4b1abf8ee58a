using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.TextArea.FormViewer.Plugins.LayoutProperties;

namespace ZenlaDex.TextArea.FormViewer.Plugins.Factories
{
	/// <summary>
	/// Summary description for ColumnControlFactory.
	/// </summary>
	/// <remarks>
	/// <para>Attach this plugin factory to controls of type <see cref="ZenlaDex.TextArea.FormViewer.Controls.ColumnControl"/>.</para>
	/// </remarks>
	public class ColumnControlFactory : AbstractPluginFactory
	{
        #region FactoryMethods
        /// <summary>Attaches Plugins.</summary>
        /// <remarks>
        /// <para>This method instantiates and provides a control with <see cref="IWrapper"/>'s.
        /// The IOCContainer provides all instantiated plugins with their required Dependencies. (Dependency Injection)
        /// </para>
        /// <para>The created Wrapper attaches itself to the IOCContainer, and is detached if this Wrapper or his 
        /// Wrappers client is garbage collected. </para>
        /// <para>Note: This Method should only be called on AttachPlugins() of the Wrapper.</para>
        /// </remarks>
        /// <param name="wrapper">Plain control, to be wrapped.</param>
        public override void AttachPlugins(IWrapper wrapper)
        {
            // The plugin is created for its side effect of attaching itself to the wrapper; the
            // reference is not kept.
            new IndexLayoutPropertiesPlugin(wrapper);
        }
        #endregion
    }
}
