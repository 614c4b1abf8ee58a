/*
 * Base control for finder items that can be dragged out while being configured, and that otherwise
 * open a configuration menu on right-click. A left press in configuring mode starts a 250 ms
 * timer; releasing before it fires cancels it, so only a press held past the interval starts a
 * drag. The tick builds a ColumnStruct from the "class.name" attribute, raises OnDragStart, runs
 * DoDragDrop until the drag ends, then raises OnDragEnd with the resulting effect. Subclasses set
 * attribute and wire their child controls' mouse events to OnMouseDown and OnMouseUp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ZenlaDex.ColumnSelector;
using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
  /// <summary>
  /// A DraggableControl provides mouse up/down tracking to see if it was a click and hold, or a mouseup.
  /// </summary>
  public abstract class DraggableControl : UserControl, IDragFinderItem
  {
    /// <summary>
    /// Backing delegates for the custom events below; each is null while nobody is subscribed.
    /// </summary>
    private DragStart dragStartHandler;
    private DragEnd dragEndHandler;
    private LaunchConfigMenuDelegate launchConfigMenuDelegate;

    protected Timer timer;

    #region Draggable Control members
    protected string attribute;
    protected int ordinal;
    protected bool configuring;
    protected bool meetsConstraints;
    #endregion

    #region Events
    public event DragStart OnDragStart
    {
      add
      {
        DragStart handler = dragStartHandler;
        DragStart newHandler;
        // Compare-and-swap loop: combine with a snapshot, and retry if another thread changed the
        // field in between, so concurrent subscriptions are not lost.
        do
        {
          newHandler = handler;
          DragStart finalHandler = (DragStart)Delegate.Combine(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref dragStartHandler, finalHandler, newHandler);
        }
        while (handler != newHandler);
      }
      remove
      {
        DragStart handler = dragStartHandler;
        DragStart newHandler;
        do
        {
          newHandler = handler;
          DragStart finalHandler = (DragStart)Delegate.Remove(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref dragStartHandler, finalHandler, newHandler);
        }
        while (handler != newHandler);
      }
    }

    /// <summary>
    /// Uses the same lock-free add and remove pattern as OnDragStart.
    /// </summary>
    public event DragEnd OnDragEnd
    {
      add
      {
        DragEnd handler = dragEndHandler;
        DragEnd newHandler;
        do
        {
          newHandler = handler;
          DragEnd finalHandler = (DragEnd)Delegate.Combine(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref dragEndHandler, finalHandler, newHandler);
        }
        while (handler != newHandler);
      }
      remove
      {
        DragEnd handler = dragEndHandler;
        DragEnd newHandler;
        do
        {
          newHandler = handler;
          DragEnd finalHandler = (DragEnd)Delegate.Remove(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref dragEndHandler, finalHandler, newHandler);

        }
        while (handler != newHandler);
      }
    }

    /// <summary>
    /// Uses the same lock-free pattern as the drag events.
    /// </summary>
    public event LaunchConfigMenuDelegate OnLaunchConfigMenu
    {
      add
      {
        LaunchConfigMenuDelegate handler = launchConfigMenuDelegate;
        LaunchConfigMenuDelegate newHandler;
        do
        {
          newHandler = handler;
          LaunchConfigMenuDelegate finalHandler = (LaunchConfigMenuDelegate)Delegate.Combine(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref launchConfigMenuDelegate, finalHandler, newHandler);
        }
        while (handler != newHandler);
      }
      remove
      {
        LaunchConfigMenuDelegate handler = launchConfigMenuDelegate;
        LaunchConfigMenuDelegate newHandler;
        do
        {
          newHandler = handler;
          LaunchConfigMenuDelegate finalHandler = (LaunchConfigMenuDelegate)Delegate.Remove(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref launchConfigMenuDelegate, finalHandler, newHandler);
        }
        while (handler != newHandler);
      }
    }
    #endregion

    #region IDragFinderItem Members

    /// <summary>
    /// Gets the Attribute for this current Finder Item.
    /// </summary>
    public string Attribute
    {
      get { return attribute; }
    }

    /// <summary>
    /// gets or sets the ordinal to find this item within the list.
    /// </summary>
    public int Ordinal
    {
      get { return ordinal; }
      set { this.ordinal = value; }
    }

    /// <summary>
    /// Gets or sets if the attribute is being configured (false if the attribute is actually in use)
    /// </summary>
    public bool Configuring
    {
      get { return this.configuring; }
      set { this.configuring = value; }
    }

    public bool MeetsConstraints
    {
      get { return meetsConstraints; }
      set { this.meetsConstraints = value; }
    }
    #endregion

    #region Construction / Destruction
    public DraggableControl()
    {
      // setup the timer
      timer = new Timer();
      // 250 ms is the hold time that separates a click from a drag.
      timer.Interval = 250;
      timer.Tick += new EventHandler(timer_Tick);
    }

    protected override void Dispose(bool disposing)
    {
      // Stopping the timer keeps it from ticking into a disposed control, and clearing the
      // handlers releases the subscribers.
      base.Dispose(disposing);

      if (disposing)
      {
        if (timer != null)
        {
          timer.Enabled = false;
          timer = null;
        }

        dragStartHandler = null;
        dragEndHandler = null;
        launchConfigMenuDelegate = null;
      }
    }

    #endregion

    #region Mouse Handling
    protected void OnMouseDown(object sender, MouseEventArgs e)
    {
      // Only the left button in configuring mode arms the drag timer.
      if (e.Button == MouseButtons.Left && configuring)
      {
        timer.Enabled = true;
      }
    }

    protected void OnMouseUp(object sender, MouseEventArgs e)
    {
      // Releasing the left button before the tick disarms the timer, so a short click never starts
      // a drag.
      if (e.Button == MouseButtons.Left && configuring)
      {
        timer.Enabled = false;
      }
      else if (e.Button == MouseButtons.Right &&
        LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.FINDER.CONFIGURE_SIMPLE") &&
        !this.configuring && launchConfigMenuDelegate != null)
      {
        // Right-click opens the config menu only outside configuring mode, only for a user
        // authorised to configure the simple finder, and only when a handler is subscribed.
        launchConfigMenuDelegate(this, e);
      }
    }

    private void timer_Tick(object sender, EventArgs e)
    {
      // The timer is used once per press: it is disabled first, so the drag loop below gets no
      // further ticks.
      timer.Enabled = false;

      if (attribute != null)
      {
        this.Invalidate();

        ColumnStruct columnStruct = new ColumnStruct();
        // The attribute must look like "class.name"; for example, "study.modality" gives class
        // "study" and name "modality". A value with no dot makes index 1 out of range, and any
        // parts after the second are ignored.
        string[] attributeParts = attribute.Split('.');
        columnStruct.attributeClass = attributeParts[0];
        columnStruct.attributeName = attributeParts[1];

        if (dragStartHandler != null)
        {
          dragStartHandler(this);
        }

        // DoDragDrop returns only when the drag finishes, so OnDragEnd receives the final effect.
        DragDropEffects dragDropEffects = this.DoDragDrop(columnStruct, DragDropEffects.All);

        if (dragEndHandler != null)
        {
          dragEndHandler(this, dragDropEffects);
        }
      }
      else
      {
        // Thrown from a timer tick, so subclasses must set attribute in their constructor.
        throw new NullReferenceException("must set the attribute");
      }
    }
    #endregion
  }
}
