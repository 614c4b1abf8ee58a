/*
 * Serves headers and frames of identified imaging objects to an integration plugin through
 * exporters obtained from the display controller's factory. Each Get call goes through
 * GenericStartExport, which creates an exporter and records it in a shared list. It then starts
 * the exporter, on the study image viewer's UI thread when called from another thread, and carries
 * any exception back to the caller. When the start does not throw, the request is audited against
 * the current selection's patient. Cancel stops and forgets every recorded exporter, and it locks
 * the same instance as exporter creation, so the two never interleave. Object and thumbnail
 * exports, and any image quality other than the default, are rejected with NotSupportedException.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.CompilerServices;

using log4net;
using Quatenex.Healthcare.Impax.Integrations;
using Quatenex.Healthcare.Impax.Integrations.GenericImaging;
using ZenlaDex.Pacs.Framework;


namespace ZenlaDex.Pacs.ImageDisplay.GenericImagingIntegration
{
    public class ExportImpl : IExport
    {

        /// <summary>
        /// Starts at the only value the setter accepts, so reading ImageQuality always returns this
        /// quality.
        /// </summary>
        private DesiredQuality imageQuality = DesiredQuality.BEST_AVAILABLE_ONLINE;

        private readonly static ILog log =
            LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.GenericImageIntegration");

        /// <summary>
        /// Holds the exporters created since the last Cancel so that Cancel can reach them; it is
        /// touched only inside the two synchronized methods.
        /// </summary>
        private readonly ArrayList exportList = new ArrayList(10);

        private readonly string pluginId;

        public ExportImpl(string pluginId)
        {
            this.pluginId = pluginId;
        }

        public DesiredQuality ImageQuality
        {
            get { return this.imageQuality; }
            set
            {
                // Any other value throws before the assignment, so the stored quality stays
                // unchanged.
                if (value != DesiredQuality.BEST_AVAILABLE_ONLINE)
                {
                    throw new NotSupportedException("IExport.ImageQuality of " + value + " is not implemented.");
                }
                this.imageQuality = value;
            }
        }

        public bool StrictReturnOrder
        {
            get;
            set;
        }

        public void GenericStartExport(ExportType exportType, IWriter writer, ObjectIdentifiers[] objectIdentifiers)
        {
            log.Debug("GenericStartExport: Into method with export type of " + exportType);

            // The exporter is created and recorded before the viewer check, so it is in the cancel
            // list even when the viewer is missing and this method throws.
            IGetExport exporter = createNewExport(exportType);

            // get the image viewer for later access

            StudyImageViewer imageViewer = DisplayController.GetStudyImageViewer();

            if (imageViewer == null)
            {
                log.Error("GenericStartExport: cannot access the study image viewer; Viewer is not initialized yet.");

                throw new ApplicationException("cannot access the study image viewer; Viewer is not initialized yet.");
            }

            // Off the UI thread, Invoke blocks until the delegate has run on the viewer's thread
            // and returns its result: the caught exception, or null on success.
            if (imageViewer.InvokeRequired)
            {
                // we do not want the export operations to be cancelled if an exception occurs in the exporter
                // so we must catch it and return; but, WindowsForms rethrows the wrapper exception TargetInvocationException
                // so, we have to catch the exception in the caller.

                Exception exception = (Exception)imageViewer.Invoke(new ExportDelegate(GenericStartExportWithExceptionCatching),
                    exporter, writer, objectIdentifiers, this.StrictReturnOrder);

                if (exception != null)
                {
                    // Raises the exporter's own exception on the calling thread instead of the
                    // wrapper exception Windows Forms would produce.
                    throw exception;
                }
            }
            else
            {
                // Already on the UI thread, so the exporter starts directly and any exception it
                // throws propagates unchanged.
                exporter.Start(writer, objectIdentifiers, this.StrictReturnOrder);
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke and returns the failure instead of throwing it,
        /// which hands the exception back to GenericStartExport.
        /// </summary>
        private Exception GenericStartExportWithExceptionCatching(IGetExport exporter, IWriter writer,
            ObjectIdentifiers[] objectIdentifiers, bool isStrictReturnOrder)
        {
            try
            {
                exporter.Start(writer, objectIdentifiers, isStrictReturnOrder);
            }
            catch (Exception exception)
            {
                log.Info("GenericStartExportWithExceptionCatching:  caught an exception it was " + exception);
                return exception;
            }

            return null;
        }

        public delegate Exception ExportDelegate(IGetExport exporter, IWriter writer, ObjectIdentifiers[] objectIdentifiers,
            bool strictReturnOrder);

        /// <summary>
        /// Synchronized takes the lock on this instance, the same lock Cancel takes, so an exporter
        /// cannot be added while the list is being cancelled and cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private IGetExport createNewExport(ExportType exportType)
        {
            IExportFactory factory = DisplayController.GetIExportFactory();

            IGetExport exporter = factory.CreateExport(exportType);

            this.exportList.Add(exporter);

            return exporter;
        }

        public void GetHeaders(ObjectIdentifiers[] objectIdentifiers, IWriter writer)
        {
            this.GenericStartExport(ExportType.Headers, writer, objectIdentifiers);
            // This line runs only when the start did not throw, so a failed start is never
            // audited.
            DoTheAudit(objectIdentifiers, " Headers are exported to the GII Plugin. ");
        }

        public void GetFrames(ObjectIdentifiers[] objectIdentifiers, IWriter writer)
        {
            this.GenericStartExport(ExportType.Frames, writer, objectIdentifiers);
            DoTheAudit(objectIdentifiers, " Frames are exported to the GII Plugin. ");
        }

        public void GetHeadersAndFrames(ObjectIdentifiers[] objectIdentifiers, IWriter writer)
        {
            this.GenericStartExport(ExportType.HeadersAndFrames, writer, objectIdentifiers);
            DoTheAudit(objectIdentifiers, " Headers And Frames are exported to the GII Plugin. ");
        }

        public void GetObjects(ObjectIdentifiers[] objectIdentifiers, IWriter writer)
        {
            log.Error("GetObjects:  not supported, throwing exception");
            throw new NotSupportedException("GetObjects:  not supported");
        }

        public void GetThumbnails(ObjectIdentifiers[] objectIdentifiers, int width, int height, IWriter writer)
        {
            log.Error("GetThumbnails:  not supported, throwing exception");
            throw new NotSupportedException("GetThumbnails:  not supported");
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Cancel()
        {
            // A failure in one exporter's Cancel is logged and the loop continues, so every
            // recorded exporter is asked to cancel.
            foreach (IGetExport gotExport in this.exportList)
            {
                try
                {
                    gotExport.Cancel();
                }
                catch (Exception exception)
                {
                    log.Error("Cancel: Failed to call cancel for IExport instance", exception);
                }
            }

            // Dropping the references means a later Cancel does not reach these exporters again.
            this.exportList.Clear();
        }

        /*
         * This method is invoked after the export of the images has been started.
         * If both the audit event and the selection are available, do the audit.
         */
        private void DoTheAudit(ObjectIdentifiers[] objectIdentifiers, String message)
        {
            ISelection selection = DisplayController.GetISelection();

            StudyImageViewerAudit auditEvent = DisplayController.AuditEvent;

            // If either value is null, the audit is skipped without logging, even though the
            // export has already started.
            if (auditEvent != null && selection != null)
            {
                auditEvent.AuditExportImages(objectIdentifiers, selection.PatientId, pluginId, message);
            }
        }
    }
}
