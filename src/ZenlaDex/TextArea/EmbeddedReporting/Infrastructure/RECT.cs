/*
 * Sequential interop rectangle; keep the field order left, top, right, bottom.
 */
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
	// takes a rectangle
	[StructLayout(LayoutKind.Sequential)]
	internal struct RECT  
	{ 
		public int left; 
		public int top; 
		public int right; 
		public int bottom; 
	};
}
