/*
 * Detects the installed speech engine version. It first reads the lines starting with MAJOR in
 * DATA/SMVERSION.INI under the SMSystemRoot directory. If that lookup throws, it falls back to
 * searching for a version string in the SMREGISTRYROOTHKLM environment variable.
 */
using System;
using System.IO;

namespace Interactive
{
    /// <summary>
    /// Checking which version of the Interactive Dictation is installed
    /// </summary>
    public sealed class CheckInteractive
    {
        /// <summary>
        /// Convenience overload that discards the matched version line.
        /// </summary>
        public static InteractiveVersion VersionSpeechInstalled()
        {
            string s;
            return VersionSpeechInstalled(out s);
        }

        /// <summary>
        /// Poll the SMVERSION.INI for determining the speech magic version
        /// </summary>
        /// <returns>Interactive enum</returns>
        public static InteractiveVersion VersionSpeechInstalled(out string versionFullName)
        {
            // This stays null unless a MAJOR line is found. Each MAJOR line that matches neither
            // version overwrites it and the loop goes on, so on IaNotDetermined it holds the last
            // MAJOR line checked.
            versionFullName = null;
            try
            {
                string servername = Environment.GetEnvironmentVariable("SMSystemRoot");
                // An unset variable returns IaNone directly and does not use the fallback check.
                if (servername == null)
                {
                    return InteractiveVersion.IaNone;
                }
                string iniFile = Path.Combine(servername, "DATA/SMVERSION.INI");
                string[] fileContents = File.ReadAllLines(iniFile);

                foreach(string smVersionLine in fileContents)
                {
                    if(smVersionLine.StartsWith("MAJOR"))
                    {
                        versionFullName = smVersionLine;
                        // These are substring tests with "6.1" checked first, so a line containing
                        // both strings returns IaSpeech61.
                        if (smVersionLine.Contains("6.1"))
                        {
                            return InteractiveVersion.IaSpeech61;
                        }
                        if (smVersionLine.Contains("7.0"))
                        {
                            return InteractiveVersion.IaSpeech7;
                        }
                    }
                }
                // no speech magic detected
                return InteractiveVersion.IaNotDetermined;
            }
            catch (Exception)
            {
                // Any exception, such as a missing or unreadable file, falls back to the
                // environment-variable check.
                return VersionSpeechInstalledLocalCheck();
            }
        }

        /// <summary>
        /// Poll the Environment for determining the speech magic version
        /// </summary>
        /// <returns>Interactive enum</returns>
        public static InteractiveVersion VersionSpeechInstalledLocalCheck()
        {
            try
            {
                //local check
                string registryRoot = Environment.GetEnvironmentVariable("SMREGISTRYROOTHKLM");
                if (registryRoot == null)
                {
                    return InteractiveVersion.IaNone;
                }
                // The same substring order applies here, with "6.1" checked before "7.0".
                if (registryRoot.Contains("6.1"))
                {
                    return InteractiveVersion.IaSpeech61;
                }
                if (registryRoot.Contains("7.0"))
                {
                    return InteractiveVersion.IaSpeech7;
                }
                // no speech magic detected
                return InteractiveVersion.IaNotDetermined;
            }
            catch (Exception)
            {
                // Only an exception during the environment lookup gives IaException.
                return InteractiveVersion.IaException;
            }
        }
    }
}
