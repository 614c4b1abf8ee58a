using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.ImageDisplay.ContextMenu;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class KeyImageNoteTests
    {
        private static System.Collections.Generic.List<KeyImageNote> NotesOnServer(GlobalStudyId gsid, Func<System.Collections.Generic.List<KeyImageNote>, bool> until)
        {
            var service = new KeyObjectService(LoginSessionManager.GetDefaultSession()) { Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString() };
            var notes = service.GetKeyImageNotesForStudy(gsid);
            for (DateTime end = DateTime.Now.AddSeconds(10); !until(notes) && DateTime.Now < end; notes = service.GetKeyImageNotesForStudy(gsid))
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return notes;
        }

        /// <summary>
        /// A right click on the image shown (study A1005's first CT image) and, in the display's menu, LR_ADD_TO_KEY_IMAGES
        /// and the title "Of Interest" (made a favourite with the menu's LR_EDIT_FAVORITE_TITLES): the server keeps a note of
        /// the title with that image. The viewer then deletes the whole note (its key object) by its reference: it is gone.
        /// </summary>
        [Fact]
        public void AKeyImageAddedFromTheDisplaysMenuIsKeptInANoteOfItsTitleAndTheDeletedNoteIsGone()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                var favourites = DisplayTests.OnDialog<EditFavoritesListView>(view =>
                {
                    Func<string, object> field = name => typeof(EditFavoritesListView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    var available = (ListBox)field("availableItemsListBox");
                    available.SelectedItem = available.Items.Cast<object>().Single(i => available.GetItemText(i).StartsWith("LR_OF_INTEREST"));
                    ((Button)field("addButton")).PerformClick();
                    ((Button)field("okButton")).PerformClick();
                });
                try
                {
                    var study = DisplayTests.CtWorkListStudies(controller)[1];
                    DisplayTests.Open(DisplayTests.Display(controller), study);
                    // The menu on a right click on the image; its key image item's drop-down.
                    Func<KeyImageToolStripMenuItem> keyImage = () =>
                    {
                        typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(DisplayController.ImageViewer, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
                        var menu = Application.OpenForms.OfType<DisplayMenuForm>().Single(f => f.Visible);
                        return ((ToolStrip)menu.Controls["keyImageStrip"]).Items.OfType<KeyImageToolStripMenuItem>().Single();
                    };
                    keyImage().DropDownItems.Cast<ToolStripItem>().Last().PerformClick();
                    keyImage().DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "LR_OF_INTEREST").PerformClick();

                    var note = Assert.Single(NotesOnServer(study.GlobalStudyId, n => n.Count > 0));
                    Assert.Equal("113000", note.DocTitle.CodingId.CodeValue);
                    var image = Assert.Single(note.KeyImages);
                    Assert.Equal(new object[] { "1.2.826.0.1.3680043.2.1.5.1.1", "1.2.826.0.1.3680043.2.1.5.1", 501L }, new object[] { image.ImageUid, image.SeriesUid, image.ObjectRef });
                    Assert.Equal("Radiologist", note.KeyObjectOwners.Single().Role);

                    ((KeyImageController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("keyImageController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller))
                        .RemoveKeyImagesSet(study.GlobalStudyId, "<IMAGES DeletionSource=\"DELETE_KOSD\"><IMAGE_ELEMENT image_uid=\"" + image.ImageUid
                        + "\"><DOCUMENT_TITLE CodingScheme=\"DCM\" CodeValue=\"113000\" KosdRef=\"" + note.KosdRef + "\" /></IMAGE_ELEMENT></IMAGES>", false);
                    Assert.Empty(NotesOnServer(study.GlobalStudyId, n => n.Count == 0));
                }
                finally
                {
                    favourites.Dispose();
                    GrantedLogin.Close(controller);
                }
            }
        }

        /// <summary>
        /// The viewer sends study A1005's first CT image as a key image set whose title the client does not know (nothing
        /// is added), then as a set of "Of Interest": the second set is not held up by the first and the server keeps it
        /// in a note of that title.
        /// </summary>
        [Fact]
        public void AKeyImageSetOfAnUnknownTitleDoesNotHoldUpTheNextSetWhichTheServerKeeps()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenInClientState();
                try
                {
                    var study = DisplayTests.CtWorkListStudies(controller)[1];
                    var keyImages = (KeyImageController)typeof(ZenlaDex.Pacs.Application.ApplicationController).GetField("keyImageController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
                    Func<string, string> set = title => "<IMAGES><IMAGE_ELEMENT image_uid=\"1.2.826.0.1.3680043.2.1.5.1.1\" originated_series_uid=\"1.2.826.0.1.3680043.2.1.5.1\" object_ref=\"501\">"
                        + "<DOCUMENT_TITLE CodingScheme=\"DCM\" CodeValue=\"" + title + "\" /></IMAGE_ELEMENT></IMAGES>";
                    keyImages.AddKeyImagesSet(study.GlobalStudyId, set("999999"));
                    keyImages.InvokeAddKeyImagesSetThread(study.GlobalStudyId, set("113000"));

                    var note = Assert.Single(NotesOnServer(study.GlobalStudyId, n => n.Count > 0));
                    Assert.Equal("113000", note.DocTitle.CodingId.CodeValue);
                    Assert.Equal("1.2.826.0.1.3680043.2.1.5.1.1", Assert.Single(note.KeyImages).ImageUid);
                }
                finally
                {
                    GrantedLogin.Close(controller);
                }
            }
        }
    }
}
