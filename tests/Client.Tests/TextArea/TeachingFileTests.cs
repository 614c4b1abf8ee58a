using System;
using System.Data;
using System.Linq;
using Client.Tests.ListArea;
using ZenlaDex.TeachingFile;
using Xunit;

namespace Client.Tests.TextArea
{
    [Collection("Login session")]
    public class TeachingFileTests
    {
        [Fact]
        public void TheTeachingFileBrowserLoadsTheUsersFoldersAndTheirStudiesFromTheServer()
        {
            using (var login = new GrantedLogin())
            {
                var model = new TeachingFileModel();
                DataTable folders = null, items = null;
                TeachingFileController.ListLoadedState state = TeachingFileController.ListLoadedState.Started;
                model.folderDataLoadedEvent += (f, i, s) => { folders = f; items = i; state = s; };
                model.GetDefaultFoldersAndItems();
                DateTime end = DateTime.Now.AddSeconds(15);
                while (state == TeachingFileController.ListLoadedState.Started && DateTime.Now < end)
                    System.Threading.Thread.Sleep(20);

                Assert.Equal(TeachingFileController.ListLoadedState.Completed, state);
                Assert.Equal(new[] { "Head trauma", "Neuro" }, folders.Rows.Cast<DataRow>().Select(r => (string)r["FOLDER_NAME"]).OrderBy(n => n));
                Assert.Equal("CT HEAD", (string)items.Rows.Cast<DataRow>().Single()["ITEM_NAME"]);
            }
        }
    }
}
