/*
 * Delegate for collection-change events, taking the sender and a ChangeCollectionEventArgs.
 */
namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{	
	public delegate void ChangeCollectionHandler(object sender, ChangeCollectionEventArgs e);
}
