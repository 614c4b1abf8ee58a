using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Interface for a UserControl allowing it's parent to fix the window for every UserControl.
    /// </summary>
    public interface IUserControl : IDisposable, IWin32Window
    {
        /// <summary>
        /// The UserControl makes itself visible if it isn't already.
        /// </summary>
        void Show();

        /// <summary>
        /// The UserControl refreshes itself.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets the parent form of this control.
        /// </summary>
        /// <value>The parent form.</value>
        Form ParentForm { get; }

        /// <summary>
        /// Alternatively to if(componentPane.Split2.Collapsed == false) componentPane.Split2.TogglePanes() 
        /// and if(componentPane.Split2.Collapsed == true) componentPane.Split2.TogglePanes() (shouldn't be done by the UserControl)
        /// </summary>
        /// <param name="container">The split pane to hide.</param>
        void HideContainer(string container);

        /// <summary>
        /// Alternatively to if(componentPane.Split1.Collapsed == false) componentPane.Split1.TogglePanes() 
        /// and if(componentPane.Split1.Collapsed == true) componentPane.Split1.TogglePanes() (shouldn't be done by the UserControl)
        /// </summary>
        /// <param name="container">The split pane to show.</param>
        void ShowContainer(string container);

        /// <summary>
        /// Check if the control is visible.
        /// </summary>
        bool Visible { get; set; }

        /// <summary> 
        /// Retrieve the bounds of the viewable area of the listview
        /// transformed according to the parent's window.
        /// </summary>
        Rectangle RectangleToScreen(Rectangle rectangle);

        /// <summary> 
        /// Retrieve the client area of the listview
        /// The use is to set the width of the header
        /// </summary>
        Rectangle ClientRectangle
        {
            get;
        }

        /// <summary>
        /// width of the list view
        /// </summary>
        int Width { get; }
        /// <summary>
        /// Counterpart to Show; the other members mirror Control members so a Windows Forms control
        /// can satisfy this interface without extra code.
        /// </summary>
        void Hide();

        /// <summary>
        /// get some values (Parent (Get) is usefull in Measure)
        /// set some values (Dock (Set) is usefull in MeasureUnit)
        /// </summary>
        Control Parent { get; set; }
        /// <summary>
        /// Write-only here, because callers only ever need to dock the control, never to read its
        /// docking.
        /// </summary>
        DockStyle Dock { set; }
        Font Font { get; set; }
        /// <summary>
        /// Check this before touching the control from a worker thread; when it is true, marshal
        /// the call through Invoke or BeginInvoke.
        /// </summary>
        bool InvokeRequired { get; }
        /// <summary>
        /// Runs the delegate synchronously on the thread that owns the control and passes back its
        /// return value.
        /// </summary>
        object Invoke(Delegate method, params object[] args);
        object Invoke(Delegate method);
        Cursor Cursor { get; set; }
        /// <summary>
        /// Queues the delegate on the UI thread and returns without waiting for it to run.
        /// </summary>
        IAsyncResult BeginInvoke(Delegate method);
        IAsyncResult BeginInvoke(Delegate method, params object[] args);
    }
    
}
