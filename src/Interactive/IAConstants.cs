using System;

namespace Interactive
{
    /// <summary>
    /// Constants specific for running the Interactive Dictation : Speech Magic v5.1
    /// </summary>
    internal sealed class IAConstantsSpeech51
    {
        /// <summary>
        /// Speech Magic version 5.1
        /// </summary>
        public const string VersionSpeech = "Version=2.";
    }

    /// <summary>
    /// Constants specific for running the Interactive Dictation : Speech Magic v6.1
    /// </summary>
    internal sealed class IAConstantsSpeech61
    {
        /// <summary>
        /// Speech Magic version 6.1
        /// </summary>
        public const string VersionSpeech = "Version=4.";
    }

}
