namespace ZenlaDex.Pacs.Framework
{
	/// <summary>
	/// Members take implicit values 0 to 4 in declaration order, so reordering changes stored or
	/// cast values.
	/// </summary>
	public enum BarCodeActions
	{
		QueryOnly,
		QueryAndAddToWorklist,
		QueryAndAddToWorklistWithPriors,
		AddToWorklistAndDisplay,
		AddToWorklistWithPriorsAndDisplay
    }
}
