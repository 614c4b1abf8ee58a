/*
 * Declares the QC controller contract. It has settable allowed modalities and source studies, five
 * argument-less operations (quick fixup, fixup, split, segment and merge), and seven events
 * covering start, completion, success, removal, opening and closing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.WorkList;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;

namespace ZenlaDex.QC
{
    public interface IFixupController : IController
    {
        event OpenItemsHandler OnOpenQcItem;
        event FixupController.QcRemoveItem OnQcRemoveItem;
        event FixupController.QcActionSuccessfulDelegate OnQcActionSuccessful;
        event FixupController.QcStarted OnQcStarted;
        event FixupController.QcCompleted OnQcCompleted;
        event FixupController.QcQuickFixCompleted OnQcQuickFixCompleted;
        event FixupController.WorklistItemClosedDelegate OnWorklistItemClosed;

        /// <summary>
        /// This is an untyped ArrayList, so the compiler does not check the type of the modality
        /// entries.
        /// </summary>
        ArrayList AllowedModalities { get; set; }

        List<PacsStudy> SourceStudies { get; set; }
        QcDialog QcDialog { get; }

        void QuickFixup();
        void Fixup();
        void Split();
        void Segment();
        void Merge();
    }
}
