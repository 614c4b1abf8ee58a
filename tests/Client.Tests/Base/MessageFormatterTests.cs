/*
 * Round-trips a study status message through MessageFormatter. The message is written into a
 * MessageDTO, serialized to a memory stream and read back. A second test checks that a message
 * refuses a DTO written by another message type.
 */
using System.IO;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Messaging.Common;
using ZenlaDex.Messaging.PacsClient;
using Xunit;

namespace Client.Tests.Base
{
    public class MessageFormatterTests
    {
        [Fact]
        public void AMessageFormattedForTheStreamReadsBackTheSame()
        {
            var sent = new StudyStatusChangedMessage(42, "1.2.3", "C1", PacsStudyStatus.Dictated, "anna", "ws1");
            var dto = new MessageDTO();
            sent.WriteTo(dto);

            var formatter = new MessageFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, dto);
            // The stream is rewound because Serialize leaves its position at the end, where
            // Deserialize would find nothing to read.
            stream.Position = 0;
            var received = new StudyStatusChangedMessage();
            received.ReadFrom((MessageDTO)formatter.Deserialize(stream));

            Assert.Equal(sent.MessageId, received.MessageId);
            Assert.Equal(PacsStudyStatus.Dictated, received.CurrentStatus);
            Assert.Equal("anna", received.UserNameOfChangeInitiator);
            Assert.Equal("ws1", received.HostnameOfChangeInitiator);
        }

        [Fact]
        public void AMessageRefusesTheDtoOfAnotherType()
        {
            var dto = new MessageDTO();
            new SimpleTextMessage(new MessageFormatter()).WriteTo(dto);

            // ReadFrom is expected to throw FormatException for a DTO that SimpleTextMessage
            // wrote.
            Assert.Throws<System.FormatException>(() => new StudyStatusChangedMessage().ReadFrom(dto));
        }
    }
}
