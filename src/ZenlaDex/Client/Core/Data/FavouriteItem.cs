using System.Collections;
using System.Diagnostics;
using System.Xml.Serialization;
using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.Client.Core.Data
{
   /// <summary>
   /// Specifies, from which clusters
   /// the allowed values of node_tag(s) are coming from.
   /// </summary>
   [DebuggerDisplay("{AttrClass}.{AttrName} ({AttrValues.Count})")]
   public class FavouriteItem
   {
      /// <summary>
      /// node_class in RIS DB.  A tag in an xml to be serialized.
      /// </summary>
      public string AttrClass;          // attribute class

      /// <summary>
      /// node_tag_name in RIS DB. A tag in an xml to be serialized.
      /// </summary>
      public string AttrName;           // attribute name

      /// <summary>
      /// An attribute of named "clusterID". 
      /// </summary>
      [XmlAttribute("clusterID")]
      public string ClusterId;          // cluster

      /// <summary>
      /// Includes all of the attribute values related with 
      /// AttrClass-AttrName.
      /// For example, if AttrClass-AttrName = ACCESSION-ACCESSION_NUMBER,
      /// the attr_values includes all of the accession numbers
      /// saved in the database.A tag in an xml to be serialized.
      /// </summary>
      [XmlArrayItem(typeof(GroupedFavouriteItemValue))]
      [XmlArrayItem(typeof(FavouriteItemValue))]
      public ArrayList AttrValues;      // attribute values

      /// <summary>
      /// Constructor
      /// </summary>
      public FavouriteItem()
      {
         // The list starts empty so that a favourite with no saved values serialises as an empty
         // array rather than being left out.
         AttrValues = new ArrayList();
      }
   }

   /// <summary>
   /// Holds the same class, name and values as FavouriteItem, but with lowercase field names, so it
   /// produces different XML element names and cannot be swapped for FavouriteItem in stored XML.
   /// </summary>
   public class SerializedFavouriteItem
   {
      public string attrClass;
      public string attrName;
      public ArrayList attrValues;
      public SerializedFavouriteItem()
      {
         attrValues = new ArrayList();
      }
   }
}
