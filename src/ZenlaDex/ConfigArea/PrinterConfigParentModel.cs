/*
 * Adapts a printer configuration agent for the config area's controller layer. Callers send
 * requests through the public methods, and the agent's completion callbacks are passed on as this
 * model's own events. Initialize creates the agent and subscribes to its three events. Until then,
 * and after ShutDown, every request method does nothing because the agent reference is null.
 * ShutDown unsubscribes before disposing the agent so that no late callback reaches a discarded
 * model.
 */
namespace ZenlaDex.ConfigArea
{
    using System;

    using ZenlaDex.ConfigArea.ServiceAgents;
    using ZenlaDex.Framework.Services;
    using ZenlaDex.Pacs.Data;

    /// <summary>
    /// MVC model class of the Printer config component
    /// </summary>
    public class PrinterConfigParentModel : BaseConfigController
    {
        #region Constants and Fields

        /// <summary>
        /// Created in Initialize and cleared in ShutDown; the request methods check it for null.
        /// </summary>
        private PrinterConfigAgent printerConfigAgent;

        #endregion

        #region Events

        public event GetInstalledPrinterListWorkCompletedEvent getInstalledPrinterListWorkCompletedEvent;

        public event RemoveInstalledPrinterWorkCompletedEvent removeInstalledPrinterWorkCompletedEvent;

        public event ConnectionFailedEvent connectionFailedEvent;

        public delegate void GetInstalledPrinterListWorkCompletedEvent(
            object sender, PrinterConfigInstalledData printerConfigInstalledData);

        public delegate void RemoveInstalledPrinterWorkCompletedEvent(object sender, bool removeSuccess);

        public delegate void ConnectionFailedEvent(object sender, string message);

        #endregion

        #region Public Methods

        /// <summary>
        /// The setup call. The controller is not yet integrated with the rest
        /// of the system at this stage.
        /// </summary>
        public override bool Initialize()
        {
            // The agent gets its own PrinterService instance, so each model talks to the service
            // through a separate agent.
            printerConfigAgent = new PrinterConfigAgent(new PrinterService());
            printerConfigAgent.getInstalledPrinterListWorkCompleted +=
                printerConfigAgent_getInstalledPrinterListWorkCompleted;
            printerConfigAgent.removedPrinterWorkCompleted += printerConfigAgent_removedPrinterWorkCompleted;
            printerConfigAgent.connectionFailedEvent += printerConfigAgent_connectionFailedEvent;
            return true;
        }

        /// <summary>
        /// The shutdown call; the actions prescribed are those needed before the controller
        /// is destroyed. No (a)synchronous calls to the application server should be made.
        /// </summary>
        public override void ShutDown()
        {
            // Any exception during teardown goes to the shared helper instead of reaching the
            // caller.
            try
            {
                if (printerConfigAgent != null)
                {
                    printerConfigAgent.getInstalledPrinterListWorkCompleted -=
                        printerConfigAgent_getInstalledPrinterListWorkCompleted;
                    printerConfigAgent.removedPrinterWorkCompleted -= printerConfigAgent_removedPrinterWorkCompleted;
                    printerConfigAgent.connectionFailedEvent -= printerConfigAgent_connectionFailedEvent;
                    // Disposal comes after the handlers are removed, and the field is then nulled
                    // so later requests become no-ops.
                    printerConfigAgent.Dispose();
                    printerConfigAgent = null;
                    base.ShutDown();
                }
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }

        public void GetInstalledPrinterList()
        {
            if (printerConfigAgent != null)
            {
                printerConfigAgent.GetInstalledPrinterList();
            }
        }

        public void RemovePrinter(long printerAERef)
        {
            if (printerConfigAgent != null)
            {
                // A single reference is wrapped in a one-element array so both remove methods use
                // the same agent call.
                long[] primerRefs = new[] { printerAERef };
                printerConfigAgent.RemovePrinters(primerRefs);
            }
        }

        public void RemovePrinters(long[] printerAERefs)
        {
            if (printerConfigAgent != null)
            {
                printerConfigAgent.RemovePrinters(printerAERefs);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The agent reports two lists, but only the first is passed to subscribers; the
        /// system-installed list is dropped here.
        /// </summary>
        private void printerConfigAgent_getInstalledPrinterListWorkCompleted(
            object sender, PrinterConfigInstalledData printerConfigInstalledData,
            PrinterConfigInstalledData printerConfigSystemInstalledData)
        {
            if (getInstalledPrinterListWorkCompletedEvent != null)
            {
                getInstalledPrinterListWorkCompletedEvent(sender, printerConfigInstalledData);
            }
        }

        /// <summary>
        /// Only the overall result is passed on; the array of printer references that failed
        /// removal is not exposed to subscribers.
        /// </summary>
        private void printerConfigAgent_removedPrinterWorkCompleted(
            object sender, bool result, long[] failedPrinterRefs)
        {
            if (removeInstalledPrinterWorkCompletedEvent != null)
            {
                removeInstalledPrinterWorkCompletedEvent(sender, result);
            }
        }

        /// <summary>
        /// Connection failures are passed on with the agent's message unchanged.
        /// </summary>
        private void printerConfigAgent_connectionFailedEvent(
            object sender, string message)
        {
            if (connectionFailedEvent != null)
            {
                connectionFailedEvent(sender, message);
            }
        }
        
        #endregion
    }
}
