/*
 * Defines the event arguments for key-image events raised through the ApplicationEventArgs
 * mechanism. KeyImageEventArgs has three constructors that each fill a different subset of its
 * fields and leave the rest at their defaults. Receivers should check for null on members that the
 * chosen constructor did not set. KeyImageArrivedEventArgs carries a received image with its key
 * object reference, and neither value can change after construction.
 */
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using System.Drawing;
namespace ZenlaDex.Pacs.ImageDisplay
{
   public class KeyImageEventArgs : ApplicationEventArgs
   {
      ZenlaDex.Clinical.Data.KeyImageNote keyImageNote;
      KeyImage mKeyImage;
      string mKeyImagesXML;
      GlobalStudyId mGlobalStudyId;
      KeyImageEventEnum mKeyImageEventType;
      DocumentTitle mDocumentTitle;
      /// <summary>
      /// Starts as true. Only the second constructor can set it to false when the object is built;
      /// the other two constructors leave it true.
      /// </summary>
      bool mShowConfirmationDialog = true;

      /// <summary>
      /// Sets the note, image and document title. It leaves the study id and the key images XML
      /// null.
      /// </summary>
      public KeyImageEventArgs(ZenlaDex.Clinical.Data.KeyImageNote keyImageNote, KeyImage keyImage, DocumentTitle dt, KeyImageEventEnum eventType)
         : base("KeyImage")
      {
         this.keyImageNote = keyImageNote;
         mKeyImage         = keyImage;
         mKeyImageEventType = eventType;
         mDocumentTitle     = dt;
      }

      /// <summary>
      /// Sets the study id, XML and confirmation flag. It leaves the note, key image and document
      /// title null.
      /// </summary>
      public KeyImageEventArgs(GlobalStudyId globalStudyId, string keyImagesXML, bool showConfirmationDialog, KeyImageEventEnum eventType)
         : base("KeyImage")
      {
         mGlobalStudyId    = globalStudyId;
         mKeyImageEventType = eventType;
         mKeyImagesXML      = keyImagesXML;
         mShowConfirmationDialog = showConfirmationDialog;
      }

      /// <summary>
      /// Like the second constructor, but it takes a document title instead of the confirmation
      /// flag, so that flag keeps its default of true.
      /// </summary>
      public KeyImageEventArgs(GlobalStudyId globalStudyId, string keyImagesXML, DocumentTitle dt, KeyImageEventEnum eventType)
         : base("KeyImage")
      {
         mGlobalStudyId    = globalStudyId;
         mKeyImageEventType = eventType;
         mKeyImagesXML      = keyImagesXML;
         mDocumentTitle     = dt;
      }

      public ZenlaDex.Clinical.Data.KeyImageNote KeyImageNote
      {
         set { this.keyImageNote = value; }
         get { return keyImageNote; }
      }

      public KeyImage keyImage
      {
         set { mKeyImage = value; }
         get { return mKeyImage; }
      }

      public string keyImagesXML
      {
         set { mKeyImagesXML = value; }
         get { return mKeyImagesXML; }
      }

      public GlobalStudyId GlobalStudyId
      {
         set { mGlobalStudyId = value; }
         get { return mGlobalStudyId; }
      }

      public bool showConfirmationDialog
      {
         set { mShowConfirmationDialog = value; }
         get { return mShowConfirmationDialog; }
      }

      public KeyImageEventEnum eventType
      {
         set { mKeyImageEventType = value; }
         get { return mKeyImageEventType; }
      }

      public DocumentTitle DocumentTitle
      {
          set { mDocumentTitle = value; }
          get { return mDocumentTitle; }
      }
   }

  public class KeyImageArrivedEventArgs : ApplicationEventArgs
  {
     /// <summary>
     /// Both properties have private setters, so these two arguments are the only place their
     /// values are set.
     /// </summary>
     public KeyImageArrivedEventArgs(long keyObjectRef, Image img):
        base("KeyImageArrived")
     {
        KeyImage = img;
        KeyObjectRef = keyObjectRef;
     }

     public Image KeyImage
     {
        get;
        private set;
     }

     public long KeyObjectRef
     {
        get;
        private set;
     }
  }
}
