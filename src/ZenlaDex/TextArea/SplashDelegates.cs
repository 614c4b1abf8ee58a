/*
 * Splash callbacks that either close it without arguments or show an error, warning or status
 * string.
 */
namespace ZenlaDex.TextArea
{
	public delegate void DelegateCloseSplash();

	public delegate void DelegateShowErrorSplash(string error);

	public delegate void DelegateShowWarningSplash(string warning);

	public delegate void DelegateUpdateStatusSplash(string update);
}
