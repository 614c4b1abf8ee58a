/*
 * Holds a study access rule: its name, descriptive fields and a StudyAccessRuleEntity. The
 * Configuration property turns the entity into XML text and back through one static serializer
 * shared by all instances. Whenever the entity is set through StudyAccessRuleEntity or
 * Configuration, LoadStudyAccessRuleEntity scans the rule XML to derive the VIP and
 * unverified-study flags. Equality, hashing, ToString and ordering all depend on Name alone.
 */
using System;

using ZenlaDex;
using System.Xml;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.Security.AccessControl.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    [Serializable()]
    public class StudyRule : ICloneable, IComparable
    {
        /// <summary>
        /// A single logger is shared by all instances and records parse errors before they are
        /// rethrown.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StudyRule");

        /// <summary>
        /// A single serializer for StudyAccessRuleEntity is shared by every instance and used by
        /// Configuration in both directions.
        /// </summary>
        private static UTF8XmlSerializer serializer = new UTF8XmlSerializer(typeof(StudyAccessRuleEntity));

        private string name;
        private string className;
        private string description;
        private int displayedByPermissionID;
        private string dataSrcName;
        private bool inherited = false;

        private string lastValidName;
        private string validationMessage;

        /// <summary>
        /// Setting this through a property also derives includeVipStudies and
        /// includeUnverifiedStudies, which have no public setters.
        /// </summary>
        private StudyAccessRuleEntity ruleEntity;
        private bool includeVipStudies = false; // customized rule	
        private bool includeUnverifiedStudies; // customized rule
        private string guid;

        #region Public Properties

        public StudyAccessRuleEntity StudyAccessRuleEntity
        {
            get { return ruleEntity; }
            set
            {
                ruleEntity = value;
                LoadStudyAccessRuleEntity();
            }
        }

        public bool IncludeVipStudies { get { return includeVipStudies; } }
        public bool IncludeUnverifiedStudies { get { return includeUnverifiedStudies; } }

        //Retrieve the configuration of vip and unverified studies for customized rules
        private void LoadStudyAccessRuleEntity()
        {
            // The flags are reset before each parse: unverified studies are included and VIP
            // studies are not unless the XML says otherwise.
            this.includeUnverifiedStudies = true; // customized rule
            this.includeVipStudies = false;
            try
            {
                // Each QueryData node is classified by the attributeClass and attributeName of its
                // first QueryItem, joined with a dot.
                XmlNodeList xmlData = ruleEntity.RuleXml.SelectNodes("QueryData");
                for (int i = 0; i < xmlData.Count; i++)
                {
                    XmlNode node = xmlData[i];
                    string s = node.SelectSingleNode("QueryItem" + "/attributeClass").InnerText + "."
                        + node.SelectSingleNode("QueryItem" + "/attributeName").InnerText;
                    if (s == "study.date_time_verified")
                    {
                        XmlNodeList nodesQuery = node.SelectNodes("QueryItem");
                        for (int j = 0; j < nodesQuery.Count; j++)
                        {
                            XmlNode nodeQuery = nodesQuery[j];
                            string op = nodeQuery.SelectSingleNode("operatorType").InnerText;
                            string text = nodeQuery.SelectSingleNode("comboText").InnerText;
                            // One QueryItem with operator "isNotOperator" and combo text "F" is
                            // enough to exclude unverified studies, and the loop stops there.
                            if (op == "isNotOperator" && text == "F") // customized rule
                            {
                                this.includeUnverifiedStudies = false;
                                break;
                            }
                        }
                    }
                    else if (s == "study.confidentiality_code")
                    {
                        XmlNodeList nodesQuery = node.SelectNodes("QueryItem");
                        // more than two query items means vip
                        if (nodesQuery.Count > 2) // customized rule
                        {
                            this.includeVipStudies = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A missing element makes InnerText fail. The error is logged and rethrown, and
                // the entity stays assigned with flags that may be only partly updated.
                log.Error("Error deserializing a StudyAccessRuleEntity", e);
                throw;
            }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public int DisplayedByPermissionID
        {
            get { return this.displayedByPermissionID; }
            set { this.displayedByPermissionID = value; }
        }

        public string DataSrcName
        {
            get { return this.dataSrcName; }
            set { this.dataSrcName = value; }
        }

        #endregion

        public override bool Equals(object obj)
        {
            // Returns false for null and for any other type.
            if (!(obj is StudyRule))
            {
                return false;
            }
            StudyRule c = obj as StudyRule;
            return this.name == c.Name;
        }

        public override int GetHashCode()
        {
            // Hashing goes through the name, so Name must be set before a StudyRule is used as a
            // dictionary key or set member.
            return this.name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Implements the ICloneable interface.
        /// </summary>
        /// <returns>a new StudyRule object that is a copy of this instance.</returns>
        public object Clone()
        {
            StudyRule copy = new StudyRule
            {
                Name = this.name,
                DisplayedByPermissionID = displayedByPermissionID,
                DataSrcName = dataSrcName,
                Inherited = inherited,
                ClassName = className,
                Description = description,
                LastValidName = lastValidName,
                ValidationMessage = validationMessage,
                GUID = guid
            };
            // The entity is copied only when one exists. The copy goes through Configuration's
            // serialize and deserialize steps, which also reruns LoadStudyAccessRuleEntity, so the
            // copy's flags are derived again rather than copied.
            if (ruleEntity != null)
            {
                copy.Configuration = Configuration;
            }
            return copy;
        }

        public bool Inherited
        {
            get { return inherited; }
            set { inherited = value; }
        }

        /// <summary>
        /// Gets or sets the serialized configuration associated with this instance.
        /// </summary>
        public string Configuration
        {
            // Reading this property serializes the current entity. Writing it replaces the entity
            // and recomputes the flags.
            get { return serializer.Serialize(ruleEntity); }
            set
            {
                ruleEntity = (StudyAccessRuleEntity)serializer.Deserialize(value);
                LoadStudyAccessRuleEntity();
            }
        }

        /// <summary>
        /// Gets or sets the description associated with this instance.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets or sets the name of the type associated with this instance when serialized.
        /// </summary>
        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }

        public string LastValidName
        {
            get { return lastValidName; }
            set { lastValidName = value; }
        }

        public string ValidationMessage
        {
            get { return validationMessage; }
            set { validationMessage = value; }
        }

        public string GUID
        {
            get { return guid; }
            set { guid = value; }
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Orders by comparing this rule's Name with obj.ToString() as strings, so obj can be
            // of any type but must not be null.
            return ToString().CompareTo(obj.ToString());
        }

        #endregion
    }
}
