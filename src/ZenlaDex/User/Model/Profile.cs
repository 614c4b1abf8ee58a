/*
 * Maps a directory entry one level under the user root to a profile holding role links, raw
 * preference elements and named profile definitions, serialized to XML through the declared
 * attributes. The static GetMerged walks from a profile up its role chain by recursion: the top of
 * the chain yields an empty base document, and on the way back down each level's preference groups
 * replace or extend the inherited groups of the same name. Each merging level then stamps level
 * attributes on every item element and reshapes worklist column elements with the embedded
 * stylesheet, which WorklistColumnTransform compiles and FixWorklistColumns applies.
 */
namespace ZenlaDex.User.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using ZenlaDex.DirectoryServices;
    using ZenlaDex.DirectoryServices.Linq;
    using ZenlaDex.Framework.Rest.Linq;
    using System.Xml.Xsl;
    using System.IO;
    using System.Web;
using log4net;
using System.Reflection;

    /// <summary>
    /// Profile
    /// </summary>
    [RestPath("profile")]
    [LinqLdapObject(ObjectClass = "*", SearchBase = "CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.OneLevel), XmlRoot(ElementName = "profile")]
    public class Profile : ModelObject
    {
/// <summary>
/// Identity stylesheet: every node is copied unchanged, except elements named
/// AdvancedFinderColumns, SimpleFinderColumns or starting with ListRef_, which are rebuilt under
/// the same name with WorkListActionColumn children in WorklistColumns/ActionColumns and
/// WorkListDataColumn children in WorklistColumns/DataColumns, and SimpleFinderCriteria, whose
/// WorkListDataColumn children go into ArrayOfWorkListDataColumn. Attributes and other children of
/// the rebuilt elements are not carried over.
/// </summary>
private const string WorklistTransformString =
      @"<?xml version=""1.0"" encoding=""UTF-8""?>
        <xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
        <xsl:output method=""xml"" encoding=""UTF-8"" />

        <xsl:template name=""WorklistColumns"">
	        <xsl:element name=""{name()}"">
	        <WorklistColumns>
	        <ActionColumns>
	        <xsl:apply-templates select=""WorkListActionColumn""/>
	        </ActionColumns>
	        <DataColumns>
	        <xsl:apply-templates select=""WorkListDataColumn""/>
	        </DataColumns>
	        </WorklistColumns>
	        </xsl:element>
        </xsl:template>

        <xsl:template name=""SimpleFinderCriteria"">
	        <xsl:element name=""{name()}"">
	        <ArrayOfWorkListDataColumn>
	        <xsl:apply-templates select=""WorkListDataColumn""/>
	        </ArrayOfWorkListDataColumn>
	        </xsl:element>
        </xsl:template>

        <xsl:template match=""@*|node()"">
        <xsl:choose>
	        <xsl:when test=""name()='AdvancedFinderColumns' or
		        name()='SimpleFinderColumns' or
		        starts-with(name(),'ListRef_')"">
		        <xsl:call-template name=""WorklistColumns""/>
	        </xsl:when>
	        <xsl:when test=""name()='SimpleFinderCriteria'"">
		        <xsl:call-template name=""SimpleFinderCriteria""/>
	        </xsl:when>
	        <xsl:otherwise>
		        <xsl:copy>
			        <xsl:apply-templates select=""@*|node()""/>
		        </xsl:copy>
	        </xsl:otherwise>
        </xsl:choose>
        </xsl:template>
        </xsl:stylesheet>";


        private static readonly ILog log = LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Stored in the zenlaDex-Revision attribute but serialized as "version".
        /// </summary>
        [LinqLdapAttribute(Name = "zenlaDex-Revision")]
        [XmlAttribute("version")]
        public int Version
        {
            get;
            set;
        }

        /// <summary>
        /// Used by GetMergedOldFormat to find a profile and by AddLevelAttributes for levelID and
        /// levelName; not serialized.
        /// </summary>
        [LinqLdapAttribute(Name = "distinguishedName")]
        [XmlIgnore]
        public string DN
        {
            get;
            set;
        }

        [LinqLdapObjectRef(Name = "zenlaDex-PrimaryRole"), XmlIgnore]
        public Ref PrimaryRole
        {
            get;
            set;
        }

        /// <summary>
        /// GetMerged and Parent use this link only when PrimaryRole is null.
        /// </summary>
        [LinqLdapParentRef(Root = "CN=Roles,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com"), XmlIgnore]
        public Ref ParentRole
        {
            get;
            set;
        }

        /// <summary>
        /// Serialization-only view: PrimaryRole wins over ParentRole and its id becomes a relative
        /// link, so a primary role with Id "R1" gives "../profile/R1"; null when neither is set.
        /// </summary>
        [XmlElement("parent")]
        public Ref Parent
        {
            get
            {
                if (PrimaryRole != null)
                {
                    return new Ref()
                    {
                        Id = "../profile/" + PrimaryRole.Id
                    };
                }
                else if (ParentRole != null)
                {
                    return new Ref()
                    {
                        Id = "../profile/" + ParentRole.Id
                    };
                }
                else
                {
                    return null;
                }
            }
            // The setter discards its value, so a parent element read back through XML
            // deserialization changes nothing; the links come only from PrimaryRole and
            // ParentRole.
            set { }
        }

        /// <summary>
        /// Backing list; GetMerged reads this field directly, which skips the sticky and merged
        /// tagging the property getter performs.
        /// </summary>
        List<XmlElement> preferences;


        private bool preferenceTagsInitialized = false;

        /// <summary>
        /// Each element stands for one attribute matching the mapped pattern; its element name is
        /// the part after the zenlaDex-Preferences prefix, which the getter and GetMerged put back
        /// to match policy names and group names.
        /// </summary>
        [LinqLdapMappedAttribute(Name = "zenlaDex-Preferences(.*)"), XmlAnyElement()]
        public List<XmlElement> Preferences
        {
            get
            {
                // Tagging needs a model whose policy is LDAP; otherwise the list is returned
                // untouched.
                if (this.Model != null && this.Model.Policy.IsLdap && !preferenceTagsInitialized && this.Model != null)
                {
                    HashSet<string> stickyPreferences = PreferencePolicy.GetStickyPreferences(this.Model);
                    HashSet<string> mergedPreferences = PreferencePolicy.GetMergedPreferences(this.Model);

                    if (preferences != null)
                    {
                        foreach (XmlElement profilePref in preferences)
                        {
                            // An element named Colors is checked as "zenlaDex-PreferencesColors"
                            // against both policy sets; matches gain sticky="true" or
                            // merged="true", and the merged attribute is what GetMerged later
                            // checks on these same elements.
                            if (stickyPreferences.Contains("zenlaDex-Preferences" + profilePref.Name))
                            {
                                profilePref.SetAttribute("sticky", "true");
                            }

                            if (mergedPreferences.Contains("zenlaDex-Preferences" + profilePref.Name))
                            {
                                profilePref.SetAttribute("merged", "true");
                            }
                        }
                    }
                }

                return this.preferences;
            }
            set
            {
                this.preferences = value;
            }
        }

        private List<ProfileDefinition> profileDefinitions;

        /// <summary>
        /// Named definitions of this profile; GetMerged looks one up by name before falling back to
        /// inheritance.
        /// </summary>
        [LinqLdapChildObject("zenlaDex-ProfileDefinition"), XmlArray("profiles"), XmlArrayItem("profile")]
        public List<ProfileDefinition> Profiles
        {
            get
            {
                return this.profileDefinitions;
            }

            set
            {
                this.profileDefinitions = value;
            }
        }

        public static ProfileDefinition GetMerged( string id, UserModel model )
        {
            // Shorthand for the definition named "default".
            return GetMerged( id, model, "default" );
        }


        /// <summary>
        /// Get merged Profile 
        /// </summary>
        /// <param name="dn">dn of user or role</param>
        /// <param name="model">usermodel</param>
        /// <returns>XmlDocument</returns>
        public static XmlDocument GetMergedOldFormat(String dn, UserModel model)
        {

            // Looks the profile up by DN rather than Id; no match returns null.
            Profile profile = model.Profiles.FirstOrDefault( p => p.DN == dn );
            if ( profile == null )
                return null;

            ProfileDefinition merged = GetMerged( profile.Id, model, "default" );
            if ( merged == null || merged.Configuration == null )
                return null;

            // Returns the document owning the merged configuration, so callers get the merged tree
            // as a standalone XmlDocument.
            return merged.Configuration.OwnerDocument;
        }

        /// <summary>
        /// Get merged profile in old format using guid
        /// </summary>
        /// <param name="guid">guid, those defined for preferenceview</param>
        /// <param name="model">usermodel</param>
        /// <returns>Merged profile XmlDocument containg old xml format.</returns>
        public static XmlDocument GetMergedOldFormatUsingGuid(String guid, UserModel model)
        {
            // The guid is used directly as the profile Id.
            ProfileDefinition profileDefinition = GetMerged( guid, model, "default" );

            if ( profileDefinition == null || profileDefinition.Configuration == null )
                return null;

            return profileDefinition.Configuration.OwnerDocument;
        }

        /// <summary>
        /// Each call handles one profile and asks its parent role for the inherited result, so the
        /// work grows with the depth of the role chain.
        /// </summary>
        public static ProfileDefinition GetMerged(string id, UserModel model, string name)
        {
            // A null id marks the top of the chain; a fresh base document is returned whose groups
            // element receives the inherited groups as the recursion unwinds.
            if ( id == null )
            {
                var doc = new XmlDocument();

                doc.LoadXml( "<preferences><groups Revision=\"1\"></groups></preferences>" );

                return new ProfileDefinition()
                {
                    Name = name,
                    Configuration = doc.DocumentElement
                };
            }

            Profile profile = model.Profiles.Where( p => p.Id == id ).FirstOrDefault();

            if ( profile == null ) return null;

            // Search for profile definition in own profile.

            if ( profile.Profiles != null && profile.Profiles.Count > 0 )
            {
                // Exact, case-sensitive match on the definition name.
                ProfileDefinition profileDef = profile.Profiles.Find( p => p.Name.Equals( name ) );

                if ( profileDef != null )
                {
                    // A matching own definition is deep-copied into a new document so level
                    // stamping does not alter the stored definition; it is returned as is, with no
                    // inherited groups and no worklist transform.
                    var copyDoc = new XmlDocument();
                    copyDoc.AppendChild( copyDoc.ImportNode( profileDef.Configuration, true ) );
                    profileDef = new ProfileDefinition()
                    {
                        Name = profileDef.Name,
                        Configuration = copyDoc.DocumentElement
                    };
                    AddLevelAttributes( profileDef, profile.DN );
                    return profileDef;
                }
            }

            // If not found, return inherited.

            string parentId = profile.PrimaryRole != null ? profile.PrimaryRole.Id : ( profile.ParentRole != null ? profile.ParentRole.Id : null );
            // PrimaryRole is preferred over ParentRole; with neither, parentId is null and the
            // base document comes back.
            ProfileDefinition merged = GetMerged( parentId, model, name );

            // Merge all profile data in profile.

            if ( profile.preferences != null )
            {
                // New groups go under the first child of the configuration root; for the base
                // document that is the groups element under preferences.
                var mergedDocRoot = merged.Configuration.ChildNodes[0] as XmlElement;

                foreach ( XmlElement ownPref in profile.preferences )
                {
                    // The XPath searches the whole merged document for a group named with the
                    // prefixed preference name, such as "zenlaDex-PreferencesColors" for an
                    // element named Colors.
                    var mergedNode = merged.Configuration.SelectSingleNode( "//group[@name='zenlaDex-Preferences" + ownPref.Name + "']" );

                    if ( mergedNode == null )
                    {
                        // Create name

                        var newGroup = mergedDocRoot.OwnerDocument.CreateElement( "group" );

                        var attribute = mergedDocRoot.OwnerDocument.CreateAttribute( "name" );
                        attribute.Value = "zenlaDex-Preferences" + ownPref.Name;
                        newGroup.Attributes.Append( attribute );

                        foreach ( XmlNode node in ownPref.ChildNodes )
                        {
                            newGroup.AppendChild( mergedDocRoot.OwnerDocument.ImportNode( node, true ) );
                        }

                        // A preference the ancestors lack becomes a new group holding copies of
                        // its children, prepended so groups added at lower levels come before
                        // inherited ones.
                        mergedDocRoot.PrependChild( newGroup );
                    }
                    else
                    {
                        // Without merged="true" the profile's value replaces the inherited one;
                        // with it, own children follow the inherited ones. Example: inherited
                        // group holds a, own element holds b; replace gives b alone, merge gives a
                        // then b.
                        if ( ownPref.Attributes[ "merged" ] == null )
                        {
                            var nameAttribute = mergedNode.Attributes[ "name" ];
                            // RemoveAll also drops attributes, so the name attribute is saved
                            // first and re-added, keeping the group findable by the XPath above at
                            // lower levels.
                            mergedNode.RemoveAll();
                            mergedNode.Attributes.Append( nameAttribute );
                        }
                        foreach ( XmlNode node in ownPref.ChildNodes )
                        {
                            mergedNode.AppendChild( mergedNode.OwnerDocument.ImportNode( node, true ) );
                        }
                    }
                }
            }

            // Stamping runs at every merging level, so the outermost call runs last and items,
            // inherited ones included, end up carrying the level of the profile originally
            // requested.
            AddLevelAttributes( merged, profile.DN );
            // The transform also runs at each merging level, on the result already built by the
            // levels above.
            FixWorklistColumns( merged );

            return merged;
        }

        /// <summary>
        /// Gives every item element levelIndex "0", levelID the full DN and levelName the value of
        /// the first RDN, creating the attributes when absent.
        /// </summary>
        private static void AddLevelAttributes( ProfileDefinition profileDefn, string dn )
        {
            // Example: "CN=Nurse,CN=Roles,..." gives startIndex 3, comma index 8, length 5 and
            // levelName "Nurse"; a DN without a comma after its first '=' gives a negative length
            // and Substring throws.
            int startIndex = dn.IndexOf( '=' ) + 1;
            int length = dn.IndexOf( ',' ) - startIndex;
            var levelName = dn.Substring( startIndex, length );

            foreach ( XmlNode item in profileDefn.Configuration.GetElementsByTagName( "item" ) )
            {
                if ( item.Attributes[ "levelIndex" ] == null ) item.Attributes.Append( item.OwnerDocument.CreateAttribute( "levelIndex" ) );
                if ( item.Attributes[ "levelID" ] == null ) item.Attributes.Append( item.OwnerDocument.CreateAttribute( "levelID" ) );
                if ( item.Attributes[ "levelName" ] == null ) item.Attributes.Append( item.OwnerDocument.CreateAttribute( "levelName" ) );

                item.Attributes[ "levelIndex" ].Value = "0";
                item.Attributes[ "levelID" ].Value = dn;
                item.Attributes[ "levelName" ].Value = levelName;
            }
        }

        private static XslCompiledTransform _worklistColumnTransform;
        /// <summary>
        /// Compiled from the embedded stylesheet on first use and kept in the static field for
        /// later calls.
        /// </summary>
        private static XslCompiledTransform WorklistColumnTransform
        {
            get
            {
                if( _worklistColumnTransform == null )
                {
                  var transformer = new XslCompiledTransform();

                  transformer.Load( new XmlTextReader( new StringReader( WorklistTransformString )) );
                  _worklistColumnTransform = transformer;
                }

                return _worklistColumnTransform;
            }
        }

        /// <summary>
        /// Replaces Configuration with a transformed copy; on any failure the error is logged and
        /// Configuration stays as it was, so callers still get the untransformed tree.
        /// </summary>
        public static void FixWorklistColumns(ProfileDefinition preferences)
        {
            StringBuilder tranformInto = new StringBuilder();

            try
            {
                log.Debug( "FixWorklistColumns: before transform" );

                // The transform writes to an XmlWriter over the StringBuilder; that text is then
                // parsed into a new document.
                WorklistColumnTransform.Transform(
                  new XmlNodeReader( preferences.Configuration ),
                  XmlWriter.Create( tranformInto ) );

                log.Debug( "FixWorklistColumns: after transform" );

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml( tranformInto.ToString() );

                log.Debug( "FixWorklistColumns: setting preferences" );

                // Runs after parsing because the CDATA sections are built on the new document.
                WrapSpecifiedElementTextInCDATA( "wizard_script_cdata", doc );
                preferences.Configuration = doc.DocumentElement;
            }
            catch ( Exception ex )
            {
                log.Error( "FixWorklistColumns: An error occurred fixing the worklist columns", ex );
            }
        }

        /// <summary>
        /// For each element with the given name whose first child is text, replaces that text node
        /// with a CDATA section holding the element's trimmed, HTML-decoded inner text.
        /// </summary>
        private static void WrapSpecifiedElementTextInCDATA(string elementName, XmlDocument transformedDocument)
        {
          foreach(XmlNode node in transformedDocument.GetElementsByTagName(elementName))
          {
            if( node.HasChildNodes && node.FirstChild.NodeType.Equals(XmlNodeType.Text))
            {
              // InnerText covers all descendant text, not only the first child.
              string unencodedHtml = node.InnerText;

              if(unencodedHtml != null && unencodedHtml.Length > 0)
              {
                // Normal space, horizontal tab, newline, and carriage return
                char[] whiteSpace = { ' ', '\t', '\n', '\r' };
                // Only space, tab, newline and carriage return are trimmed; entity text left after
                // XML parsing is decoded, so an inner text of " &lt;p&gt;x " becomes "<p>x".
                unencodedHtml = HttpUtility.HtmlDecode(unencodedHtml.TrimStart(whiteSpace).TrimEnd(whiteSpace));
              }

              // Only the first child is removed; the CDATA section is appended after any remaining
              // children.
              XmlNode childNode = node.FirstChild;
              node.RemoveChild(childNode);
              XmlCDataSection cdata = transformedDocument.CreateCDataSection( unencodedHtml );
              node.AppendChild( cdata );
            }
          }
        }
    }
}
