/*
 * Groups attachments into sets by label and returns them in a Hashtable keyed by that label. Each
 * set keeps its attachments in a SortedList keyed by timestamp, so they come out in time order.
 * The first attachment seen with a label fixes that set's format and category. A later attachment
 * with the same label but another format is logged and left out.
 */
using System.Collections;

using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// This class is a container for a set of related attachments.
    /// </summary>
    public class AttachmentSet
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger( "ZenlaDex.TextArea.AttachmentSet" );

        private AttachmentFormat _format = AttachmentFormat.BINARY;
        private string _label;        
        private SortedList _values = new SortedList();
        private string category;

        // constructor

        protected AttachmentSet(string label, AttachmentFormat format, string category)
        {
            _label = label;
            _format = format;
            this.category = category;
        }

        /// <summary>
        /// The array must not be null, and neither may any label, since Hashtable rejects null
        /// keys. An empty array gives an empty table.
        /// </summary>
        public static Hashtable CreateAttachmentSets(Attachment[] attachments)
        {
            log.Info("CreateAttachmentSets: creating attachment sets");

            Hashtable result = new Hashtable();

            foreach (Attachment attachment in attachments)
            {
                AttachmentSet set;

                if (result.Contains(attachment.Label))
                {
                    set = (AttachmentSet)result[attachment.Label];
                }
                else
                {
                    // Only the first attachment of each label creates the set, so a later one's
                    // category is ignored even when its format matches.
                    set = new AttachmentSet(attachment.Label, attachment.Format, attachment.AttachmentCategory);
                    result.Add(attachment.Label, set);
                }

                if (set.Format == attachment.Format)
                {
                    System.DateTime key;
                    // Timestamps are made unique by moving a clashing key forward one tick at a
                    // time. For example, two attachments stamped T are stored under T and T plus
                    // one tick. Three undated ones get MinValue, MinValue plus one tick and
                    // MinValue plus two ticks.
                    if (attachment.TimestampSpecified)
                        key = attachment.Timestamp;
                    else
                        key = System.DateTime.MinValue;

                    while (set.Attachments.ContainsKey(key))
                        key = key.AddTicks(1);

                    // Keys ascend in the SortedList, so undated attachments sort before any dated
                    // one.
                    set.Attachments.Add(key, attachment);
                }
                else
                {
                    log.Error("CreateAttachmentSets: " +
                              "Encountered another attachment with the same label, but with a different data type. This cann't be displayed.");
                }
            }

            log.Info("CreateAttachmentSets: finished creating attachment sets");
            return result;
        }

        public string Label
        {
            get { return _label; }
        }

        public AttachmentFormat Format
        {
            get { return _format; }
        }

        public string Category
        {
            get { return category; }
        }

        /// <summary>
        /// Returns the set's own list, not a copy, so callers that change it change the set.
        /// </summary>
        public SortedList Attachments
        {
            get { return _values; }
        }
    }
}
