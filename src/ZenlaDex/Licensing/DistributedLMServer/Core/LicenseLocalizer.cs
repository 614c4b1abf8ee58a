/*
 * Picks one culture's text out of a string that packs several translations, such as
 * "^en-US,en-GB:Hello^de-DE:Hallo". Localize checks the format, splits the string into a table
 * from culture to text, then looks up the requested culture.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;


namespace ZenlaDex.Licensing.DistributedLMServer.Core
{
    public class LicenseLocalizer
    {
        private static string localizationDelimiter = "^";
        public static string optionDelimiter = "|";
        private static string cultureDelimiter = ",";

        public LicenseLocalizer()
        {
        }

        /// <summary>
        ///   This method applied the given culture for license name and description
        /// </summary>
        public static string Localize( string text, string culture)
        {
            if ( text == null ) throw new Exception( "The license description is empty, please create a license with valid description." );

            // Check if it is localizable
            string regex = @"^\^?([a-zA-Z]+-[a-zA-Z]+,?)+:{1}.*$";

            // The text must start with an optional caret, then culture codes like "en-US" joined
            // by commas, then a colon.
            if ( !Regex.IsMatch(text, regex) ) throw new Exception( "Format not recognized." );

            // Split into list
            string[] strings = text.Split( localizationDelimiter.ToCharArray() );

            Hashtable cultures = new Hashtable();

            foreach ( string s in strings )
            {
                // A leading caret leaves an empty first segment, which is skipped here.
                if ( s != string.Empty )
                {
                    string[] localizedString = s.Split( ":".ToCharArray() );

                    // A colon inside the translated text also gives more than two parts and
                    // throws.
                    if ( localizedString.Length != 2 ) throw new Exception( "Error parsing localized text string." );

                    // Hashtable.Add throws if a culture appears twice, even across segments.
                    string[] supportedCultures = localizedString[0].Split( cultureDelimiter.ToCharArray() );

                    // Add them all to the cultures list...
                    foreach ( string c in supportedCultures )
                        cultures.Add( c, localizedString[1] );
                }
            }

            // Returns null for an unknown culture; keys match case-sensitively, so "en-us" misses
            // "en-US".
            return (string) cultures[culture];
        }
    }
}
