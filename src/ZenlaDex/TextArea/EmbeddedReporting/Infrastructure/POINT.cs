/*
 * Sequential interop layout of an integer X and Y pair.
 */
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{		
	[StructLayout(LayoutKind.Sequential)]
	internal struct POINT  
	{ 
		public int X; 
		public int Y; 
	};
}
