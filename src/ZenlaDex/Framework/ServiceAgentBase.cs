using System;
using System.ComponentModel;

namespace ZenlaDex.Framework
{
  /// <summary>
  /// Base class for easier integration with ISynchronizeInvoke
  /// </summary>
  public class ServiceAgentBase : System.ComponentModel.Component
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public ServiceAgentBase(System.ComponentModel.IContainer container)
      : ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      base()
    {
      container.Add(this);

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    public ServiceAgentBase()
      : ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      base()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ///
      /// Requried for Designer support - do not edit
      /// 
      this.components = new System.ComponentModel.Container();
    }

    #endregion

    /// <summary>
    /// Raises the ISynchronizeInvoke for the given event delegate
    /// </summary>
    /// <param name="eventHandler">EventHandler that needs to be raised</param>
    protected static void RaiseEvent(System.EventHandler eventHandler)
    {
      System.EventArgs[] args = new System.EventArgs[] { new System.EventArgs() };
      Delegate[] delegates = eventHandler.GetInvocationList();
      //Iterate through event handler invocation list to call delegates from correct thread
      foreach (Delegate d in delegates) {
        var sync = d.Target as System.ComponentModel.ISynchronizeInvoke;
        if (sync != null) {
          if (!sync.InvokeRequired) {
            d.DynamicInvoke(args);
          } else {
            sync.Invoke(d, args);
          }
        } else {
          d.DynamicInvoke(args);
        }
      }
    }
  }
}
