using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.ConfigArea
{
	public partial class ConfigAreaHelper
	{

		#region Constants

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.ConfigAreaHelper");

        public const int MAX_CN_LENGTH = 64;

		private const int MIN_BUTTON_BUFFER_X = 8;
		private const int MIN_BUTTON_BUFFER_Y = 4;

		public const int A4_FILM_WIDTH = 8;
		/// <summary>
		/// A4 and Letter are given the same whole-inch size here.
		/// </summary>
		public const int A4_FILM_HEIGHT = 11;

		public const int LETTER_FILM_WIDTH = 8;
		public const int LETTER_FILM_HEIGHT = 11;

		[Flags] 
		private enum ScrollBarState : int
		{ 
			WS_HSCROLL = 0x00100000,
			WS_VSCROLL = 0x00200000,
		}

		[Flags] 
		private enum WindowLongState : int
		{
			GWL_STYLE = (-16)           
		}

		#endregion Constants

		#region Finders

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		private static extern int GetWindowLong(IntPtr hwnd, int nIndex);

		#endregion Finders

		#region Constructor, Destructor

		private ConfigAreaHelper()
		{
		}

		#endregion Constructor, Destructor

		#region Methods

		/// <summary>
		/// Determines whether the user is authorized for one of the functions in the configuration area.
		/// </summary>
		/// <returns>
		/// <c>true</c>, If the user is authorized for at least one of the features provided in the 
		/// configuration area, <c>false</c> otherwise.
		/// </returns>
		/// <remarks>
		/// The check for USER_PREFERENCES policy is included for backward compatibility and will 
		/// no longer be supported from Release 5.4 onwards.
		/// </remarks>
		public static bool IsUserAuthorizedForAnyAccess()
		{
            // Any one of the printer, user management, config or clients policies is enough to
            // open the configuration area; ALLOW_USER_CONFIG grants both config and clients.
            bool isAuthorizedForPrinters = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.PRINTERS");
			bool isAuthorizedForUserManagement = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_MANAGEMENT");
			bool isAuthorizedForConfig = (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USER_PREFERENCES")
				|| LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"));
			bool isAuthorizedForClients = (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.CLIENTS")
				|| LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.ALLOW_USER_CONFIG"));

			if (isAuthorizedForPrinters || isAuthorizedForUserManagement || isAuthorizedForConfig || isAuthorizedForClients) 
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Scrollbar helper functins
		/// </summary>
		/// <param name="ctrl"></param>
		/// <returns></returns>
		public static bool IsVerticalScrollBarVisible(Control ctrl)
		{
			// A null control passes this check and then fails on ctrl.Handle.
			if (ctrl != null && !ctrl.IsHandleCreated)
			{
				return false;
			}

			int style = GetWindowLong(ctrl.Handle, (int)WindowLongState.GWL_STYLE);
			return ((style & (int)ScrollBarState.WS_VSCROLL) != 0);
		}

		/// <summary>
		/// Scrollbar helper functins
		/// </summary>
		/// <param name="ctrl"></param>
		/// <returns></returns>
		public static bool IsHorizontalScrollBarVisible(Control ctrl)
		{
			if (ctrl != null && !ctrl.IsHandleCreated)
			{
				return false;
			}

			int style = GetWindowLong(ctrl.Handle, (int)WindowLongState.GWL_STYLE);
			return ((style & (int)ScrollBarState.WS_HSCROLL) != 0);
		}

		public static void SerializeDataSet(DataSet dataSet, string filename)
		{
			string serializedDataSet = SerializeDataSet(dataSet);
			if (serializedDataSet == null)
			{
				return;
			}

			StreamWriter writer = null;
			try
			{
				// Write errors are printed to the console and thrown on, so the caller can tell
				// that the file was not written.
				writer = new StreamWriter(filename);
				writer.Write(serializedDataSet);
				writer.Flush();
			}
			catch (Exception x)
			{
				Console.WriteLine(x.Message);
				throw;
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
		}

		public static string SerializeDataSet(DataSet dataSet)
		{
			if (dataSet == null)
			{
				return null;
			}

			string retVal = null;
			XmlTextWriter writer = null;
			try
			{
				StringWriter out1 = new StringWriter();
				writer = new XmlTextWriter(out1);
				writer.Formatting = Formatting.Indented;
				XmlSerializer serializer = new XmlSerializer(typeof(DataSet));
				serializer.Serialize(writer, dataSet);
				retVal = out1.ToString();
			}
			catch (Exception x)
			{
				// A failure here returns null, which the file overload treats as nothing to write.
				Console.WriteLine(x.Message);
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}

			return retVal;
		}

		#region XML/REST related methods

		/// <summary>
		/// Loads an XmlDocument
		/// </summary>
		/// <param name="s">String representation of an Xml Document</param>
		/// <returns>Instance of XmlDocument loaded from the string s</returns>
		public static XmlDocument LoadXmlDocument(String s)
		{
			UTF8Encoding utf8Encoding		= new UTF8Encoding();
			byte[] byteContent				= utf8Encoding.GetBytes(s);
			MemoryStream memoryStreamData   = new MemoryStream(byteContent);
			XmlDocument xmlResultDocument   = new XmlDocument();
			// A null resolver stops external entities and DTDs from being fetched while the
			// document loads.
			xmlResultDocument.XmlResolver   = null;
			// The reader detects the encoding from a byte order mark; without one it reads the
			// bytes as UTF-8, matching how they were encoded.
			using (StreamReader reader = new StreamReader(memoryStreamData, true)) 
			{
				xmlResultDocument.Load(reader);
			}
			return xmlResultDocument;
		}

		#endregion XML/REST related methods

		#region Increment name helper methods

		/// <summary>
		/// Determines if an item is already in a HashTable of strings, if so, it increments the 
		/// string so that it is unique with the list.
		/// </summary>
		/// <param name="originalStrings">A HashTable containing the original names of items</param>
		/// <param name="stringToCompare">The name of an item to determine its uniqueness</param>
		/// <returns>A-OK string that is unique per the HashTable</returns>
		public static string IncrementStringCopy(Hashtable originalStrings, string stringToCompare)
		{
			// An empty or null table means there is nothing to clash with, so the name comes back
			// unchanged.
			if (originalStrings == null || originalStrings.Count == 0)
			{
				return stringToCompare;
			}

			string[] strings = new string[originalStrings.Count];
			originalStrings.Keys.CopyTo(strings, 0);

			return IncrementStringCopy(strings, stringToCompare);
		}

		/// <summary>
		/// Determines if an item is already in a HashTable of strings, if so, it increments the 
		/// string so that it is unique with the list.  Same results are as the above method, 
		/// limited to a maximum string length.
		/// </summary>
		/// <param name="originalStrings">A HashTable containing the original names of items</param>
		/// <param name="stringToCompare">The name of item to determine its uniqueness</param>
		/// <param name="maxLength">maximum string length for stringToCompare to equal</param>
		/// <returns>A-OK string length that is unique per the HashTable and length</returns>
		public static string IncrementStringCopy(Hashtable originalStrings, string stringToCompare, int maxLength)
		{
			if (originalStrings == null || originalStrings.Count == 0)
			{
				return stringToCompare;
			}

			string[] strings = new string[originalStrings.Count];
			originalStrings.Keys.CopyTo(strings, 0);

			return IncrementStringCopy(strings, stringToCompare, maxLength);
		}

        /// <summary>
        /// Checks if the provided string is a valid CN against the following rules:
        ///     Cannot be empty or only white space
        ///     Cannot be greater than the maximum allowable length of CN attribute
        ///     Cannot contain invalid characters defined in RFC4514 and DirectoryServices.DN
        ///     Note: Invalid character restrictions still apply to white space characters within length limits
        /// </summary>
        /// <param name="cn">CN string to be evaluated</param>
        /// <returns>The state of supplied CN</returns>
	    public static CNStringState CheckCNStringState(string cn)
	    {
	        // The length is measured after trimming, so leading and trailing spaces do not count
	        // toward the 64-character limit.
	        if (cn == null || cn.Trim().Length == 0 || (cn.Trim().Length > MAX_CN_LENGTH))
	        {
                return CNStringState.InvalidLength;
	        }

	        // The name is checked as part of a full "CN=" string so that the DN parser's escaping
	        // rules apply.
	        if (!DN.IsValidDn ("CN=" + cn))
            {
                return CNStringState.InvalidCharacter;
            }

	        return CNStringState.Valid;
	    }

		/// <summary>
		/// Recursively called function which loops through an arrayList of strings,
		/// comparing it with the string to compare
		/// </summary>
		/// <param name="originalStrings">String array of original names</param>
		/// <param name="stringToCompare">String to compare with</param>
		/// <returns>An A-OK string that is unique against the array</returns>
		private static string IncrementStringCopy(string[] originalStrings, string stringToCompare)
		{
			// Used to check that the text holds only digits
			Regex regex = new Regex("^[0-9]+$");

			// isDuplicate iterates over the array several times
			bool isDuplicate = true;

			// While the string is a duplicate, keep iterating
			while (isDuplicate)
			{
				// used to properly exit out of inner loop and call function again on itself
				bool change = false;

				// Loop through the original strings
				foreach (String originalString in originalStrings)
				{
					// If   this is a duplicate,
					// then lets start to fix it and start the while loop over
					// otherwise, lets make sure we didnt find any duplicates
					if (change = originalString.ToLower().Equals(stringToCompare.ToLower()))
					{
						int openParen = -1;

						// We have found a duplicate string, so ... see if we can find a number	
						if (stringToCompare.EndsWith(")"))
						{
							// found digits?
							if (-1 != (openParen = stringToCompare.LastIndexOf("(")))
							{
								// find the index of CN
								int length = stringToCompare.LastIndexOf(")") - openParen - 1;
								string digit = stringToCompare.Substring(openParen + 1, length);

								// we have a perfect scenario of finding the "xxx (#)" format
								if (regex.IsMatch(digit))
								{
									// increment the calculated
									stringToCompare = stringToCompare.Substring(0, openParen) + "(" + (Int32.Parse(digit) + 1) + ")";
									break;
								}
								else
								{
									// A trailing "(...)" with no digits gets a new " (2)" added,
									// such as "Name (x) (2)".
									stringToCompare = stringToCompare + " (2)";
									break;
								}
							}
						}
						
						// Names not ending in ")" get " (2)" added, so "Name" becomes "Name (2)".
						stringToCompare = stringToCompare + " (2)";
						break;
					}
				}

				// Exit out of the isDuplicate loop
				if (!change)
				{
					isDuplicate = false;
				}
			}

			return stringToCompare;
		}

		/// <summary>
		/// Recursively called function which loops through an arrayList of strings,
		/// comparing it with the string to compare and maximum allowable length
		/// </summary>
		/// <param name="originalStrings">String array of original names</param>
		/// <param name="stringToCompare">String to compare with</param>
		/// <param name="maxLength">maximum allowable length to create a copy of</param>
		/// <returns>An A-OK string that is unique against the array and length</returns>
		private static string IncrementStringCopy(string[] originalStrings, string stringToCompare, int maxLength)
		{
			// Loop through the original strings
			foreach(string originalString in originalStrings)
			{
				// If we find a duplicate, call the IncrementStringCopy again to see if the new copied string
				// would be a duplicate or not.  While we are at it, verify that if we have to cap it due 
				// to the length, we verify that the capping will not duplicate a string
				if (originalString.ToLower().Equals(stringToCompare.ToLower()))
				{
					stringToCompare = IncrementStringCopy(originalStrings, stringToCompare);

					// find out if the stringcopy is less than the max length.
					// if so, nothing else to do
					if (stringToCompare.Length <= maxLength)
					{
						break;
					}

					// calculate position of where to cut out of the string
					// we eat up whitespace + parens + int length
					int openParen	= stringToCompare.LastIndexOf("(");
					int closeParen	= stringToCompare.LastIndexOf(")");
					int removeChars = closeParen - openParen + 1;
					// For example, with a max of 10, "LongName12 (2)" is 14 characters, so 4 are
					// cut before the "(": "LongNa(2)".
					int cutOutTo	= stringToCompare.Length - maxLength;						

					// call recurssively again to make sure we didnt make the new copy a duplicate.
					// we eat of the copy again the value of the int from a removed ( (#) )
					stringToCompare = IncrementStringCopy(originalStrings, stringToCompare.Substring(0, openParen - cutOutTo) + stringToCompare.Substring(openParen, removeChars), maxLength);
					break;
				}
			}

			return stringToCompare;
		}
		#endregion Increment name helper methods

		#region Button resize helper methods

		/// <summary>
		/// Calculates a uniformly sized collection of buttons.
		/// </summary>
		/// <param name="buttons">An array of buttons to measure</param>
		/// <returns>The largest size required for all buttons</returns>
		public static System.Drawing.Size GetCommonButtonSize(System.Windows.Forms.Button[] buttons)
		{
			if (buttons == null || buttons.Length < 1)
			{
				// The first button supplies the Graphics used for all the measurements, so the
				// array must be non-empty.
				throw new ArgumentException("Button array cannont be null or empty", "buttons");
			}

			// Get max size needed for all buttons
			int maxButtonSizeX = 0;
			int maxButtonSizeY = 0;
			using (System.Drawing.Graphics g = buttons[0].CreateGraphics())
			{
				foreach (System.Windows.Forms.Button b in buttons)
				{
					System.Drawing.SizeF buttonSize = g.MeasureString(b.Text, b.Font);
                    if (buttonSize.Width > maxButtonSizeX)
					{
						// The largest width and the largest height may come from different
						// buttons.
						maxButtonSizeX = System.Convert.ToInt32(buttonSize.Width);
					}
					if (buttonSize.Height > maxButtonSizeY)
					{
						maxButtonSizeY = System.Convert.ToInt32(buttonSize.Height);
					}
				}
			}			

			return new System.Drawing.Size(maxButtonSizeX, maxButtonSizeY);
		}

		/// <summary>
		/// Uniformly sizes a set of buttons provided in an array.
		/// </summary>
		/// <param name="buttons">An array of Button objects to be measured</param>
		/// <param name="heightPadding">Optional padding (in pixels) around the text in the vertical direction</param>
		/// <param name="widthPadding">Optional padding (in pixels) around the text in the horizontal direction</param>
		public static void UniformResizeButtons(System.Windows.Forms.Button[] buttons, int heightPadding, int widthPadding)
		{
			// calculate the common button size
			Size newSize = GetCommonButtonSize(buttons);
            
			// Apply padding 
			newSize = new Size(newSize.Width + (widthPadding * 2), newSize.Height + (heightPadding * 2));
            
			// Apply new size to buttons
			foreach (Button b in buttons)
			{
				b.Size = newSize;
			}
		}

		/// <summary>
		/// Resizes a button to fit the text within it, with specified padding around it
		/// </summary>
		/// <param name="button">Button to be resized to fit its contents</param>
		/// <param name="paddingX">Number of pixels between left and right of text and button border</param>
		/// <param name="paddingY">Number of pixels between top and bottom of text and button border</param>
		/// <param name="minWidth">Optional minimum width of the button in pixels.  If set to -1, or if it is less than the padded text width, button will be sized to fit text.</param>
		public static void ResizeButton(Button button, int paddingX, int paddingY, int minWidth)
		{
			// Put a floor on button padding.  This seems to be a decent rule of thumb.
			paddingX = (paddingX < MIN_BUTTON_BUFFER_X) ? MIN_BUTTON_BUFFER_X : paddingX;
			paddingY = (paddingY < MIN_BUTTON_BUFFER_Y) ? MIN_BUTTON_BUFFER_Y : paddingY;
            
			// Get width of text
			using (Graphics g = button.CreateGraphics())
			{
				int calculatedWidth = (int)g.MeasureString(button.Text, button.Font).Width + (paddingX * 2);
				// A width of -1 or one below the text width only grows the button to fit the text
				// and never shrinks it; otherwise the button is set to exactly minWidth.
				if (minWidth == -1 || calculatedWidth >= minWidth)
				{
					if (button.Width < calculatedWidth)
					{
						button.Width = calculatedWidth;
					}
				}
				else
				{
					button.Width = minWidth;
				}
			}
			// Set button height, including padding
			button.Height = ControlHeight(button) + (paddingY * 2);
		}

		/// <summary>
		/// Resizes a button to fit the text within it, with a default padding of 8 pixels on the X axis
		/// and 4 pixels on the Y axis.
		/// </summary>
		/// <param name="button">Button to be resized to fit its contents</param>
		/// <param name="minWidth">Optional minimum width of the button in pixels.  If set to -1, or if it is less than the padded text width, button will be sized to fit text.</param>
		public static void ResizeButton(Button button, int minWidth)
		{
			ResizeButton(button, MIN_BUTTON_BUFFER_X, MIN_BUTTON_BUFFER_Y, minWidth);
		}

		/// <summary>
		/// Resizes a button to fit the text within it, with a default padding of 8 pixels on the X axis
		/// and 4 pixels on the Y axis.
		/// </summary>
		/// <param name="button">Button to be resized to fit its contents</param>
		public static void ResizeButton(Button button)
		{
			ResizeButton(button, MIN_BUTTON_BUFFER_X, MIN_BUTTON_BUFFER_Y, -1);
		}

		#endregion Button resize helper methods

		#region String Conversion Helper Functions

		/// <summary>
		/// Returns a string where " characters are converted to &quot;
		/// and ' characters are converted to &apos;
		/// </summary>
		/// <param name="text">The string to do the convertion on</param>
		/// <returns>
		/// The original string if no ' or " characters, or the converted
		/// string
		/// </returns>
		public static string ReplaceWithHTMLEntityReferences(string text)
		{
			string retVal = text;
            
			if( retVal != null )
			{
				if( retVal.IndexOf('\'') != -1 || retVal.IndexOf('\"') != -1 )
				{
					// " becomes &quot; and ' becomes &apos;.
					retVal = retVal.Replace("\"", "&quot;");
					retVal = retVal.Replace("'", "&apos;");
				}
			}
			return retVal;
		}

		#endregion String Conversion Helper Functions

		#region Calculating Control Sizes

		/// <summary>
		/// Returns the required height of control calculated from multiple lines of text and max width
		/// </summary>
		/// <param name="control">Control who's height needs to be calculated</param>
		/// <returns>the height in pixels</returns>
		public static int ControlHeight(Control control)
		{
			int retVal = 0;

			if (control != null)
			{
				retVal = control.Height;

				// calculate the height of the label/control based on its text
				int maxWidth = control.Width - 20;
				if (maxWidth < 0)
				{
					maxWidth = control.Width;
				}
				SizeF maxSize = new SizeF(maxWidth, 5000);
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					SizeF currentSize = g.MeasureString(control.Text, control.Font, maxSize);
					if (currentSize.Height > 0 )
					{
						retVal = (int)currentSize.Height;
					}
				}
			}

			return retVal;
		}

        /// <summary>
        /// ControlWidth of a ComboBox control
        /// </summary>
        /// <param name="control">ComboBox control to use</param>
        /// <param name="tight">true to leave no room on the left or 
        /// false to add padding</param>
        /// <returns>width of control</returns>
        public static int ControlWidth(ComboBox control, bool tight)
        {
            string measureString = CalcMaximumLength(control);
            return ControlWidthHelper(control, measureString, tight);
        }

        /// <summary>
        /// ControlWidth of a ConfigComboBox control
        /// </summary>
        /// <param name="control">ConfigComboBox control to use</param>
        /// <param name="tight">true to leave no room on the left or 
        /// false to add padding</param>
        /// <returns>width of control</returns>
        public static int ControlWidth(ConfigComboBox control, bool tight)
        {
            string measureString = CalcMaximumLength(control);
            return ControlWidthHelper(control, measureString, tight);
        }

		/// <summary>
		/// ControlWidth of a NumericUpDown control
		/// </summary>
		/// <param name="control">NumericUpDown control</param>
		/// <param name="tight">true to leave no room on the left or
		/// false to add padding</param>
		/// <returns>width of control</returns>
		public static int ControlWidth(NumericUpDown control, bool tight)
		{
			string measureString = CalcMaximumLength(control);
			// The maximum value's digit count is measured as W characters, the wide letter used
			// for text boxes as well; for example a Maximum of 100 is measured as "WWW".
			return ControlWidthHelper(control, new String('W', measureString.Length), tight);
		}

		/// <summary>
		/// ControlWidth of a TextBox control
		/// </summary>
		/// <param name="control">TextBox control to use</param>
		/// <param name="maxChars">the maximum number of chars
		/// there should be in the TextBox</param>
		/// <param name="tight">true to leave no room on the left or
		/// false to add padding</param>
		/// <returns>width of control</returns>
		public static int ControlWidth(TextBox control, int maxChars, bool tight)
		{
			return ControlWidthHelper(control, new String('W', maxChars), tight);
		}

		/// <summary>
		/// ControlWidth of the provided Label control
		/// </summary>
		/// <param name="control">Label control</param>
		/// <param name="tight">true to leave no room on the left or
		/// false to add padding</param>
		/// <returns>width of control</returns>
		public static int ControlWidth(Label control, bool tight)
		{
			return ControlWidthHelper(control, control.Text, tight);
		}

		/// <summary>
		/// Calculates the width of the given control based on the 
		/// provided string to measure
		/// </summary>
		/// <param name="control">Control to compute width of</param>
		/// <param name="measureString">string to measure when computing the width</param>
		/// <param name="tight">true to leave no room on the left or
		/// false to add padding</param>
		/// <returns>computed width of the control</returns>
		private static int ControlWidthHelper(Control control, string measureString, bool tight)
		{
			int retVal = 0;
			if (control != null)
			{
				// calculate the width of the control based on its text
				SizeF maxSize = new SizeF(5000f, control.Height);
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					SizeF currentSize = g.MeasureString(measureString,
						control.Font, maxSize);
					if (tight)
					{
						// require a little more room
						retVal = (int)currentSize.Width + 1;
					}
					else
					{
						// require a little more than ChrW(12) per character
						retVal = (int)currentSize.Width + 30;
					}
				}

				// ensure the calculated width does not extend beyond the
				// right border of the containing panel
				if (retVal + control.Left > control.Parent.ClientSize.Width)
				{
					retVal = control.Parent.ClientSize.Width - control.Left;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Determine the object with the maximum length in the
		/// provided ComboBox control
		/// </summary>
		/// <param name="control">ComboBox control</param>
		/// <returns>maximum length string found</returns>
		private static string CalcMaximumLength(ComboBox control)
		{
			// An empty or null combo is measured as five W characters.
			string retVal = "WWWWW";
			if (control != null && control.Items.Count > 0)
			{
				object longest = control.Items[0];
				for (int i = 1; i < control.Items.Count; i++)
				{
					object o = control.Items[i];
					if (o.ToString().Length > longest.ToString().Length)
					{
						longest = o;
					}
				}
				retVal = longest.ToString();
			}
			return retVal;
		}

        /// <summary>
        /// Determine the object with the maximum length in the
        /// provided ConfigComboBox control
        /// </summary>
        /// <param name="control">ConfigComboBox control</param>
        /// <returns>maximum length string found</returns>
        private static string CalcMaximumLength(ConfigComboBox control)
        {
            string retVal = "WWWWW";
            if (control != null && control.ConfigItems.Count > 0)
            {
                object longest = control.ConfigItems[0];
                for (int i = 1; i < control.ConfigItems.Count; i++)
                {
                    object o = control.ConfigItems[i];
                    if (o.ToString().Length > longest.ToString().Length)
                    {
                        longest = o;
                    }
                }
                retVal = longest.ToString();
            }
            return retVal;
        }

		/// <summary>
		/// Determine the maximum length of NumericUpDown control
		/// </summary>
		/// <param name="control">NumericUpDown control</param>
		/// <returns>maximum length string</returns>
		private static string CalcMaximumLength(NumericUpDown control)
		{
			string retVal = "";
			if (control != null)
			{
				retVal = control.Maximum.ToString();
			}
			return retVal;
		}

		#endregion Calculating Control Sizes

		#region FilmSize Related

		public static bool ParseFilmSize(string filmSize, ref int filmWidth, ref int filmHeight, ref string paperName,
			bool valueConversion)
		{
			bool retVal = false;

			// A null filmSize throws here; the named sizes "A4" and "LETTER" match in any case.
			if ("A4" == filmSize.ToUpper())
			{
				filmWidth = A4_FILM_WIDTH;
				filmHeight = A4_FILM_HEIGHT;
				paperName = filmSize;

				retVal = true;
			}

			else if ("LETTER" == filmSize.ToUpper())
			{
				filmWidth = LETTER_FILM_WIDTH;
				filmHeight = LETTER_FILM_HEIGHT;
				paperName = filmSize;

				retVal = true;
			}
			else if (-1 < filmSize.ToUpper().IndexOf("X"))
			{
				// split the given parameter into INCHES and millimeters
				//
				//    Examples:
				//    InX11In
				//    11InX14In
				//    11In x 14In
				//
				string[] paperSizes = filmSize.ToUpper().Split('X');

				if (-1 < paperSizes[0].ToUpper().IndexOf("IN"))
				{
					retVal = ParseFilmSizeHelper("I", filmSize, ref filmWidth, ref filmHeight);

					// we should have film size in INCHES here
					paperName = filmWidth.ToString() + "INX" + filmHeight.ToString() + "IN";
				}
				else if (-1 < paperSizes[0].ToUpper().IndexOf("MM"))
				{
					retVal = ParseFilmSizeHelper("M", filmSize, ref filmWidth, ref filmHeight);

					// The helper's result is used as it comes back; with valueConversion set, the
					// width and height are replaced by source × 0.0393701, truncated.
					int valueConvertedFilmWidth = ConvertInchesToMillimeters(filmWidth);
					int valueConvertedFilmHeight = ConvertInchesToMillimeters(filmHeight);

					paperName = filmSize;

					if (valueConversion)
					{
						filmWidth = valueConvertedFilmWidth;
						filmHeight = valueConvertedFilmHeight;
					}
				}
			}

			return retVal;
		}

		private static bool ParseFilmSizeHelper(string token, string filmSize, ref int filmWidth, ref int filmHeight)
		{
			bool retVal = false;

			if (-1 < filmSize.ToUpper().IndexOf("X"))
			{
				string[] paperSizes = filmSize.ToUpper().Split('X');
				if (2 == paperSizes.Length)
				{
					int beginIndex = paperSizes[0].ToUpper().IndexOf(token);

					if (-1 < beginIndex)
					{
						// Text that is not a number throws a FormatException instead of returning
						// false.
						filmWidth = System.Convert.ToInt32(paperSizes[0].Substring(0, beginIndex));
						beginIndex = paperSizes[1].ToUpper().IndexOf(token);
						if (-1 < beginIndex)
						{
							filmHeight = System.Convert.ToInt32(paperSizes[1].Substring(0, beginIndex));
							retVal = true;
						}
					}
				}
			}

			return retVal;
		}

		public static int ConvertInchesToMillimeters(int source)
		{
			int target = source;
			// The result is truncated toward zero, so 254 gives 10 and any value below 26 gives 0.
			target = (int)(source * 0.0393701);

			return target;
		}

		#endregion FilmSize Related

		#endregion Methods
	}
}
