/*
 * An XmlDocument that also remembers a "mapped" node and a "currently attached" node. Each Load
 * and LoadXml override resets the mapped node to the new document element, but only after the base
 * load returns. If parsing throws, the previous mapped node is kept, and the attached node is
 * never touched by loading.
 */
#region Using Directives

using System.Xml;

#endregion

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
    internal class XmlMappedDocument : XmlDocument
    {
        #region Fields

        private XmlNode _xmlMappedNode = null;
        private XmlNode _xmlCurrentlyAttachedNode = null;

        #endregion

        #region Internal properties

        internal XmlNode MappedNode
        {
            get { return _xmlMappedNode; }
            set { _xmlMappedNode = value; }
        }

        internal XmlNode CurrentlyAttachedNode
        {
            get { return _xmlCurrentlyAttachedNode; }
            set { _xmlCurrentlyAttachedNode = value; }
        }

        #endregion

        #region Public methods

        public override void Load(string filename)
        {
            base.Load(filename);
            // Resets the mapping to the root on every load, so any mapped node set before loading
            // is discarded.
            _xmlMappedNode = DocumentElement;
        }

        public override void Load(XmlReader reader)
        {
            base.Load(reader);
            _xmlMappedNode = DocumentElement;
        }

        public override void LoadXml(string xml)
        {
            base.LoadXml(xml);
            _xmlMappedNode = DocumentElement;
        }

        #endregion
    }
}
