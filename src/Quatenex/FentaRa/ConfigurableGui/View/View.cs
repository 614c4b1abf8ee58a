using System;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.View
{
    /// <summary>
    /// A control definition that holds other control definitions (a form, a chapter, a column).
    /// </summary>
    public class View : ControlDefinition, IView
    {
        private IControlDefinitionCollection _controlDefinitions;

        public View(string id, string type, String componentFactoryName)
            : base(id, type, componentFactoryName)
        {
            _controlDefinitions = new ControlDefinitionCollection();
        }

        public IControlDefinitionCollection ControlDefinitions
        {
            get { return _controlDefinitions; }
        }
    }
}
