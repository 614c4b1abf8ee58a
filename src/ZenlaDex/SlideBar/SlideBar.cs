/*
 * Implements a collapsible side panel of named buttons. A label covering the control does all the
 * painting and receives the mouse, while a timer widens the control from its collapsed width to
 * its expanded width when the pointer enters and narrows it back when the pointer leaves. Button
 * and title sizes are measured on the first Resize, and Load derives the expanded width, timer
 * interval and icons from those sizes, so buttons, titles and options need to be set before then.
 * Each paint draws the visible window of buttons starting at buttonIndex and records their bounds,
 * and mouse clicks hit-test those bounds to raise OnSlideBarClick with the button name. A pin box
 * near the expanded right edge toggles a pinned state in which hover is ignored, and arrow icons
 * page the window when not every button fits.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.SlideBar
{
	/// <summary> 
	/// A side bar of buttons that slides open on mouse hover and can be pinned open.
	/// </summary>
	public class SlideBar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Slide speeds; SpeedToInterval turns them into timer intervals when Load runs.
		/// </summary>
		public enum Speed : int
		{
			VerySlow,
			Slow,
			Medium,
			Fast,
			VeryFast,
		}

		/// <summary>
		/// Horizontal placement of button text within a button, applied by DrawButtonText.
		/// </summary>
		public enum TextAlignment
		{
			left,
			center,
			right,
		}

		/// <summary>
		/// Selects the vertical title drawn while collapsed or the horizontal one drawn otherwise.
		/// </summary>
		private enum TitleAlignment
		{
			horz,
			vert
		}

		/// <summary>
		/// Argument to ScrollSlidebar: down moves the window toward the first button by
		/// decrementing buttonIndex, and up moves it toward the last.
		/// </summary>
		public enum ScrollDirection
		{
			up,
			down
		}

		/// <summary>
		/// Receives either a clicked button's buttonName or the strings "expand" and "contract"
		/// from the pin box and from pinning at startup.
		/// </summary>
		public delegate void OnSlideBarClickEventHandler(string text);
		public event OnSlideBarClickEventHandler OnSlideBarClick;

		/// <summary>
		/// Vertical gap between buttons; the same 7 also appears as a literal in DrawButtons and
		/// CanScroll.
		/// </summary>
		private const int SPACE_BETWEEN_BUTTONS = 7;
		/// <summary>
		/// Pin box side length; the box starts at x = endWidth - 22 - 2*3, so an endWidth of 160
		/// puts it at x 132, 2 pixels below the top.
		/// </summary>
		private const int PIN_WIDTH_HEIGHT = 22;
		private const int ICON_WIDTH_HEIGHT = 22;
		private const int PIN_BOX_FROM_EDGE = 2;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Flipped by timer1_Tick when a slide reaches either end, and set true by PinOnStartUp.
		/// </summary>
		private bool isExpanded;
		/// <summary>
		/// Collapsed width, set equal to buttonHeight by CalculateButtonSize.
		/// </summary>
		private int startWidth;
		/// <summary>
		/// Expanded width, computed in Load as startWidth*2 + buttonWidth.
		/// </summary>
		private int endWidth;
		/// <summary>
		/// Pixels added or removed per timer tick; Load clamps it to endWidth.
		/// </summary>
		private int slideStep=25; 
		/// <summary>
		/// Starts at zero and is grown by CalculateButtonSize from the measured text.
		/// </summary>
		private int buttonWidth;
		private int buttonHeight;
		private Color buttonBackcolor=Color.FromKnownColor(KnownColor.ControlDark); 
		private Color buttonTextHighlightColor=Color.FromKnownColor(KnownColor.White);
		private string horizontalTitle;
		private string verticalTitle;
		private Point horzTitlePos=new Point(0,0); 
		private Point vertTitlePos=new Point(0,0); 
		private bool isPinned;
		private bool canPin;
		private Icon iconPinOut;
		private Icon iconPinIn;
		private Icon iconPinOutDim;
		private Icon iconPinInDim;
		private bool isPinnedOnStartup;
		/// <summary>
		/// Decides whether the next pin click reports "expand" or "contract".
		/// </summary>
		private bool isContainerExpanded;
		private Icon iconArrowUp;
		private Icon iconArrowDown;
		private TextAlignment buttonTextAlignment=TextAlignment.center; 
		/// <summary>
		/// Index of the first visible button; the visible range runs from buttonIndex up to
		/// buttonIndex + numViewableButtons.
		/// </summary>
		private int buttonIndex;
		/// <summary>
		/// Recomputed by every CanScroll call for the current Height.
		/// </summary>
		private int numViewableButtons;
		/// <summary>
		/// Slide direction for timer1_Tick: true narrows the bar and false widens it.
		/// </summary>
		private bool mouseLeave;
		private Speed slideSpeed;
		/// <summary>
		/// Makes the first Resize measure buttons and titles once.
		/// </summary>
		private bool isInitializing=true;
		/// <summary>
		/// SlideBarButton entries in display order, filled by AddButton.
		/// </summary>
		private ArrayList buttonList;
		private System.Windows.Forms.Label lblSlider;
		/// <summary>
		/// Name of the button drawn in selection colors; it is matched case-insensitively.
		/// </summary>
		private string selButtonName="";
		private Color buttonSelectedBackcolor=Color.FromKnownColor(KnownColor.ControlDark);


		public SlideBar()
		{
			// Wires up the timer and label first, then creates the empty list that AddButton
			// fills.
			Initialize();
			buttonList = new ArrayList();
		}

		private void Initialize()
		{
			this.components = new System.ComponentModel.Container();
			// Adding the timer to the container lets Dispose release it together with the
			// container.
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.lblSlider = new System.Windows.Forms.Label();
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			// The interval is replaced in Load by SpeedToInterval.
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// lblSlider
			// 
			this.lblSlider.BackColor = System.Drawing.Color.Silver;//copied system color
			this.Name = "Background";
			this.lblSlider.Size = new System.Drawing.Size(136, 216);
			// Paint and mouse events are handled on the label because it covers the whole control.
			this.lblSlider.Paint += new System.Windows.Forms.PaintEventHandler(this.Slider_Paint);
			this.lblSlider.MouseEnter += new System.EventHandler(this.Slider_MouseEnter);
			this.lblSlider.MouseLeave += new System.EventHandler(this.Slider_MouseLeave);
			this.lblSlider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseDown);

			// 
			// SlideBar
			// 
			this.BackColor = System.Drawing.Color.Silver;//copied system colour
			this.Name = "SlideBar";
			this.Size = new System.Drawing.Size(136, 216);
			this.Load += new System.EventHandler(this.SlideBar_Load);
			// Resize keeps the label the same size as the control and recounts the visible
			// buttons.
			this.Resize += new System.EventHandler(this.SlideBar_Resize);

			this.Controls.Add(this.lblSlider);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on the Dispose(true) path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		
		/// <summary>
		/// Runs on every size change, including each step of a slide, because timer1_Tick sets
		/// Width.
		/// </summary>
		private void SlideBar_Resize(object sender, EventArgs e)
		{
			//keep the back image the same size as the control
			lblSlider.Width=Width;
			lblSlider.Height=Height;

			
			if(isInitializing)
			{
				isInitializing=false;
				// Measures sizes on the first Resize only; buttons or titles set afterwards do not
				// change them.
				CalculateButtonSize();
			}

			// Called for its side effect of recounting numViewableButtons at the new height; the
			// return value is not used here.
			CanScroll();
		}

		private void SlideBar_Load(object sender, System.EventArgs e)
		{
			// Takes the parent's full client height, so Parent must be set by the time Load runs.
			this.Height = this.Parent.ClientRectangle.Height;
			this.Width = startWidth;
			
			// A collapsed column on each side of the button column; for example, startWidth 30 and
			// buttonWidth 100 give 160.
			endWidth = startWidth*2 + buttonWidth;

			// Keeps a single tick from moving further than the whole expanded width.
			if(slideStep > endWidth)
			{
				slideStep= endWidth;
			}

			int i=1;
			// The speed is read only here, so changing SlideSpeed after Load does not change the
			// timer.
			i=SpeedToInterval();
			this.timer1.Interval = i;

			this.BackColor = Color.FromKnownColor(KnownColor.ControlDarkDark);
			this.ForeColor = Color.FromKnownColor(KnownColor.Black);

			// load icons
			iconArrowUp=ImpaxGraphics.GetIcon("ICON_arrow_up.ico");
			iconArrowDown=ImpaxGraphics.GetIcon("ICON_arrow_down.ico");

			// Pin icons load only when pinning is enabled, so CanPin must be set before Load for
			// the pin to draw.
			if(canPin)
			{
				iconPinOut=ImpaxGraphics.GetIcon("ICON_pin_out.ico");
				iconPinIn=ImpaxGraphics.GetIcon("ICON_pin_in.ico");
				iconPinOutDim=ImpaxGraphics.GetIcon("ICON_pin_out_dim.ico");
				iconPinInDim=ImpaxGraphics.GetIcon("ICON_pin_in_dim.ico");

				if(isPinnedOnStartup)
				{
					PinOnStartUp();
				}
			}
		}

		/// <summary>
		/// Background and buttons are drawn first, then the title and border, then the pin and
		/// arrows, so later items paint over earlier ones.
		/// </summary>
		private void Slider_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawButtons(e.Graphics);

			// A Width equal to startWidth means fully collapsed; any greater width, including
			// mid-slide, uses the horizontal title.
			if(Width==startWidth)
			{
				DrawTitle(e.Graphics, TitleAlignment.vert, vertTitlePos);
				DrawSlideBarBorder(e.Graphics);
			}
			else
			{
				DrawTitle(e.Graphics, TitleAlignment.horz, horzTitlePos);
				DrawSlideBarBorder(e.Graphics);
			}

			if(canPin)
			{
				if(isPinned)
				{
					DrawPin(e.Graphics, true);

					// Uses the same pin box position as DrawPin, TogglePinState and the hit test
					// in Slider_MouseDown, so all four must change together.
					int xPos = endWidth - PIN_WIDTH_HEIGHT - PIN_BOX_FROM_EDGE * 3;
					using(Brush blankBrush = new SolidBrush(this.BackColor))
					{
						e.Graphics.FillRectangle(blankBrush, xPos, PIN_BOX_FROM_EDGE, PIN_WIDTH_HEIGHT, PIN_WIDTH_HEIGHT);
					}

					e.Graphics.DrawIcon(iconPinInDim, xPos, PIN_BOX_FROM_EDGE);
				}
				else
				{
					DrawPin(e.Graphics, false);
				}
			}

			// Arrows are drawn only when the bar is fully expanded and not every button fits.
			if(CanScroll() && Width==endWidth)
			{
				DrawScrollbar(e.Graphics);
			}
		}

		private void Slider_MouseEnter(object sender, System.EventArgs e)
		{
			// While pinned, hover starts no slide, which keeps the bar open.
			if(!isPinned)
			{
				mouseLeave=false;
				timer1.Start(); 
			}
		}

		private void Slider_MouseLeave(object sender, System.EventArgs e)
		{
			if(!isPinned)
			{
				// With mouseLeave true, each tick narrows the bar until it reaches startWidth.
				mouseLeave=true;
				timer1.Start(); 
			}
		}

		/// <summary>
		/// Hit-tests in this order: the visible buttons, then the pin box, then the arrows; a pin
		/// hit returns before the arrows are checked.
		/// </summary>
		private void Slider_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int xPos=e.X; 
			int yPos=e.Y;


			// get button click
			for(int i = buttonIndex; i < buttonIndex + numViewableButtons; ++i)
			{
				// Uses the bounds recorded by the last DrawButtons pass, so clicks match what was
				// painted; every edge counts as inside.
				SlideBarButton btn = (SlideBarButton)buttonList[i];
				if(( xPos >= btn.left  && xPos <= btn.right )  && 
					( yPos >= btn.top && yPos <= btn.bottom ))
				{
					if(OnSlideBarClick != null) OnSlideBarClick(btn.buttonName);
					// SelectButton highlights this button on the next paint.
					selButtonName=btn.buttonName;
				}
			}

			// pin click
			if(canPin)
			{
				int pinPos = endWidth - PIN_WIDTH_HEIGHT - PIN_BOX_FROM_EDGE * 3;
				if(( xPos >= pinPos  && xPos <= pinPos+PIN_WIDTH_HEIGHT )  && 
					( yPos >= PIN_BOX_FROM_EDGE && yPos <= PIN_BOX_FROM_EDGE+PIN_WIDTH_HEIGHT))
				{
					TogglePinState();
					// Reports the container's next action, then flips the flag, so successive pin
					// clicks alternate between "expand" and "contract".
					if(!isContainerExpanded)
					{
						if(OnSlideBarClick != null) OnSlideBarClick("expand");
					}
					else
					{
						if(OnSlideBarClick != null) OnSlideBarClick("contract");
					}
					isContainerExpanded = !isContainerExpanded;
					lblSlider.Invalidate();
					return;
				}
			}

			// Arrow clicks
			if(CanScroll())
			{
				// up
				int iconX=Width-ICON_WIDTH_HEIGHT-PIN_BOX_FROM_EDGE;
				if(( xPos >= iconX && xPos <= iconX + ICON_WIDTH_HEIGHT) && 
					(yPos >= 0 && yPos <= ICON_WIDTH_HEIGHT))
				{
					ScrollSlidebar(ScrollDirection.down);
				}
				// down
				int iconY=Height-ICON_WIDTH_HEIGHT;
				if(( xPos >= iconX && xPos <= iconX+ ICON_WIDTH_HEIGHT) && 
					(yPos >= iconY && yPos <= Height))
				{
					ScrollSlidebar(ScrollDirection.up);
				}
			}
			// Repaints so a new selection or scroll position shows.
			lblSlider.Invalidate();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Each tick moves Width by slideStep and snaps to the target once the next step would
			// overshoot it; the following tick flips isExpanded and stops. With startWidth 30,
			// endWidth 160 and step 25, widening gives 55, 80, 105, 130, then 155, which snaps to
			// 160 because 180 exceeds 160; narrowing gives 135, 110, 85, 60, then 35, which snaps
			// to 30 because 10 is below 30.
			if(mouseLeave)
			{
				if(Width > startWidth)
				{
					// Each Width change raises Resize, which resizes the label and recounts the
					// visible buttons.
					Width-=slideStep;
					if(Width - slideStep < startWidth)
					{
						Width=startWidth;
					}
				}
				else
				{
					isExpanded=!isExpanded;
					timer1.Stop();//smoothening tick
				}
			}
			else
			{
				if(Width < endWidth)
				{
					Width+=slideStep;
					if(Width+slideStep > endWidth)
					{
						Width=endWidth;
					}
				}
				else
				{
					isExpanded=!isExpanded;//mouseLeave event is opposite
					timer1.Stop();//smoothening tick
				}
			}
			lblSlider.Invalidate(); //Makes sure  the control is redrawn as it moves No double buffer speed 10.
		}

		private int SpeedToInterval()
		{
			// Returns milliseconds: 500, 200, 100, 20 and 1 for VerySlow through VeryFast.
			int interval=1;
			
			switch(SlideSpeed)
			{
				case Speed.VerySlow:
					interval=500;
					break;
				
				case Speed.Slow:
					interval=200;
					break;
				
				case Speed.Medium:
					interval=100;
					break;

				case Speed.Fast:
					interval=20;
					break;

				case Speed.VeryFast:
					interval=1;
					break;

				default:
					timer1.Interval=1000;
					break;
			}
			return interval;
		}

		/// <summary>
		/// Paints the background and each visible button at a running y position, records each
		/// button's bounds, and then overlays the selected button.
		/// </summary>
		private void DrawButtons(Graphics g)
		{
			// background
			using(Brush blankBrush = new SolidBrush(this.BackColor))
			{
				g.FillRectangle(blankBrush, 0, 0, Width, Height);
			}

			{
			// The first button's top is buttonHeight + 22, which leaves room for the title row;
			// buttonHeight 30 gives tops 52, 89 and 126.
			int curPos = buttonHeight + PIN_WIDTH_HEIGHT;// add the minimize button 
			for(int i = buttonIndex; i < buttonIndex + numViewableButtons; ++i)
			{
				SlideBarButton btn = (SlideBarButton)buttonList[i];
		
				// draw button
				using(Brush blankBrush = new SolidBrush(buttonBackcolor))
				{
					// Buttons start at x = startWidth, just past the collapsed width, so they are
					// clipped out of view until the bar widens.
					g.FillRectangle(blankBrush, startWidth, curPos, buttonWidth, buttonHeight);
				}
				using(Brush textBrush = new SolidBrush(this.ForeColor))
				{
					DrawButtonText(g, btn, curPos, textBrush);
				}
			
				// draw icon
				if(btn.icon!=null)
				{
					g.DrawIcon(btn.icon, startWidth+3, curPos+buttonHeight/2 - ICON_WIDTH_HEIGHT/2);
				}

				// Slider_MouseDown and SelectButton rely on the bounds recorded here.
				btn.left = startWidth;
				btn.top = curPos;
				btn.bottom = btn.top + buttonHeight;
				btn.right = btn.left + buttonWidth;
				
				
				curPos += buttonHeight+ 7;
				// Stores the entry back at index i with its new bounds.
				buttonList[i]=btn;
			}

			// Must follow the loop, because it reads the bounds that the loop just recorded.
			SelectButton(g, selButtonName);
			}
		}

		private void DrawButtonText(Graphics g, SlideBarButton theButton, int yPos, Brush textBrush)
		{	
			using(StringFormat strFormat = new StringFormat(StringFormatFlags.FitBlackBox))
			switch(buttonTextAlignment)
			{
				case TextAlignment.left:
					// By integer division this is 22 + 2 + 3, which places the text clear of the
					// icon drawn at startWidth+3.
					int iconOffset=ICON_WIDTH_HEIGHT + ICON_WIDTH_HEIGHT/8 + SPACE_BETWEEN_BUTTONS/2 ;//= 27
					if(theButton.icon==null)
					{
						iconOffset=ICON_WIDTH_HEIGHT/2; //=11
					}
					// Centers the text vertically; for example, yPos 52, buttonHeight 30 and a
					// font height of 14 give y 60.
					Point pointLeft = new Point(startWidth + iconOffset, yPos + buttonHeight / 2 - Font.Height / 2);
					g.DrawString(theButton.buttonText, Font, textBrush, pointLeft, strFormat);
					break;
				
				case TextAlignment.center:
					// The centered and right cases anchor at the button's midpoint and right edge
					// and let the string alignment position the text.
					Point pointMid = new Point(startWidth + buttonWidth / 2, yPos + buttonHeight / 2 - Font.Height / 2);
					strFormat.Alignment = StringAlignment.Center;
					g.DrawString(theButton.buttonText, Font, textBrush, pointMid, strFormat);
					break;
				
				case TextAlignment.right:
					Point pointRight = new Point(startWidth + buttonWidth, yPos + buttonHeight / 2 - Font.Height / 2);
					strFormat.Alignment = StringAlignment.Far;
					g.DrawString(theButton.buttonText, Font, textBrush, pointRight, strFormat);
					break;

				default:
					return;
			}
		}

		private void DrawTitle(Graphics g, TitleAlignment textAlign, Point pos)
		{
			StringFormat strFormat;
			using(Brush textBrush = new SolidBrush(this.ForeColor))
			{
				if(textAlign == TitleAlignment.vert)
				{
					// DirectionVertical makes the title read down the narrow collapsed column.
					strFormat = new StringFormat(StringFormatFlags.DirectionVertical);
					g.DrawString(verticalTitle, Font, textBrush, pos, strFormat);
				}
				else
				{
					strFormat = new StringFormat(StringFormatFlags.FitBlackBox);
					g.DrawString(horizontalTitle, Font, textBrush, pos, strFormat);
				}
			}
		}

		private void DrawPin(Graphics g, bool drawPinIn)
		{
			// Both states use the dim icons; drawPinIn selects the pinned one.
			int pos = endWidth-PIN_WIDTH_HEIGHT-PIN_BOX_FROM_EDGE * 3;

			if(drawPinIn)
			{
				g.DrawIcon(iconPinInDim, pos, PIN_BOX_FROM_EDGE);
			}
			else
			{
				g.DrawIcon(iconPinOutDim, pos, PIN_BOX_FROM_EDGE);
			}
		}

		private void DrawSlideBarBorder(Graphics g)
		{
			// Draws a 1-pixel white line at x = Width-1, so the border follows the bar's edge
			// while it slides.
			int sX = this.Width-1;
			int sY = 0;
			int eX = this.Width-1;
			int eY = this.Height;
			using(Pen p  = new Pen(Color.White, 1.0F))
			{
				g.DrawLine(p, sX, sY, eX, eY);
			}
		}

		private void DrawScrollbar(Graphics g)
		{
			// draw arrow icon
			g.DrawIcon(iconArrowUp, Width-ICON_WIDTH_HEIGHT-PIN_BOX_FROM_EDGE, 0);
			g.DrawIcon(iconArrowDown, Width-ICON_WIDTH_HEIGHT-PIN_BOX_FROM_EDGE, Height-ICON_WIDTH_HEIGHT);
		}

		private void TogglePinState()
		{
			// Repaints the pin box at once through its own Graphics instead of waiting for Paint;
			// unpinning also starts a collapse.
			using(Graphics g = lblSlider.CreateGraphics())
			{
				int pos = endWidth - PIN_WIDTH_HEIGHT - PIN_BOX_FROM_EDGE * 3;

				using(Brush blankBrush = new SolidBrush(this.BackColor))
				{
					if(isPinned)
					{
						Rectangle r = new Rectangle(pos, PIN_BOX_FROM_EDGE, PIN_WIDTH_HEIGHT, PIN_WIDTH_HEIGHT);
						using(Region myRegion = new Region(r))
						g.FillRegion(blankBrush, myRegion);
						g.DrawIcon(iconPinOutDim, pos, PIN_BOX_FROM_EDGE);
						mouseLeave=true;
						timer1.Start();
					}
					else
					{
						Rectangle r = new Rectangle(pos, PIN_BOX_FROM_EDGE, PIN_WIDTH_HEIGHT, PIN_WIDTH_HEIGHT);
						using(Region myRegion = new Region(r))
						g.FillRegion(blankBrush, myRegion);
						g.DrawIcon(iconPinInDim, pos, PIN_BOX_FROM_EDGE);
					}
				}
			}
			// Flipped after drawing, so the branches above test the old state.
			isPinned=!isPinned;
		}

		private void PinOnStartUp()
		{
			// Jumps straight to full width without sliding, then pins the bar.
			Width = endWidth;
			TogglePinState();

			// The event is invoked directly here, so a handler must be attached to OnSlideBarClick
			// before Load.
			OnSlideBarClick("expand");
			// Set directly because no slide runs here to flip these flags.
			isExpanded=true;
			isContainerExpanded=true;
		}

		/// <summary>
		/// sizes the buttons to fit their text and positions the titles.
		/// </summary>

		private void CalculateButtonSize()
		{
			// The width grows to the text width + 50 only when a text is wider than the current
			// width, and the height grows to the text height + 10; text widths of 40 then 80 give
			// 90, which stays 90 because 80 does not exceed it.
			int txtWidth=0, txtHeight=0, titleVertHeight=0, titleHorzWidth=0;

			using(Graphics g=CreateGraphics())
			{
				// set the button size based on the width of the text
				// so it will not be too small to see or 
				//	too wide when it is 1 word
				foreach(SlideBarButton btn in buttonList)
				{
					txtWidth = Convert.ToInt32(g.MeasureString(btn.buttonText, Font).Width);
					if(txtWidth > buttonWidth)
					{
						buttonWidth = txtWidth + 50;
					}

					txtHeight = Convert.ToInt32(g.MeasureString(btn.buttonText, Font).Height);
					if(txtHeight > buttonHeight)
					{
						buttonHeight = txtHeight + 10;
					}
				}

				// The collapsed column is as wide as one button is tall.
				startWidth = buttonHeight;
				//	We want the start with to be big enough to display the vertical text.
				//	to do this we need to know how tall it will be when displayed 
				//	vertically. The height will tell us how wide it should be:)
				titleVertHeight = Convert.ToInt32(g.MeasureString(verticalTitle, Font).Height);
				titleHorzWidth = Convert.ToInt32(g.MeasureString(horizontalTitle, Font).Width);
			}
			int textWidth = 0;
			//	if the title is wider than the buttons adjust
			//	buttons and adjust startWidth;
			if(titleHorzWidth > buttonWidth)
			{
				buttonWidth = titleHorzWidth;
				textWidth = startWidth;
			}
			else
			{
				// Centers the horizontal title over the button column; startWidth 30, buttonWidth
				// 100 and a title 60 wide give 50, and the + 5 below moves it to x 55.
				textWidth = startWidth + buttonWidth/2 - titleHorzWidth/2;
			}
			// The title row sits at y 22, level with the bottom of the pin box.
			horzTitlePos = new Point(textWidth+5, PIN_WIDTH_HEIGHT);
			// Centers the vertical title in the collapsed column; startWidth 30 and a text height
			// of 14 give x 8.
			vertTitlePos = new Point(startWidth/2 - titleVertHeight/2, 10);
		}

		/// <summary>
		/// determine if the extra buttons will fit in the window
		/// </summary>
		private bool CanScroll()
		{
			// Places slots from startWidth + buttonHeight/2 in steps of buttonHeight + 7 and
			// counts those whose bottom stays above Height. With startWidth 30, buttonHeight 30,
			// Height 200 and five buttons, the tops at 45, 82, 119 and 156 fit but 193 does not,
			// so four are viewable, and 230 - 7 = 223 ≥ 200 returns true.
			int curPos = startWidth + buttonHeight/2;
			numViewableButtons=0;

			int pos = curPos;

			bool canScroll=false;
			
			int step = buttonHeight+7;
			for(int i = 0; i < buttonList.Count; ++i)
			{
				if((pos + buttonHeight ) < this.Height)
				{
					++numViewableButtons;
				}

				pos += step;
			}

			if( (pos - 7) >= this.Height)
			{
				canScroll=true;
			}
			return canScroll;
		}

		/// <summary>
		/// Down stops at index 0; up advances only while more than numViewableButtons remain, so
		/// five buttons with four viewable stop at index 1.
		/// </summary>
		private void ScrollSlidebar(ScrollDirection scrollDir)
		{
			if(scrollDir == ScrollDirection.down)
			{
				if(buttonIndex>0)
				{
					--buttonIndex;
				}
			}
			else
			{
				if((buttonList.Count-buttonIndex) > numViewableButtons)
				{
					++buttonIndex;
				}
			}

			lblSlider.Invalidate();
		}

		/// <summary>
		/// Repaints every visible button whose name matches selName in the selection colors over
		/// what DrawButtons drew; if none matches, all buttons stay as drawn.
		/// </summary>
		private void SelectButton(Graphics g, string selName)
		{
			// story resources
			using(Brush selBtnBrush = new SolidBrush(buttonSelectedBackcolor))
			{
				using(Brush textBrush = new SolidBrush(buttonTextHighlightColor))
				{
					for(int i = buttonIndex; i < buttonIndex + numViewableButtons; ++i)
					{
						SlideBarButton btn = (SlideBarButton) buttonList[i];
			
						// match request button
						if( string.Compare(btn.buttonName, selName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							// clear existing buttons
							g.FillRectangle(selBtnBrush, btn.left, btn.top, buttonWidth, buttonHeight);
							DrawButtonText(g, btn, btn.top, textBrush);
							
							// reset icon
							if(btn.icon!=null)
							{
								g.DrawIcon(btn.icon, startWidth+3, btn.top + buttonHeight/2 - ICON_WIDTH_HEIGHT/2);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Read in Load, so it must be set before the control loads.
		/// </summary>
		public bool CanPin
		{
			get
			{
				return canPin;
			}
			set
			{
				canPin=value;
			}
		}

		public TextAlignment ButtonTextAlignment
		{
			get
			{
				return buttonTextAlignment;
			}
			set
			{
				buttonTextAlignment=value;
			}
		}

		/// <summary>
		/// Zero until the first Resize has measured the buttons.
		/// </summary>
		public int StartWidth
		{
			get
			{
				return startWidth;
			}
		}

		/// <summary>
		/// Zero until Load computes it.
		/// </summary>
		public int EndWidth
		{
			get
			{
				return endWidth;
			}
		}

		/// <summary>
		/// Only Load clamps this value to endWidth; a value set afterwards is used unclamped.
		/// </summary>
		public int SlideStep
		{
			get
			{
				return slideStep;
			}
			set
			{
				slideStep=value;
			}
		}

		public Speed SlideSpeed
		{
			get
			{
				return slideSpeed;
			}
			set
			{
				slideSpeed=value;
			}
				
		}

		public Color ButtonBackcolor
		{
			get
			{
				return buttonBackcolor;
			}
			set
			{
				buttonBackcolor=value;
			}
		}

		public Color ButtonTextHighlightColor
		{
			get
			{
				return buttonTextHighlightColor;
			}
			set
			{
				buttonTextHighlightColor=value;
			}
		}

		public string HorizontalTitle
		{
			get
			{
				return horizontalTitle;
			}
			set
			{
				horizontalTitle=value;
			}
		}

		public string VerticalTitle
		{
			get
			{
				return verticalTitle;
			}
			set
			{
				verticalTitle=value;
			}
		}

		public bool IsPinnedOnStartup
		{
			get
			{
				return isPinnedOnStartup;
			}
			set
			{
				isPinnedOnStartup=value;
			}
		}

		/// <summary>
		/// Setting this only takes effect on the next paint.
		/// </summary>
		public string SelButtonName
		{
			get
			{
				return selButtonName;
			}
			set
			{
				selButtonName=value;
			}
		}

		/// <summary>
		/// Changes only the flag; there is no redraw and no slide.
		/// </summary>
		public bool IsPinned
		{
			get
			{
				return isPinned;
			}
			set
			{
				isPinned = value;
			}
		} 
		
		/// <summary>
		/// Rejects a button whose text exactly equals an existing button's text (case-sensitive,
		/// compared by text, not name) and returns false. Its bounds stay zero until the first
		/// DrawButtons pass.
		/// </summary>
		public bool AddButton(string buttonName, string buttonText)
		{
			for(int i=0; i < buttonList.Count; ++i)
			{
				SlideBarButton btn=(SlideBarButton) buttonList[i];
				if(btn.buttonText.Equals(buttonText))
				{
					return false; 
				}
			}

			SlideBarButton button = new SlideBarButton();
			button.buttonText = buttonText;
			button.buttonName = buttonName;
			button.icon = null;
			button.left = 0;
			button.top = 0;
			button.right = 0;
			button.bottom = 0;

			buttonList.Add(button);

			return true;
		}

		/// <summary>
		/// Same duplicate-text check as above; a non-null icon is drawn in the 22-pixel slot before
		/// the text and shifts left-aligned text right.
		/// </summary>
		public bool AddButton(string buttonName, string buttonText, Icon icon)
		{
			for(int i=0; i < buttonList.Count; ++i)
			{
				SlideBarButton btn=(SlideBarButton) buttonList[i];
				if(btn.buttonText.Equals(buttonText))
				{
					return false; 
				}
			}

			SlideBarButton button = new SlideBarButton();
			button.buttonText = buttonText;
			button.buttonName = buttonName;
			if(icon!=null)
			{
				button.icon = icon;
			}
			else
			{
				button.icon=null;
			}
			button.icon = icon;
			button.left = 0;
			button.top = 0;
			button.right = 0;
			button.bottom = 0;

			buttonList.Add(button);

			return true;
		}
	}
}
