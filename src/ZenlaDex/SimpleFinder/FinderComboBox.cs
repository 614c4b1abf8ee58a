/*
 * Base for combo-box finder items: a label stacked above a combo that fills the control's width.
 * Both the label and the combo forward mouse events to the drag logic inherited from
 * DraggableControl. The combo is sorted and defaults to DropDownList, and its committed selection
 * and key presses are raised again as this control's own events. Text maps onto the combo: reading
 * returns the combo text, and setting it selects the item whose display text matches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Framework;

namespace ZenlaDex.SimpleFinder
{
  public abstract class FinderComboBox : DraggableControl
  {
    public delegate void SelectionChangeCommitted(object sender, EventArgs e);

    private SelectionChangeCommitted selectionChangeCommittedHandler;

    protected Label label;
    protected ComboBox combo;
    protected bool caseSensitive;
    private string attributeIdentifier;

    #region Events

    /// <summary>
    /// Thread-safe subscription using the same compare-and-swap loop as the DraggableControl
    /// events.
    /// </summary>
    public event SelectionChangeCommitted OnSelectionChangeCommitted
    {
      add
      {
        SelectionChangeCommitted handler = selectionChangeCommittedHandler;
        SelectionChangeCommitted newHandler;
        do
        {
          newHandler = handler;
          SelectionChangeCommitted finalHandler = (SelectionChangeCommitted)Delegate.Combine(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref selectionChangeCommittedHandler, finalHandler, newHandler);
        }
        while (handler != newHandler);
      }
      remove
      {
        SelectionChangeCommitted handler = selectionChangeCommittedHandler;
        SelectionChangeCommitted newHandler;
        do
        {
          newHandler = handler;
          SelectionChangeCommitted finalHandler = (SelectionChangeCommitted)Delegate.Remove(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref selectionChangeCommittedHandler, finalHandler, newHandler);
        }
        while (handler != newHandler);
      }
    }
    #endregion

    #region Public Properties

    public override string Text
    {
      get
      {
        return combo.Text;
      }
      set
      {
        // The selection is cleared first, so in DropDownList style a value with no matching item
        // leaves nothing selected.
        combo.SelectedIndex = -1;
        if (combo.DropDownStyle == ComboBoxStyle.DropDownList)
        {
          for (int i = 0; i < combo.Items.Count; i++)
          {
            string ithElem;
            // Items may be ComboItem objects, compared by DisplayMember, or plain strings; any
            // other item type never matches.
            ComboItem comboItem = combo.Items[i] as ComboItem;
            if (comboItem == null)
            {
              ithElem = combo.Items[i] as string;
            }
            else
            {
              ithElem = comboItem.DisplayMember;
            }
            if (ithElem == value)
            {
              combo.SelectedIndex = i;
              return;
            }
          }
        }
        else
        {
          // Editable styles accept any text directly.
          combo.Text = value;
        }
      }
    }

    public IntPtr Handle
    {
      get 
      {
        // Returns the inner combo's window handle, not this control's.
        return combo.Handle;
      }
    }
    
    public int SelectedIndex
    {
      get 
      { 
        return combo.SelectedIndex;
      }
      set
      {
        combo.SelectedIndex = value;
      }
    }
    
    public ComboBox Combo
    {
      get 
      {
        return combo;
      }
    }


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

    public bool IsConstraintValid
    {
      get
      {
        return true;
      }
    }

    public string AttributeIdentifier
    {
      get { return attributeIdentifier; }
      set { attributeIdentifier = value; }
    }
    #endregion

    public FinderComboBox()
    {
      this.label = new Label();
      this.label.AutoSize = true;
      this.label.ForeColor = GuiColors.WorklistEditControlsForeColor;
      this.label.MouseDown += new MouseEventHandler(OnMouseDown);
      this.label.MouseUp += new MouseEventHandler(OnMouseUp);

      combo = new ComboBox();
      combo.MaxDropDownItems = 16;
      combo.Sorted = true;
      combo.BackColor = GuiColors.WorklistEditControlsBackColor;
      // DropDownList is the default; subclasses that need free text change it.
      combo.DropDownStyle = ComboBoxStyle.DropDownList;
      combo.SelectionChangeCommitted += new EventHandler(combo_SelectionChangeCommitted);
      combo.KeyPress += new KeyPressEventHandler(combo_KeyPress);
      combo.MouseDown += new MouseEventHandler(OnMouseDown);
      combo.MouseUp += new MouseEventHandler(OnMouseUp);

      this.Controls.Add(label);
      this.Controls.Add(combo);
      this.Layout += new LayoutEventHandler(finderComboBox_Layout);
      this.MouseDown+= new MouseEventHandler(this.OnMouseDown);
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    private void finderComboBox_Layout(object sender, LayoutEventArgs e)
    {
      this.SuspendLayout();

      // The label sits at the top and the combo directly below it at full client width. The
      // control's height is then set to end at the combo's bottom edge.
      label.Location = new Point(0, 0);
      combo.Location = new Point(0, label.Bottom );

      combo.Width = this.ClientSize.Width;

      this.Height = combo.Bottom;
      this.ResumeLayout();
    }

    private void combo_SelectionChangeCommitted(object sender, EventArgs e)
    {
      if (selectionChangeCommittedHandler != null)
      {
        // Forwarded with the combo as sender, not this control.
        selectionChangeCommittedHandler(sender, e);
      }
    }

    private void combo_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Raises this control's KeyPress, so listeners on the finder item see keys typed into the
      // combo.
      OnKeyPress(e);
    }



  }


}
