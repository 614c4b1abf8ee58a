using System;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    [Collection("Login session")]
    public class KeyImageNoteTests
    {
        /// <summary>An image of the study marked "Of Interest" in the viewer, as the viewer hands it to the key image controller.</summary>
        private const string ImagesXml =
            "<IMAGES><IMAGE_ELEMENT image_uid=\"1.2.826.0.1.3680043.2.1.1.1.1\" series_uid=\"1.2.826.0.1.3680043.2.1.1.1\" image_number=\"1\" object_ref=\"11\">" +
            "<DOCUMENT_TITLE CodingScheme=\"DCM\" CodeValue=\"113000\" /></IMAGE_ELEMENT></IMAGES>";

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

        [Fact]
        public void AKeyImageAddedInTheDisplayIsKeptInANoteOfItsTitleAndTheDeletedNoteIsGone()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                try
                {
                    LoginSessionManager.GetDefaultSession().LoginResult.Roles = new[] { new ZenlaDex.User.Security.Data.Role { Id = "cn=Radiologist", Name = "Radiologist" } };
                    var study = DisplayTests.CtWorkListStudies(controller)[0];
                    var display = DisplayTests.Display(controller);
                    DisplayTests.Open(display, study);
                    var keyImages = new KeyImageController(display);
                    keyImages.Initialize();
                    keyImages.AddKeyImagesSet(study.GlobalStudyId, ImagesXml);
                    var notes = NotesOnServer(study.GlobalStudyId, n => n.Count > 0);
                    var note = Assert.Single(notes);
                    Assert.Equal("113000", note.DocTitle.CodingId.CodeValue);
                    Assert.Equal("1.2.826.0.1.3680043.2.1.1.1.1", Assert.Single(note.KeyImages).ImageUid);
                    Assert.Equal("Radiologist", note.KeyObjectOwners.Single().Role);

                    // The viewer deletes the whole note (its key object) by its reference.
                    keyImages.RemoveKeyImagesSet(study.GlobalStudyId, ImagesXml.Replace("<IMAGES>", "<IMAGES DeletionSource=\"DELETE_KOSD\">")
                        .Replace("CodeValue=\"113000\"", "CodeValue=\"113000\" KosdRef=\"" + note.KosdRef + "\""), false);
                    Assert.Empty(NotesOnServer(study.GlobalStudyId, n => n.Count == 0));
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
