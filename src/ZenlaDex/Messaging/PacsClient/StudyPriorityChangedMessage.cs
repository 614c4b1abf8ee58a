/*
 * A message announcing a new priority for a set of studies, together with the user who made the
 * change. WriteTo stores the priority and user as strings and joins the study UIDs with
 * backslashes. ReadFrom splits that string back apart, so {"1.2", "1.3"} is written as "1.2\1.3"
 * and read back as the same two UIDs.
 */
using System;
using ZenlaDex.Messaging.Common;
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.Messaging.PacsClient
{
    public class StudyPriorityChangedMessage : AbstractMessage
    {
        public const string UsernameOfChangeInitiatorUnknown = "Unknown User";

        private string[] studyUids;

        public StudyPriorityChangedMessage()
        {
            UserNameOfChangeInitiator = UsernameOfChangeInitiatorUnknown;
            StudyUids = new string[] {};
        }

        public StudyPriorityChangedMessage(IEnumerable<string> studyUids, string priority, string userNameOfChangeInitiator)
        {
            // Enumerable.ToArray throws ArgumentNullException when studyUids is null.
            StudyUids = studyUids.ToArray();
            StudyPriority = priority;
            UserNameOfChangeInitiator = userNameOfChangeInitiator;
        }

        public IEnumerable<string> StudyUids
        {
            get { return studyUids; }
            private set
            {
                // in case we don't get a valid study uid, set the list to empty (0 length) array, as opposed to 1 length array with empty string in it
                if (value.Count() == 1 && string.IsNullOrEmpty(value.First()))
                {
                    studyUids = new string[] {};
                }
                else
                {
                    studyUids = value.ToArray();
                }
            }
            
        }

        public string StudyPriority { get; set; }

        public string UserNameOfChangeInitiator { get; set; }

        public override void WriteTo(MessageDTO msg)
        {
            base.WriteTo(msg);
            msg.SetString("StudyPriority", StudyPriority);
            msg.SetString("UserNameOfChangeInitiator", UserNameOfChangeInitiator);
            msg.SetString("StudyUids", String.Join("\\", StudyUids.ToArray()));
        }

        public override void ReadFrom(MessageDTO msg)
        {
            base.ReadFrom(msg);
            // Each read uses the strict getter, so a message lacking any of the three keys throws
            // FormatException.
            StudyPriority = msg.GetString("StudyPriority");
            UserNameOfChangeInitiator = msg.GetString("UserNameOfChangeInitiator");
            StudyUids = msg.GetString("StudyUids").Split(new char[] { '\\'});
        }
    }
}
