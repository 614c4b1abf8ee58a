namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Unknown is 0, so an unset field reads as Unknown; add new members at the end.
	/// </summary>
	public enum ReportingMethod
	{
		Unknown,
		Analog,
		TalkStation,
		QdSpeech,
		WordIntegration,
		SpeechInterActive,
		SerialDictation,
		RisThirdPartyAnalog,
		RisThirdPartySerial,

		// Methods of the text area that no member above means
		EmbeddedSpeechApplication = 9,
		SpeechAndOMS = 10,
		SpeechIntegration = 11,
		SpeechLight = 12
	}
}
