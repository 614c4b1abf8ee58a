using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Client.Tests.ImageArea;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.QC;
using ZenlaDex.WorkList;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class QcSplitTests
    {
        private static T Field<T>(System.Type type, object owner, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void AStudySplitFromTheActionMenuLeavesTheChosenObjectInTheStudyChosenAsDestinationOnTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var timer = new Timer { Interval = 100 };
                try
                {
                    WorkListContentController ctList;
                    StudyOperationsTests.SelectA1005(controller, out ctList);
                    // The study is in the client's cache (as a retrieve leaves it): the menu offers split for it.
                    ((PacsStudy)ctList.SelectedWorkListItems[0]).BestLocation = StudyLocation.FullyCached;
                    // The messages (warnings, the split is done) are closed as they show.
                    timer.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    timer.Start();
                    ActionMenuTests.ActionMenu(ctList).MenuItems.Cast<MenuItem>().Single(m => m.Text == LR.GetString("LR_SPLIT")).PerformClick();
                    var dialog = Application.OpenForms.OfType<QcSplitDialog>().Single();

                    // The destination: the study of patient P002 found on the PACS; Split.
                    var results = Field<QcSearchResults>(typeof(QcDialog), dialog, "results");
                    var found = Field<WorkListContentController>(typeof(QcSearchResults), results, "resultsWorklist");
                    GrantedLogin.RunQuery(found, () => typeof(QcDialog).GetMethod("destination_OnSearchPacs", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, "patient.patient_id = \"P002\"" }));
                    DisplayTests.PumpUntil(() => found.GetCurrentDataItems().Count > 0, 5000);
                    found.SelectAll();
                    Field<Button>(typeof(QcDialog), dialog, "qcButton").PerformClick();
                    DisplayTests.PumpUntil(() => Application.OpenForms.OfType<SplitDetailDialog>().Any(), 5000);

                    // In the split dialog the study's report object (not shown in the viewer) is marked for it; Done.
                    var detail = Application.OpenForms.OfType<SplitDetailDialog>().Single();
                    var objects = Field<NonDisplayableObjectsControl>(typeof(SplitDetailDialog), detail, "nonDisplayableObjectsControl");
                    var list = Field<NonDisplayableObjectsWorkList>(typeof(NonDisplayableObjectsControl), objects, "worklist");
                    var grid = Field<WorkListContentView>(typeof(WorkListContentController), list, "workListContentView").grid;
                    grid.Row = grid.Rows.Fixed;
                    typeof(NonDisplayableObjectsControl).GetMethod("worklist_itemChangedEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objects, new object[] { list, list.GetCurrentDataItems()[0] });
                    Field<Button>(typeof(SplitDetailDialog), detail, "doneButton").PerformClick();
                    DisplayTests.PumpUntil(() => detail.IsDisposed || !detail.Visible, 5000);

                    var studies = XDocument.Load(Path.Combine(login.DataFolder, "studies.xml")).Root.Elements("Study");
                    System.Func<string, string> objectsOf = r => string.Join(" ", studies.Single(s => (string)s.Attribute("StudyRef") == r).Elements("Object").Select(o => (string)o.Attribute("ObjectRef")));
                    Assert.Equal("503", objectsOf("3"));
                    Assert.Equal("501 502", objectsOf("5"));
                }
                finally
                {
                    timer.Dispose();
                    foreach (Form f in Application.OpenForms.OfType<Form>().Where(f => f is QcDialog || f is SplitDetailDialog).ToList()) f.Close();
                    FixupController.QCSelection = null;
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
