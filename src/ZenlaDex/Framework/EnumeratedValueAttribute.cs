/*
 * Builds shared lists of the worklist attributes whose values can be chosen from enumerated lists,
 * using the available columns held by StaticDataCache. GetAllAttributes fills the main list once.
 * While it reads, it subscribes a handler so the cache can fetch the columns from the
 * AdminConfigService web service. Rows with the same class and name are merged through
 * GetPreferred. FinderFavouriteAttributes and EditableValueAttributes filter that list and keep
 * their own results, and GetAttribute searches it. Each list is built on first use and returned as
 * it is after that.
 */
using System; 
using System.Collections; 
using System.Linq;
using ZenlaDex.WorkListConstraints; 
using ZenlaDex.Pacs.Data; 
using ZenlaDex.LanguageResources; 
using System.Data; 
using ZenlaDex.Pacs.Framework;
using StaticDataCache = ZenlaDex.Pacs.Framework.StaticDataCache; 
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.Framework
{ 
    public class EnumeratedValueAttribute 
    {

        /// <summary>
        /// Private, so instances come only from GetAllAttributes.
        /// </summary>
        private EnumeratedValueAttribute(string attrClass, string attrName, string displayValue, InputType inputType, string dataFormat)
        {
            AttrClass = attrClass;
            AttrName = attrName; 
            DisplayValue = displayValue;
            InputType = inputType;
            DataFormat = dataFormat;
        }

        /// <summary>
        /// Name of browser class ("SWIWorkList" or "COMMONPATIENT") 
        /// </summary>
        public string AttrClass { get; private set; }

        /// <summary>
        /// Name of attribute to be replaced.
        /// </summary>
        public string AttrName { get; private set; }

        /// <summary>
        /// Text to be displayed in control.
        /// </summary>
        public string DisplayValue { get; private set; }

        /// <summary>
        /// Input type for this attribute.
        /// </summary>
        public InputType InputType { get; private set; }

        /// <summary>
        /// Time/DateTime-Format 
        /// </summary>
        public string DataFormat { get; private set; }

        #region Object overrides

        /// <summary>
        /// Equality compares class and name only, so two rows for one attribute with different
        /// input types are equal. This lets IndexOf in GetAllAttributes find duplicates.
        /// </summary>
        public override bool Equals(object other)
        {
            EnumeratedValueAttribute otherValue = other as EnumeratedValueAttribute; 
            return otherValue != null && otherValue.AttrClass.Equals(AttrClass) && otherValue.AttrName.Equals(AttrName);
        }

        /// <summary>
        /// Uses only the name, which keeps it consistent with Equals because equal objects share a
        /// name. A null name hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (AttrName != null)
                return AttrName.GetHashCode(); 
            else 
                return 0; 
        }

        #endregion
#region Private Member Variables 

        /// <summary>
        /// Lazily built lists shared by all callers. A null value means the list has not been
        /// built.
        /// </summary>
        private static ArrayList allAttributes;       
        private static ArrayList finderFavouriteAttributes; 
        private static ArrayList editableValueAttributes; 
        /// <summary>
        /// Added to the cache only while GetAllAttributes reads the columns. By default it is
        /// StaticDataCache_getUpdatedData.
        /// </summary>
        private static StaticDataCache.GetUpdatedDataHandler getUpdatedDataDelegate
            = new StaticDataCache.GetUpdatedDataHandler(StaticDataCache_getUpdatedData); 

#endregion

        /// <summary>
        /// Replaces the handler. It must be set before the first read, because the list is built
        /// only once.
        /// </summary>
        public static StaticDataCache.GetUpdatedDataHandler GetUpdatedDataDelegate
        {
            set { getUpdatedDataDelegate = value;  }
        }

        /// <summary> 
        /// Get all attributes for which enumerated values can be defined. 
        /// </summary> 
        private static ArrayList GetAllAttributes()
        {
            if (allAttributes != null)
                return allAttributes; 

            // The list is assigned before the read. If GetData throws, the catch resets it to null
            // so the next call retries instead of returning an empty list.
            allAttributes = new ArrayList();
            
            // Subscribing only around GetData lets the cache ask this class for updated columns
            // during this read. The finally block removes the handler even when the read fails.
            StaticDataCache.Instance.OnGetUpdatedData += getUpdatedDataDelegate;
            object refClass;
            try
            {
                refClass = StaticDataCache.Instance.GetData(StaticDataTypes.AvailableColumns);
            }
            catch
            {
                allAttributes = null;
                throw;
            }
            finally
            {
                StaticDataCache.Instance.OnGetUpdatedData -= getUpdatedDataDelegate;
            }
            
            AvailableColumnsData availableColumnsData = refClass as AvailableColumnsData; 

            // If the cache returns null or another type, the empty list stays cached.
            if (availableColumnsData == null)
                return allAttributes; 

            foreach (AvailableColumnsData.AvailableColumnsRow row in availableColumnsData.AvailableColumns)
            {
                // A row needs a class, a name and an input type. It is skipped when
                // AttributeSearchable is "F" in any letter case: "f" excludes the row, while "T"
                // or "" keeps it.
                if (!row.IsAttributeClassNull() 
                    && !row.IsAttributeNameNull() 
                    && !row.IsAttributeInputTypeNull()                    
                    && String.Compare(row.AttributeSearchable, "F", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    InputType inputType = (InputType) row.AttributeInputType; 
                    // Only rows whose input type is an enumerated combo box or a finder favourite
                    // become attributes.
                    if (inputType.IsEnumeratedValueComboBox() || inputType.IsFinderFavourite())
                    {
                        EnumeratedValueAttribute attr = new EnumeratedValueAttribute(row.AttributeClass, row.AttributeName,
                                                                                     LR.GetString(row.AttributeMessageIdentifier), inputType,
                                                                                     row.AttributeDataFormat);
                        // IndexOf uses Equals, so for a row with an existing class and name,
                        // GetPreferred picks which of the two stays at that position.
                        int attrIndex = allAttributes.IndexOf(attr);

                        if (attrIndex == -1)
                        {
                            allAttributes.Add(attr);
                        }
                        else
                        {
                            allAttributes[attrIndex] = GetPreferred(attr, (EnumeratedValueAttribute)allAttributes[attrIndex]);
                        }
                    }
                }
            }

            return allAttributes; 
        }

        /// <summary>
        /// The finder favourites from the full list, kept in its order and built once on first
        /// read.
        /// </summary>
        public static ArrayList FinderFavouriteAttributes
        {
            get
            {
                if (finderFavouriteAttributes != null)
                    return finderFavouriteAttributes;

                finderFavouriteAttributes = new ArrayList();

                foreach (EnumeratedValueAttribute attr in (from EnumeratedValueAttribute attr in GetAllAttributes()
                                                           where attr.InputType.IsFinderFavourite()
                                                           select attr))
                {
                    finderFavouriteAttributes.Add(attr);
                }
                
                return finderFavouriteAttributes; 
            }
        }

        /// <summary>
        /// The attributes whose type is a finder favourite or Age, built once on first read.
        /// </summary>
        public static ArrayList EditableValueAttributes
        {
            get
            {
                if (editableValueAttributes != null)
                    return editableValueAttributes;

                editableValueAttributes = new ArrayList();

                foreach (EnumeratedValueAttribute attr in GetAllAttributes())
                {
                    // Display values from finder favourites, as well as age.
                    if (attr.InputType.IsFinderFavourite() || attr.InputType == InputType.Age)
                        editableValueAttributes.Add(attr);
                }

                return editableValueAttributes;
            }
        }

        /// <summary>
        /// A linear search with ordinal comparison of class and name. It returns null when nothing
        /// matches. The first call may build the list, including the service call.
        /// </summary>
        public static EnumeratedValueAttribute GetAttribute(string attrClass, string attrName) 
        { 
            foreach (EnumeratedValueAttribute attr in GetAllAttributes())
            {
                if (attr.AttrClass == attrClass && attr.AttrName == attrName)
                    return attr;
            }
            
            return null;
        }
        
        /// <summary> 
        /// Updates from server if requested. 
        /// </summary> 
        private static void StaticDataCache_getUpdatedData(object sender, StaticDataTypes type, ref object updatedData)
        {
            // For any other data type, updatedData is left unchanged.
            if (type == StaticDataTypes.AvailableColumns)
            {
                // Uses the default login session and the configured service URI. The returned
                // columns go back to the cache through the ref parameter.
                var proxy = new ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService(LoginSessionManager.GetDefaultSession());

                proxy.Url = Pacs.Framework.ApplicationConfiguration.GetServiceUri("AdminConfigService").ToString();
                updatedData = proxy.GetAllAvailableColumns();
            }
        }

        /// <summary>
        /// Called as (new row, existing entry). The ranking is: finder favourite, then Age, then
        /// EnumeratedValueTextBox, and the first argument wins at each level. For example, a new
        /// combo box row against an existing Age entry keeps the Age entry.
        /// </summary>
        private static EnumeratedValueAttribute GetPreferred(EnumeratedValueAttribute attr1, EnumeratedValueAttribute attr2)
        {
            if (attr1.InputType.IsFinderFavourite())
                return attr1; 
            
            if (attr2.InputType.IsFinderFavourite())
                return attr2; 
            
            if (attr1.InputType == InputType.Age)
                return attr1; 
            
            if (attr2.InputType == InputType.Age)
                return attr2; 
            
            // When both are text boxes, the new row wins. When neither is a text box, the existing
            // entry is kept.
            if (attr1.InputType == InputType.EnumeratedValueTextBox)
                return attr1; 
            else   
                return attr2; 
        }
    } 
}
