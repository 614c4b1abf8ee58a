/*
 * Data bits per serial character; each value equals its bit count.
 */
namespace ZenlaDex.Pacs.Framework
{
	public enum SerialDataBits
	{
		DataBit4 = 4,
		DataBit5 = 5,
		DataBit6 = 6,
		DataBit7 = 7,
		DataBit8 = 8
	}
}
