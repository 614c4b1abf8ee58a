/*
 * Holds one named message text and the list of recipient keys it is shown to. Recipients change
 * through AddRecipient and RemoveRecipient, which both check the list before changing it.
 */
using System;
using System.Collections;

namespace ZenlaDex.AtAGlance.Config
{
    /// <summary>
    /// Summary description for AtAGlanceMessage.
    /// </summary>
    public class AtAGlanceMessage
    {
        private string message = "";
        private string name = "";
        private ArrayList displayedTo = new ArrayList();

        public AtAGlanceMessage()
        {
        }

        /// <summary>
        /// The given list is stored by reference, not copied, so later changes to the caller's list
        /// show up here. A null list makes AddRecipient and RemoveRecipient throw when they call
        /// Contains.
        /// </summary>
        public AtAGlanceMessage(string name, string message, ArrayList displayTo)
        {
            this.name = name;
            this.message = message;
            this.displayedTo = displayTo;
        }

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public ArrayList DisplayTo
        {
            get { return this.displayedTo; }
            set { this.displayedTo = value; }
        }

        /// <summary>
        /// Contains compares with Equals, so a key that is already present is not added a second
        /// time.
        /// </summary>
        public void AddRecipient(object recipientKey)
        {
            if (!DisplayTo.Contains(recipientKey))
        		DisplayTo.Add(recipientKey);
        }
        
        /// <summary>
        /// ArrayList.Remove deletes only the first equal entry; because AddRecipient never adds
        /// duplicates, there is at most one.
        /// </summary>
        public void RemoveRecipient(object recipientKey)
        {
            if (DisplayTo.Contains(recipientKey))
         		DisplayTo.Remove(recipientKey);  
        }
    }
}
