namespace Quatenex.FentaRa.FormGenerator.Data
{
	/// <summary>
	/// The form definition section of a form message: the area definitions of the form.
	/// </summary>
	public interface IFormDefinitionSection
	{
	}
}
