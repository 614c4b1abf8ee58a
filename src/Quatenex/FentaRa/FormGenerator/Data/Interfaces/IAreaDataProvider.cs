/*
 * Declares what an area data provider offers: its form definition section; creating, attaching or
 * updating area data sections from a type with definition and data XML nodes; and calls for
 * tracking changes and filter indications, resetting the changed state and clearing sections.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces 
{
    using System;
    using System.Xml;
    using Quatenex.FentaRa.Data.Model.Interfaces;
    using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;
    using Quatenex.FentaRa.FormGenerator.PropertyGrid;
    using Quatenex.FentaRa.FormGenerator.Data;

    public interface IAreaDataProvider 
    {
        XmlFormDefinitionSection FormDefinitionDocument();
        IMessageBodyPart AttachObjectModelSection(IAreaDataSection section);
        IAreaDataSection AttachObjectModelSection(Type type, XmlNode definitionNode, XmlNode dataNode);
        IAreaDataSection CreateAreaDataSection(Type type, XmlNode definitionNode, XmlNode dataNode);
        bool UpdateAttachedAreaDataSection(Type type, XmlNode definitionNode, XmlNode dataNode);
        void TrackChange(FormGeneratorChangeEventArgs argument);
        void TrackFilteredIndication(object argument);
        void ResetChanged();
        void ClearAreaDataSections();
        /// <summary>
        /// The list is passed by ref, so an implementation may replace the caller's list instance,
        /// not only fill it.
        /// </summary>
        void RequiredFields(ref AreaDataSectionArrayList areaDataSectionArrayList);
    }
}
