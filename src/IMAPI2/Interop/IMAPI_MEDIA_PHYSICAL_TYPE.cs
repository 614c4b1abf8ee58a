namespace IMAPI2.Interop {
	/// <summary>
	/// Physical type of the media in the drive (only the kinds this program meets).
	/// </summary>
	public enum IMAPI_MEDIA_PHYSICAL_TYPE {
		IMAPI_MEDIA_TYPE_UNKNOWN = 0,
		IMAPI_MEDIA_TYPE_CDR = 2,
		IMAPI_MEDIA_TYPE_DVDPLUSR = 6
	}
}
