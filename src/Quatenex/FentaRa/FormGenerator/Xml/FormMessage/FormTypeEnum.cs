/*
 * Form types of a form message. The zero value is Uninitialized.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	public enum FormTypeEnum
	{
		Uninitialized,
		Instance,
		Version
	}
}
