/*
 * Shows a caption label above a list box and forwards the list box's items, selection, data
 * binding, tooltip and enabled state through its own members. The list box's SelectedValueChanged,
 * SelectedIndexChanged and Validating events are raised again as this control's own events. Layout
 * runs only after Load, because that is when the Layout handler is attached, and only while the
 * initialized flag is true. RedrawView stretches both children to the client width and makes the
 * control exactly as tall as the list box's bottom edge. Dispose detaches the handlers and sends
 * any exception to ConfigAreaHelper.HandleShutDownException.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
  /// <summary>
  /// Summary description for ConfigListBox.
  /// </summary>
  public class ConfigListBox : System.Windows.Forms.UserControl
  #region events
  {
    private System.Windows.Forms.Label configLabel;
    private System.Windows.Forms.ListBox listBox;
    /// <summary>
    /// Set true only at the end of the constructor and false on disposal; RedrawView returns early
    /// while it is false, so layout passes during InitializeComponent or teardown leave the
    /// children where they are.
    /// </summary>
    private bool initialized = false;
    private System.Windows.Forms.ToolTip configToolTip;
    private System.ComponentModel.IContainer components;

    public delegate void ConfigValueChangedEvent(object sender);
    /// <summary>
    /// Raised from the list box's SelectedValueChanged; the sender passed on is the inner ListBox,
    /// not this control.
    /// </summary>
    public event ConfigValueChangedEvent configValueChangedEvent;

    public delegate void ConfigValidating(object sender, CancelEventArgs e);
    /// <summary>
    /// Handlers get this control as sender and the list box's own CancelEventArgs, so setting
    /// Cancel stops focus from leaving the list box.
    /// </summary>
    public event ConfigValidating configValidating;

    public delegate void ConfigSelectionChangedEvent(object sender);
    /// <summary>
    /// Raised from SelectedIndexChanged; as with configValueChangedEvent, the sender is the inner
    /// ListBox.
    /// </summary>
    public event ConfigSelectionChangedEvent configSelectionChangedEvent;

    [Category("ListBox Properties")]
    public SelectionMode SelectionMode
    {
      get { return listBox.SelectionMode; }
      set { listBox.SelectionMode = value; }
    }

    // the height of the space to layout the control in can be spcified, but the height
    // will be the height of each item in the drop down - so we have given you a method of setting the height of the drop down based upon the number of items to be displayed
    public void SetRows(int rows)
    {
      // Height is (ItemHeight + 4) per row and the width is kept; for example ItemHeight 13 and
      // rows 5 give 85 pixels. The next layout pass then grows the control to the new list bottom.
      listBox.Size = new System.Drawing.Size(listBox.Size.Width, (listBox.ItemHeight + 4) * rows);
    }
    #endregion

    #region properties
    /// <summary>
    /// The underlying list box
    /// </summary>
    /// 
    public System.Windows.Forms.ListBox ListBox
    {
      get
      { return listBox; }
    }

    public string ConfigTitle
    {
      get { return configLabel.Text; }
      set { configLabel.Text = value; }
    }
    public string ConfigText
    {
      get { return listBox.Text; }
      set { listBox.Text = value; }
    }
    public ListBox.ObjectCollection ConfigItems
    {
      get { return listBox.Items; }
    }
    public Object[] Items
    {
      // Returns a new array, so changing it does not touch the list box; ConfigItems gives the
      // live collection instead.
      get
      {
        ArrayList values = new ArrayList();

        foreach (object oItem in listBox.Items)
        {
          values.Add(oItem);
        }

        return values.ToArray();
      }
    }

    /// <summary>
    /// Return the singleselect object
    /// </summary>
    public int SelectedIndex
    {
      get { return listBox.SelectedIndex; }
      set { listBox.SelectedIndex = value; }

    }
    /// <summary>
    /// Return the mulit select object
    /// </summary>
    public int[] SelectedIndicies
    {
      get
      {
        // ToArray(typeof(int)) builds a typed int[], so the cast succeeds; with no selection the
        // result is an empty array.
        ArrayList values = new ArrayList();

        foreach (int index in listBox.SelectedIndices)
        {
          values.Add(index);
        }

        return values.ToArray(typeof(int)) as int[];
      }
    }
    public object SelectedValue
    {
      get { return listBox.SelectedValue; }
      set { listBox.SelectedValue = value; }
    }
    public object SelectedItem
    {
      get { return listBox.SelectedItem; }
      set { listBox.SelectedItem = value; }
    }
    public object[] SelectedItems
    {
      get
      {
        // A snapshot copy, like Items; it is empty when nothing is selected.
        ArrayList values = new ArrayList();

        foreach (object item in listBox.SelectedItems)
        {
          values.Add(item);
        }

        return values.ToArray();
      }
    }

    public int IndexFromPoint(int x, int y)
    {
      return listBox.IndexFromPoint(x, y);
    }

    public void SetSelected(int index, bool selected)
    {
      listBox.SetSelected(index, selected);
    }
    public object DataSource
    {
      get { return listBox.DataSource; }
      set { listBox.DataSource = value; }
    }
    public string DisplayMember
    {
      get { return listBox.DisplayMember; }
      set { listBox.DisplayMember = value; }
    }
    public string ValueMember
    {
      get { return listBox.ValueMember; }
      set { listBox.ValueMember = value; }
    }
    public ControlBindingsCollection ConfigDataBindings
    {
      get { return listBox.DataBindings; }
    }

    public String ConfigToolTipText
    {
      // The getter reads the tip from the list box only, while the setter puts the same text on
      // both the label and the list box.
      get { return configToolTip.GetToolTip(this.listBox); }
      set { configToolTip.SetToolTip(this.configLabel, value);
            configToolTip.SetToolTip(this.listBox, value);
          }
    }

    #endregion

    #region constructor
    public ConfigListBox()
    {
      // This call is required by the Windows.Controls Form Designer.
      InitializeComponent();

      // The Layout handler is attached from Load rather than here, so no RedrawView runs before
      // the control is first shown.
      Load += new EventHandler(ConfigListBox_Load);


      // These theme colours replace the defaults that InitializeComponent has just set.
      BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
      configLabel.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaBackground;
      configLabel.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlLabelColor;
      configLabel.UseMnemonic = false;
      listBox.BackColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlBackColor;
      // text box gets special color so that user's can tell when they can type text into it or not
      listBox.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaUserControlTextColor;

      initialized = true;
    }

    public Int32 AddItem(object item)
    {
      return listBox.Items.Add(item);
    }
    public void Clear()
    {
      listBox.Items.Clear();
    }
    #endregion
    #region helperMethods
    public void UpdateSelectedIndex(string itemName)
    {
      // FindStringExact returns -1 when no item matches, and assigning -1 clears the selection
      // instead of throwing.
      listBox.SelectedIndex = listBox.FindStringExact(itemName);
    }
    public int FindStringExact(string itemName)
    {
      return listBox.FindStringExact(itemName);
    }
    #endregion
    #region properties
    [Category("ListBox Properties")]
    public bool Enabled
    {
      get { return listBox.Enabled; }
      set { listBox.Enabled = value; }
    }
    #endregion

    #region shutdown
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          // Cleared first so a layout pass raised during disposal does nothing.
          initialized = false;

          if (listBox != null)
          {
            listBox.Validating -= new System.ComponentModel.CancelEventHandler(this.listBox_Validating);
            listBox.SelectedValueChanged -= new System.EventHandler(this.listBox_SelectedValueChanged);
            listBox.SelectedIndexChanged -= new System.EventHandler(this.listBox_SelectedIndexChanged);
          }
          // Removing a handler that was never added, as when Load never ran, has no effect.
          Layout -= new System.Windows.Forms.LayoutEventHandler(this.ConfigListBox_Layout);

          if (components != null)
            components.Dispose();
        }
        base.Dispose(disposing);
      }
      catch (Exception exception)
      {
        // Any exception from detaching or from base.Dispose ends up here instead of propagating.
        ConfigAreaHelper.HandleShutDownException(exception);
      }
    }
    #endregion
    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.configLabel = new System.Windows.Forms.Label();
      this.listBox = new System.Windows.Forms.ListBox();
      this.configToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // configLabel
      // 
      this.configLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.configLabel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
      this.configLabel.ForeColor = System.Drawing.Color.Silver;
      this.configLabel.Location = new System.Drawing.Point(0, 0);
      this.configLabel.Name = "configLabel";
      this.configLabel.Size = new System.Drawing.Size(264, 20);
      this.configLabel.TabIndex = 5;
      this.configLabel.Text = "configLabel";
      this.configLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // listBox
      // 
      this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.listBox.BackColor = System.Drawing.Color.Black;
      this.listBox.ForeColor = System.Drawing.Color.Silver;
      this.listBox.Location = new System.Drawing.Point(0, 20);
      this.listBox.Name = "listBox";
      this.listBox.Size = new System.Drawing.Size(264, 22);
      this.listBox.TabIndex = 6;

      this.listBox.Validating += new System.ComponentModel.CancelEventHandler(this.listBox_Validating);
      this.listBox.SelectedValueChanged += new System.EventHandler(this.listBox_SelectedValueChanged);
      this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
      // 
      // ConfigListBox
      // 
      this.Controls.Add(this.listBox);
      this.Controls.Add(this.configLabel);
      this.Name = "ConfigListBox";
      this.Size = new System.Drawing.Size(264, 44);
      this.ResumeLayout(false);
    }
    #endregion

    #region draw view
    private void RedrawView()
    {
      if (!this.initialized) return;
      this.SuspendLayout();

      // The label runs from its left edge to the right client edge; with Left 0 and a client width
      // of 264, it is 264 wide.
      configLabel.Width = this.ClientSize.Width - configLabel.Left;
      configLabel.Height = ConfigAreaHelper.ControlHeight(configLabel);
      // The list box sits 5 pixels below the label, and its width leaves the same margin on both
      // sides.
      listBox.Top = configLabel.Bottom + 5;
      listBox.Width = this.ClientSize.Width - (listBox.Left * 2);

      // The control shrinks or grows to the list box's bottom; for example a 20-pixel label puts
      // the list top at 25, and an 85-pixel list gives a height of 110.
      this.Height = listBox.Bottom;
      this.ResumeLayout();
    }
    #endregion

    #region event handlers
    private void listBox_SelectedValueChanged(object sender, System.EventArgs e)
    {
      if (configValueChangedEvent != null)
        configValueChangedEvent(sender);

    }
    private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (configSelectionChangedEvent != null)
        configSelectionChangedEvent(sender);

    }
    private void listBox_Validating(object sender, CancelEventArgs e)
    {
      if (configValidating != null)
        configValidating(this, e);
    }
    private void ConfigListBox_Layout(object sender, LayoutEventArgs e)
    {
      RedrawView();
    }
    private void ConfigListBox_Load(object sender, EventArgs e)
    {
      // Attaching here instead of in the constructor delays every layout pass until after Load.
      Layout += new LayoutEventHandler(ConfigListBox_Layout);
    }
    #endregion
  }
}
