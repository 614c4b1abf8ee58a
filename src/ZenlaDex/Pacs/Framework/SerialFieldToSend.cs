/*
 * Picks the study identifier sent over serial: accession number or order number.
 */
namespace ZenlaDex.Pacs.Framework
{
	public enum SerialFieldToSend
	{
		AccessionNumber,
		OrderNumber
	}
}
