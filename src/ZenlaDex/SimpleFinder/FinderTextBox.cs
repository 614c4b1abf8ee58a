using System;
using System.Windows.Forms;
using System.Drawing;

using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
  /// <summary>
  /// This is a labelled text box that can be dragged, with the label stacked above the box.
  /// </summary>
  public abstract class FinderTextBox : DraggableControl
  {
    #region Private Members

    /// <summary>
    /// Contained AutoSelectTextBox
    /// </summary>
    protected AutoSelectTextBox textBox;

    /// <summary>
    /// Label to display with the text box
    /// </summary>
    protected Label label;

    /// <summary>
    /// CaseSensitive flag
    /// </summary>
    protected bool caseSensitive;

    private string attributeIdentifier;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets and sets the Text in the contained textbox
    /// </summary>
    public override string Text
    {
      get
      {
        return textBox.Text;
      }
      set
      {
        textBox.Text = value;
      }
    }

    /// <summary>
    /// Gets the Handle for the contained textbox
    /// </summary>
    public IntPtr Handle
    {
      get 
      {
        return textBox.Handle;
      }
    }

    /// <summary>
    /// Gets and sets the CaseSensitive flag
    /// </summary>
    public bool CaseSensitive
    {
      get
      {
        return caseSensitive;
      }
      set
      {
        caseSensitive = value;
      }
    }

    /// <summary>
    /// Used to determine if the contents of the control are valid
    /// </summary>
    public bool IsConstraintValid
    {
      get
      {
        // always return true for now
        return true;
      }
    }

    public string AttributeIdentifier
    {
      get { return attributeIdentifier; }
      set { attributeIdentifier = value; }
    }
    #endregion

    #region Construction / Destruction
    public FinderTextBox()
      : base()
    {
      this.label = new Label();
      this.label.AutoSize = true;
      this.label.ForeColor = GuiColors.WorklistEditControlsForeColor;
      this.label.MouseDown += new MouseEventHandler(OnMouseDown);
      this.label.MouseUp += new MouseEventHandler(OnMouseUp);

      textBox = new AutoSelectTextBox();
      textBox.BackColor = GuiColors.WorklistEditControlsBackColor;
      textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
      textBox.MouseDown += new MouseEventHandler(OnMouseDown);
      textBox.MouseUp += new MouseEventHandler(OnMouseUp);

      this.Controls.Add(label);
      this.Controls.Add(textBox);
      this.Layout += new LayoutEventHandler(finderTextBox_Layout);
      // Mouse events on the control itself, as well as on its children, feed the hold-to-drag
      // timer.
      this.MouseDown += new MouseEventHandler(OnMouseDown);
      this.MouseUp += new MouseEventHandler(OnMouseUp);
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    /// <summary>
    /// Enter is re-raised to listeners and then marked handled, which suppresses the text box's
    /// default Enter handling.
    /// </summary>
    private void textBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      OnKeyPress(e);

      if (e.KeyChar == '\r')
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// The label sits on top and the box directly under it, filling the width. The control's height
    /// ends at the box's bottom edge.
    /// </summary>
    private void finderTextBox_Layout(object sender, LayoutEventArgs e)
    {
      this.SuspendLayout();

      label.Location = new Point(0, 0);

      textBox.Location = new Point(0, label.Bottom);

      // just make the control fill the area
      textBox.Width = this.ClientSize.Width;

      // and set the height to just what we need
      this.Height = textBox.Bottom;

      this.ResumeLayout();
    }
    #endregion
  }
}
