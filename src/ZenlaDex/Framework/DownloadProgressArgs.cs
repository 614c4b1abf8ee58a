/*
 * Event data carrying a study identifier, the downloaded and total image counts, and a completion
 * percentage derived from those counts; all three stored values stay settable after construction.
 */
using System;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Event arguments describing the download progress of a study's images.
	/// </summary>
	public class DownloadProgressArgs : EventArgs
	{
		#region Member Variables
		private string studyUid;
		private double numberDownloaded;
		private double numberOfImages;
		#endregion

		#region Properties
		public string StudyUid
		{
			get { return studyUid; }
			set { studyUid = value; }
		}

		public double NumberDownloaded
		{
			get { return numberDownloaded; }
			set { numberDownloaded = value; }
		}

		public double NumberOfImages
		{
			get { return numberOfImages; }
			set { numberOfImages = value; }
		}

		public double PercentComplete
		{
			get 
			{ 
				double percentComplete = 0.0;

				// A total of zero or less yields 0 instead of dividing by zero.
				if (numberOfImages > 0.0)
				{
					// The small offset is added before scaling: 29 of 100 gives (0.29 + 1e-8) *
					// 100, about 29.000001, where plain 0.29 * 100 in double is
					// 28.999999999999996; 100 of 100 gives about 100.000001.
					percentComplete = (numberDownloaded / (numberOfImages) + 0.00000001) * 100.0;
				}

				return percentComplete; 
			}
		}

		#endregion

		public DownloadProgressArgs(string studyUid, double numberDownloaded, double numberOfImages)
		{
			this.studyUid = studyUid;
			this.numberDownloaded = numberDownloaded;
			this.numberOfImages = numberOfImages;
		}
	}
}
