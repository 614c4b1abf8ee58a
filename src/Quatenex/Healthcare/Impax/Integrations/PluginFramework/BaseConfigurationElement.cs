using System;
using System.Collections;

namespace Quatenex.Healthcare.Impax.Integrations.PluginFramework
{

    /// <summary>
    /// Base configuration element 
    /// </summary>
	public class BaseConfigurationElement : IComparable
	{
	  
        /// <summary>
        /// Prefix for every log message from this class, so entries can be traced to the class and
        /// then the method named after it.
        /// </summary>
        private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.BaseConfigurationElement::";
		/// <summary>
		/// Holds only BaseConfigurationElement objects; Sort and CompareTo order them by name.
		/// </summary>
		protected ArrayList m_child_list;
		protected Hashtable m_attribute_list;
		private String m_name;
		private String m_value;
	  
        private IBaseLogger Log = Quatenex.Healthcare.Impax.Integrations.ViewerPlugin.ImpaxViewerPlugins.Log;
        /// <summary>
        /// True only while m_child_list is known to be in name order; every add clears it, so the
        /// next lookup sorts again.
        /// </summary>
        private bool isSorted = false;


        /// <summary>
        /// Base constructor 
        /// </summary>
        public BaseConfigurationElement(String name, String val)
		{
            Log.Debug(log_scope + "BaseConfigurationElement:  The constructor is called with parameters: name of " + name + " and value of " + val );
			m_child_list = new ArrayList();
			m_attribute_list = new Hashtable();
            // A null name or value is stored as an empty string, so Name, Value and CompareTo
            // never see null.
            if (name != null) 
                m_name = name;
            else
            {
                Log.Error(log_scope + "BaseConfigurationElement:  The constructor is called with name parameter of NULL. Setting it to be an empty string.");
                m_name = "";
            }
            if (val != null) 
                m_value = val;
            else
            {
                Log.Error(log_scope + "BaseConfigurationElement:  The constructor is called with val parameter of NULL. Setting it to be an empty string.");
                m_value = "";
            }
		}

        protected void InternalAdd(String name, String val)
		{
            // Hashtable.Add throws on a duplicate key, so a second attribute with the same name on
            // one element raises ArgumentException here.
            if (name != null && val != null)
                m_attribute_list.Add(name, val);
            else
            {
                if (name == null)
                    Log.Error(log_scope + "InternalAdd:  The method is called with name parameter of NULL. No action is taken.");
                if (val == null)
                    Log.Error(log_scope + "InternalAdd:  The method is called with val parameter of NULL. No action is taken.");
            }
            // Cleared even though attributes do not change child order; it only costs one extra
            // sort on the next lookup.
            isSorted = false;
        }

		// sort the element list: 
        protected void InternalSort()
		{
            // Sorting is skipped while the list is still in order, so repeated lookups without new
            // children cost no sort.
            if (!this.isSorted)
            {
                this.m_child_list.Sort();
                isSorted = true;
            }
        }

        // this one sorts the child list and recursively the lists of all the child nodes
        protected void Sort()
        {
            this.InternalSort();
            foreach (BaseConfigurationElement element in this.m_child_list)
            {
                element.Sort();
            }
        }

        protected void Add(BaseConfigurationElement element)
		{
            // A null child is logged and dropped, but the list is still marked unsorted.
            if (element != null) 
			    m_child_list.Add(element);
            else
            {
                Log.Error(log_scope + "Add:  The method is called with element parameter of NULL. No action is taken.");
            }
            this.isSorted = false;
		}

		
		/// <summary>
		/// Gets the name of the Configuration Element
		/// </summary>
		public String Name
		{
			get
			{
				return m_name;
			}
		}
		/// <summary>
		/// Gets the value of the Configuration Element; not all elements have this.
		/// </summary>
		public String Value
		{
			get
			{
				return m_value;
			}
		}

	
		/// <summary>
		/// Retrieves an attribute element of the configuration element
		/// </summary>
		/// <param name="attribute_name">The attribute name to find</param>
		/// <returns>A string containing the value for the attribute, or null if attribute_name
		///is not found.</returns>
		public String GetAttribute(String attribute_name)
		{
			return (String) m_attribute_list[attribute_name];
		}
	
		/// <summary>
		/// Retrieves an attribute element of the configuration element
		/// </summary>
		/// <param name="attribute_name">The attribute name to find</param>
		/// <param name="defaultResult">The default result to return if the attribute is not found.</param>
		/// <returns>A string containing the value for the attribute, or defaultResult if attribute_name
		///is not found.</returns>
		public String GetAttribute(String attribute_name, String defaultResult) {
			// A missing attribute and a null entry both give defaultResult; an empty-string value
			// is returned as it is.
			String result = (String)m_attribute_list[attribute_name];
			if (result == null) {
				return defaultResult;
			}
			return result;
		}
	  
	  #region IComparable Members
    /// <summary>
    /// The compare method, uses the name variable to compare two objects of the class
    /// </summary>
	  public virtual int CompareTo(Object obj) 
	  {
		  // Accepting a string lets BinarySearch in GetChildren compare stored elements directly
		  // against the name being looked up.
		  if(obj is BaseConfigurationElement) 
		  {
			  // Uses culture-sensitive String.CompareTo, while GetChildren widens a match using
			  // ordinal !=; both agree on which names are equal.
			  return m_name.CompareTo(((BaseConfigurationElement)obj).m_name);
		  }
		  else if(obj is String) 
		  {
			  return m_name.CompareTo((String)obj);
		  }
		  else 
		  {
            Log.Error(log_scope + "CompareTo:  The method is called with obj parameter of unsupported type. The supported types are string and BaseConfigurationElement.");
			  // Any other type throws, so the child list must only hold configuration elements.
			  throw new ArgumentException("object is not a BaseConfigurationElement or "
				  + "string");
		  }
	  }

	  #endregion
    }
	
	/// <summary>
	/// Class to hold information retrieved from the XML file describing the plugin.
	/// </summary>
	public class ConfigurationElement : BaseConfigurationElement, IConfigurationElement {
      
        private const string log_scope = "Quatenex.Healthcare.Impax.Integrations.PluginFramework.ConfigurationElement::";
        /// <summary>
        /// The extension that declared this element; may be null, which is logged but kept.
        /// </summary>
        private IExtension m_parent;
	    private IBaseLogger Log = Quatenex.Healthcare.Impax.Integrations.ViewerPlugin.ImpaxViewerPlugins.Log;

        /// <summary>
        /// Constructs a configuration element object to hold the information
        /// </summary>
        public ConfigurationElement(string name, string val, IExtension parent)
			: base(name, val) 
		{
            Log.Debug(log_scope + "ConfigurationElement: Constructor is called with name parameter of "+name +" , and val parameter of "+val);
            if (parent == null)
            {
                Log.Info(log_scope + "ConfigurationElement: Constructor is called with parent parameter of NULL.");
            }
		    m_parent = parent;
        }

        /// <summary>
        /// Adds a configuration element as child of this element
        /// </summary>
        public void Add(String name, String val)
		{
            Log.Debug(log_scope + "Add: called with name parameter of "+name+" ,and val parameter of "+val);
            InternalAdd(name, val);
		}

        /// <summary>
        /// Adds a configuration element as child of this element
        /// </summary>
        public void Add(IConfigurationElement element)
		{
            // The cast throws InvalidCastException for an IConfigurationElement that does not
            // derive from BaseConfigurationElement.
            if (element != null)
                Add((BaseConfigurationElement)element);
            else
            {
                Log.Error(log_scope + "ConfigurationElement: called with element parameter of NULL.");
            }
		} 

        /// <summary>
        /// Gets all the children of an element.
        /// </summary>
        /// <returns>Returns an array of the children of the IConfigurationElement, or an empty
        /// array if there are no children.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public IConfigurationElement[] GetChildren() 
		{
			// Returns the children in their current order, which is name order only if a named
			// lookup has already sorted them.
			return ((IConfigurationElement[]) m_child_list.ToArray(typeof(IConfigurationElement)));
		}

        /// <summary>
        /// Gets all the children of an element with name equal to configurationName.
        /// </summary>
        /// <param name="configurationName">The name of the children to find</param>
        /// <returns>Returns an array of the children of the IConfigurationElement with name the same as configurationName, or an empty
        /// array if there are no such children.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public IConfigurationElement[] GetChildren(string configurationName) 
		{
            Log.Debug(log_scope + "GetChildren:: The method is called with configurationName parameter of "+ configurationName);
            // BinarySearch needs the list sorted by name first; without this the result is
            // undefined.
            this.InternalSort();
            //Returns the index of an element in a sorted array
			int indexOfOneMatch = m_child_list.BinarySearch(configurationName);

			// check if there is a match 
            if (indexOfOneMatch < 0)
            {
                Log.Error(log_scope + "GetChildren::configurationName parameter of " + configurationName + " doesn't exist in the array!");
                return new IConfigurationElement[0];
            }
            int startIndex = indexOfOneMatch;
            // Walk left while the previous entry has the same name, to find the first match.
            while (startIndex > 0)
            {
                if (((BaseConfigurationElement)this.m_child_list[startIndex - 1]).Name != configurationName)
                    break; //break out of the loop
                else
                    startIndex--;
            }

            int endIndex = indexOfOneMatch;
            // Walk right while the next entry has the same name, to find the last match.
            while (endIndex < (m_child_list.Count - 1))
            {
                if (((BaseConfigurationElement)this.m_child_list[endIndex + 1]).Name != configurationName)
                    break; //break out of the loop
                else
                    endIndex++;
            }
            // Example: matches at indexes 2 to 4 give 4 - 2 + 1 = 3 elements copied.
            int numCopiedElements = (endIndex - startIndex + 1);
            IConfigurationElement[] elementsCopied = new IConfigurationElement[numCopiedElements];
            m_child_list.CopyTo(startIndex, elementsCopied, 0, numCopiedElements);
            
            return elementsCopied;
        }

        /// <summary>
        /// Gets the IExtension that declared this element, if no parent(a root element of nested 
        /// configuration elments) returns null.
        /// </summary>
        public IExtension DeclaringExtension
        {
            get
            {
               
                    return m_parent;
                
            }
        }
	}
}
