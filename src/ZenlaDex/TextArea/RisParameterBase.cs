
namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Base class that is used with the RisParameters class in order to store and
    /// retrieve values to and from the webservice.
    /// </summary>
    public abstract class RisParameterBase
    {
        /// <summary>
        /// Matches exactly and is case-sensitive. Only these seven spellings count as true; "TRUE"
        /// or "yes" give false. A null value throws rather than returning false.
        /// </summary>
        protected bool ParamValueIsTrueAsBoolean (string stringvalue)
        {
            return ((stringvalue.Equals("J")) ||
                    (stringvalue.Equals ("Y")) ||
                    (stringvalue.Equals ("1")) || 
                    (stringvalue.Equals ("j")) ||
                    (stringvalue.Equals ("y")) ||
                    (stringvalue.Equals ("True"))||
                    (stringvalue.Equals ("true"))) ;
        }
    }
}
