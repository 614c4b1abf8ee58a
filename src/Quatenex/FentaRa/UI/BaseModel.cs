using System;

namespace Quatenex.FentaRa.UI
{
	/// <summary>
	/// Summary description for BaseModel.
	/// </summary>
	public class BaseModel : IModel
	{
		#region IModel Members

		/// <summary>
		/// Standard event handler for the ModelChanged event.
		/// </summary>
		public event EventHandler ModelChanged;
		/// <summary>
		/// Shuts the model down.
		/// </summary>
		public virtual void ShutDown() { }

		#endregion


		/// <summary>
		/// Subclasses call this after state changes; it does nothing when there are no subscribers.
		/// </summary>
		protected virtual void OnModelChanged () 
		{
			if ( ModelChanged != null )
				ModelChanged ( this, EventArgs.Empty );
		}

	}
}
