using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;


using log4net;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
	/// <summary>
	/// Panel hosting the context menu button strips of a screen.
	/// </summary>
	public class ButtonStripPanel : Panel
	{
		static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName);
		
		// Member Variables

		// Event from button strips
		public event FeatureClickEventHandler FeatureClick;
		List<ContextMenuToolStrip> buttonStrips;
		int screenNumber;
		string currentXmlDescriptor = "";

		/// <summary>
		/// Constructor. Takes screen number as parameter.
		/// </summary>
		/// <param name="screenNumber">The screen number that this button panel resides on</param>
		public ButtonStripPanel(int screenNumber)
		{
			// Set screen number
			this.screenNumber = screenNumber;

			// Create button list
			buttonStrips = new List<ContextMenuToolStrip>();

			// Set control properties
			this.Name = "ButtonStripPanel";
			this.Layout += new LayoutEventHandler(ButtonStripPanel_Layout);
		}

		/// <summary>
		/// The method that shuts down the button panel
		/// </summary>
		public void ShutDown()
		{
			// Handlers are removed before disposing so disposed strips no longer raise
			// FeatureClick into this panel.
			if (buttonStrips != null)
			{
				foreach(ContextMenuToolStrip strip in buttonStrips)
				{
					// Unsubscribe from events
					strip.FeatureClick -= new FeatureClickEventHandler(strip_FeatureClick);
					strip.ShutDown();
                    strip.Dispose();
				}

				this.Controls.Clear();
				buttonStrips.Clear();
			}
		}

		#region Control event handlers

		private void ButtonStripPanel_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();
			int tempHeight = 0;
			// The panel height is the sum of the strip heights, so strips stack without a gap.
			foreach(Control strip in this.Controls)
			{
				tempHeight += strip.Height;
			}
			this.Height = tempHeight;
			ResumeLayout();
		}

		#endregion Control event handlers

		/// <summary>
		/// Sets each Button Strip to display its corresponding buttons
		/// as requested by a specific XML section.
		/// </summary>
		/// <param name="info">Structure containing the XML section descriptors</param>
		public void AddButtonsToMenuStrip(ScreenToolbars info)
		{
			// A new descriptor replaces all buttons; null, empty or the same descriptor as last
			// time leaves the strips untouched, so repeated calls with one toolbar cost nothing.
			string xmlDescriptor = info.ContextToolbarXml;

			// Make certain that this is a new descriptor

			if ((xmlDescriptor == null) || (xmlDescriptor == "") || (xmlDescriptor == currentXmlDescriptor))
			{
				return;
			}
			// Stored before parsing, so a descriptor with no toolbar element is not parsed again
			// on the next call.
			currentXmlDescriptor = xmlDescriptor;

			XmlDocument xmldoc = new XmlDocument();

			// Malformed XML throws XmlException out of this method, after currentXmlDescriptor has
			// already been updated.
			xmldoc.LoadXml(xmlDescriptor);
			XPathNavigator nav = xmldoc.CreateNavigator();

			XPathNodeIterator rootIterator = nav.Select("descendant::toolbar");
			if (!rootIterator.MoveNext())
			{
				log.Debug("AddButtonsToMenuStrip(): SetupButtons: <toolbar> element not found!");
				return;
			}

			// Only the first toolbar element found anywhere in the document is used; later ones
			// are ignored.
			SetupButtons(rootIterator.Current);
			// Triggers ButtonStripPanel_Layout so the panel height follows the new number of
			// strips.
			this.PerformLayout();
		}

		/// <summary>
		/// The method that works out which buttons to assign to which button strips based
		/// on the positions specified by the current <toolbar> element within the XML data.
		/// </summary>
		/// <param name="selectedToolbar">The current <toolbar> element within the XML descriptor</param>
		protected void SetupButtons(XPathNavigator selectedToolbar)
		{
			// Remove existing buttons
			foreach(ContextMenuToolStrip existingStrip in buttonStrips)
			{
				existingStrip.RemoveButtons();
			}

			List<ButtonStruct> buttonsList;
			int index;
			
			ContextMenuToolStrip strip;

			// Now reinitialize with information from XML descriptor
			///////////// BUTTONS ////////////////

			buttonsList = new List<ButtonStruct>();

			XPathNodeIterator buttonIterator = selectedToolbar.Select("button");

			ButtonStruct button;

			while (buttonIterator.MoveNext())
			{
				button = CreateButtonObject(buttonIterator.Current);

				if (button != null)
					buttonsList.Add(button);
			}

			foreach(ButtonStruct thisButton in buttonsList)
			{
				// Get the strip to add this button on to

				index = (int) thisButton.positionY;

				// Creates every strip up to the button's row, so a button with positionY 2 on an
				// empty panel creates rows 0, 1 and 2 even if rows 0 and 1 stay empty.
				while (index > buttonStrips.Count - 1)
				{
					// NB - do this even if we don't need a tool strip, because we still need to
					// perform measurement calculations for this tool strip
					strip = new ContextMenuToolStrip(screenNumber);
					strip.Padding = new Padding(0);
					strip.Margin = new Padding(0);
					strip.Renderer = new CustomToolStripRenderer();
					strip.FeatureClick += new FeatureClickEventHandler(strip_FeatureClick);
					buttonStrips.Add(strip);
				}
				// positionY is truncated to a whole row index, so 1.7 lands on row 1; a negative
				// value makes the index invalid and throws.
				buttonStrips[index].AddButton(thisButton);				
			}
			
			// Remove any empty button strips, making sure to work from bottom to
			// top and removing the last strip firstly
			
			int numberOfEmptyStripsToRemove = 0;
			int stripIndex;
			// Counts empty strips only from the end; an empty strip between filled ones stays so
			// row positions are kept.
			for (stripIndex = buttonStrips.Count - 1; stripIndex >= 0; stripIndex--)
			{
				if (buttonStrips[stripIndex].Items.Count > 0)
					break;
				numberOfEmptyStripsToRemove++;
			}
			int actualStripIndex;
			for (stripIndex = 0; stripIndex < numberOfEmptyStripsToRemove; stripIndex++)
			{
				// Always removes the current last strip, which the count above proved to be empty.
				actualStripIndex = buttonStrips.Count - 1;
				strip = buttonStrips[actualStripIndex];
				Controls.Remove(strip);
				buttonStrips.RemoveAt(actualStripIndex);
				strip.FeatureClick -= new FeatureClickEventHandler(strip_FeatureClick);
				strip.ShutDown();
				strip.Dispose();
			}

			// Reverse list for easier assignment
			buttonStrips.Reverse();

			// After the reverse, index 0 is the highest row number, and Controls.Add is called in
			// this order, so the strip with the highest positionY is added first.
			for(int index3 = 0; index3 < buttonStrips.Count; index3++)
			{
				ContextMenuToolStrip buttonStrip = buttonStrips[index3];
				int topmargin = 0;
				int bottommargin = 0;

				// Give the first button strip a bottom margin of 4
				if (index3 == 0)
					bottommargin = 4;

				// Give the last button strip a top margin of 4
				if (index3 == buttonStrips.Count - 1)
					topmargin = 4;

				// Padding is reset on every setup because a strip that was first or last before
				// may not be now.
				buttonStrip.Padding = new Padding(0, topmargin, 0, bottommargin);
				
				// Strips already in Controls are moved to the end of the collection rather than
				// added twice.
				Controls.Add(buttonStrip);
			}
		}

		/// <summary>
		/// Takes a <button> element from the XmlDocument and sets the values of
		/// the XML namespace's ButtonLookupStruct to be compatible with objects
		/// of type Button.
		/// </summary>
		/// <param name="current">The currently selected <button> element from the XML data</param>
		/// <returns>A ButtonStruct item representing the values of the current <button> element</returns>
		private ButtonStruct CreateButtonObject(XPathNavigator current)
		{
			int identifier;
			double positionX;
			double positionY;
			double scaleX;
			double scaleY;
			string anchor;

			// buttonId is required; a button without it is skipped, while a non-numeric value
			// throws FormatException.
			XPathNodeIterator childIterator = current.Select("@buttonId");

			if (childIterator.MoveNext())
				identifier = Convert.ToInt32(childIterator.Current.Value, NumberFormatInfo.InvariantInfo);
			else
			{
				log.Error("CreateButtonObject(): must set button ID for button - \"buttonId\" attribute");
				return null;
			}

			// Missing position attributes default to 0 and missing scales to 1; values are parsed
			// with the invariant culture, so "1.5" works on any locale.
			childIterator = current.Select("@positionX");
			if (childIterator.MoveNext())
				positionX = Convert.ToDouble(childIterator.Current.Value, NumberFormatInfo.InvariantInfo);
			else
				positionX = 0.0;

			childIterator = current.Select("@positionY");
			if (childIterator.MoveNext())
				positionY = Convert.ToDouble(childIterator.Current.Value, NumberFormatInfo.InvariantInfo);
			else
				positionY = 0.0;

			childIterator = current.Select("@scaleX");
			if (childIterator.MoveNext())
				scaleX = Convert.ToDouble(childIterator.Current.Value, NumberFormatInfo.InvariantInfo);
			else
				scaleX = 1.0;

			childIterator = current.Select("@scaleY");
			if (childIterator.MoveNext())
				scaleY = Convert.ToDouble(childIterator.Current.Value, NumberFormatInfo.InvariantInfo);
			else
				scaleY = 1.0;

			childIterator = current.Select("@anchor");
			if (childIterator.MoveNext())
				anchor = childIterator.Current.Value;
			else
				anchor = "";

			return new ButtonStruct() { buttonId = identifier, positionX = positionX, positionY = positionY, scaleX = scaleX, scaleY = scaleY, anchor = anchor };
		}

		#region ContextMenuToolStrip Event Handlers

		/// <summary>
		/// Method handles any click events from the buttons in a button strip.
		/// </summary>
		/// <param name="source">The source of the click event, in this case a ContextMenuToolStrip</param>
		/// <param name="eventArgs">The buton's corresponding FeatureClickEventArgs</param>
		private void strip_FeatureClick(object source, FeatureClickEventArgs eventArgs)
		{
			if (FeatureClick != null)
			{
				// The screen number is written onto the caller's event args before forwarding, so
				// listeners can tell which screen the click came from.
				eventArgs.FeatureScreenNumber = screenNumber;
				FeatureClick(source, eventArgs);
			}
		}

		#endregion ContextMenuToolStrip Event Handlers

		/// <summary>
		/// This method checks through the contained ContextMenuToolStrip objects and
		/// returns the maximum width of all of them.
		/// </summary>
		public int GetMaximumWidth()
		{
			int maxWidth = 0;
			int currentWidth;
			foreach (ContextMenuToolStrip strip in buttonStrips)
			{
				currentWidth = 0;
				foreach (ToolStripItem item in strip.Items)
				{
					// Each button is counted as a square with side equal to the strip's inner
					// height, so a 28-pixel strip with 2+2 padding and 3 buttons gives width 72.
					currentWidth += strip.Height - strip.Padding.Top - strip.Padding.Bottom;
				}
				if (currentWidth > maxWidth)
					maxWidth = currentWidth;
			}

			// Add the margin and the padding
			maxWidth += Padding.Right + Padding.Left + Margin.Right + Margin.Left;

			return maxWidth;
		}
	}
}
