using System.Linq;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.SimpleFinder;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class SimpleSearchTests
    {
        [Fact]
        public void TheSimpleFinderFindsTheStudiesOfPatientsByName()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                var finder = Assert.IsType<FinderController>(GrantedLogin.ListArea(controller).WorkLists[0]);

                GrantedLogin.RunQuery(finder, () => finder.DoQuery("patient.patient_name LIKE \"SMITH*\""));

                var found = finder.GetCurrentDataItems().Cast<PacsStudy>().Select(s => s.PatientName).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "SMITH^ANNA", "SMITHERS^PAUL" }, found);
                controller.MainWindow.Close();
                controller.ShutDown();
            }
        }
    }
}
