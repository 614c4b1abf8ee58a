/*
 * Provides worklist column metadata through a replaceable singleton. On creation it subscribes to
 * StaticDataCache's update request event. When the cache asks for AvailableColumns data, it loads
 * that data from the AdminConfigService web proxy. GetAvailableAttributes reads the cached data
 * set back and filters its rows by worklist type. GetEnumeratedAttributes builds the selectable
 * values for one attribute from user keyword preferences and the cached enumerated values. Dispose
 * removes the cache subscription.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Clinical.Data;

#endregion

namespace ZenlaDex.Framework
{
    public sealed class AvailableColumnsModel : IAvailableColumnsModel, IDisposable
    {
        #region Fields

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created during type initialisation, so the cache subscription exists from the first use
        /// of this class. Assigning a different Instance does not call Dispose on this one, so its
        /// subscription remains until Dispose is called explicitly.
        /// </summary>
        private static IAvailableColumnsModel instance = new AvailableColumnsModel();

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so outside code reaches the model only through Instance.
        /// </summary>
        private AvailableColumnsModel()
        {
            // supply the available columns data when the cache requests an update
            StaticDataCache.Instance.OnGetUpdatedData += new StaticDataCache.GetUpdatedDataHandler(Instance_getUpdatedData);
        }

        #endregion

        #region Properties

        public static IAvailableColumnsModel Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a new list on every call, built from whatever the cache currently holds for
        /// AvailableColumns. When nothing usable is cached, the result is an empty list, not null.
        /// </summary>
        public List<AttributeStruct> GetAvailableAttributes(WorkListTypes worklistType)
        {
            if (log.IsInfoEnabled)
                log.Info("GetAvailableAttributes(): parsing available attributes for " + worklistType.ToString());

            // The "as" cast gives null if the cache returns nothing or another type, and that case
            // falls through to an empty result.
            AvailableColumnsData ac = StaticDataCache.Instance.GetData(StaticDataTypes.AvailableColumns) as AvailableColumnsData;

            List<AttributeStruct> attributeList = new List<AttributeStruct>();
            if (ac != null)
            {
                foreach (AvailableColumnsData.AvailableColumnsRow attributeRow in ac.AvailableColumns.Rows)
                {
                    // A row is kept only if its input type and list type are set, its list type
                    // equals the worklist type's integer value, and it is not marked "F" as
                    // searchable. Example: a row with list type 2 and searchable "T" is kept for a
                    // worklist type whose value is 2, but is dropped if searchable is "F". A null
                    // class or name becomes "", a null match type falls back to MatchType value 2,
                    // and a null message identifier becomes "".
                    if (!attributeRow.IsAttributeInputTypeNull()
                    && !attributeRow.IsAttributeListTypeNull()
                    && attributeRow.AttributeListType == (int)worklistType
                    && attributeRow.AttributeSearchable != "F")		// remove all but-to-be-sent-in-fixed-search-criterion attributes, e.g. 'deleted'
                        attributeList.Add(new AttributeStruct(attributeRow.IsAttributeClassNull() ? "" : attributeRow.AttributeClass, attributeRow.IsAttributeNameNull() ? "" : attributeRow.AttributeName)
                                            {
                                                attributeDataType = attributeRow.AttributeType,
                                                attributeDataFormat = attributeRow.AttributeDataFormat,
                                                attributeInputType = (InputType)(attributeRow.IsAttributeInputTypeNull() ? 0 : attributeRow.AttributeInputType),
                                                attributeMatchType = (MatchType)(attributeRow.IsAttributeMatchTypeNull() ? 2 : attributeRow.AttributeMatchType),
                                                attributeMessageIdentifier = attributeRow.IsAttributeMessageIdentifierNull() ? "" : attributeRow.AttributeMessageIdentifier
                                            });
                }
            }

            if (log.IsInfoEnabled)
                log.Info("GetAvailableAttributes(): finished parsing available attributes, " + attributeList.Count + " found");

            return attributeList;
        }

        /// <summary>
        /// Returns keyword preferences first, then matching enumerated values, in cache order. Only
        /// the keyword part is de-duplicated; enumerated values are appended without a duplicate
        /// check.
        /// </summary>
        public List<EnumeratedAttribute> GetEnumeratedAttributes(string attrClass, string attrName)
        {
            List<EnumeratedAttribute> items = new List<EnumeratedAttribute>();

            // May be null, in which case only the keyword entries, if any, are returned.
            EnumeratedValuesData ev = ApplicationConfiguration.Current.CachedEnumeratedValues;

            if (log.IsDebugEnabled)
                log.Debug("GetEnumeratedAttributes(): getting list of enumerated attributes for class: " + attrClass + ", name: " + attrName);

            // special handling of keywords
            if ((attrClass == "study" || attrClass == "study_keyword") && attrName == "keywords")
            {
                ArrayList arr = UserPreferences.GetArray("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsList", false);

                if (arr != null)
                {
                    foreach (string s in arr)
                    {
                        // Duplicate detection relies on how EnumeratedAttribute defines equality,
                        // because a new instance is compared against the existing items.
                        if (items.IndexOf(new EnumeratedAttribute(s)) == -1)
                        {
                            EnumeratedAttribute item = new EnumeratedAttribute(s);
                            items.Add(item);
                        }
                    }
                }
            }

            if (ev != null)
            {
                // The cast lets the foreach enumerate typed rows instead of untyped DataRow
                // objects.
                foreach (EnumeratedValuesData.EnumeratedValuesRow row in (System.Data.TypedTableBase<EnumeratedValuesData.EnumeratedValuesRow>)ev.EnumeratedValues)
                {
                    if (row.AttributeClass == attrClass && row.AttributeName == attrName)
                    {
                        EnumeratedAttribute item = generateEnumeratedAttribute(row);
                        // A null result from generateEnumeratedAttribute, such as a modality that
                        // is not allowed, is simply skipped.
                        if (item != null)
                            items.Add(item);
                    }
                }
            }

            return items;
        }

        #region Private

        /// <summary>
        /// Cases are tested in a fixed order, and the first match wins. HIGH study priority is
        /// checked first, so any message identifier on that row is ignored. Modality rows never use
        /// their message identifier. Example: a study/modality row with value "CT" yields an entry
        /// only if AllowedModalities contains "CT"; otherwise it yields null. A null
        /// AllowedModalities excludes every modality.
        /// </summary>
        private EnumeratedAttribute generateEnumeratedAttribute(EnumeratedValuesData.EnumeratedValuesRow row)
        {
            if (row.AttributeClass == "study" && row.AttributeName == "study_priority_id" && row.AttributeValue == "HIGH")
            {
                // special handling of priority 'HIGH': use the STAT worklist notifier message
                return new EnumeratedAttribute("LR_STAT_WORKLIST_NOTIFIER", row.AttributeValue);
            }
            else if (row.AttributeClass == "study" && row.AttributeName == "modality")
            {
                // special handling: only create a combo entry if this modality is listed in the
                // allowed modalities of the configuration.
                if (ApplicationConfiguration.Current.AllowedModalities != null && ApplicationConfiguration.Current.AllowedModalities.Contains(row.AttributeValue))
                {
                    return new EnumeratedAttribute(row.AttributeValue);
                }
                else
                {
                    return null;
                }
            }
            else if (!row.IsAttributeMessageIdentifierNull())
            {
                return new EnumeratedAttribute(row.AttributeMessageIdentifier, row.AttributeValue);
            }
            else
            {
                return new EnumeratedAttribute(row.AttributeValue);
            }
        }

        /// <summary>
        /// Responds only to AvailableColumns requests and leaves other data types for other
        /// subscribers. If the service call fails, the error is logged and updatedData keeps
        /// whatever value the cache passed in.
        /// </summary>
        void Instance_getUpdatedData(object sender, StaticDataTypes type, ref object updatedData)
        {
            if (type == StaticDataTypes.AvailableColumns)
            {
                try
                {
                    // A new proxy is built for each refresh, using the default login session and
                    // the configured AdminConfigService address, so configuration changes apply on
                    // the next refresh.
                    ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService adminService = new ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService(LoginSessionManager.GetDefaultSession());
                    adminService.Url = ApplicationConfiguration.Current.GetUri("AdminConfigService").ToString();

                    if (log.IsDebugEnabled)
                        log.Debug("Instance_getUpdatedData(): loading list of available attributes from app server");

                    updatedData = adminService.GetAllAvailableColumns();

                    if (log.IsInfoEnabled)
                        log.Info("Instance_getUpdatedData(): finished");
                }
                catch (Exception e)
                {
                    log.Error("Instance_getUpdatedData(): could not get available columns", e);
                }
            }
        }

        #endregion

        #endregion

        #region IDisposable Members


        /// <summary>
        /// After this call the cache no longer gets AvailableColumns data from this model, but the
        /// static Instance still refers to it.
        /// </summary>
        public void Dispose()
        {
            // unsubscribe from any events
            StaticDataCache.Instance.OnGetUpdatedData -= Instance_getUpdatedData;
        }

        #endregion
    }
}
