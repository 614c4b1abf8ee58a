/*
 * Checks how ImpaxClientArguments turns command-line arguments into entries of its m_hashArguments
 * table. Three forms are covered: an -options argument of comma-separated key:value pairs with
 * Base64 values, an EPR URL whose query names patients, accessions and studies, and plain -name
 * switches. Each test parses one array and asserts on the keys and stored types: strings,
 * booleans, a Hashtable of patient ids to ArrayLists of accessions, and an ArrayList of study
 * UIDs.
 */
using System;
using System.Collections;
using System.Text;
using ZenlaDex.Pacs.Application;
using Xunit;

namespace Client.Tests.Login
{
    public class ArgumentTests
    {
        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void OptionsCarryBase64Values()
        {
            var arguments = new ImpaxClientArguments(new[] { "-options=user:" + Base64("radiologist") + ",server:" + Base64("127.0.0.1:18080") });

            Assert.Equal("radiologist", arguments.m_hashArguments["user"]);
            Assert.Equal("127.0.0.1:18080", arguments.m_hashArguments["server"]);
            // restart is present as false even though the options never name it.
            Assert.Equal(false, arguments.m_hashArguments["restart"]);
        }

        [Fact]
        public void AnOptionThatIsNotBase64DropsAllOptions()
        {
            // '*' is not a Base64 character, so decoding server fails and the valid user entry is
            // lost as well.
            var arguments = new ImpaxClientArguments(new[] { "-options=user:" + Base64("radiologist") + ",server:not*base64" });

            Assert.False(arguments.m_hashArguments.Contains("user"));
            Assert.False(arguments.m_hashArguments.Contains("server"));
        }

        [Fact]
        public void AnEprUrlGivesPatientsWithTheirAccessionsAndStudies()
        {
            // ^ separates patients and, at the same positions, accession groups; | separates
            // accessions within a group, so P1 gets A1 and A2 and P2 gets A3.
            var arguments = new ImpaxClientArguments(new[] { "zenladex://impax-client-epr?user=radiologist&patientid=P1^P2&accession=A1|A2^A3&studyuid=1.2.3^1.2.4" });

            Assert.Equal(true, arguments.m_hashArguments[ImpaxClientArguments.ParamEPR]);
            Assert.Equal("radiologist", arguments.m_hashArguments["user"]);
            var patients = (Hashtable)arguments.m_hashArguments["patientid"];
            Assert.Equal(new[] { "A1", "A2" }, ((ArrayList)patients["P1"]).ToArray());
            Assert.Equal(new[] { "A3" }, ((ArrayList)patients["P2"]).ToArray());
            Assert.Equal(new[] { "1.2.3", "1.2.4" }, ((ArrayList)arguments.m_hashArguments["studyuid"]).ToArray());
        }

        [Fact]
        public void AnEprUrlNamingAPatientTwiceGivesThePatientTheAccessionsOfBothGroups()
        {
            // Groups pair by position: P1 gets A1, P2 gets A2, P1 again gets A3 and A4, which are
            // added to its first list rather than replacing it.
            var arguments = new ImpaxClientArguments(new[] { "zenladex://impax-client-epr?user=radiologist&patientid=P1^P2^P1&accession=A1^A2^A3|A4" });

            var patients = (Hashtable)arguments.m_hashArguments["patientid"];
            Assert.Equal(new[] { "A1", "A3", "A4" }, ((ArrayList)patients["P1"]).ToArray());
            Assert.Equal(new[] { "A2" }, ((ArrayList)patients["P2"]).ToArray());
        }

        [Fact]
        public void AnEncodedAmpersandStaysInsideItsValue()
        {
            // The %26 does not split the query; it comes back as & inside server's value.
            var arguments = new ImpaxClientArguments(new[] { "zenladex://impax-client-epr?user=radiologist&server=R%26D-pacs&patientid=P1&accession=A1" });

            Assert.Equal("R&D-pacs", arguments.m_hashArguments["server"]);
            Assert.Equal("radiologist", arguments.m_hashArguments["user"]);
        }

        [Fact]
        public void AFullClientUrlIsNotAnEprStartAndShutdownStopsTheParsing()
        {
            // shutdown comes first here, so the user after it is never stored.
            var arguments = new ImpaxClientArguments(new[] { "zenladex://impax-client-full?shutdown=true&user=radiologist" });

            Assert.Equal(false, arguments.m_hashArguments[ImpaxClientArguments.ParamEPR]);
            Assert.Equal(true, arguments.m_hashArguments["shutdown"]);
            Assert.False(arguments.m_hashArguments.Contains("user"));
        }

        [Fact]
        public void RestartWinsOverEveryOtherArgument()
        {
            // restart comes last, yet the earlier user is still removed.
            var arguments = new ImpaxClientArguments(new[] { "-user=radiologist", "-restart" });

            Assert.Equal(true, arguments.m_hashArguments["restart"]);
            Assert.False(arguments.m_hashArguments.Contains("user"));
        }
    }
}
