/*
 * Describes where one stored object lives: its location, volume and directory, the FTP host and
 * ports behind it, a cache path and transfer syntax. The constructor calls Clear so a new instance
 * starts with zeros, empty strings and false, Copy overwrites every property from another
 * instance, and the static Null property returns one shared cleared instance.
 */
using System;

namespace ZenlaDex.Pacs.Data

{
	/// <summary>
	/// Describes where a stored object is located.
	/// </summary>
	public class ObjectLocationEntity
	{
		/// <summary>
		/// Built once with the default constructor, so its fields start in the cleared state.
		/// </summary>
		private static readonly ObjectLocationEntity nullObjectLocationEntity = new ObjectLocationEntity();

		#region Public Properties

		public long LocationRef
		{
			get;
			set;
		}

		public long AeRef
		{
			get;
			set;
		}

		public string SpFtpHost
		{
			get;
			set;
		}

		public long SpFtpStandardPort
		{
			get;
			set;
		}

		public long SpFtpSecurePort
		{
			get;
			set;
		}

		public long VolumeRef
		{
			get;
			set;
		}

		public long Ordinal
		{
			get;
			set;
		}

		public string Directory
		{
			get;
			set;
		}

		public bool Visible
		{
			get;
			set;
		}

		public long ObjectRef
		{
			get;
			set;
		}

		public string CachePath
		{
			get;
			set;
		}

		public string TransferSyntaxUid
		{
			get;
			set;
		}

		public string DerivedSopInstanceUid
		{
			get;
			set;
		}

		public int Priority
		{
			get;
			set;
		}

		public bool IsRemote
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Creaty a new ObjectLocation
		/// </summary>
		public ObjectLocationEntity()
		{
			// Leaves string properties as empty strings rather than null.
			Clear();
		}

		/// <summary>
		/// Copy the values of b to this instance
		/// </summary>
		/// <param name="b"></param>
		public void Copy(ObjectLocationEntity b)
		{
			// Assigns all fifteen properties; a null argument throws NullReferenceException before
			// any assignment.
			LocationRef = b.LocationRef;
			AeRef = b.AeRef;
			SpFtpHost = b.SpFtpHost;
			SpFtpStandardPort = b.SpFtpStandardPort;
			SpFtpSecurePort = b.SpFtpSecurePort;
			VolumeRef = b.VolumeRef;
			Ordinal = b.Ordinal;
			Directory = b.Directory;
			Visible = b.Visible;
			ObjectRef = b.ObjectRef;
			CachePath = b.CachePath;
			TransferSyntaxUid = b.TransferSyntaxUid;
			DerivedSopInstanceUid = b.DerivedSopInstanceUid;
			Priority = b.Priority;
			IsRemote = b.IsRemote;
		}

		public void Clear()
		{
			// Negating zero on a long is still 0, so each of these stores plain zero.
			LocationRef = -0;
			VolumeRef = -0;
			Ordinal = -0;
			Directory = "";
			Visible = false;
			ObjectRef = -0;
			TransferSyntaxUid = "";
			DerivedSopInstanceUid = "";

			AeRef = -0;
			SpFtpHost = "";
			SpFtpStandardPort = -0;
			SpFtpSecurePort = -0;

			CachePath = "";
			Priority = 0;
			IsRemote = false;
		}

		public static ObjectLocationEntity Null
		{
			get
			{
				// Every caller receives this same instance, not a fresh one.
				return nullObjectLocationEntity;
			}
		}

		/// <summary>
		/// Includes only five of the fifteen properties.
		/// </summary>
		public override String ToString()
		{
			return String.Format("Object Ref: {0} Location Ref: {1} Volume Ref: {2} Transfer Syntax: {3} Cache Path: {4}",
				ObjectRef, LocationRef, VolumeRef, TransferSyntaxUid, CachePath);
		}
	}
}
