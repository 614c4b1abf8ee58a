/*
 * Plays the Windows asterisk or exclamation system sound through the winmm PlaySound function.
 */
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
	public class Sounds  
	{
		[DllImport( "winmm.dll", CharSet = CharSet.Auto )]
		private static extern int PlaySound( string pszSound, int hmod, int falgs );

		/// <summary>
		/// Holds the PlaySound flag bits, of which only SND_ALIAS and SND_NOWAIT are used here.
		/// </summary>
		private enum SND
		{
			SND_SYNC = 0x00000000,
			SND_ASYNC = 0x00000001,
			SND_NODEFAULT         = 0x00000002,
			SND_MEMORY            = 0x00000004,
			SND_LOOP              = 0x00000008,
			SND_NOSTOP            = 0x00000010,
			SND_NOWAIT            = 0x00002000,
			SND_ALIAS             = 0x00010000,
			SND_ALIAS_ID          = 0x00110000,
			SND_FILENAME          = 0x00020000,
			SND_RESOURCE          = 0x00040004,
			SND_PURGE             = 0x00000040,
			SND_APPLICATION       = 0x00000080,
		}

		public static void PlayAsterisk()
		{
			// SND_ALIAS makes the string a system sound alias, and SND_NOWAIT returns at once if
			// the driver is busy. Without SND_ASYNC the call blocks until the sound ends.
			PlaySound( "SystemAsterisk", 0, (int) ( SND.SND_ALIAS | SND.SND_NOWAIT ) );
		}

		public static void PlayExclamation()
		{
			PlaySound( "SystemExclamation", 0, (int) ( SND.SND_ALIAS | SND.SND_NOWAIT ) );
		}
	}
}
