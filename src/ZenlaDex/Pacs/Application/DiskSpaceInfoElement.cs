/*
 * Stores one drive's total and free space in megabytes as text and formats it as one report line.
 * Call SetData before GetDataString, or the unset fields join in as empty text.
 */
using System;
using System.Security.Cryptography;

namespace ZenlaDex.Pacs.Application
{
    class DiskSpaceInfoElement
    {
        string drive;
        string totalNumberOfMBytes;
        string totalNumberOfFreeMBytes;

        // method that sets the information
        public void SetData(string driveArg, ulong totalNumberOfMBytesArg, ulong totalNumberOfFreeMBytesArg)
        {
            drive = driveArg;
            // Invariant culture keeps the digits the same whatever the thread's culture is.
            totalNumberOfMBytes = totalNumberOfMBytesArg.ToString(System.Globalization.CultureInfo.InvariantCulture);
            totalNumberOfFreeMBytes = totalNumberOfFreeMBytesArg.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public string GetDataString()
        {
            // The line ends with Environment.NewLine, so joined results fall on separate lines.
            // For example, "C:" with 100 and 40 gives "C:  Total Number of MBytes = 100 , Free
            // Total Number of MBytes = 40".
            string returnString = drive + "  Total Number of MBytes = " + totalNumberOfMBytes + " , Free Total Number of MBytes = " + totalNumberOfFreeMBytes + Environment.NewLine;
            return returnString;    
        }

    } //end of DiskSpaceInfoElement
}
