using System;

namespace ZenlaDex.TextArea.FormViewer {

	/// <summary>
	/// This class (or rather it's constructor) were introduced in order to identify
	/// plugins which wait for the event sent by me, so that only the correct ones are updated.
	/// </summary>
	public class ValueChangedEventArgs : EventArgs {

		/// <summary>
		/// The key lets listeners tell whether the change concerns the value they display.
		/// </summary>
		private object _valueRetrievalKey;

		public ValueChangedEventArgs(object valueRetrievalKey) {
			_valueRetrievalKey = valueRetrievalKey;
		}

		public object ValueRetrievalKey {
			get {return _valueRetrievalKey;}
		}
	}
}
