/*
 * Base for the study-list and cycle-list popups. It sets the dialog's minimum size from the ratio
 * of font sizes between the image-display screen and the list screen. It also keeps the dialog's
 * position and size between openings, using the DisplayController's sticky-settings manager. The
 * settings are stored under a window name that depends on the kind of source control. Derived
 * dialogs set source and ScreenNumber, call SetDialogMinimumSize, call LoadStickySettings when the
 * form loads, and call SaveStickySettings when it closes.
 */
#region

using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.CycleControl;
using ZenlaDex.DataGrid;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

#endregion

namespace ZenlaDex.Pacs.ImageDisplay
{
	public class BaseStudyListDialog : BaseFormView
	{
		/// <summary>
		/// Base minimum form size in pixels. SetDialogMinimumSize scales it up when the
		/// image-display screen uses a larger font.
		/// </summary>
		protected const int MinimumWidth = 633;
		protected const int MinimumHeight = 415;

		private Point stickyLocation;
		private Size stickySize;

		/// <summary>
		/// Chooses the settings key in GetWindowName, decides whether a stored location is used,
		/// and gives the screen used for centring.
		/// </summary>
		protected Control source;	//either STC or cycleList

		public int ScreenNumber { get; set; }

		protected void SetDialogMinimumSize()
		{
			// Ratio of the small regular font sizes. For example, 18pt on the image screen and 9pt
			// on the list screen gives 2, so the minimum size becomes 1266x830.
			double imageDisplayScreenFactor =  GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen).SizeInPoints
				/ GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen).SizeInPoints;
			
			// A ratio of 1 or less keeps the base minimum, so the minimum is never shrunk below
			// 633x415.
			if (imageDisplayScreenFactor > 1)
			{
				MinimumSize = new Size((int)(MinimumWidth * imageDisplayScreenFactor), (int)(MinimumHeight * imageDisplayScreenFactor));
			}
			else
			{
				MinimumSize = new Size(MinimumWidth, MinimumHeight);
			}
		}

		protected void LoadStickySettings()
		{
			bool settingsExist = false;
			// With no manager, nothing is loaded and the dialog is centred.
			if (DisplayController.ImageAreaStickyDialogSettingsManager != null)
			{
				Rectangle rectangle;
				string windowName = GetWindowName();
				// Screen index 0 is always passed, whatever ScreenNumber is.
				settingsExist = DisplayController.ImageAreaStickyDialogSettingsManager.GetWindowPositionScreen(windowName, 0, out rectangle);

				if (settingsExist)
				{
					stickyLocation = new Point(rectangle.Left, rectangle.Top);
					stickySize = new Size(rectangle.Width, rectangle.Height);
				}
			}
			// The fields start at zero, so Size is left unchanged until a stored size has been
			// loaded.
			if (stickySize.Height > 0 &&
				stickySize.Width > 0)
			{
				Size = stickySize;	//set Width
			}

			//use sticky position only for actualy window ... not for checklist
			if (!(source is DisplayStudyNavToolbar) && settingsExist)
			{
				Location = stickyLocation;
				// Returning here skips the centring below.
				return;
			}
			//center stude list on req screen or use default
			Rectangle screenRectangle = Screen.PrimaryScreen.WorkingArea;
			// ScreenNumber -1 centres on the primary screen's working area. Any other value uses
			// the screen holding source.
			if (ScreenNumber > -1)
			{
			    Screen currentScreen = Screen.FromControl(source);
			    screenRectangle = currentScreen.WorkingArea;
			}
		    // Example: a 1920x1040 working area at 0,0 and a 700x400 dialog give a location of
		    // (610, 320).
		    Location = new Point(screenRectangle.X + ((screenRectangle.Width - Width)/2),
			                     screenRectangle.Y + ((screenRectangle.Height - Height)/2));

			if (!settingsExist)
			{
				stickyLocation = Location;
			}
		}

		protected void SaveStickySettings()
		{
			if (DisplayController.ImageAreaStickyDialogSettingsManager != null)
			{

				// Saved under the same window name and screen index 0 that LoadStickySettings
				// reads, so the two must stay in step.
				Rectangle rectangle = new Rectangle(Location, Size);
				DisplayController.ImageAreaStickyDialogSettingsManager.SetWindowPositionScreen(GetWindowName(), 0, rectangle);
			}
		}
        
		/// <summary>
		/// A CycleView source selects the cycle-list key; any other source selects the study-list
		/// key.
		/// </summary>
		string GetWindowName()
		{
			string windowName = "IMAGE_AREA_STUDY_LIST";
			if (source is CycleView)
			{
				windowName = "IMAGE_AREA_CYCLE_LIST";
			}
			return windowName;
		}
	}
}
