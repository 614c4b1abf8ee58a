/*
 * Holds the state of one picture box: the source and scaled bitmaps, pan offsets and roam limits,
 * plus the identifiers and display metadata of the image shown. The constructor fixes the slot's
 * identity (data type, attribute, back colour, template location). ResetImageData clears only the
 * image-specific fields, so the same slot can take another image. CanRoamX and CanRoamY compare
 * the scaled bitmap with a viewport size to decide whether panning is possible on each axis.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.CompositeLayoutChooser
{
	public class PictureBoxTagData
	{	// All units are pixels.

		public Bitmap originalImage;

		public Bitmap scaledImage;
		public int imageWidth;			// Not the width of the picturebox!
		public int imageHeight;			// Not the height of the picturebox!
		public Point initialScaledOffset = new Point(0,0);
		public Point scaledOffset = new Point(0,0);
			
		public int roamLeftUnscaled;	// The values are relative to the center of the image.
		public int roamTopUnscaled;		
		public int roamRightUnscaled;	
		public int roamBottomUnscaled;	

		// Convenience data.
		public string dataType						= "";
		public string attribute						= "";
		public string displayName					= "";
		public string textHeader					= "";
		public string dataString					= "";
		public string accessionNumber				= "";
		public string studyUID						= "";
		public string seriesUID						= "";
		public string sopInstanceUID				= "";
		public string isColor						= "";		// Y/N
		public string isMagnified					= "";		// Y/N
		public Color originalBackColor				= Color.Transparent;
		public string xmlData						= "";
		public double pixelSpacingX					= 0;
		public double pixelSpacingY					= 0;
		public double pixelAspectRatioX				= 0;		// normalized for rotation effect
		public double pixelAspectRatioY				= 0;		// normalized for rotation effect
		public int templateLocation					= 0;
		public int rotation							= 0;		// Rotate Left/Right
		public ToolTip toolTip;

		public PictureBoxTagData(string theDataType,string theAttribute,Color theOriginalBackColor,int theTemplateLocation)
		{
			dataType				= theDataType;
			attribute				= theAttribute;
			originalBackColor		= theOriginalBackColor;
			templateLocation		= theTemplateLocation;
		}

		/// <summary>
		/// True only when a scaled bitmap exists and is strictly wider than the viewport; for
		/// example a 600-pixel-wide image in a 512-pixel viewport can roam, but at exactly 512
		/// pixels or with no scaled image it cannot.
		/// </summary>
		public bool CanRoamX(int viewPortWidth)
		{
			bool canRoamX = false;

			if (scaledImage != null)
			{		// Check X axis.
				if (viewPortWidth < scaledImage.Width)
				{
					canRoamX = true;
				}
				else
				{
					canRoamX = false;
				}
			}
			else
			{
				canRoamX = false;
			}

			return canRoamX;
		}

		public bool CanRoamY(int viewPortHeight)
		{
			bool canRoamY = false;

			if (scaledImage != null)
			{
				if (viewPortHeight < scaledImage.Height)
				{
					canRoamY = true;
				}
				else
				{
					canRoamY = false;
				}
			}
			else
			{
				canRoamY = false;
			}

			return canRoamY;
		}

		/// <summary>
		/// Only rotation values 1 and 3 return true; 0, 2 and any other value return false.
		/// </summary>
		public bool IsRotated90_270()
		{
			bool isRotated90_270 = false;

			if (rotation == 1 || rotation == 3)
			{		// Flip dimensions around.
				isRotated90_270 = true;
			}

			return isRotated90_270;
		}

		/// <summary>
		/// Leaves originalImage, the roam limits, the tooltip and the constructor-set identity
		/// fields untouched; because scaledImage becomes null, both roam checks return false
		/// afterwards.
		/// </summary>
		public void ResetImageData()
		{
			accessionNumber						= "";
			studyUID							= "";
			seriesUID							= "";
			sopInstanceUID						= "";
			isColor								= "";
			isMagnified							= "";
			scaledImage							= null;
			imageWidth							= 0;
			imageHeight							= 0;
			initialScaledOffset					= new Point(0,0);
			scaledOffset						= new Point(0,0);
			xmlData								= "";
			pixelSpacingX						= 0;
			pixelSpacingY						= 0;
			pixelAspectRatioX					= 0;
			pixelAspectRatioY					= 0;
			rotation							= 0;
			dataString							= "";

		}
	}
}
