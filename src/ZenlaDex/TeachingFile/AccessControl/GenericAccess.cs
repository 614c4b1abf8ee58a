/*
 * Immutable id and name pair exposed through AbstractAccess overrides; the XmlElement attributes
 * map the two read-only properties to Id and Name elements when the object is serialized.
 */
using System;
using System.Xml.Serialization;

namespace ZenlaDex.TeachingFile.AccessControl
{
    class GenericAccess : AbstractAccess
    {
        private string id;
        private string name;
        public GenericAccess( string id, string name )
        {
            // A null id is rejected, while a null name is accepted.
            if(id==null)
            {
                throw new ArgumentException("You must specify an id to create a genericAccess object");
            }
            this.id = id;
            this.name = name;
        }
     
        [XmlElement( "Id", typeof(string) )]
        public override string ID
        {
            get
            {
                return id;
            }
        }
  
        [XmlElement( "Name" )]
        public override string Name
        {
            get
            {
                return name;
            }
        }
    }
}
