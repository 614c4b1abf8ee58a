using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.View.Controls
{
    /// <summary>
    /// The wrapper of a single control (a definition that holds no other definitions).
    /// </summary>
    internal class ControlWrapper : AbstractWrapper
    {
        public ControlWrapper(IControlDefinition controlDefinition, IComposedWrapper parentWrapper, string containerId, object context)
            : base(controlDefinition, parentWrapper, containerId, context)
        {
        }
    }
}
