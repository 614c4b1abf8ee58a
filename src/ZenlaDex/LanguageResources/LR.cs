using System;
using System.Globalization;
using System.Reflection;
using System.Collections;
using System.Resources;
using System.Threading;
using System.Text;

using log4net;

namespace ZenlaDex.LanguageResources
{
	public partial class LRConstantsBase
	{
		public LRConstantsBase()
		{
		}
	}

	public class LR
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private static readonly ResourceManager resourceManager;

		/// <summary>
		/// This is false by default, but can be set to true in certain situations
		/// where its useful to be able to quickly find out which strings a page
		/// uses.
		/// </summary>
		private static bool shouldReverseStrings;

		public static void SetReverse(bool shouldReverse)
		{
			shouldReverseStrings = shouldReverse;
		}

		static LR()
		{
			// This is set before the try block so overrides still work if the resource manager
			// cannot be created.
			RelabeledStrings = new Hashtable();
			try
			{
				// Create a resource manager to retrieve resources.
				resourceManager = new ResourceManager("LR", Assembly.GetExecutingAssembly());
			}
			catch (Exception)
			{
				// ignore
			}
		}

        private static Hashtable relabeledStrings;
		/// <summary>
		/// This must stay non-null, because GetRelabelledString indexes it without checking.
		/// </summary>
		public static Hashtable RelabeledStrings
		{
            get { return relabeledStrings; }
            set { relabeledStrings = value; }
		}

		public static String GetOriginalString(string constantName)
		{
			// Overriden strings are not taken into account.
			return GetStringFromResource(constantName);
		}

		public static String GetString(string constantName)
		{
			return GetRelabelledString(constantName);
		}

		public static String GetString(string constantName, string paramOne)
		{
			StringBuilder buff =
				new StringBuilder(GetRelabelledString(constantName));

			// Replacement follows text order, so a value containing "<%2>" is itself filled by the
			// next argument. A null argument removes the placeholder; "Hi <%1>" with "Ann" gives
			// "Hi Ann".
			buff = buff.Replace("<%1>", paramOne);
			return buff.ToString();
		}

		public static String GetString(string constantName,
			string paramOne, string paramTwo)
		{
			StringBuilder buff =
				new StringBuilder(GetRelabelledString(constantName));

			buff = buff.Replace("<%1>", paramOne);
			buff = buff.Replace("<%2>", paramTwo);
			return buff.ToString();
		}

		public static String GetString(string constantName,
			string paramOne, string paramTwo, string paramThree)
		{
			StringBuilder buff =
				new StringBuilder(GetRelabelledString(constantName));

			buff = buff.Replace("<%1>", paramOne);
			buff = buff.Replace("<%2>", paramTwo);
			buff = buff.Replace("<%3>", paramThree);
			return buff.ToString();
		}

		public static String GetString(string constantName,
			string paramOne, string paramTwo, string paramThree, string paramFour)
		{
			StringBuilder buff =
				new StringBuilder(GetRelabelledString(constantName));

			buff = buff.Replace("<%1>", paramOne);
			buff = buff.Replace("<%2>", paramTwo);
			buff = buff.Replace("<%3>", paramThree);
			buff = buff.Replace("<%4>", paramFour);
			return buff.ToString();
		}

		public static String GetString(string constantName,
			string paramOne, string paramTwo, string paramThree, string paramFour, string paramFive)
		{
			StringBuilder buff =
				new StringBuilder(GetRelabelledString(constantName));

			buff = buff.Replace("<%1>", paramOne);
			buff = buff.Replace("<%2>", paramTwo);
			buff = buff.Replace("<%3>", paramThree);
			buff = buff.Replace("<%4>", paramFour);
			buff = buff.Replace("<%5>", paramFive);
			return buff.ToString();
		}

		public static String GetString(string constantName,
			string paramOne, string paramTwo, string paramThree, string paramFour, string paramFive, string paramSix)
		{
			StringBuilder buff =
				new StringBuilder(GetRelabelledString(constantName));

			buff = buff.Replace("<%1>", paramOne);
			buff = buff.Replace("<%2>", paramTwo);
			buff = buff.Replace("<%3>", paramThree);
			buff = buff.Replace("<%4>", paramFour);
			buff = buff.Replace("<%5>", paramFive);
			buff = buff.Replace("<%6>", paramSix);
			return buff.ToString();
		}

		/// <summary>
		/// Returns the string overridden in the RelabeledStrings Hashtable, or call
		/// GetStringFromResource if not found.
		/// </summary>
		/// <param name="constantName"></param>
		/// <returns></returns>
		private static string GetRelabelledString(string constantName)
		{
			// Overrides are returned as stored, so they skip the LR_ lookup, reversal and the \n
			// and \r handling. A null key throws here because the Hashtable indexer rejects null.
			object o = RelabeledStrings[constantName];

            if (o == null)
                return GetStringFromResource(constantName);
            else
                return o.ToString();
		}

		/// <summary>
		/// Returns the string held in the appropriate resources file.  Returns the
		/// constant name if the resource entry cannot be found.
		/// </summary>
		/// <param name="constantName"></param>
		/// <returns></returns>
		private static string GetStringFromResource(string constantName)
		{
			string toReturn;

			// Only keys prefixed LR_ are looked up. Any other key comes back as the key itself,
			// with a leading "*" when the UI culture's English name lacks "English"; for example,
			// "Save" under a French UI culture gives "*Save".
			if(constantName.StartsWith("LR_"))
			{
				try
				{
					// GetString returns null for an absent key, which the null check below turns
					// into the key. If the constructor left resourceManager null, the
					// NullReferenceException is caught below and the key is returned.
					toReturn = resourceManager.GetString(constantName);
				}
				catch (MissingManifestResourceException)
				{
					// Fall back to the US English resources
					try
					{
						// The en-US retry happens only when no resources exist for the current UI
						// culture, not when a single key is absent.
						CultureInfo englishCulture = new CultureInfo("en-US");
						toReturn = resourceManager.GetString(constantName, englishCulture);
					}
					catch (Exception)
					{
						toReturn = constantName;
					}
				}
				catch (Exception)
				{
					toReturn = constantName;
				}

				if (toReturn == null)
					toReturn = constantName;
			}
			else
			{
				// return asterix before string if cannot translate the string,
				//	checks for the existance of the word
				// "English" (in "English (United States)") in the UICulture name.
				// Checking CurrentUICulture to be English, to avoid import through LBL as it will always be English
				if (Thread.CurrentThread.CurrentUICulture.EnglishName.IndexOf("English", StringComparison.Ordinal) < 0)
					toReturn = "*" + constantName;
				else
					toReturn = constantName;
			}

			// This flag is static, so turning it on affects every thread and request. Reversal
			// also applies to fallback keys and the "*" prefix.
			if(shouldReverseStrings)
				toReturn = Reverse(toReturn);

			// Replace newlines
			if(toReturn.IndexOf(@"\n", StringComparison.Ordinal) != -1)
				toReturn = toReturn.Replace(@"\n", Environment.NewLine);

			// Replace Carriage returns
			if(toReturn.IndexOf(@"\r", StringComparison.Ordinal) != -1)
				toReturn = toReturn.Replace(@"\r", "");

			return toReturn;
		}

		private static string Reverse(string toReverse)
		{
			char[] charArray = toReverse.ToCharArray();
			Array.Reverse(charArray);
			return new string(charArray);
		}

		/// <summary>
		/// Calls SetCulture with userLanguage depending on request
		/// </summary>
		/// <param name="request"></param>
		public static void SetCulture(System.Web.HttpRequest request)
		{
			// Check that request.UserLanguages is not NULL and its first element is not empty/blank
			// If this condition is not satisfied, SetCulture will retrieve the default culture information for that
			//	language based on system regional settings
			if ((request.UserLanguages != null) && (!string.IsNullOrEmpty(request.UserLanguages[0])))
			{
				SetCulture(request.UserLanguages[0]);
			}
		}
		/// <summary>
		/// Sets the culture to the specified user language
		/// </summary>
		/// <param name="userLanguage"></param>
		public static void SetCulture(string userLanguage)
		{
			try
			{

				if (!string.IsNullOrEmpty(userLanguage))
				{
					// This turns a neutral tag such as "fr" into a specific culture, so number and
					// date formatting has a region.
					var userCulture = CultureInfo.CreateSpecificCulture(userLanguage);
					Thread.CurrentThread.CurrentCulture = userCulture;
					Thread.CurrentThread.CurrentUICulture = userCulture;
				}
				
			}
			catch (Exception e)
			{
				// On failure, the thread keeps its previous cultures.
				if (!string.IsNullOrEmpty(userLanguage))
					log.Error("SetCulture: Problem setting language. Language is: " + userLanguage, e);
				else
					log.Error("SetCulture: Problem setting language. Language is not set", e);
			}
		}
	}


}
