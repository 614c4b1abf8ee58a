using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.View.Controls;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
    /// <summary>
    /// Builds the wrapper of a control definition: a composed wrapper (with the wrappers of its
    /// children) for a view, a plain wrapper for any other definition. The wrapper comes back
    /// initialized; its properties are not set yet.
    /// </summary>
    public class WrapperFactory
    {
        private WrapperFactory()
        {
        }

        public static IWrapper Create(IControlDefinition controlDefinition, IComposedWrapper parentWrapper, string containerId, object context)
        {
            IWrapper wrapper;
            IView view = controlDefinition as IView;
            if (view != null)
            {
                wrapper = new ComposedWrapper(view, parentWrapper, containerId, context);
            }
            else
            {
                wrapper = new ControlWrapper(controlDefinition, parentWrapper, containerId, context);
            }
            wrapper.Initialize();
            return wrapper;
        }
    }
}
