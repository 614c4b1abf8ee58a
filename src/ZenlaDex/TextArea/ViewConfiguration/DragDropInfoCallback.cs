/*
 * Declares a callback signature receiving a sender and DragDropInfoEventArgs details.
 */
using System.Windows.Forms;
 

namespace ZenlaDex.TextArea.ViewConfiguration
{
    public delegate void DragDropInfoCallback(object sender, DragDropInfoEventArgs dragDropInfo);    
}
