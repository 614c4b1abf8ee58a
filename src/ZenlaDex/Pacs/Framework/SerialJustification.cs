/*
 * Alignment option for serial output, either left or right.
 */
namespace ZenlaDex.Pacs.Framework
{
	public enum SerialJustification
	{
		Left,
		Right
	}
}
