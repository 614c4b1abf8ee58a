/*
 * Carries one integer value, set once in the constructor and read through Param, as the data of a
 * drop-down button event.
 */
using System;

namespace Quatenex.FentaRa.UI.WinForms
{
	public class DropDownButtonEventArgs : System.EventArgs
	{
		int m_nParam;

		public DropDownButtonEventArgs(int param)
		{
			m_nParam = param;
		}

		public int Param
		{
			get { return m_nParam; }
		}
	}
}
