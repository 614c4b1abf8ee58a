/*
 * Action types of a form message. The zero value is Uninitialized, which is distinct from None.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	public enum ActionTypeEnum
	{
		Uninitialized,
		None,
		Get,
		Save,
		Delete,
		Validate,
		Unvalidate,
		Import,
		Export,
		Refresh,
		Create,
		Error
	};
}
