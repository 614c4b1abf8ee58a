/*
 * Converts a delimited string of key/value pairs into a typed dictionary and back. GetKeyValues
 * splits the text with the delimiter used as a regular expression, matches each piece against a
 * key-separator-value pattern and converts both sides with Convert.ChangeType. SetKeyValues writes
 * each pair as key, separator, value and joins the pairs with the delimiter. Both methods log
 * failures instead of throwing.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using log4net;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// KeyValueConverter
    /// Converts a keyvalue pair string to a collection of keyvalues or the other way around.
    /// The delimiter will seperate the individual values, while the keyValueSeparator will seperate the key from the value
    /// </summary>
    public static class KeyValueConverter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KeyValueConverter));

        public static Dictionary<T, K> GetKeyValues<T, K>(string delimiter, string keyValueSeparator, string innerText)
        {
            Dictionary<T, K> returnValue = new Dictionary<T, K>();

            try
            {
                string[] items = null;
                Regex reg = null;
                try
                {
                    // An invalid delimiter pattern or a null innerText lands in this catch as an
                    // ArgumentException, leaves items null and yields an empty dictionary.
                    reg = new Regex(delimiter);
                    items = reg.Split(innerText);
                }
                catch (ArgumentException e)
                {
                    log.Error(e);
                }

                if (items != null && items.Length > 0)
                {
                    
                    // The separator goes into the pattern unescaped, and the greedy groups split
                    // on its last occurrence: with "=" the item "a=b=c" gives key "a=b" and value
                    // "c". Items with an empty side, such as "a=", do not match and are skipped.
                    string pattern = string.Format("(?<Key>.+){0}(?<Value>.+)", keyValueSeparator);
                    Regex regExp = new Regex(pattern, RegexOptions.IgnoreCase);

                    foreach (string item in items)
                    {
                        Match m = regExp.Match(item);
                        if (m.Success)
                        {
                            // A duplicate key or a failed conversion throws into the outer catch,
                            // which returns the pairs added so far.
                            returnValue.Add((T)Convert.ChangeType(m.Groups[1].Value, typeof(T)), (K)Convert.ChangeType(m.Groups[2].Value, typeof(K)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            return returnValue;
        }

        public static string SetKeyValues<T, K>(string delimiter, string keyValueSeparator, Dictionary<T, K> dictionaryToConvert)
        {
            var returnValue = string.Empty;
            try
            {
                var tempList = new List<string>();
                foreach (KeyValuePair<T, K> kp in dictionaryToConvert)
                {
                    tempList.Add(string.Format("{0}{1}{2}", kp.Key, keyValueSeparator, kp.Value));
                }

                returnValue = string.Join(delimiter, tempList.ToArray());
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return string.Empty;
            }
            return returnValue;
        }
    }
}
