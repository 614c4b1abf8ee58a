/*
 * Builds a disc folder of DICOM files with a DICOMDIR, then reads it two ways: through the simple
 * finder's search locations while logged in, and directly through DicomDirQuery. WriteDisc and
 * SearchDisc are internal static, so other tests can write a disc and search it the same way. A
 * folder with no DICOMDIR is checked to be rejected.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Client.Tests.ImageArea;
using Client.Tests.ListArea;
using ZenlaDex.LocalCDQuery;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.SearchLocations;
using ZenlaDex.SimpleFinder;
using Xunit;

namespace Client.Tests.Export
{
    [Collection("Login session")]
    public class LocalCDQueryTests
    {
        internal static string WriteDisc()
        {
            string disc = Path.Combine(Path.GetTempPath(), "impax-cd-" + Path.GetRandomFileName());
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM1"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.1", "CT", "1.2.3.1.1.1");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM2"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.1", "CT", "1.2.3.1.1.2");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A0", "IM3"), "P1", "DOE^JANE", "1.2.3.1", "ACC1", "1.2.3.1.2", "SR", "1.2.3.1.2.1");
            DicomFiles.WriteImage(Path.Combine(disc, "DICOM", "A1", "IM1"), "P2", "ROE^JOHN", "1.2.3.2", "ACC2", "1.2.3.2.1", "MR", "1.2.3.2.1.1");
            Assert.Equal(0, DicomFiles.WriteDicomdir(disc));
            return disc;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The simple finder's search of a disc: the drive picked in its search locations (a CD-ROM drive of the system,
        /// here the disc's folder: no drive of this system is one), Query CD checked, Search.
        /// </summary>
        internal static FinderController SearchDisc(ZenlaDex.Pacs.Application.ApplicationController controller, string disc)
        {
            var finder = Assert.IsType<FinderController>(GrantedLogin.ListArea(controller).WorkLists[0]);
            var locations = Field<Control>(Field<LocationsController>(finder, "locationsController"), "view");
            var drives = Field<ComboBox>(locations, "cdDrivesComboBox");
            // The private nested CDDropDownEntry is built by reflection around the disc's folder
            // path and placed first in the drive list, so the search reads that folder as if it
            // were a drive.
            drives.Items.Add(Activator.CreateInstance(locations.GetType().GetNestedType("CDDropDownEntry", BindingFlags.NonPublic), disc));
            drives.SelectedIndex = 0;
            Field<CheckBox>(locations, "queryCdCheckBox").Checked = true;

            Field<Button>(Field<FinderView>(finder, "finderView"), "searchButton").PerformClick();

            // The search completes asynchronously, so messages are pumped until the finder holds
            // at least one item.
            DisplayTests.PumpUntil(() => finder.GetCurrentDataItems().Count > 0);
            return finder;
        }

        [Fact]
        public void TheFindersSearchOfADiscListsItsStudies()
        {
            string disc = WriteDisc();
            // The login is granted the advanced finder right named here before the main window
            // opens.
            using (var login = new GrantedLogin("ZENLADEX.PACS_CLIENT.FINDER.ADVANCED"))
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var finder = SearchDisc(controller, disc);
                    PacsStudy[] found = finder.GetCurrentDataItems().Cast<PacsStudy>().OrderBy(s => s.GlobalStudyId.StudyUid).ToArray();
                    Assert.Equal(new[] { "DOE^JANE/ACC1", "ROE^JOHN/ACC2" }, found.Select(s => s.ColumnData["patient.patient_name"] + "/" + s.ColumnData["study.accession_number"]));
                    // Studies found on the disc carry the cluster ID LOCALCLUSTER, whatever
                    // cluster the server uses.
                    Assert.All(found, s => Assert.Equal("LOCALCLUSTER", s.GlobalStudyId.ClusterId));
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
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
                // The random folder does not exist, so Initialize returns false and
                // RetrieveStudies returns null rather than an empty list.
                Assert.False(query.Initialize(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "DICOMDIR")));
                Assert.Null(query.RetrieveStudies());
            }
        }
    }
}
