using System.Collections.ObjectModel;

namespace ZenlaDex.Data
{
    /// <summary>
    /// The validators registered with a rule manager, in registration order.
    /// </summary>
    public class ValidatorCollection : Collection<ValidatorBase>
    {
    }
}
