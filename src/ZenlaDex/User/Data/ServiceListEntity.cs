/*
 * Holds three untyped values for one service list item and exposes them as read-write properties,
 * which XmlSerializer writes as elements named DataSrcName, Service and Url. Build it empty and
 * set the properties, or pass all three values to the constructor.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZenlaDex.User.Data
{
	/// <summary>
	/// A simple <see cref="ZenlaDex.Data.EntityBase"/> implementation that holds
	/// service list information.
	/// </summary>
	public class ServiceListEntity : ZenlaDex.Data.EntityBase
	{
		private object dataSrcName;
		private object serviceName;
		private object suffixName;

		public ServiceListEntity() {
			InitializeComponent();
		}

		/// <summary>
		/// Arguments are stored as given, with no checks; null is kept.
		/// </summary>
		public ServiceListEntity(object dataSrcName, object serviceName, object suffixName) {
			this.dataSrcName = dataSrcName;
			this.serviceName = serviceName;
			this.suffixName = suffixName;
		}

		private void InitializeComponent() {
		}

		[XmlElement("DataSrcName")]
		public object DataSrcName {
			get {
				return dataSrcName;
			}
			set {
				dataSrcName = value;
			}
		}

	  	[XmlElement("Service")]
	  	public object ServiceName {
			get {
				return serviceName;
			}
			set {
				serviceName = value;
			}
		}

		/// <summary>
		/// This property is serialized under the element name "Url", not "SuffixName".
		/// </summary>
		[XmlElement("Url")]
		public object SuffixName {
			get {
				return suffixName;
			}
			set {
				suffixName = value;
			}
		}

	}
}
