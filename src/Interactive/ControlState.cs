namespace Interactive
{
	/// <summary>
	/// Controls playback - tied to RecordMode.Record
	/// </summary>
    public enum ControlState
    {
	    /// <remarks>Not dictating</remarks>
	    Stop,
	    /// <remarks>Has dictated and is listening</remarks>
	    Play,
	    /// <remarks>Is dictating</remarks>
	    Record,

	    /// <summary>
	    /// Mirrors ControlAction up to FastForward, but after that the numbering differs, so the
	    /// two enums must not be cast to each other.
	    /// </summary>
	    RecordStandby,

        /// <remarks>Listening and Rewind is used</remarks>
        FastRewind,

        /// <remarks>Listening and FastForward is used</remarks>
        FastForward,

        /// <summary>Dismisses the Speech Control Device</summary>
        Disabled,

        /// <summary>Playback of a dictation stopped part way, to go on from there</summary>
        Paused,

        /// <summary>No dictation loaded in the recorder</summary>
        Empty,

        /// <summary>The speech engine reports an invalid state</summary>
        Invalid,
    }
}
