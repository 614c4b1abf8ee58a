/*
 * Reads and writes persistent objects as XML over HTTP against the first URI of a connection
 * policy. Entity and list URIs come from the class's RestPath attribute, or from its lower-cased
 * type name when it has none. Objects are turned into request bodies with XmlSerializer, and every
 * request goes through Send, which sets a conditional header from the revision, lets the policy's
 * RequestCustomizer adjust the request, and returns the response. Reads pass an ETag in and get
 * the server's new one back; a 304 answer yields null and leaves the ETag as it was. Updates and
 * deletes send the object's Revision as If-Match, and an update stores the returned ETag as the
 * new Revision.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
namespace ZenlaDex.Framework.Rest.Linq
{
    /// <summary>
    /// Persistent objects over HTTP, at the first location of a connection policy: entities are
    /// XML documents at their class's RestPath plus their id, the list of all of a kind at the
    /// class's list path. Every request passes through the policy's RequestCustomizer (which
    /// adds the login ticket). The revision travels as the ETag.
    /// </summary>
    public class RestConnection : DataProviderBase
    {
        /// <summary>
        /// Kept for Send, which runs the policy's RequestCustomizer on every request.
        /// </summary>
        private readonly ZenlaDex.Data.Connection policy;

        public RestConnection(ZenlaDex.Data.Connection policy)
        {
            this.policy = policy;
            // Only the first location is used; a policy with no locations throws here.
            ServerUrl = policy.Location[0];
        }

        public Uri BaseUri
        {
            get { return ServerUrl; }
        }

        public Uri ListUri(Type objectType)
        {
            RestPathAttribute path = PathOf(objectType);
            return new Uri(BaseUri, path == null ? objectType.Name.ToLowerInvariant() : path.ListPath);
        }

        public Uri EntityUri(ILinqPersistentObject obj)
        {
            RestPathAttribute path = PathOf(obj.GetType());
            string prefix = path == null ? obj.GetType().Name.ToLowerInvariant() : path.Path;
            // The id is percent-escaped as one segment, so with Path "folders" an id "a b" gives
            // "folders/a%20b" and a slash inside an id cannot add a segment.
            return new Uri(BaseUri, prefix + "/" + Uri.EscapeDataString(obj.Id));
        }

        public override XmlDocument GetXmlDocument(string location, ref string etag)
        {
            using (HttpWebResponse response = Send("GET", new Uri(BaseUri, location), etag, null))
            {
                if (response.StatusCode == HttpStatusCode.NotModified)
                {
                    // 304 means the revision sent is still current; null tells the caller to keep
                    // its copy, and etag is left unchanged.
                    return null;
                }
                // The new ETag replaces the caller's; it becomes null when the server sends none.
                etag = response.Headers[HttpResponseHeader.ETag];
                XmlDocument document = new XmlDocument();
                using (Stream stream = response.GetResponseStream())
                {
                    document.Load(stream);
                }
                return document;
            }
        }

        public override ILinqPersistentObject GetEntity(Uri entityUri, ref string eTag, Type objectType)
        {
            XElement element = Get(entityUri, ref eTag);
            // Null carries the same not-modified meaning from Get.
            return element == null ? null : Read(element, objectType);
        }

        public override XElement GetEntities(Uri entityUri, ref string eTag, Type objectType)
        {
            // objectType is not used; the raw list element is returned for the caller to read.
            return Get(entityUri, ref eTag);
        }

        public override void UpdateEntity(ILinqPersistentObject obj)
        {
            // The revision goes out as If-Match, so the server can refuse the write when the
            // stored entity changed since it was read.
            using (HttpWebResponse response = Send("PUT", EntityUri(obj), obj.Revision, Write(obj)))
            {
                // The old revision is kept when the answer has no ETag header.
                obj.Revision = response.Headers[HttpResponseHeader.ETag] ?? obj.Revision;
            }
        }

        public override void DeleteEntity(ILinqPersistentObject obj)
        {
            using (Send("DELETE", EntityUri(obj), obj.Revision, null))
            {
            }
        }

        /// <summary>
        /// Deletes the entity with everything below it.
        /// </summary>
        public void DeleteEntityRecursive(ILinqPersistentObject obj)
        {
            // The query is appended to the already escaped entity URI text.
            using (Send("DELETE", new Uri(EntityUri(obj) + "?recursive=true"), obj.Revision, null))
            {
            }
        }

        public override string CreateEntity(ILinqPersistentObject obj)
        {
            // New entities are posted to the list URI with no revision, so no precondition is
            // sent.
            using (HttpWebResponse response = Send("POST", ListUri(obj.GetType()), null, Write(obj)))
            {
                return IdOf(response);
            }
        }

        /// <summary>
        /// The new entity's address comes back in the Location header (its last segment is the
        /// id), or else the id is the body of the answer.
        /// </summary>
        private static string IdOf(HttpWebResponse response)
        {
            string location = response.Headers[HttpResponseHeader.Location];
            if (string.IsNullOrEmpty(location))
            {
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd().Trim();
                }
            }
            location = location.TrimEnd('/');
            return Uri.UnescapeDataString(location.Substring(location.LastIndexOf('/') + 1));
        }

        /// <summary>
        /// Stores a new entity below a parent entity and returns its id.
        /// </summary>
        public string CreateChildEntity(ILinqPersistentObject child, ILinqPersistentObject parent)
        {
            // A child goes to the parent's entity URI rather than to a list URI.
            using (HttpWebResponse response = Send("POST", EntityUri(parent), null, Write(child)))
            {
                return IdOf(response);
            }
        }

        /// <summary>
        /// Stores an XML document at a location below the service.
        /// </summary>
        public void PutXmlDocument(string location, XmlDocument document)
        {
            // No ETag is sent, so the document is written unconditionally.
            using (Send("PUT", new Uri(BaseUri, location), null, Encoding.UTF8.GetBytes(document.OuterXml)))
            {
            }
        }

        public static ILinqPersistentObject Read(XElement element, Type objectType)
        {
            // Root name and namespace come from the element, so the type reads whatever root
            // element the server wrote instead of the name XmlSerializer would expect.
            XmlSerializer serializer = new XmlSerializer(objectType, new XmlRootAttribute(element.Name.LocalName) { Namespace = element.Name.NamespaceName });
            using (XmlReader reader = element.CreateReader())
            {
                return (ILinqPersistentObject)serializer.Deserialize(reader);
            }
        }

        private static byte[] Write(ILinqPersistentObject obj)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        private XElement Get(Uri uri, ref string eTag)
        {
            using (HttpWebResponse response = Send("GET", uri, eTag, null))
            {
                if (response.StatusCode == HttpStatusCode.NotModified)
                {
                    return null;
                }
                eTag = response.Headers[HttpResponseHeader.ETag];
                using (Stream stream = response.GetResponseStream())
                {
                    return XElement.Load(stream);
                }
            }
        }

        private HttpWebResponse Send(string method, Uri uri, string eTag, byte[] body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Accept = "text/xml";
            if (!string.IsNullOrEmpty(eTag))
            {
                // GET sends If-None-Match so an unchanged resource comes back as 304; every other
                // method sends If-Match.
                request.Headers[method == "GET" ? HttpRequestHeader.IfNoneMatch : HttpRequestHeader.IfMatch] = eTag;
            }
            if (policy.RequestCustomizer != null)
            {
                // The hook runs after the conditional header and before the body, since headers
                // cannot change once the request stream is open.
                policy.RequestCustomizer(request);
            }
            if (body != null)
            {
                request.ContentType = "text/xml; charset=utf-8";
                // ContentLength has to be set before the request stream is opened.
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            try
            {
                // HttpWebRequest throws WebException for error statuses and for 304.
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.NotModified)
                {
                    // A 304 is returned as a normal response so GET callers can test NotModified;
                    // the caller disposes it.
                    return response;
                }
                // Every other failure, such as 412 from a failed If-Match, reaches the caller.
                throw;
            }
        }

        private static RestPathAttribute PathOf(Type type)
        {
            // inherit is true, so a subclass without its own attribute uses its base class's
            // paths.
            return (RestPathAttribute)Attribute.GetCustomAttribute(type, typeof(RestPathAttribute), true);
        }
    }
}
