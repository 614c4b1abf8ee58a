/*
 * Serial line speeds; each member's numeric value equals its rate in baud.
 */
namespace ZenlaDex.Pacs.Framework
{
	public enum SerialBaudRate
	{
		Baud110 = 110,
		Baud300 = 300,
		Baud600 = 600,
		Baud1200 = 1200,
		Baud2400 = 2400,
		Baud4800 = 4800,
		Baud9600 = 9600,
		Baud14400 = 14400,
		Baud19200 = 19200,
		Baud28800 = 28800
	}
}
