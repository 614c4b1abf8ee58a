/*
 * XML shapes for an import result: a response holds a list of actions, each with an id, a name,
 * executed and success flags and optional status messages.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.User.Model.Import
{
    [XmlRoot(ElementName = "importResponse")]
    public class ImportResponse
    {        
        [XmlArrayItem("action")]
        [XmlArray("actions")]
        public List<ImportAction> Actions
        {
            get;
            set;
        }
    }

    [XmlRoot(ElementName = "action")]
    public class ImportAction
    {
        [XmlAttribute(AttributeName = "id")]
        public int Id { get; set; }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }


        [XmlAttribute(AttributeName = "executed")]
        public bool Executed { get; set; }

        [XmlAttribute(AttributeName = "success")]
        public bool Success { get; set; }

        [XmlArray("messages")]
        [XmlArrayItem("message")]
        public List<ImportMessage> Messages { get; set; }

        /// <summary>
        /// Creates the message list on first use, so an action that never receives a message keeps
        /// Messages null.
        /// </summary>
        public void AddMessage(string status, string command, string message)
        {
            if (Messages == null)
            {
                Messages = new List<ImportMessage>();
            }
            Messages.Add(new ImportMessage { Status = status, Command = command, Message = message });
        }
    }

    [XmlRoot(ElementName = "message")]
    public class ImportMessage
    {

        [XmlAttribute(AttributeName = "status")]
        public string Status { get; set; }

        [XmlAttribute(AttributeName = "command")]
        public string Command { get; set; }

        /// <summary>
        /// The message text is written as the element's content, while status and command become
        /// attributes.
        /// </summary>
        [XmlText]
        public string Message { get; set; }
    }

}
