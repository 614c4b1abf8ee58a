/*
 * Change callbacks for one menu item or a whole item collection, and a patient-linking contract
 * that syncs link info and shuts down.
 */
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay.Menu
{ 
	public delegate void ItemChangedHandler(DisplayMenuItem source);
	public delegate void ItemListChangedHandler(DisplayMenuItemCollection source);
}

namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IPatientLinkingHandler
    {
        void ShutDown();
        void SyncPatientLinkInfo();
    }  
}
