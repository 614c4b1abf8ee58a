using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex
{
    namespace AtAGlance
    {
        /// <summary>  
        /// This class represents an item in a RONDs list. </summary>
        /// <seealso cref="BaseComponentView"/>
        /// <seealso cref="IComparable"/>
        public class RondListItem         : BaseComponentView, IComparable 
        {

            /// <summary>
            /// Layout matches the Win32 RECT that DrawTextW expects, so the field order left, top,
            /// right, bottom must not change.
            /// </summary>
            public struct LabelRECT
            {
                public int left;
                public int top;
                public int right;
                public int bottom;
                
                public LabelRECT(int l, int t, int r, int b)
                {
                    left=l;
                    top=t;
                    right=r;
                    bottom=b;
                }
            }

            /// <summary>  
            /// The state of a RONDs list item. </summary>
            public enum RondState : int
            {
                Show,
                Hide
            }

            /// <summary>
            /// Loaded once per process for the screen the list is configured to appear on, and
            /// shared by every item.
            /// </summary>
            private static Font menuFont = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            
            /// <summary>
            /// Each channel is the integer average of the button fore and back colors, e.g. R 255
            /// and 0 give 127. Used as the background of shown items.
            /// </summary>
            private static readonly Color INTERPOLATED_COLOR  = Color.FromArgb(
                ((GuiColors.ButtonForeColor.R + GuiColors.ButtonBackColor.R)/ 2), 
                ((GuiColors.ButtonForeColor.G + GuiColors.ButtonBackColor.G)/ 2), 
                ((GuiColors.ButtonForeColor.B + GuiColors.ButtonBackColor.B)/ 2));

            /// <summary>
            /// Total row height in pixels. SetupPosition insets the caption 2 pixels on each side,
            /// so the label is 4 pixels shorter.
            /// </summary>
            public static readonly int ITEM_HEIGHT = 30;
            
            private string captionString;

            private Label itemCaption;
            
            private CustomToolTip toolTip;

            public RondState CurrentRondState { get; set; }

            public DateTime   InstanceDate  { get; set; }

            /// <summary>
            /// Reference to this RONDs list item.
            /// </summary>
            public long ListRef { get; set; }
            
            /// <summary>  
            /// Constructor </summary>
            public RondListItem()
            {               
               SuspendLayout();
               // The item paints an opaque background, so transparent back colors are turned off
               // for the control itself.
               this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
               this.UpdateStyles();
               ListRef = 0;
               captionString = "";
               CurrentRondState = RondState.Hide;
               
               itemCaption = new Label();
               itemCaption.Text = "";
               itemCaption.AutoSize = false;
               // Real size is set by the owning list. The caption gets its size from
               // SetupPosition.
               this.Size = new Size(0,0);
               this.Font = menuFont;
               this.Cursor = Cursors.Hand;
               
               itemCaption.BackColor = Color.Transparent;
               itemCaption.ForeColor = GuiColors.LabelForeColor;

               this.MouseEnter += RondListItem_MouseEnter;
               itemCaption.MouseEnter += RondListItem_MouseEnter;
               // Selection is toggled on mouse up over the caption, not on a click of the whole
               // item.
               itemCaption.MouseUp += itemCaption_MouseUp;
               // The caption text is drawn by hand in the Paint handler; the label's own Text
               // stays empty.
               itemCaption.Paint += itemCaption_Paint;

               toolTip = new CustomToolTip(ToolTipType.Balloon);
               toolTip.Initial = 700;
               toolTip.AutoPop = 3000;
               toolTip.EnableTracking = true;

               Controls.Add(itemCaption);

               // false: the owning list does the layout pass, so none is forced here.
               ResumeLayout(false);
            }


            [DllImport("user32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
            public static extern int DrawTextW(HandleRef hDC, string lpszString, 
                int nCount, ref LabelRECT lpRect, int nFormat);

            [DllImport("gdi32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
            public static extern int SetBkColor(HandleRef hDC, int clr);

            [DllImport("gdi32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
            public static extern int SetTextColor(HandleRef hDC, int clr);

            [DllImport("gdi32.dll", CharSet = CharSet.Auto, ExactSpelling = true, SetLastError = true)]
            public static extern int SelectObject(HandleRef hDC, HandleRef hRef);

            [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
            private static extern bool DeleteObject(IntPtr hObject);

            
            [SecurityPermissionAttribute(SecurityAction.LinkDemand, 
                 Flags=SecurityPermissionFlag.UnmanagedCode)]
            public  void itemCaption_Paint(object sender, PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                // Every path after GetHdc must reach ReleaseHdc, or the Graphics object stays
                // locked and cannot be used.
                IntPtr hdc = g.GetHdc();
                LabelRECT r = new LabelRECT(0,0,itemCaption.Size.Width, itemCaption.Size.Height);

                // The HFONT created here is selected into the DC and deleted at the end of this
                // method.
                IntPtr hFont = itemCaption.Font.ToHfont();
                // The previous font is kept so it can be selected back before the DC goes back to
                // GDI+.
                IntPtr previousFont = new IntPtr(SelectObject(new HandleRef(null, hdc),
                    new HandleRef(null, hFont)));

                SetBkColor(new HandleRef(null, hdc), ColorTranslator.ToWin32(itemCaption.BackColor));
                SetTextColor(new HandleRef(null, hdc), ColorTranslator.ToWin32(itemCaption.ForeColor));
                
                // DrawTextW draws in single-line mode, ends cut text with an ellipsis, and centers
                // it vertically in the full label rectangle.
                DrawTextW(new HandleRef(null, hdc), 
                        captionString ?? "", 
                        (captionString ?? "").Length, 
                        ref r, 
                        (int)(TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis |
                        TextFormatFlags.VerticalCenter));

                SelectObject(new HandleRef(null, hdc), new HandleRef(null, previousFont));
                DeleteObject(hFont);
                g.ReleaseHdc(hdc);
            }
            
            public delegate void ItemCaptionClickEventHandler(RondListItem source);

            private ItemCaptionClickEventHandler eventHandlers;

            /// <summary>  
            /// Event handler for the RONDs list item event </summary>
            public event ItemCaptionClickEventHandler itemCaptionClick
            {
                add { eventHandlers += value; }
                remove { eventHandlers -= value; }
            }
            
            private void itemCaption_MouseUp(object sender, MouseEventArgs e)
            {
                Cursor savedCursor = Cursor.Current;
                // The wait cursor covers the subscribers, which may reload worklists, and the
                // color update. It is restored afterwards.
                Cursor.Current = Cursors.WaitCursor;

                if (eventHandlers != null)
                {
                    eventHandlers(this);
                }
               
                // Runs after the subscribers, so the color reflects the state they set. The
                // RondItemChangedEvent handler switches Show and Hide.
                UpdateItemCaptionBackColor();
               
                Cursor.Current = savedCursor;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.MouseEnter -= RondListItem_MouseEnter;
                    itemCaption.MouseEnter -= RondListItem_MouseEnter;
                    itemCaption.MouseUp -= itemCaption_MouseUp;
                    itemCaption.Paint -= itemCaption_Paint;
                    // Clears every external subscriber so the disposed item no longer keeps them
                    // reachable.
                    eventHandlers = null;

                    if (toolTip != null)
                    {
                        toolTip.Dispose();
                    }
               }

               base.Dispose(disposing);
            }

            /// <summary>  
            /// Positions the items in the RONDs list. Called from RondList.PerformLayout() </summary>
            public void SetupPosition()
            {
                SuspendLayout();
                UpdateItemCaptionBackColor();
                itemCaption.Location = new Point(2, 2);
                // Width follows the client width at the time of the call, so this must run again
                // after the item is resized.
                itemCaption.Size     = new Size(ClientSize.Width-4, ITEM_HEIGHT-4);
                ResumeLayout(false);
            }
            
            /// <summary>  
            /// Updates the RONDs list item color. If the item is hidden, gets the parent
            /// backcolor, else it gets the interpolated color </summary>
            public void UpdateItemCaptionBackColor()
            {
                // Needs itemCaption.Parent. Calling this before the label is added to the controls
                // would throw.
                if (CurrentRondState==RondState.Hide)
                {
                    itemCaption.BackColor = itemCaption.Parent.BackColor;
                }
                else if (CurrentRondState==RondState.Show)
                {
                    itemCaption.BackColor = INTERPOLATED_COLOR;
                }

                // Refresh repaints at once, so the new color shows before any long work that
                // follows the click.
                this.Refresh();
            }

            /// <summary>  
            /// Gets the focus for this item </summary>
            public void RondListItem_MouseEnter(object sender, EventArgs e)
            {
                // Moving focus to the parent list lets it take mouse wheel scrolling while the
                // pointer is over an item.
                if (Parent!=null)
                {
                    Parent.Focus();
                }
            }

            /// <summary>  
            /// Read or set the caption of this RONDs list item.
            /// If space permits, the complete caption is shown in this RONDs list item.
            /// If not all characters can be shown, the rest is represented by (...) characters.
            /// </summary>
            public string Caption
            {
                get
                {
                    return captionString;
                }
                // The label is never null here and captionString starts out empty, so any value is
                // kept, including null.
                set
                {
                    // Save the worklist name on a string
                    if (itemCaption!=null)
                        captionString = value;
                   
                }
            }
        
           public string ToolTipText
           {
               set { toolTip.SetBalloonText(itemCaption, value); }
           }

           /// <summary>  
           /// Compare the caption of this RONDs list item to the caption of the passed object.
           /// </summary>
           /// <returns>
           /// Returns +1, 0 or -1 when this object is greater than or the same as or smaller then the passed object.
           /// NULL is regarded smaller than the smallest string value.</returns>
           /// <seealso cref="RondListItem"/>
           public virtual int CompareTo(object obj)
           {
              // A null argument sorts before this item, so null counts as the smallest value.
              if ( obj == null ) 
                  return 1;
              RondListItem otherItem = obj as RondListItem;
              if ( otherItem != null ) 
                  return Caption.CompareTo(otherItem.Caption);
              else
                  throw new InvalidCastException("Unable to compare: " + obj.GetType().FullName + " to RondListItem!");
           }  
        }
    }
}
