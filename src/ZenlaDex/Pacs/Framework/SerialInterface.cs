/*
 * Serial interface types, named Lanier and RTAS as they stand.
 */
namespace ZenlaDex.Pacs.Framework
{
	public enum SerialInterface
	{
		Lanier,
		RTAS
	}
}
