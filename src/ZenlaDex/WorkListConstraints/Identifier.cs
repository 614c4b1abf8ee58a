/*
 * Expression node that names a column or field and writes that name when the expression is
 * rendered to text.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace ZenlaDex.WorkListConstraints
{
    public class Identifier : Expression
    {
        public Identifier()
            : base()
        {
        }
        public Identifier(string name)
            : this()
        {
            Name = name;
        }

        [XmlAttribute]
        public string Name { get; set; }

        protected internal override void AppendTo(StringBuilder sb)
        {
            // An empty name writes "<empty Name>" and a null one writes "<null Name>", so neither
            // vanishes from the output.
            if (Name == String.Empty)
            {
                sb.Append("<empty Name>");
            }
            sb.Append(Name ?? "<null Name>");
        }
    }
}
