using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.Core
{
    /// <summary>
    /// The child wrappers of a composed wrapper, in the order they were added.
    /// </summary>
    public class WrapperCollection : CollectionBase, IWrapperCollection
    {
        /// <summary>
        /// Returns the wrapper with the id, or null.
        /// </summary>
        public IWrapper this[string id]
        {
            get
            {
                foreach (IWrapper wrapper in this.InnerList)
                {
                    if (wrapper.Id == id)
                    {
                        return wrapper;
                    }
                }
                return null;
            }
        }

        public void Add(IWrapper wrapper)
        {
            this.InnerList.Add(wrapper);
        }

        public void Remove(IWrapper wrapper)
        {
            this.InnerList.Remove(wrapper);
        }
    }
}
