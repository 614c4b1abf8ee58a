using System;
using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.View
{
    /// <summary>
    /// The properties of a control definition, in the order they were added, looked up by name.
    /// </summary>
    public class ControlPropertyCollection : CollectionBase, IControlPropertyCollection
    {
        /// <summary>
        /// Returns the first property with the name, or null.
        /// </summary>
        public IControlProperty this[string name]
        {
            get
            {
                foreach (IControlProperty item in this.InnerList)
                {
                    if (item.Name.Equals(name))
                    {
                        return item;
                    }
                }

                return null;
            }
        }

        public void Add(IControlProperty controlProperty)
        {
            this.InnerList.Add(controlProperty);
        }

        public void Add(string name, Type parameterType, object value)
        {
            this.InnerList.Add(new ControlProperty(name, parameterType, value));
        }
    }
}
