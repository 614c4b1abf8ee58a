#region Using Directives

using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Handlers;
using ZenlaDex.Pacs.Data;
using log4net;

#endregion

namespace ZenlaDex.DataGrid {
    /// <summary>
	/// This class auto-generates EnumeratedValuesWorkListFormats, one for each group of
	/// EnumeratedValues from the BackEnd.  This allows any worklist column that has
	/// EnumeratedValues associated to be hooked up.  There is no need to create a new specific
	/// implementation of WorkListFormat.
	/// </summary>

	public class EnumeratedValuesWorkListHandlerProvider : DefaultWorkListHandlerProvider {

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.DataGrid.EnumeratedValuesWorkListHandlerProvider");

		/// <summary>
		/// The constructor / loader
		/// </summary>
		/// <param name="enumeratedValues">the enumerated values to register formats for</param>
		public EnumeratedValuesWorkListHandlerProvider(EnumeratedValuesData enumeratedValues) {

			// A null argument leaves only the handlers from the base provider.
			if (enumeratedValues == null) {
                log.WarnFormat("{0} enumeratedValues is null. Not registering any EnumeratedValuesWorkListFormats.", "EnumeratedValuesWorkListHandlerProvider:");
				return;
			}

            // Rows without a message identifier are dropped. The rest are grouped under
            // "AttributeClass.AttributeName", for example "Study.Priority". Each pair maps a
            // stored value to its message identifier.
            var groups = enumeratedValues.EnumeratedValues.AsEnumerable()
                .Where(r => r.AttributeMessageIdentifier != null)
                .GroupBy(
                    r => r.AttributeClass + '.' + r.AttributeName,
                    r => new KeyValuePair<string, string>(r.AttributeValue, r.AttributeMessageIdentifier)
                );

            foreach (var group in groups) {

                log.DebugFormat("{0} registering EnumeratedValuesWorkListFormat for {1}", "EnumeratedValuesWorkListHandlerProvider:", group.Key);
                // One format is registered per group key, so a column finds its handler by that
                // same dotted key.
                RegisterHandler(group.Key, new EnumeratedValuesWorkListFormat(group));
			}
		}
	}
}
