/*
 * Expression node for a numeric constant, rendered as culture-independent text.
 */
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZenlaDex.WorkListConstraints
{
    public class Literal : Expression
    {
        public Literal()
            : base()
        {
        }
        public Literal(double value)
            : base()
        {
            Val = value;
        }

        [XmlAttribute]
        public double Val { get; set; }

        protected internal override void AppendTo(StringBuilder sb)
        {
            // The invariant culture keeps '.' as the decimal separator in every locale; "g"
            // renders 2.5 as "2.5" and 1e20 as "1E+20".
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:g}", Val);
        }
    }
}
