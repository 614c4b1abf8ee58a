using System;
using System.IO;
using System.Linq;
using log4net;

[assembly: log4net.Config.XmlConfigurator()]

namespace ZenlaDex.MediaExportClient
{
    /// <summary>
    /// this is the interface between the core/UI and the impax-cd-burn module. 
    /// 
    /// The module should encapsulate all the logic of writing and any errors should
    /// be converted into UILogicExceptions. The inputs from the GUI are minimal in this case -i.e. volume name.
    /// 
    /// Before this function is invoked. The  front end would have transferred all files to the 
    /// A0..AZ folders in the staging area -note that the files will have a 
    /// unique name of 8 chars
    /// 
    /// its called CDWriter for historical reasons. writes CD and DVD
    /// </summary>
    public class CDWriter
    {
        /// <summary>
        /// A single logger is shared by all instances, named after this class, and is configured
        /// from the application's XML configuration.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CDWriter));

        /// <summary>
        /// the delegate used for informing the user regarding the progress of the File write.
        /// </summary>
        /// <param name="sender">the creator object that invoked the eventi.e. DiscCreator</param>
        /// <param name="args">the Int64 instance with progress bar data embedded</param>
        public delegate void BurnProgressUpdate(Object sender, Object args);
        /// <summary>
        /// the delegate used for informing the user regarding the copy complete
        /// </summary>
        /// <param name="sender">the copy service object</param>
        /// <param name="completed">the integer representing the number of files that have been copied out. To be used to show progress on UI.</param>
        public delegate void BurnCopyCompleted(Object sender, int completed);
        /// <summary>
        /// the delegate used for informing the user regarding the disc write complete.
        /// </summary>
        /// <param name="sender">the copy service object</param>
        /// <param name="completed">the integer representing the number of files that have been copied out. To be used to show progress on UI(Check against the total copy)</param>
        public delegate void BurnDiscCompleted(Object sender, int completed);
        /// <summary>
        /// the delegate used by the worker thread to signal that the burn operation has completed.
        /// </summary>
        /// <param name="sender">The callback instance..DiscCreator</param>
        /// <param name="cancelled">the boolean flag to indicate if the operation was cancelled by the the user through UI (using CANCEL button)</param>
        public delegate void BurnOperationCompleted(Object sender, bool cancelled);

        /// <summary>
        /// event that exposes the upate event handler. 
        /// </summary>
        public event CDWriter.BurnProgressUpdate burnUpdateEvent;
        /// <summary>
        /// event that exposes the copy complete event handler
        /// </summary>
        public event CDWriter.BurnCopyCompleted burnCopyCompletedEvent;
        /// <summary>
        /// event that exposes the complete event handler
        /// </summary>
        public event CDWriter.BurnDiscCompleted burnDiscCompletedEvent;
        /// <summary>
        /// event that indicates if the operation has completed
        /// </summary>
        public event CDWriter.BurnOperationCompleted burnOperationCompleted;
 

        public CDWriter()
        {
        }

        /// <summary>
        /// Burns the prepared folders (one per disc) the given number of times on the drive, then
        /// has the export server drop the job. The disc creator's notices are passed on through
        /// this writer's events.
        /// </summary>
        public void Burn(string drive, DirectoryInfo[] cdsToBurn, int copies, long jobRef, Uri webServiceUri)
        {
            log.Debug("Burn: burning " + cdsToBurn.Length + " disc(s), " + copies + " copies, on drive " + drive);
            DataCDCreator creator = new DataCDCreator(ImapiProvider.Instance.GetDiscMaster());
            creator.CdsToBurn = cdsToBurn;
            creator.CopiesToBurn = copies;
            creator.onBurnDiscInProgress += new DataCDCreator.BurnDiscInProgress(NotifyBurnProgress);
            creator.onBurnDiscCompleted += new DataCDCreator.BurnDiscCompleted(NotifyBurnDiscComplete);
            creator.onBurnCopyCompleted += new DataCDCreator.BurnCopyCompleted(NotifyBurnCopyComplete);
            creator.onBurnOperationCompleted += new DataCDCreator.BurnOperationCompleted(creator_onBurnOperationCompleted);
            creator.CreateCD(drive, jobRef, webServiceUri);
        }
        /// <summary>
        /// this function will notify any caller registered to via burnUpdateEvent.
        /// </summary>
        /// <param name="sender"> the object that created and is invoking this event.</param>
        private void NotifyBurnProgress(Object sender, Object args)
        {
            // The field is read twice, so a listener removed on another thread between the null
            // test and the call leaves a null delegate and the call throws NullReferenceException;
            // copy the field to a local first if notices come from a worker thread.
            if (burnUpdateEvent != null)
            {
                // Listeners run in order on the caller's thread, and an exception from any of them
                // stops the rest and propagates back to the burn code that raised the notice.
                burnUpdateEvent(sender, args);
            }
        }

        /// <summary>
        /// this function will notify any caller registered to via burnDiscCompletedEvent.
        /// </summary>
        /// <param name="sender"> the object that created and is invoking this event.</param>
        private void NotifyBurnDiscComplete(Object sender, int completed)
        {
            // With no listener the disc-finished notice is dropped silently; completed is
            // forwarded as given, and a listener can compare it with the total copy count.
            if (burnDiscCompletedEvent != null)
            {
                burnDiscCompletedEvent(sender, completed);
            }
        }
        /// <summary>
        /// this function will notify any caller registered to via burnCopyCompletedEvents
        /// </summary>
        /// <param name="sender">the obect that is creting this object </param>
        private void NotifyBurnCopyComplete(Object sender, int completed)
        {
            // The copied-file count is passed through without a range check, so zero or any other
            // value reaches listeners as is.
            if (burnCopyCompletedEvent != null)
            {
                burnCopyCompletedEvent(sender, completed);
            }
        }

        /// <summary>
        /// Unlike the other relays this one is named as a handler, so its signature must keep
        /// matching BurnOperationCompleted; cancelled is passed through unchanged and is true only
        /// when the user cancelled.
        /// </summary>
        private void creator_onBurnOperationCompleted(Object sender, bool cancelled)
        {
            if (burnOperationCompleted != null)
            {
                burnOperationCompleted(sender, cancelled);
            }
        }
       

    }
}
