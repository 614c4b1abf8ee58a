using System.IO;
using System.Linq;
using ZenlaDex.LocalCDQuery;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class LocalCDQueryTests
    {
        private static string WriteDisc()
        {
            string disc = Path.Combine(Path.GetTempPath(), "impax-cd-" + Path.GetRandomFileName());
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM1"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.1", "CT", "1.2.3.1.1.1");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM2"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.1", "CT", "1.2.3.1.1.2");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM3"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.2", "SR", "1.2.3.1.2.1");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A1", "IM1"), "P2", "ROE^JOHN", "1.2.3.2", "ACC2", "1.2.3.2.1", "MR", "1.2.3.2.1.1");
            Assert.Equal(0, DicomFiles.WriteDicomdir(disc));
            return disc;
        }

        [Fact]
        public void TheLocalCDQueryListsTheDiscsStudiesInTheColumnsTheServerDescribes()
        {
            string disc = WriteDisc();
            var server = ExportTestServer.StartLoggedIn(new AppServer.MediaExportServiceHandler(null));
            try
            {
                var rows = new QueryController { DicomDirLocation = disc }.QueryCD();

                // A time stamp row, the column names, their types, then one row per study.
                Assert.Equal(5, rows.Count);
                object[] names = (object[])rows[1];
                Assert.Equal("patient.patient_name", names[0]);
                object[] study = rows.Cast<object[]>().Skip(3).Single(r => (string)r[6] == "1.2.3.2");
                Assert.Equal(new object[] { "ROE^JOHN", "P2", "20260102", "101500", "ACC2", "CHEST", "1.2.3.2", "1", "MR", "1" }, study.Take(10).ToArray());
                var id = (ZenlaDex.Clinical.Data.GlobalStudyId)study[11];
                Assert.Equal("LOCALCLUSTER", id.ClusterId);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ADicomdirOfTheExportDialogListsEachStudyWithItsPatientModalitiesAndImageCount()
        {
            string disc = WriteDisc();

            using (var query = new DicomDirQuery())
            {
                Assert.True(query.Initialize(Path.Combine(disc, "DICOMDIR")));
                CDQueryResults[] studies = query.RetrieveStudies().Cast<CDQueryResults>().OrderBy(s => s.studyUid).ToArray();

                Assert.Equal(2, studies.Length);
                Assert.Equal(new[] { "P1", "DOE^JANE", "1.2.3.1", "ACC1", "CT", "20260102" },
                    new[] { studies[0].patientId, studies[0].patientName, studies[0].studyUid, studies[0].accessionNumber, studies[0].modality, studies[0].studyDate });
                // Structured reports count as images but their modality is left out of the study's modalities.
                Assert.Equal(3, studies[0].imageCount);
                Assert.Equal(new[] { "P2", "MR" }, new[] { studies[1].patientId, studies[1].modality });
                Assert.Equal(1, studies[1].imageCount);
            }
        }

        [Fact]
        public void AFolderWithoutDicomdirIsNoDisc()
        {
            using (var query = new DicomDirQuery())
            {
                Assert.False(query.Initialize(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "DICOMDIR")));
                Assert.Null(query.RetrieveStudies());
            }
        }
    }
}
