/*
 * Replaces control characters that XML 1.0 does not allow with question marks. When none are
 * present it returns the input string itself, without building a new one.
 */
using System;
using System.Text;

namespace ZenlaDex.Pacs.Data
{
    public static class XmlString
    {
        public static string CleanXmlString(String stringToClean)
        {
            //
            // Search for the first bad xml character.
            //
            bool foundBadCharacter = false;
            int i;
            // A null input throws when Length is read.
            for (i = 0; i < stringToClean.Length; i++)
            {
                char charToCheck = stringToClean[i];

                // Flags code points below 0x20 other than tab, line feed and carriage return; for
                // example 0x0B fails, while 0x0A and anything from 0x20 up pass.
                if (charToCheck < 0x20 && charToCheck != 0x09 && charToCheck != 0x0A && charToCheck != 0x0d)
                {
                    // Found one.
                    foundBadCharacter = true;
                    break;
                }
            }

            if (!foundBadCharacter)
            {
                //
                // Return the original string, no changes.
                //
                return stringToClean;
            }

            //
            // Start replacing the bad characters with the '?' character.
            //
            StringBuilder fixedString = new StringBuilder(stringToClean);
            // Resumes at the first bad index left in i, since every earlier character already
            // passed.
            for (; i < fixedString.Length; i++)
            {
                char charToCheck = fixedString[i];

                if (charToCheck < 0x20 && charToCheck != 0x09 && charToCheck != 0x0A && charToCheck != 0x0d)
                {
                    fixedString[i] = (char)0x3F;
                }
            }

            return fixedString.ToString();
        }
    }
}
