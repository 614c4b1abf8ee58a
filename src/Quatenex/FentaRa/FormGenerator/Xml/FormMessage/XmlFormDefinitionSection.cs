/*
 * Represents the form definition part of a form message and gives lazy access to its
 * area-definitions collection. The collection is built on the first read of AreaDefinitions or by
 * InitAreaDefinitions, bound to the section's currently attached node. Its EnsureAtMapping event
 * is routed to this section's EnsureMapping for that collection.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
    using System;
    using System.Xml;
    using Quatenex.FentaRa.Services.Xml.Serializer;
    using Quatenex.FentaRa.Services.Xml;
    using Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition;
    using Quatenex.FentaRa.Data.Model.Interfaces;
    using Quatenex.FentaRa.FormGenerator.Data;
    using log4net;

    public class XmlFormDefinitionSection : XmlFormMessageBodyPart, IPropertyReaderCollection, IPropertyWriterCollection, IFormDefinitionSection 
    {
        private readonly static ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Framework.XmlFormDefinitionSection");
        #region Constructors

        internal XmlFormDefinitionSection(XmlFormMessage xmlFormMessage, XmlNode xmlNode, bool loadSchema) :
            base(xmlFormMessage, xmlNode, loadSchema)
        {

        }
        #endregion // Constructors


        private XmlAreaDefinitionCollection _areaDefinitionCollection = null;

        #region Public Properties

        public static string AreaDefinitionsNodeName
        {
            get { return "qforms:area-definitions"; }
        }

        /// <summary>
        /// Gets all AreaDefinition nodes that refer to this AreaDataSection.-element
        /// </summary>
        public XmlAreaDefinitionCollection AreaDefinitions
        {
            get
            {
                // Lazy creation: after the first read the same instance is returned until
                // InitAreaDefinitions runs again.
                if (this._areaDefinitionCollection == null)
                {
                    InitAreaDefinitions();
                }
                return this._areaDefinitionCollection;
            }
        }

        #endregion

        #region Public Method

        public XmlAreaDefinition FindAreaDefinition(string definitionName)
        {
            XmlAreaDefinition areaDefinition = null;
            if (AreaDefinitions != null)
            {
                // A name with no matching definition yields null.
                areaDefinition = AreaDefinitions[definitionName];
            }
            return areaDefinition;
        }

        public void InitAreaDefinitions()
        {
            // Calling this again replaces the collection with a new one on the current node and
            // hooks the handler only on the new instance.
            this._areaDefinitionCollection = new XmlAreaDefinitionCollection(this, CurrentlyAttachedNode, null); //ensureAt is never null
            this._areaDefinitionCollection.EnsureAtMapping += new XmlMappingHandler(EnsureAreaDefinitionsMapping);
            // Runs after the collection exists, so the section's visibility is adapted with its
            // area definitions in place.
            AdaptMappedNodeVisibility();
        }

        #endregion // Public Method

        #region Private Mehtods

        private void EnsureAreaDefinitionsMapping(object sender, EventArgs eventArgs)
        {
            EnsureMapping(this._areaDefinitionCollection);
        }

        #endregion // Private Methods
    }
}
