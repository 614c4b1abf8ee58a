using System;
using System.IO;
using System.Windows.Forms;
using System.Configuration;
using log4net;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The class holds all the configuration data for the WSA component.
	/// </summary>
	public class WorkstationAccelerator
	{
		#region Constant strings

		/// <summary>
		/// Represents the 2 gigabyte size string value.
		/// </summary>
		public const string TwoGB = "2 GB";

		/// <summary>
		/// Represents the 3 gigabyte size string value.
		/// </summary>
		public const string ThreeGB = "3 GB";

		/// <summary>
		/// Represents the 4 gigabyte size string value.
		/// </summary>
		public const string FourGB = "4 GB";

		/// <summary>
		/// Represents the 5 gigabyte size string value.
		/// </summary>
		public const string FiveGB = "5 GB";

		/// <summary>
		/// Represents the 10 gigabyte size string value.
		/// </summary>
		public const string TenGB = "10 GB";

		/// <summary>
		/// Represents the 15 gigabyte size string value.
		/// </summary>
		public const string FifteenGB = "15 GB";

		/// <summary>
		/// Represents the 20 gigabyte size string value.
		/// </summary>
		public const string TwentyGB = "20 GB";

		/// <summary>
		/// Represents the 50 gigabyte size string value.
		/// </summary>
		public const string FiftyGB = "50 GB";

		#endregion
		#region Static variables

		private static readonly ILog log = LogManager.GetLogger(typeof(WorkstationAccelerator));

		/// <summary>
		/// This is the default cache location.
		/// </summary>
		public static string DefaultCacheLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + LR.GetString("LR_CACHE");

		private static readonly bool isWsaEnabled;

		#endregion
		/// <summary>
		/// Static constructor to initialize static variables.
		/// </summary>
		static WorkstationAccelerator()
		{
       // The flag is read before the cache search so it is fixed for the life of the process; both
       // run once, on first use of the class.
       isWsaEnabled = InitWsaEnabled();
       // This may overwrite DefaultCacheLocation, so its initial value is only a fallback.
       FindBestCacheLocation();     
		}

		/// <summary>
		/// This method check write access to a cache location for workstation accelerator.
		/// </summary>
		/// <param name="cacheLocation">Location of the cache.</param>
		/// <returns>True if test file can be created and written to</returns>
		public static bool CheckCacheLocation(string cacheLocation)
		{
			log.Debug("CheckCacheLocation(): checking cache location: " + cacheLocation);

			DirectoryInfo di = null;

			try
			{
				// A malformed or empty path throws here, and the check then reports the location
				// as unusable.
				di = new DirectoryInfo(cacheLocation);
			}
			catch (Exception e)
			{
				log.Error("CheckCacheLocation(): could not determine if directory exists", e);
				return false;
			}
			
			if (di != null)
			{
				try
				{
					if (!di.Exists)
					{
						// create directory to cache studies
						di.Create();
					}
				}
				catch (Exception e)
				{
					log.Error("CheckCacheLocation(): could not create directory", e);
					return false;
				}
			}

			FileInfo testFile = null;

			try
			{
				// Check if cache directory is exists and has a write access.
				// If cache directory doesn't exist or hasn't get a write access,
				// then the viewer should report about it and don't use
				// the cache.
				// Check write access - create empty temp file in this directory.
                testFile = new FileInfo( di.FullName + @"\test.txt" );
                // CreateText overwrites any existing test.txt, so a leftover file from an earlier
                // failed run does not fail the check.
                StreamWriter sw = testFile.CreateText();
                try
                {
                    sw.WriteLine("Welcome to the machine");
                }
                finally
                {
                    if (sw != null)
                        ((IDisposable)sw).Dispose();
                }
                
				// A missing file after a successful write is only logged; the method still goes on
				// and returns true unless the delete throws.
				if (!testFile.Exists)
				{
					log.Error("CheckCacheLocation(): could not create file");
				}
			}
			catch (Exception e)
			{
				log.Error("CheckCacheLocation(): could not create file", e);
				return false;
			}

			// A location whose test file cannot be removed is rejected, even though writing
			// succeeded.
			try
			{
				if (testFile != null)
					testFile.Delete();
			}
			catch (Exception e)
			{
				log.Error("CheckCacheLocation(): could not delete test file", e);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Find the best cache location on disk with most space free.
		/// </summary>
		public static void FindBestCacheLocation()
		{
			log.Debug("FindBestCacheLocation(): finding best cache location");

			long defaultCacheLocationFreeSpace = 0L;
			long maxDriveFreeSpace = 0L;
			// Stays empty when no fixed drive beats the default, and the comparison below then
			// keeps the default location.
			string maxDriveCacheRoot = "";

			try
			{
				// check space on default cache drive
				DriveInfo info =
					new DriveInfo(DefaultCacheLocation.Substring(0, 1)); // only need drive letter
				defaultCacheLocationFreeSpace = info.AvailableFreeSpace;
				maxDriveFreeSpace = defaultCacheLocationFreeSpace;
			}
			catch (Exception e)
			{
				log.Error("FindBestCacheLocation(): could not check default cache location space", e);
			}

			try
			{
				// A drive must have strictly more free space than the best so far, so on a tie the
				// default drive or the earlier drive wins.
				foreach (DriveInfo newDrive in DriveInfo.GetDrives())
				{
					if (newDrive.DriveType == DriveType.Fixed &&
						newDrive.IsReady &&
						newDrive.AvailableFreeSpace > maxDriveFreeSpace)
					{
						maxDriveFreeSpace = newDrive.AvailableFreeSpace;
						// RootDirectory.FullName already ends in a backslash, so "C:\" becomes
						// "C:\cache".
						maxDriveCacheRoot = newDrive.RootDirectory.FullName + "cache";
					}
				}
			}
			catch (Exception e)
			{
				log.Error("FindBestCacheLocation(): could not find drive with most free space", e);
			}

			if (maxDriveFreeSpace > defaultCacheLocationFreeSpace)
				DefaultCacheLocation = maxDriveCacheRoot;

			log.Debug("FindBestCacheLocation(): using cache location: " + DefaultCacheLocation);
		}

		/// <summary>
		/// Check if there is enough space on the disk for the specified cache size requirement.
		/// </summary>
		/// <param name="cacheLocation">Location of the cache.</param>
		/// <param name="selectedSize">The expected size of the cache.</param>
		/// <param name="spaceRequired">The number of bytes required in the cache.</param>
		/// <returns></returns>
		public static bool CheckFreeSpace(string cacheLocation, string selectedSize, ref double spaceRequired)
		{
			log.Debug("CheckFreeSpace(): finding free disk space for location: " + cacheLocation +
				", looking for size: " + selectedSize);
			try
			{
				DriveInfo[] allDrives = DriveInfo.GetDrives();

				DirectoryInfo cacheDir = new DirectoryInfo(cacheLocation);
				foreach (DriveInfo drive in allDrives)
				{
					// Drive roots are compared by name, for example "D:\" against "D:\"; a path on
					// no listed drive never matches and falls through to true.
					if (string.Equals(cacheDir.Root.Name, drive.RootDirectory.Name, StringComparison.OrdinalIgnoreCase))
					{
						// this is the right cache directory
						if (selectedSize != null && selectedSize.Length > 0)
						{
							// 1024 * 1024 * 1024 = 1 GB (for now, not following MS spec)
							double gb = Math.Pow(1024.0, 3.0);
							// An unrecognised size string leaves spaceRequired at the caller's
							// value, and that value is what gets compared.
							switch (selectedSize)
							{
								case TwoGB:
									spaceRequired = gb * 2;
									break;
								case ThreeGB:
									spaceRequired = gb * 3;
									break;
								case FourGB:
									spaceRequired = gb * 4;
									break;
								case FiveGB:
									spaceRequired = gb * 5;
									break;
								case TenGB:
									spaceRequired = gb * 10;
									break;
								case FifteenGB:
									spaceRequired = gb * 15;
									break;
								case TwentyGB:
									spaceRequired = gb * 20;
									break;
								case FiftyGB:
									spaceRequired = gb * 50;
									break;
							}

							// The check is strict: exactly equal free space counts as not enough.
							// For example, "5 GB" needs 5368709120 bytes.
							return (spaceRequired < Convert.ToDouble(drive.AvailableFreeSpace));
						}
					}
				}
			}
			catch (Exception e)
			{
				log.Error("CheckFreeSpace(): could not determine available disk space", e);
				return false;
			}

			// no message needed, if unable to determine if available space is enough its ok
			return true;
		}

       

        private static bool InitWsaEnabled()
        {
            string value = ConfigurationManager.AppSettings["WSA"];
            // Any value other than "enabled", in any letter case, leaves WSA disabled, and so does
            // a missing value.
            return !string.IsNullOrEmpty(value) && value.Equals("enabled", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Return true if WSA is enabled (by default it is disabled)
        /// </summary>
        public static bool IsWsaEnabled { get { return isWsaEnabled; } }
	}
}
