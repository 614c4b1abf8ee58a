using System.Collections;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.WorkListSelector;
using Xunit;

namespace Client.Tests.ListArea
{
    [Collection("Login session")]
    public class WorkListLibraryTests
    {
        [Fact]
        public void TheLibraryListsTheStandardWorkListsSharedWithTheUsersGroups()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var model = new WorkListContentSelectorModel();
                    WorklistsLoadedEventArgs loaded = null;
                    model.workListsLoaded += (sender, args) => loaded = args;

                    model.LoadWorkListsBySecurityIDs(new ArrayList { "radiologists" }, WorkListTypes.StandardInterpretation, false);
                    Assert.Equal(new[] { "CT studies", "New studies" }, loaded.StandardWorklists.Select(w => w.WorkListCaption).OrderBy(c => c));

                    model.LoadWorkListsBySecurityIDs(new ArrayList { "cardiologists" }, WorkListTypes.StandardInterpretation, false);
                    Assert.Empty(loaded.StandardWorklists);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    }
}
