using System.Collections.ObjectModel;

namespace ZenlaDex.Data
{
    /// <summary>
    /// The broken rules of a rule manager; a rule is held once however often it is broken.
    /// </summary>
    public class BusinessRuleCollection : Collection<BusinessRule>
    {
        protected override void InsertItem(int index, BusinessRule item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }
}
