namespace Interactive
{
    /// <summary>
    /// The one entry to the speech layer for the reporting code: the SpeechMagic Interactive layer
    /// (<see cref="PhilipsSpeechFactory61"/>), made on first use; after DisposeInstance the next call
    /// makes a fresh one.
    /// </summary>
    public static class FacadeInteractive
    {
        public static AbstractPhilipsLayer Instance()
        {
            return PhilipsSpeechFactory61.Instance;
        }

        /// <summary>True while no speech layer has been made (or after it was disposed).</summary>
        public static bool IsInstanceNull
        {
            get { return !PhilipsSpeechFactory61.HasInstance; }
        }
    }
}
