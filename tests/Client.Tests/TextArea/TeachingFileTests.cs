using System;
using System.Data;
using System.Linq;
using Client.Tests.ListArea;
using ZenlaDex.Pacs.Data;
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
    
        [Fact]
        public void TheCurrentStudyAddedToATeachingFolderIsKeptByTheServerAndShownInTheFolder()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    var model = new TeachingFileModel();
                    DataTable items = null;
                    string failed = null;
                    model.refreshFolderEvent += (f, i) => items = i;
                    model.asynchExceptionOccurredEvent += msg => failed = msg;
                    model.AddNewStudyItem("2", "CT CHEST", "1.2.826.0.1.3680043.2.1.5", new GlobalFolderId { FolderRef = "2", ClusterId = "1" }, null);
                    DateTime end = DateTime.Now.AddSeconds(15);
                    while (items == null && failed == null && DateTime.Now < end)
                        System.Threading.Thread.Sleep(20);

                    Assert.Null(failed);
                    Assert.Equal(new[] { "CT CHEST", "CT HEAD" }, items.Rows.Cast<DataRow>().Select(r => (string)r["ITEM_NAME"]).OrderBy(n => n));
                    Assert.Equal(5L, (long)items.Rows.Cast<DataRow>().Single(r => (string)r["ITEM_NAME"] == "CT CHEST")["OBJECT_REF"]);
                }
                finally
                {
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }
    
        [Fact]
        public void AStudyItemCutIntoAnotherFolderAndCopiedBackIsKeptByTheServerInBothFolders()
        {
            using (var login = new GrantedLogin())
            {
                var model = new TeachingFileModel();
                DataTable items = null;
                model.folderDataLoadedEvent += (f, i, s) => items = s == TeachingFileController.ListLoadedState.Started ? null : i;
                model.GetDefaultFoldersAndItems();
                DateTime end = DateTime.Now.AddSeconds(15);
                while (items == null && DateTime.Now < end)
                    System.Threading.Thread.Sleep(20);
                var neuro = new GlobalFolderId { FolderRef = "1", ClusterId = "1" };
                var trauma = new GlobalFolderId { FolderRef = "2", ClusterId = "1" };
                DataTable shown = null;
                model.folderAndItemsLoadedEvent += (f, i) => shown = i;

                model.MoveTeachingFileItem(items.Rows[0], trauma, neuro);
                DataRow moved = shown.Rows.Cast<DataRow>().Single();
                Assert.Equal(new[] { "CT HEAD", "1" }, new[] { (string)moved["ITEM_NAME"], (string)moved["FOLDER_REF"] });
                Assert.True(model.CopyFolderItem(moved, trauma));
                Assert.Equal(new[] { "CT HEAD", "2" }, new[] { (string)shown.Rows[0]["ITEM_NAME"], (string)shown.Rows[0]["FOLDER_REF"] });

                items = null;
                model.GetDefaultFoldersAndItems();
                while (items == null && DateTime.Now < end.AddSeconds(15))
                    System.Threading.Thread.Sleep(20);
                Assert.Equal(new[] { "1", "2" }, items.Rows.Cast<DataRow>().Select(r => (string)r["FOLDER_REF"]).OrderBy(r => r));
            }
        }
    
        [Fact]
        public void TheAccessGivenToARoleInTheAccessDialogIsKeptByTheServer()
        {
            using (var login = new GrantedLogin())
            {
                // The access dialog's model (internal to the teaching file browser) for the folder Neuro of the user.
                Type modelType = typeof(TeachingFileModel).Assembly.GetType("ZenlaDex.TeachingFile.AccessControl.ConfigureAccessModel");
                Func<object> open = () =>
                {
                    object m = Activator.CreateInstance(modelType, new GlobalFolderId { FolderRef = "1", ClusterId = "1" });
                    modelType.GetProperty("OwnerID").SetValue(m, "doctor");
                    modelType.GetMethod("RetrieveAccess").Invoke(m, null);
                    return m;
                };
                Func<object, object> read = m =>
                {
                    object accesses = modelType.GetProperty("Accesses").GetValue(m);
                    return ((System.Collections.ICollection)accesses.GetType().GetProperty("Values").GetValue(accesses)).Cast<object>().Single();
                };
                const string radiologist = "CN=Radiologist,OU=Roles,DC=hospital,DC=example";
                object model = open(), access = read(model);
                Assert.False((bool)access.GetType().GetMethod("ContainsRole").Invoke(access, new object[] { radiologist }));

                access.GetType().GetMethod("AddRole").Invoke(access, new object[] { radiologist });
                modelType.GetMethod("Save").Invoke(model, null);

                object kept = read(open());
                Assert.True((bool)kept.GetType().GetMethod("ContainsRole").Invoke(kept, new object[] { radiologist }));
            }
        }
    }
}
