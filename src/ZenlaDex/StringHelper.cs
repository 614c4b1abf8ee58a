/*
 * Static string helpers: an emptiness test, replacing the n-th occurrence of a substring,
 * splitting delimited name/value text, and lowercase hex encoding of bytes.
 */
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZenlaDex
{
	public class StringHelper
	{
		private StringHelper()
		{ }

		public static bool IsEmpty(string str)
		{
            return str == null || str.Length == 0;
		}

		/// <summary>
		/// count is 1-based; each pass resumes just past the previous hit. "a-b-c", "-", "+", 2
		/// finds index 1 then 3 and returns "a-b+c". A final miss, or count of 0 or less, returns
		/// null.
		/// </summary>
		public static string ReplaceAt(string source, string oldValue, string newValue, int count)
		{
	
			int index = -1;

			for (int i = 0; i < count; i++)
			{
				index = source.IndexOf(oldValue, i == 0 ? 0 : index + oldValue.Length);
            }

			if (index < 0)
			{
				return null;
			}

		    StringBuilder sb = new StringBuilder();

			sb.Append(source.Substring(0, index));
			sb.Append(newValue);
			sb.Append(source.Substring(index + oldValue.Length));

			return sb.ToString();
		}

        public static NameValueCollection NameValueParse(string source, char pairSeparator, char nameValueSeparator)
        {
	
			NameValueCollection nvc = new NameValueCollection();
			string[] pairs = source.Split(pairSeparator);

		    foreach (string pair in pairs)
		    {
		        // "c=2=3" splits into three parts, so any count of separators other than one
		        // stores an empty value.
		        string[] nameValue = pair.Split(nameValueSeparator);
		        string v = nameValue.Length == 2 ? nameValue[1] : string.Empty;
		    	nvc.Add(nameValue[0], v);
		    }
		    return nvc;
		}

		public static string ToHex(byte[] ba)
		{
			StringBuilder sb = new StringBuilder(2 * ba.Length);
			for (int i = 0; i < ba.Length; i++) {
				// "x2" gives two lowercase digits per byte: {0x0A, 0xFF} becomes "0aff".
				sb.Append(ba[i].ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
