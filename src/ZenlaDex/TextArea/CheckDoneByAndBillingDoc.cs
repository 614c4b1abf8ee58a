/*
 * Internal three-way choice of DoneBy, BillingDoc or Both, valued 0, 1 and 2.
 */
namespace ZenlaDex.TextArea
{
	internal enum CheckDoneByAndBillingDoc
	{
		DoneBy = 0,
		BillingDoc = 1,
		Both = 2
	}
}
