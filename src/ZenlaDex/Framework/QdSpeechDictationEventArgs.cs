using System.Collections;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Class used when sending the QdSpeechDictation Event.
	/// </summary>
	public class QdSpeechDictationEventArgs : ApplicationEventArgs
	{
        /// <summary>
        /// Gets or sets (initializes) the Client status.
        /// </summary>
        public PacsStudyStatus Status { get; set; }

        /// <summary>
        /// Gets the array list of workList items
        /// </summary>
        public ArrayList Items { get; private set; }


        #region constructor

        /// <summary>
        /// Constructor: builds and inits
        /// </summary>
        public QdSpeechDictationEventArgs(IWorkListItem item, PacsStudyStatus status)
            : base("Dictate")
        {
            // The list always starts with exactly the one item passed in, even when it is null.
            Items = new ArrayList() { item };
            Status = status;
        }

        #endregion

	}
}
