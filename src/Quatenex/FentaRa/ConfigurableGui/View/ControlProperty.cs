/*
 * Holds one name, declared type and value for a control; the name and type are fixed when it is
 * built, while the value can be replaced later.
 */
using System;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.View
{
    /// <summary>
    /// A named, typed value to be set on a control.
    /// </summary>
    public class ControlProperty : IControlProperty
    {
        private string _name;
        private Type _type;
        private object _value;

        public ControlProperty(string name, Type type, object value)
        {
            _name = name;
            _type = type;
            _value = value;
        }

        public string Name
        {
            get { return _name; }
        }

        public object Value
        {
            get { return _value; }
            // Nothing here compares the new value with Type.
            set { _value = value; }
        }

        public Type Type
        {
            get { return _type; }
        }
    }
}
