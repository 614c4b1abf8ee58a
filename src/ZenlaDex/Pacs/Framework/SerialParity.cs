/*
 * Serial parity settings, numbered explicitly from 0 to 4.
 */
namespace ZenlaDex.Pacs.Framework
{
    public enum SerialParity
    {
        Even = 0,
        Mark = 1,
        None = 2,
        Odd = 3,
        Space = 4
    }
}
