using System;
using System.Drawing;
using System.Text;
using System.Drawing.Printing;


namespace ZenlaDex.TextArea 
{
	/// <summary>
	/// Class to provide simple printing of text in a Auto-Sized area.
	/// The text is printed in the given font and is cut off if the text is too long for the page
	/// </summary>
	public class PlainTextPrintDocument : PrintDocument
	{
        /// <summary>
        /// textOffset is the read position into text and persists across OnPrintPage calls, so each
        /// page continues where the previous one stopped.
        /// </summary>
        private string text;
		private Font font;
		private int textOffset;

		private const int EndOfText = -1;
		private const int NewLine = -2;
		private const int NoWhiteSpaceFound = -1;

		/// <summary>
		/// Default constructor of the PlainTextPrintDocument.
		/// </summary>
		public PlainTextPrintDocument(string text, Font font)
		{
            this.text = text;
			this.font = font;
		}
		
		private bool readNewLine()
		{
			// Both "\r\n" and a lone '\r' or '\n' count as one line break; "\r\n" advances the
			// offset by two.
			int charsLeft = text.Length - textOffset;
			// the smallest newline occurence is 1 character long
			if (charsLeft >= 1)
			{
				if (this.text[textOffset] == '\r')
				{
					// check if the newline sequence \r\n is present
					if ((charsLeft >= 2) && (this.text[textOffset+1] == '\n'))
					{
						// the complete newline sequence is read
						textOffset += 2;
						return true;
					}
					else
					{
						// found a newline, move read pointer by one char
						textOffset += 1;
						return true;
					}
				}
				// check for newline char
				else if (this.text[textOffset] == '\n')
				{
					// found a newline, move read pointer by one char
					textOffset += 1;
					return true;
				}
			}
			// no newline sequence was read
			return false;
		}
		
		/// <summary>
		/// Returns a char code, or EndOfText when the offset reaches the end, or NewLine after
		/// consuming a break sequence.
		/// </summary>
		private int readNextChar()
		{
			int retval;
			// check for newline sequence
			if (textOffset >= text.Length)
				return EndOfText;
			if (readNewLine())
				return NewLine;
			retval = this.text[textOffset++];
			return retval;
		}
		
		private float getLineWidth(Graphics g, StringBuilder line)
		{
			float retval = 0;
			if (line.Length > 0)
				using (StringFormat measureFormat = StringFormat.GenericTypographic)
					retval = g.MeasureString(line.ToString(), font, int.MaxValue, measureFormat).Width;
			return retval;
		}

		private float getLineHeight(Graphics g, StringFormat stringFormat)
		{
			return g.MeasureString("X", font, 1, stringFormat).Height;
		}
		
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			textOffset = 0;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			// Margin bounds are in hundredths of an inch while Document units are 1/300 inch, so
			// multiplying by 3 converts them, e.g. a 650 wide margin area becomes 1950.
			float width = e.MarginBounds.Width * 3;
			float height = e.MarginBounds.Height * 3;
			float xStart = e.MarginBounds.Left * 3;
			float yStart = e.MarginBounds.Top * 3;
			float yOffset = 0;
			StringBuilder currentLine = new StringBuilder(256);
			// configure StringFormat to ignore whitespace
			StringFormat stringFormat = StringFormat.GenericTypographic;
			// DisplayFormatControl is assigned onto the shared GenericTypographic instance, so the
			// flag persists for later users of that instance in this process.
			stringFormat.FormatFlags = StringFormatFlags.DisplayFormatControl;
			int p = NoWhiteSpaceFound;
			Graphics g = e.Graphics;
			using (stringFormat)
			{
				g.PageUnit = GraphicsUnit.Document;
				float lineHeigth = getLineHeight(g, stringFormat);
				
				int lastWhitePos = NoWhiteSpaceFound;
				
				while (true)
				{
					// read the next character from the text to be printed
					p = readNextChar();
					if ((p != NewLine) && (p != EndOfText))
					{
						char c = Convert.ToChar(p);
						currentLine.Append(c);
						if (Char.IsWhiteSpace(c))
						{
							// keep position of whitespace for automatic linebreaks
							lastWhitePos = currentLine.Length-1;
							// Whitespace never makes a line overflow here, so measuring is skipped
							// and only the break position is recorded.
							continue;
						}
					}
					float lineWidth = getLineWidth(g, currentLine);
					if ((p == EndOfText) || (p == NewLine) || (lineWidth > width))
					{
						// check if line has to be broken
						if (lineWidth > width)
						{
							// Check if there was any whitespace in the line.
							if (lastWhitePos == NoWhiteSpaceFound)
							{
								// Remove last character from line to keep it inside the printing area.
								currentLine.Length -= 1;
								// dont forget the buffer
								textOffset -= 1;
							}
							else
							{
								// Remove everything since the last found whitespace.
								textOffset -= currentLine.Length - lastWhitePos - 1;
								currentLine.Length = lastWhitePos + 1;
							}
						}
						// print the line if ther is something to print
						if (currentLine.Length > 0)
						{
							RectangleF lineRect = new RectangleF(xStart, yOffset+yStart, width, lineHeigth);
							stringFormat.Alignment = StringAlignment.Near;
							g.DrawString(currentLine.ToString(), font, Brushes.Black, lineRect, stringFormat);
						}
						
						// The line height is advanced even for an empty line, so blank lines in
						// the text take vertical space.
						yOffset += lineHeigth;
						// line has been printed, start a new one
						currentLine.Length = 0;
						lastWhitePos = NoWhiteSpaceFound;
					}
					// stop if end of text or area is reached
					if((yOffset > height - lineHeigth) || (p == EndOfText)) break;
				}
			}
			// A page that stops because it is full sets HasMorePages, and the next call resumes
			// from textOffset.
			e.HasMorePages = (p != EndOfText);
		}
	} // PlainTextPrintDocument
}
