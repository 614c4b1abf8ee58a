namespace ZenlaDex.TransmitStudy
{
	/// <summary>
	/// How the study operations service sends to a destination; passed as the int it takes
	/// (the same value the main window's own transmit sends).
	/// </summary>
	internal static class TransmissionMethod
	{
		public const int Quatenex = 2;
	}
}
