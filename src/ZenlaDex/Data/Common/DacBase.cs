using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZenlaDex.Data.Common
{
    /// <summary>
    /// Base of the data-access classes (SQL and directory): a component that fills an entity from
    /// named parameters. A data-access class that fills entities overrides Fill.
    /// </summary>
    public class DacBase : Component
    {
        public virtual int Fill(EntityBase entity, ListDictionary parameters)
        {
            throw new InvalidOperationException("Fill must be overridden");
        }
    }
}
