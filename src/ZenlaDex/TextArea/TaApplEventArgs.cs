using ZenlaDex.Framework;
using Quatenex.FentaRa.UI;
using ApplicationEventArgs = ZenlaDex.Framework.ApplicationEventArgs;
using IApplicationEventArgs = Quatenex.FentaRa.UI.IApplicationEventArgs;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// TA specific application events. Can be extended for TA in the Current main task
	/// or as new TA's are built
	/// </summary>
	public abstract class TaApplEventArgs: ApplicationEventArgs, IApplicationEventArgs
	{
		#region Constructors and Destructors
		/// <summary>
		/// Unspecified ctr
		/// </summary>
		protected TaApplEventArgs() : base("Unspecified TextArea EventArguments")
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected TaApplEventArgs(string name) : base(name)
		{
		}
		#endregion

		#region IApplicationEventArgs explicit member implementation
		/// <summary>
		/// Explicit implementations expose the base class values through the Quatenex interface.
		/// </summary>
		bool IApplicationEventArgs.IsAllowed
		{
			get
			{
				return base.IsAllowed;
			}
		}

		bool IApplicationEventArgs.IsConsumed
		{
			get
			{
				return IsConsumed;
			}
			set
			{
				IsConsumed = value;
			}
		}
		#endregion
	}
}
