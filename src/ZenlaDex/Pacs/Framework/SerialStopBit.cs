/*
 * Stop bits per serial character: one, one and a half, or two.
 */
using System.IO.Ports;

namespace ZenlaDex.Pacs.Framework
{
    public enum SerialStopBit
    {
        StopBit1,
        StopBit1point5,
        StopBit2
    }
}
