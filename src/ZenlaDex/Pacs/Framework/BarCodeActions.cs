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
		AddToWorklistWithPriorsAndDisplay,

		// What a bar code names (the application's bar code reader); no member above means these
		AccessionNumber = 5,
		OrderID = 6,
		OrderReference = 7,
		StudyID = 8,
		StudyUid = 9
    }
}
