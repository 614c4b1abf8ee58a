/*
 * Holds one station's settings as plain settable properties, most of them text, including several
 * XML fragments stored as strings. Besides the current parent data source name, it remembers the
 * earlier one in OriginalParentDataSrcName. ToXml hands the whole object to SerializationHelper to
 * produce its XML form.
 */
using System;
using System.ComponentModel;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.Data;

namespace ZenlaDex.User.Data
{
	public class StationEntity : ZenlaDex.Data.EntityBase
	{
		private string parentDataSrcName;
		private string originalParentDataSrcName;
	  
        public string ClusterId { get; set; }

        /// <summary>
        /// With no argument, the station gets the cluster id "LOCALCLUSTER".
        /// </summary>
        public StationEntity() : this("LOCALCLUSTER")
        {
        }

        public StationEntity(string clusterId) : base()
        {
            this.ClusterId = clusterId;
        }

		public string DataSrcName { get; set; }

		public string ParentDataSrcName
		{
			get
			{
				return parentDataSrcName;
			} // get
			// Original is filled only while it is still null or empty. Setting "A" then "B" leaves
			// Parent "B" and Original "A". Setting "" then "A" leaves both as "A".
			set
			{
				parentDataSrcName = value;
				if (string.IsNullOrEmpty(OriginalParentDataSrcName))
				{
					originalParentDataSrcName = value;
				} // if
			} // set     
		} // ParentDataSrcName

		public string OriginalParentDataSrcName
		{
			get
			{
				return originalParentDataSrcName;
			} // get
		} // OriginalParentDataSrcName

	  public string Name { get; set; }

	  public string DotNetFrameworkVersions { get; set; }

      public string Version { get; set; }

      public string VersionLastConfirmedTime { get; set; }

      public string ObjectClass { get; set; }

      public string Description { get; set; }

      public bool IsParentConfig { get; set; }

      public bool IsConfigured { get; set; }

      public string CommonConfigXml { get; set; }

      public string StationConfigXml { get; set; }

      public string StationContainerConfigXml { get; set; }

      public string StorageGroupXml { get; set; }

      public string DefaultServiceUrlXml { get; set; }

      public string ToXml()
		{
			return (SerializationHelper.ToXml(this));
		} // ToXml  
	} // StationEntity
}
