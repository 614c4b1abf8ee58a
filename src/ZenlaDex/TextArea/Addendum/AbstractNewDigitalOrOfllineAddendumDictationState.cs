/*
 * Declares an abstract addendum dictation state with no behaviour of its own: it marks subclasses
 * such as NewOfflineAddendumDictationState as IDictatable and INewOrEditable and inherits
 * everything else from AddendumBaseState.
 */
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;

namespace ZenlaDex.TextArea.Addendum
{
	/// <summary>
	/// Base class of the NewOfflineAddendumDictationState and NewDigitalAddendumDictationState.
	/// </summary>
	public abstract class AbstractNewDigitalOrOfllineAddendumDictationState : ZenlaDex.TextArea.EmbeddedReporting.Addendum.AddendumBaseState,
		IDictatable, INewOrEditable
	{
		#region Initialization/Clean up
		/// <summary>
		/// Protected, so only subclasses can build it; the context goes unchanged to the base
		/// state.
		/// </summary>
		protected AbstractNewDigitalOrOfllineAddendumDictationState(ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.AbstractContext context) : 
			base(context)
		{
		}
		#endregion Initialization/Clean up
	}
}
