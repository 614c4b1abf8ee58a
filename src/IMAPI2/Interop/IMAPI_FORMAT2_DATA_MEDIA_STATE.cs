namespace IMAPI2.Interop {
	/// <summary>
	/// Bit flags of the media state; the burn code reads the raw value (0 unknown, 1 no disc or
	/// overwrite only, otherwise not valid for burning unless blank).
	/// </summary>
	public enum IMAPI_FORMAT2_DATA_MEDIA_STATE {
		IMAPI_FORMAT2_DATA_MEDIA_STATE_UNKNOWN = 0,
		IMAPI_FORMAT2_DATA_MEDIA_STATE_OVERWRITE_ONLY = 0x1,
		IMAPI_FORMAT2_DATA_MEDIA_STATE_BLANK = 0x2
	}
}
