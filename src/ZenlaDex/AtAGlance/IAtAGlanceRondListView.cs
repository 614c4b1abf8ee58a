/*
 * Declares a view that callers fill with rond items and can remove, clear and refresh;
 * ISynchronizeInvoke lets callers marshal these calls onto the view's thread.
 */
using System;
using System.ComponentModel;

using ZenlaDex.Framework;

namespace ZenlaDex.AtAGlance
{
    public interface IAtAGlanceRondListView : IControllerUser, ISynchronizeInvoke, IDisposable
    {
        void AddRondItem(string rondName, string tooltip, long listRef, RondListItem.RondState state,
            DateTime instanceDate);

        void RemoveRondItem(RondListItem item);
        void ClearRondItems();
        void UpdateView();
        void InitializeUpcomingRondListView();
        string Name { get; set; }
    }
}
