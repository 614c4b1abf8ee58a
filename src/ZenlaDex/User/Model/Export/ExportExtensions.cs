/*
 * Serializes model objects from a queryable into XML, keeping only those whose id ends in one of
 * the given identifiers after its last '/'. One overload adds the serialized elements to an
 * XElement and returns it. The other writes each element straight to an XmlWriter. Both load the
 * whole queryable into memory and filter it there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZenlaDex.Framework.Rest.Linq;
using log4net;

namespace ZenlaDex.User.Model.Export {
    /// <summary>
    /// Defines extensions that support resource exporting.
    /// </summary>
    internal static class ExportExtensions {

        /// <summary>
        /// Serializes all current object in a resource of some type with the identifier being the last part of the id (without security).
        /// </summary>
        internal static XElement SerializeMatchingIdentifiers<T>(this IOrderedQueryable<T> queryable, XElement result, IEnumerable<string> identifiers) 
            where T : ModelObject
        {
            XmlSerializer serializer = Xml.SerializerFactory.Create(typeof(T));            
            // AsEnumerable pulls every item before filtering, so the split runs in memory; an id
            // "x/y/42" is matched as "42", and an id with no '/' is matched whole.
            var selected = from q in queryable.AsEnumerable() select new { q, id = q.Id.Split('/').Last() };
            // Output keeps the queryable's order, and a repeated identifier does not produce the
            // item twice.
            foreach (T q in (from selected1 in selected where identifiers.Contains(selected1.id) select selected1.q))
            {
                XElement serialized = serializer.SerializeAsXElement(q);                
                // The caller's element is changed in place, and the same instance is returned.
                result.Add(serialized);
            }
            return result;
        }

        internal static void SerializeMatchingIdentifiers<T>(this IOrderedQueryable<T> queryable, XmlWriter result, IEnumerable<string> identifiers)
            where T : ModelObject
        {
            XmlSerializer serializer = Xml.SerializerFactory.Create(typeof(T));
            var selected = from q in queryable.AsEnumerable() select new { q, id = q.Id.Split('/').Last() };
            foreach (T q in (from selected1 in selected where identifiers.Contains(selected1.id) select selected1.q))
            {
                XElement serialized = serializer.SerializeAsXElement(q);
                // Each element is written as soon as it is serialized, so the writer must be at a
                // point where child elements may be written.
                serialized.WriteTo(result);
            }
        }
    }
}
