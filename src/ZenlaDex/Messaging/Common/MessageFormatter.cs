using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZenlaDex.Messaging.Common
{
    /// <summary>
    /// Formats what goes over the messaging streams (connection requests and responses, message
    /// DTOs) and the objects a message carries inside its DTO (users, study ids), and reads them
    /// back. Both sides of a connection must use this formatter.
    /// </summary>
    public class MessageFormatter : IFormatter
    {
        private readonly BinaryFormatter formatter = new BinaryFormatter();

        public SerializationBinder Binder
        {
            get { return formatter.Binder; }
            set { formatter.Binder = value; }
        }

        public StreamingContext Context
        {
            get { return formatter.Context; }
            set { formatter.Context = value; }
        }

        public ISurrogateSelector SurrogateSelector
        {
            get { return formatter.SurrogateSelector; }
            set { formatter.SurrogateSelector = value; }
        }

        public void Serialize(Stream serializationStream, object graph)
        {
            formatter.Serialize(serializationStream, graph);
        }

        public object Deserialize(Stream serializationStream)
        {
            return formatter.Deserialize(serializationStream);
        }

        /// <summary>
        /// Formats one object into bytes for a DTO field; a null object gives null.
        /// </summary>
        public byte[] Serialize(object graph)
        {
            if (graph == null)
                return null;

            using (MemoryStream stream = new MemoryStream())
            {
                Serialize(stream, graph);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads back an object that Serialize(object) formatted; null gives null.
        /// </summary>
        public object Deserialize(byte[] data)
        {
            if (data == null)
                return null;

            using (MemoryStream stream = new MemoryStream(data))
            {
                return Deserialize(stream);
            }
        }
    }
}
