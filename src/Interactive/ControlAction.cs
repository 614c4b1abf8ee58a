namespace Interactive
{
	/// <summary>
	/// Naming to commands on the Speech Control Device PowerMike II from Phlips.
	/// </summary>
	public enum ControlAction
    {
        Stop,
        Play,
        /// <summary>Normal transcription - listen/re-record</summary>
        Record = 2,
        /// <summary>Dictate in radiologist mode</summary>
        RecordStandby = 3,
        /// <summary>Re-listen - es wird eine Abspielroutine gestartet</summary>
        FastRewind,
        /// <summary>Re-listen - es wird eine Abspielroutine gestartet</summary>
        FastForward,

        /// <summary>Beginning of document</summary>
	    Home,
        /// <summary>End of document</summary>
		End,
        /// <summary>Text wird an der akutellen Cursorposition eingefügt (Overwrite-Modus)</summary>
		Insert,
        /// <summary>Insert EOL</summary>
		EOL,
        /// <summary>Ignore the button</summary>
		Ignore,
        /// <summary>Request help</summary>
		F1,
        /// <summary>Normal or Silent Report playback</summary>
		F4,

        // Actions no member above means
        Start = 13,
        Override = 14
	}
}
