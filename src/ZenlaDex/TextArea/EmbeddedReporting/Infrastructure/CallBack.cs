/*
 * Declares a bool-returning callback that receives an integer hwnd and an lParam.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure 
{
	internal delegate bool CallBack(int hwnd, int lParam);
}
