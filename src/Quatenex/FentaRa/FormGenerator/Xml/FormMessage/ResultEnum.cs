/*
 * Result of a form message. The zero default value is ok.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	public enum ResultEnum
	{
		ok,
		error
	}
}
