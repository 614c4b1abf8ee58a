using System;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Arguments for the PassDimensionEvent
	/// </summary>
	public class PassDimensionEventArgs
	{
		# region Enum Declaration
		/// <summary>
		/// This enum defines whether the dimension is set or requested
		/// </summary>
		public enum Operations
		{
			/// <summary>
			/// Sender and handler use this to tell whether Dimension carries a value to apply or is
			/// to be filled in by the handler.
			/// </summary>
			SetValue=0,
			GetValue=1
		}
		# endregion

		private int _dimens;
		/// <summary>
		/// The initializer is always overwritten by the only constructor.
		/// </summary>
		private Operations _oper = Operations.GetValue;

		public PassDimensionEventArgs(Operations operation)
		{
			_oper = operation;
		}

		public int Dimension
		{
			get {return(_dimens);}
			set {_dimens = value;}
		}

		public Operations Operation
		{
			get {return(_oper);}
		}
	}
}
