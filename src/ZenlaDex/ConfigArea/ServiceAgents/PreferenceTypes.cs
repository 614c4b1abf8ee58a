/*
 * Provides one shared instance per preference category, each exposed by a static property as an
 * IPreferenceType, that reads, writes and clears a user's preference XML through an
 * IPreferenceStore. BaseRuleType holds the common behaviour: it creates an LDAPPreferenceStore on
 * the first read of Store unless one was assigned, passes itself to the store as the type, and
 * sends fetched XML through the StripPreferences hook. Most subclasses override only GroupName and
 * that hook, which parses the XML and cuts out the group's 'main' item. Each instance is a lazily
 * created static, so a Store assigned through one property is seen by every caller of that
 * property.
 */
using System;
using System.Collections;
using log4net;
using System.Xml;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea.ServiceAgents
{

    /// <summary>
    /// Summary description for PreferenceTypes.
    /// </summary>
    public class PreferenceTypes
    {
        /// <summary>
        /// Used through the non-virtual Cacheable and CacheExpiresInHours properties, so every
        /// category reports the same caching policy and none can change it.
        /// </summary>
        private const int CACHE_EXPIRE_HOURS = 1;
        private const bool CACHEABLE = true;

        /// <summary>
        /// Implements IPreferenceType by forwarding each call to Store with this instance as the
        /// type argument. Subclasses supply GroupName and usually a StripPreferences override that
        /// trims what the store returns.
        /// </summary>
        private abstract class BaseRuleType : IPreferenceType
        {
            /// <summary>
            /// This is a per-instance field, but each subclass is only ever used as a single static
            /// instance, so in effect there is one store per category for the whole process.
            /// </summary>
            protected IPreferenceStore store;
            protected string name = "";

            protected BaseRuleType()
            {
            }

            #region IPreferenceType Members

            /// <summary>
            /// Each subclass returns its own constant. The StripPreferences overrides place it in
            /// their XPath lookup.
            /// </summary>
            public abstract string GroupName { get;}

            public bool Cacheable
            {
                get { return CACHEABLE; }
            }

            public IPreferenceStore Store
            {
                get
                {
                    // The first read with no store assigned creates an LDAPPreferenceStore and
                    // keeps it. Assigning through the setter, before or after that first read,
                    // replaces the store for every caller of this category.
                    if (store == null)
                    {
                        store = new LDAPPreferenceStore();
                    }
                    return store;
                }
                set { store = value; }
            }

            /// <summary>
            /// Set only in each subclass's private constructor; there is no setter.
            /// </summary>
            public string Name
            {
                get { return name; }
            }

            /// <summary>
            /// No type in this class overrides this, so every category reports the same list. A new
            /// ArrayList is built on each read, so callers may change the returned list without
            /// affecting later reads.
            /// </summary>
            public virtual ArrayList AssociatedGroups
            {
                get
                {
                    var groups = GetAllPreferenceLDAPGroups();

                    return groups;
                }
            }

            /// <summary>
            /// Always false here, and no type in this class overrides it.
            /// </summary>
            public virtual bool AsynchronousFetch
            {
                get { return false;}
            }

            public int CacheExpiresInHours
            {
                get { return CACHE_EXPIRE_HOURS; }
            }

            /// <summary>
            /// Get the preferences of a given user
            /// </summary>
            /// <param name="entityKey"></param>
            /// <param name="preferenceKey"></param>
            /// <returns></returns>
            public virtual string GetPreferences(string entityKey, string preferenceKey)
            {
                // The store receives this instance, so it can read GroupName and the other
                // members. The result then goes through the StripPreferences hook, so what callers
                // get depends on the subclass: the whole XML by default. preferenceKey is only
                // passed on to the hook.
                var fullPreferencesXml = Store.RetrievePreferences(entityKey, this);
                return StripPreferences(fullPreferencesXml, preferenceKey);
            }

            /// <summary>
            /// Set the full Preferences of a given user
            /// </summary>
            /// <param name="entityKey"></param>
            /// <param name="preferencesXml"></param>
            /// <param name="childDNs"></param>
            public virtual void SetPreferences(string entityKey, string preferencesXml, ArrayList childDNs)
            {
                // Exceptions from the store reach the caller. The overload below, which takes a
                // preferenceKey, catches them instead.
                Store.UpdatePreferences(entityKey, this, preferencesXml, childDNs);
            }

            /// <summary>
            /// Set a specific sub preferences of a given user
            /// </summary>
            /// <param name="entityKey"></param>
            /// <param name="preferenceKey"></param>
            /// <param name="preferencesXml"></param>
            /// <param name="childDNs"></param>
            /// <returns></returns>
            public virtual bool SetPreferences(string entityKey, string preferenceKey, string preferencesXml, ArrayList childDNs)
            {
                // Any exception from the store is logged and turned into a false result, so
                // callers must check the return value rather than expect a throw.
                try
                {
                    Store.UpdatePreferences(entityKey, preferenceKey, this, preferencesXml, childDNs);
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "SetPreferences(): could not update preferences", true, true);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Clear the preferences of a given user
            /// </summary>
            /// <param name="entityKey"></param>
            /// <param name="childDNs"></param>
            public virtual void ClearPreferences(string entityKey, ArrayList childDNs)
            {
                // AllPreferencesType overrides this method to pass a null type.
                // ClearAllPreferences below differs only in which store method it calls.
                Store.ClearPreferences(entityKey, this, childDNs);
            }

            /// <summary>
            /// Clear the preferences of a given user and associated groups
            /// </summary>
            /// <param name="entityKey"></param>
            /// <param name="childDNs"></param>
            public void ClearAllPreferences(string entityKey, ArrayList childDNs)
            {
                // This method is not virtual, so every category, AllPreferencesType included,
                // passes itself as the type here.
                Store.ClearAllPreferences(entityKey, this, childDNs);
            }

            /// <summary>
            /// Not all the preference types may need this, presets for example within a PreferenceType will load 
            /// all the preferences at once
            /// </summary>
            /// <returns></returns>
            public virtual string GetAllPreferencesForGroup()
            {
                // The base version returns an empty string without contacting the store. Only
                // AtAGlanceMessagesType overrides it, to fetch and then strip.
                return "";
            }

            /// <summary>
            /// The default behaviour for most of the preferences types is just to return the 
            /// fullPreferencesXml as is, since most of the LPD's do not store the preferences wrapped 
            /// in an extra group root Element.
            /// </summary>
            /// <param name="fullPreferencesXml"></param>
            /// <param name="preferenceKey"></param>            
            /// <returns></returns>
            protected virtual string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                // LRMappingsType, the only type here that does not override this hook, gets this
                // default: the input is returned unchanged, null included.
                return fullPreferencesXml;
            }

            #endregion
        }

        /// <summary>
        /// The stripped result for this category is the whole 'main' item element, wrapper
        /// included.
        /// </summary>
        private class RelevancyRulesType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxRelevancyRules";
            private static RelevancyRulesType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.RelevancyRulesType");

            private RelevancyRulesType()
            {
                name = "Relevancy Rules";
            }

            /// <summary>
            /// Creates the single instance on the first call and returns the same object
            /// afterwards. The constructor is private, so this is the only way to get one, and
            /// every nested type below follows the same pattern.
            /// </summary>
            public static RelevancyRulesType GetInstance()
            {
                if (instance == null)
                {
                    instance = new RelevancyRulesType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                // Null or empty input returns an empty string before parsing, so no exception is
                // logged for an entity that has no stored preferences.
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }

                try
                {
                    var doc = new XmlDocument();
                    // With no resolver, external resources named in the XML, such as a DTD, are
                    // not fetched while loading.
                    doc.XmlResolver = null;
                    // Malformed XML makes LoadXml throw an XmlException. The catch below logs it
                    // and the method returns an empty string.
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        // The path starts with '//', so it searches the whole document, not just
                        // below the root element, and SelectSingleNode returns the first match in
                        // document order. For example, with <preferences><groups><group
                        // name="G"><item name="main"><a/></item></group></groups></preferences>,
                        // where G is this GroupName, the match is the item element, and OuterXml
                        // returns it together with <a/>.
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            return root.OuterXml;
                        }
                        // When no item matches, the whole document is returned re-serialised.
                        // Callers therefore get either the trimmed item or the full XML.
                        return doc.OuterXml;
                    }

                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                // Reached only after an exception: once LoadXml succeeds, DocumentElement is never
                // null, because a loaded document always has a root element.
                return "";
            }
        }

        #region AllPreferencesType Class

        /// <summary>
        /// So far there is no complete preferences structure, there is no root XML element that contains 
        /// all the preferences, and no common attribute in all the PLD's that has the same value.
        /// The only one that all the preferences list have in common the Config Group.
        /// </summary>
        private class AllPreferencesType : BaseRuleType
        {
            private const string LDAPGroupName = "";
            private static AllPreferencesType instance;

            /// <summary>
            /// All three store calls in this type pass null where the base passes this, so the
            /// store is asked with no category.
            /// </summary>
            private AllPreferencesType()
            {
                name = "All Preferences";
            }

            /// <summary>
            /// Same lazy single-instance pattern as the other types.
            /// </summary>
            public static AllPreferencesType GetInstance()
            {
                if (instance == null)
                {
                    instance = new AllPreferencesType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            public override string GetPreferences(string entityKey, string preferenceKey)
            {
                // The store receives a null type instead of this instance, which is the only
                // difference from the base GetPreferences.
                var fullPreferencesXml = Store.RetrievePreferences(entityKey, null);
                return StripPreferences(fullPreferencesXml, preferenceKey);
            }

            public override void SetPreferences(string entityKey, string preferencesXml, ArrayList childDNs)
            {
                // This uses the Store property, so the default store is made here if none was set.
                Store.UpdatePreferences(entityKey, null, preferencesXml, childDNs);
            }

            /// <summary>
            /// Tel the preference store to clear ALL the preferences - no need to supply type
            /// </summary>
            /// <param name="entityKey"></param>
            /// <param name="childDNs"></param>
            public override void ClearPreferences(string entityKey, ArrayList childDNs)
            {
                // As in SetPreferences, this reads the property, so the store is made if needed.
                Store.ClearPreferences(entityKey, null, childDNs);
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                // Unlike the other types, input is not checked for null or empty first. Such input
                // goes through LoadXml, which throws, so it ends in the catch below with a logged
                // exception and an empty result.
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    if (doc.DocumentElement != null)
                    {
                        // The lookup is built from this type's GroupName, in the same way as the
                        // other types.
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            return root.OuterXml;
                        }
                        else
                        {
                            return doc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }
        }
        #endregion

        #region SearchLocationsType Class
        /// <summary>
        /// Strips in the same way as RelevancyRulesType: the result is the 'main' item's OuterXml,
        /// or the whole document when that item is missing.
        /// </summary>
        private class SearchLocationsType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxSearchLocations";
            private static SearchLocationsType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.SearchLocationsType");

            private SearchLocationsType()
            {
                name = "Search Locations";
            }

            public static SearchLocationsType GetInstance()
            {
                if (instance == null)
                {
                    instance = new SearchLocationsType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                // Empty input gives an empty result with nothing logged.
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        // First match anywhere in the document, because the path starts with '//'.
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            return root.OuterXml;
                        }
                        else
                        {
                            // When the group or its 'main' item is missing, the full XML is
                            // returned instead of an empty string.
                            return doc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }
        }
        #endregion

        #region VirtualLocationsType Class

        /// <summary>
        /// Stores its preferences under its own group name; stripping keeps the 'main' item element
        /// with its wrapper.
        /// </summary>
        private class VirtualLocationsType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxVirtualSearchLocations";
            private static VirtualLocationsType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.VirtualLocationsType");

            private VirtualLocationsType()
            {
                name = "Virtual Search Locations";
            }

            public static VirtualLocationsType GetInstance()
            {
                if (instance == null)
                {
                    instance = new VirtualLocationsType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        // The lookup differs from the other location types only in the GroupName
                        // placed into the path.
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            return root.OuterXml;
                        }
                        return doc.OuterXml;
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }
        }
        #endregion

        #region TransmitLocationsType Class
        /// <summary>
        /// Strips like the search and virtual location types, returning OuterXml of the 'main'
        /// item.
        /// </summary>
        private class TransmitLocationsType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxTransmitLocations";
            private static TransmitLocationsType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.TransmitLocationsType");

            private TransmitLocationsType()
            {
                name = "Transmit Locations";
            }

            public static TransmitLocationsType GetInstance()
            {
                if (instance == null)
                {
                    instance = new TransmitLocationsType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        // Returns the first matching item, even if several groups share this name.
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            return root.OuterXml;
                        }
                        else
                        {
                            return doc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }
        }
        #endregion

        #region WorkListBehaviourType Class

        /// <summary>
        /// Unlike the location types, the stripped result here is the content of the 'main' item,
        /// not the item itself.
        /// </summary>
        private class WorkListBehaviourType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxWorklistBehaviour";
            private static WorkListBehaviourType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.WorkListBehaviourType");

            private WorkListBehaviourType()
            {
                name = "Worklist Behaviour";
            }

            public static WorkListBehaviourType GetInstance()
            {
                if (instance == null)
                {
                    instance = new WorkListBehaviourType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            // InnerXml drops the item element. For <item
                            // name="main"><a/><b/></item> it returns "<a/><b/>", which can hold
                            // several top-level elements and so may not parse as one document; an
                            // empty item gives an empty string.
                            return root.InnerXml;
                        }
                        else
                        {
                            // The fallback still returns the full document with all wrappers, so
                            // callers can receive either form.
                            return doc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }
        }
        #endregion

        #region PatientDataFormatsType Class

        /// <summary>
        /// Also returns the InnerXml of the 'main' item, like WorkListBehaviourType.
        /// </summary>
        private class PatientDataFormatsType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxDisplayFormat";
            private static PatientDataFormatsType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PatientDataFormatsType");

            private PatientDataFormatsType()
            {
                name = "Patient Data Formats";
            }

            public static PatientDataFormatsType GetInstance()
            {
                if (instance == null)
                {
                    instance = new PatientDataFormatsType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            // Children of the item only. An item with no children yields an empty
                            // string, the same value as a parse failure.
                            return root.InnerXml;
                        }
                        else
                        {
                            return doc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }
        }
        #endregion

        #region StudyCommentsConfigType Class
        /// <summary>
        /// Also strips to the InnerXml of the 'main' item.
        /// </summary>
        private class StudyCommentsConfigType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxStudyCommentsConfig";
            private static StudyCommentsConfigType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StudyCommentsConfigType");

            private StudyCommentsConfigType()
            {
                name = "Patient Data Formats";
            }

            public static StudyCommentsConfigType GetInstance()
            {
                if (instance == null)
                {
                    instance = new StudyCommentsConfigType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            // The result holds only the item's children, as in the two types
                            // above.
                            return root.InnerXml;
                        }
                        else
                        {
                            return doc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }
        }
        #endregion

        #region ReportingType Class

        /// <summary>
        /// This is the only category whose stripping uses preferenceKey, to return a single child
        /// of the 'main' item.
        /// </summary>
        private class ReportingType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxReports";
            private static ReportingType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.ReportingType");

            private ReportingType()
            {
                name = "Reporting";
            }

            public static ReportingType GetInstance()
            {
                if (instance == null)
                {
                    instance = new ReportingType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            // Example: with a main item holding <layout/> and <fonts/>, key
                            // "fonts" returns "<fonts/>" and a null key returns
                            // "<layout/><fonts/>".
                            if (preferenceKey != null)
                            {
                                var subs = root.ChildNodes; //get all the sub groups/items of the main item node			
                                foreach (XmlNode sub in subs)
                                {
                                    // Name is the qualified name, prefix included. Text and
                                    // comment nodes have names such as "#text", so a plain element
                                    // key never matches them, and the first matching child wins.
                                    if (sub.Name == preferenceKey) //found the sub group/item we need
                                    {
                                        return sub.OuterXml;
                                    }
                                }
                            }
                            else
                            {
                                return root.InnerXml;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                // Reached when the key matches no child, when the 'main' item is missing, or after
                // a parse failure. Unlike the other types, a missing item gives an empty string
                // rather than the full document.
                return "";
            }
        }
        #endregion

        #region AtAGlanceMessagesType Class

        /// <summary>
        /// Strips to the 'main' item's OuterXml. It is also the only type that overrides
        /// GetAllPreferencesForGroup.
        /// </summary>
        private class AtAGlanceMessagesType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxAtAGlance";
            private static AtAGlanceMessagesType instance;
            private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.AtAGlanceMessagesType");

            private AtAGlanceMessagesType()
            {
                name = "At-A-Glance Messages";
            }

            public static AtAGlanceMessagesType GetInstance()
            {
                if (instance == null)
                {
                    instance = new AtAGlanceMessagesType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            protected override string StripPreferences(string fullPreferencesXml, string preferenceKey)
            {
                if (string.IsNullOrEmpty(fullPreferencesXml))
                {
                    return "";
                }
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(fullPreferencesXml);
                    log.Debug("StripPreferences(): XmlDocument created and xml loaded");
                    if (doc.DocumentElement != null)
                    {
                        var root = doc.DocumentElement.SelectSingleNode("//preferences/groups/group[@name='" + GroupName + "']/item[@name='main']");
                        if (root != null)
                        {
                            return root.OuterXml;
                        }
                        else
                        {
                            return doc.OuterXml;
                        }
                    }
                }
                catch (Exception e)
                {
                    ExceptionLogger.LogException(e, "StripPreferences(): could not strip preferences", true, true);
                }
                return "";
            }

            public override string GetAllPreferencesForGroup()
            {
                // This reads the Store property, so the default store is made if none was set.
                var fullPreferencesXml = Store.RetrieveAllPreferencesForGroup(this);
                // preferenceKey is not read by this override, so the null key changes nothing. The
                // result is the first matching 'main' item in the group-wide XML, or that whole
                // XML.
                return StripPreferences(fullPreferencesXml, null);
            }
        }
        #endregion

        /// <summary>
        /// This type does not override StripPreferences and has no logger.
        /// </summary>
        private class LRMappingsType : BaseRuleType
        {
            public const string LDAPGroupName = "zenlaDex-PreferencesImpaxLRMappings";
            private static LRMappingsType instance;

            private LRMappingsType()
            {
                name = "LRMappings";
            }

            public static LRMappingsType GetInstance()
            {
                if (instance == null)
                {
                    instance = new LRMappingsType();
                }
                return instance;
            }

            public override string GroupName
            {
                get { return LDAPGroupName; }
            }

            public override string GetPreferences(string entityKey, string preferenceKey)
            {
                // Returns the stored XML unchanged, which is what the base would return through
                // the default hook. preferenceKey is ignored.
                var fullPreferencesXml = Store.RetrievePreferences(entityKey, this);
                return fullPreferencesXml;
            }
        }

        /// <summary>
        /// Gets all the Preferences group items we currently have. If we add any new PreferenceTypes
        /// then we will need to add the children here
        /// </summary>
        /// <returns></returns>
        private static ArrayList GetAllPreferenceLDAPGroups()
        {
            // This method is private to the outer class and is reached from
            // BaseRuleType.AssociatedGroups. The list holds the ten category constants followed by
            // 28 fixed names, 38 entries in all; AllPreferencesType's name is not among them.
            var groups = new ArrayList
            {
                RelevancyRulesType.LDAPGroupName,
                SearchLocationsType.LDAPGroupName,
                VirtualLocationsType.LDAPGroupName,
                TransmitLocationsType.LDAPGroupName,
                WorkListBehaviourType.LDAPGroupName,
                PatientDataFormatsType.LDAPGroupName,
                ReportingType.LDAPGroupName,
                AtAGlanceMessagesType.LDAPGroupName,
                LRMappingsType.LDAPGroupName,
                StudyCommentsConfigType.LDAPGroupName,

                "zenlaDex-PreferencesImpaxCDExportDialogSticky",
                "zenlaDex-PreferencesImpaxConfigAreaSticky",
                "zenlaDex-PreferencesImpaxCycleViewGeneral",
                "zenlaDex-PreferencesImpaxDisplayCine",
                "zenlaDex-PreferencesImpaxDisplayComparativeReview",
                "zenlaDex-PreferencesImpaxDisplayGeneral",
                "zenlaDex-PreferencesImpaxDisplayHangingProtocols",
                "zenlaDex-PreferencesImpaxDisplayImageCompression",
                "zenlaDex-PreferencesImpaxDisplayKeyboardShortcuts",
                "zenlaDex-PreferencesImpaxDisplayLayout",
                "zenlaDex-PreferencesImpaxDisplayMarkupAnnotation",
                "zenlaDex-PreferencesImpaxDisplayModality",
                "zenlaDex-PreferencesImpaxDisplaySiteSeriesDescriptions",
                "zenlaDex-PreferencesImpaxDisplaySticky",
                "zenlaDex-PreferencesImpaxDisplayToolbars",
                "zenlaDex-PreferencesImpaxDisplayViewerSticky",
                "zenlaDex-PreferencesImpaxDisplayWindowLevelPresets",
                "zenlaDex-PreferencesImpaxDisplayWizards",
                "zenlaDex-PreferencesImpaxExportDialogSticky",
                "zenlaDex-PreferencesImpaxFixupDialogSticky",
                "zenlaDex-PreferencesImpaxListAreaGeneral",
                "zenlaDex-PreferencesImpaxListAreaSticky",
                "zenlaDex-PreferencesImpaxListAreaWizards",
                "zenlaDex-PreferencesImpaxTalk",
                "zenlaDex-PreferencesImpaxTextAreaGeneral",
                "zenlaDex-PreferencesImpaxTextAreaSticky",
                "zenlaDex-PreferencesImpaxUserKeywords",
                "zenlaDex-PreferencesImpaxDocumentTitles"
            };
            // Each call returns a new list, as AssociatedGroups relies on.
            return groups;
        }

        #region PreferenceType methods

        /// <summary>
        /// Each property returns the shared instance of a private nested class, typed as
        /// IPreferenceType, so callers see only the interface. Repeated reads return the same
        /// object.
        /// </summary>
        public static IPreferenceType RelevancyRules
        {
            get { return RelevancyRulesType.GetInstance(); }
        }

        public static IPreferenceType AllPreferences
        {
            // Get, set and clear through this type pass a null type to the store.
            get { return AllPreferencesType.GetInstance(); }
        }

        public static IPreferenceType SearchLocations
        {
            get { return SearchLocationsType.GetInstance(); }
        }

        public static IPreferenceType VirtualLocations
        {
            get { return VirtualLocationsType.GetInstance(); }
        }

        public static IPreferenceType TransmitLocations
        {
            get { return TransmitLocationsType.GetInstance(); }
        }

        public static IPreferenceType WorkListBehaviour
        {
            get { return WorkListBehaviourType.GetInstance(); }
        }

        public static IPreferenceType PatientDataFormats
        {
            get { return PatientDataFormatsType.GetInstance(); }
        }

        public static IPreferenceType StudyCommentsConfig
        {
            get { return StudyCommentsConfigType.GetInstance(); }
        }

        public static IPreferenceType Reporting
        {
            // The only category whose GetPreferences honours preferenceKey.
            get { return ReportingType.GetInstance(); }
        }

        public static IPreferenceType AtAGlanceMessages
        {
            // The only category whose GetAllPreferencesForGroup contacts the store.
            get { return AtAGlanceMessagesType.GetInstance(); }
        }

        public static IPreferenceType LRMappings
        {
            // Returns stored XML without any trimming.
            get { return LRMappingsType.GetInstance(); }
        }
        #endregion
    }

}
