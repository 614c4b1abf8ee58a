/*
 * Keeps the control definitions of a configurable view in insertion order and finds one by its id.
 * Each ControlDefinition holds an id, a type string and a component factory name fixed at
 * construction, plus its own property collection, which SetProperty adds to or updates.
 */
using System;
using System.Collections;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;

namespace Quatenex.FentaRa.ConfigurableGui.View
{
    /// <summary>
    /// Plain list of control definitions, looked up by their id string.
    /// </summary>
    public class ControlDefinitionCollection : CollectionBase, IControlDefinitionCollection
    {
        /// <summary>
        /// Returns the first definition whose Id equals the argument exactly, or null. Duplicate
        /// ids are allowed, and later ones cannot be reached through this lookup.
        /// </summary>
        public IControlDefinition this[String id]
        {
            get
            {
                // A null id matches no item, so the lookup returns null.
                foreach (ControlDefinition item in this.InnerList)
                {
                    if (item.Id.Equals(id))
                    {
                        return item;
                    }
                }

                return null;
            }
        }

        public void Add(IControlDefinition controlDefinition)
        {
            // Writes straight to InnerList, so CollectionBase's OnInsert and OnValidate hooks do
            // not run and duplicates are accepted.
            this.InnerList.Add(controlDefinition);
        }

        public void Remove(IControlDefinition controlDefinition)
        {
            // Removes only the first matching entry; one not in the list is ignored.
            this.InnerList.Remove(controlDefinition);
        }

    }

    public class ControlDefinition : IControlDefinition
    {
        string _id;
        string _type;
        IControlPropertyCollection _controlProperties;
        String _componentFactoryName;

        public ControlDefinition(string id, string type, String componentFactoryName)
        {
            _id = id;
            _type = type;
            _componentFactoryName = componentFactoryName;

            _controlProperties = new ControlPropertyCollection();
        }

        public string Id
        {
            get { return _id; }
        }

        public string Type
        {
            get { return _type; }
        }

        public IControlPropertyCollection ControlProperties
        {
            get { return _controlProperties; }
        }

        public String ComponentFactoryName
        {
            get { return _componentFactoryName; }
        }

        public void SetProperty(String propertyName, System.Type parameterType, Object value)
        {
            // An unknown name adds a new property with the given type and value; a known one only
            // gets the new value and keeps its original type, so parameterType is not used then.
            IControlProperty controlProperty = ControlProperties[propertyName];

            if (controlProperty == null)
            {
                ControlProperties.Add(propertyName, parameterType, value);
            }
            else
            {
                controlProperty.Value = value;
            }
        }

    }
}
