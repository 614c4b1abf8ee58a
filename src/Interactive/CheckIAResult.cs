/*
 * Process-wide, lazily created holder for the detected interactive and speech versions. Creating
 * the instance is locked. Both version setters accept values only until VersionSpeech is first
 * set, which sets Retrieved and freezes both of them.
 */
using System.Runtime;

namespace Interactive
{
    public sealed class CheckIAResult
    {
        private static readonly object Padlock = new object();
        private static CheckIAResult instance = null;
        private InteractiveVersion versionInteractive;
        private string versionSpeech;
        /// <summary>
        /// Public and writable. Setting it to true directly also freezes both setters.
        /// </summary>
        public bool Retrieved;

        public static CheckIAResult Instance
        {
            get
            {
                lock (Padlock)
                {
                    if (instance == null)
                    {
                        instance = new CheckIAResult();
                    }
                    return instance;
                }
            }
        }

        private CheckIAResult(){}

        public InteractiveVersion VersionInteractive
        {
            get
            {
                return versionInteractive;
            }
            set
            {
                // VersionInteractive must be set before VersionSpeech. After VersionSpeech has
                // been set, this assignment is silently ignored.
                if (!Retrieved)
                {
                    versionInteractive = value;
                }
            }
        }

        public string VersionSpeech
        {
            get
            {
                return versionSpeech;
            }
            set
            {
                if (!Retrieved)
                {
                    versionSpeech = value;
                    Retrieved = true;
                }
            }
        }
    }
}
