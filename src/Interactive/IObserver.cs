namespace Interactive
{
	/// <summary>
	/// Methods are called synchronously on the layer's notifying thread, in registration order. A
	/// callback that throws stops the remaining observers from being notified.
	/// </summary>
	public interface IObserver
	{
	
        /// <summary>
        /// If the sound recording has a bad sound quality
        /// </summary>
        void UpdateObserverBadQuality();
        /// <summary>
        /// If a standard text was said, this function is called
        /// </summary>
        /// <param name="semanticValue"></param>
        void UpdateObserverStandardText(int semanticValue);
        /// <summary>
        /// If a custom commando was executed
        /// </summary>
        /// <param name="ID"></param>
        void UpdateObserverCustomCommand(int ID);
        /// <summary>
        /// If the interactive layer's state was changed
        /// </summary>
        /// <param name="newState"></param>
        void UpdateObserverStateChanged(string newState);
        /// <summary>
        /// If the interactive layer throws an exception
        /// </summary>
        void UpdateObserverError();
        /// <summary>
        /// Update the vorlevel
        /// </summary>
        void UpdateObserverAudioWizardResults(int silenceDetectionLevel);
        /// <summary>
        /// When a thread is trying to start an audio wizard (only one at a time possible)
        /// </summary>
        void UpdateObserverAudioWizardFailed();



        /// <summary>
        /// Notify to observers that recognition mode has changed.
        /// </summary>
        void UpdateObserverRecognitionModeChanged();

        /// <summary>
        /// Notify to observers that navigation has changed.
        /// </summary>
        void UpdateObserverNavigationCommand(int ID);
    }
}
