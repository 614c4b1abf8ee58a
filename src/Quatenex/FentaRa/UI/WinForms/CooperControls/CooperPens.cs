/****************************************************************************** 
 
Client Hard Coded Pens 
 
********************************************************************************/ 
using System.Drawing; 

namespace Quatenex.FentaRa.UI.WinForms.CooperControls 
	{	 
	/// <summary> 
	/// Pens created from the CooperColors palette. 
	/// </summary> 
	internal class CooperPens 
		{ 
		/// <summary>
		/// Each pen is created once from the CooperColors value current when this type is first
		/// initialized. A later CooperColors.LoadColorPalette call does not recolor these pens.
		/// </summary>
		static CooperPens() 
            { 
			_PenBlack = new Pen(CooperColors.Black); 
			_PenGrey1 = new Pen(CooperColors.Grey1);
			_PenGrey2 = new Pen(CooperColors.Grey2); 
			_PenGrey3 = new Pen(CooperColors.Grey3); 
			_PenGrey4 = new Pen(CooperColors.Grey4);
			_PenWhite = new Pen(CooperColors.White); 
			}

		/// <summary>
		/// The six pens mirror only the black, grey and white colors; there are no pens for Green1
		/// to Green4.
		/// </summary>
		private static Pen _PenBlack; 
		private static Pen _PenGrey1;
		private static Pen _PenGrey2; 
		private static Pen _PenGrey3;
		private static Pen _PenGrey4;
		private static Pen _PenWhite; 



		#region Pen Properties
		/// <summary>
		/// Every access returns the same shared Pen instance, so any change to its width or color
		/// affects all other code drawing with it.
		/// </summary>
		public static Pen Black				{	get{ return _PenBlack;		}	} 
		public static Pen Grey1				{	get{ return _PenGrey1;		}	} 
		public static Pen Grey2				{	get{ return _PenGrey2;		}	} 
		public static Pen Grey3				{	get{ return _PenGrey3;		}	} 
		public static Pen Grey4				{	get{ return _PenGrey4; 		}	}  
		public static Pen White				{	get{ return _PenWhite;		}	} 
		#endregion Pen Properties 
		} 
	}
