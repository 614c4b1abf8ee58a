/*
 * Provides a WinForms panel for the general preference area that fills its parent and can be
 * hosted as XPander content. Its two events keep their handler lists with lock-free
 * compare-and-swap loops, so handlers added or removed from different threads are not lost.
 * Initialize and ShutDown pass through to the base tab view, logging a failed initialize and
 * handing shutdown exceptions to the shared config-area handler. The XPander members report a
 * height range of 0 to 10000 and request no captions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;

using XPanderResizeRequestEventArgs = Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventArgs;
using XPanderResizeRequestEventHandler = Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.ResizeRequestEventHandler;
using XPanderXPanderCaptionRequestEventHandler = Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XpanderCaptionRequestEventHandler;
using XPanderXpanderCaptionRequestEventArgs = Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XpanderCaptionRequestEventArgs;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for PreferenceConfigGeneralAreaView.
    /// </summary>
	internal class PreferenceConfigGeneralAreaView : BaseConfigDetailsTabView, Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.IXPanderContent
    {
        private System.ComponentModel.Container components = null;
        private XPanderResizeRequestEventHandler resizeRequest;

        public event XPanderResizeRequestEventHandler ResizeRequest 
        {
            add 
            {
                // Reads the current handler list, builds a combined copy, and stores it only if
                // the field still holds the list that was read. If another thread changed it in
                // between, CompareExchange returns that newer list and the loop retries from it.
                XPanderResizeRequestEventHandler xPanderResizeRequestEventHandler = resizeRequest;
                XPanderResizeRequestEventHandler value2;
                do
                {
                    value2 = xPanderResizeRequestEventHandler;
                    // Delegate.Combine returns a new delegate and leaves value2 as it was, so a
                    // failed exchange just discards value3.
                    XPanderResizeRequestEventHandler value3 = (XPanderResizeRequestEventHandler)Delegate.Combine(value2, value);
                    xPanderResizeRequestEventHandler = Interlocked.CompareExchange(ref resizeRequest, value3, value2);
                }
                while (xPanderResizeRequestEventHandler != value2);
            }
            remove 
            {
                // Uses the same retry loop with Delegate.Remove. Removing a handler that is not
                // subscribed leaves the list unchanged, and removing the last one leaves the field
                // null.
                XPanderResizeRequestEventHandler xPanderResizeRequestEventHandler = resizeRequest;
                XPanderResizeRequestEventHandler value2;
                do
                {
                    value2 = xPanderResizeRequestEventHandler;
                    XPanderResizeRequestEventHandler value3 = (XPanderResizeRequestEventHandler)Delegate.Remove(value2, value);
                    xPanderResizeRequestEventHandler = Interlocked.CompareExchange(ref resizeRequest, value3, value2);
                }
                while (xPanderResizeRequestEventHandler != value2);
            }
        }

        private XPanderXPanderCaptionRequestEventHandler xpanderCaptionRequest;

        /// <summary>
        /// Caption request handlers use the same lock-free add and remove pattern as ResizeRequest.
        /// </summary>
        public event XPanderXPanderCaptionRequestEventHandler XpanderCaptionRequest {
            add {
                XPanderXPanderCaptionRequestEventHandler xPanderXPanderCaptionRequestEventHandler = xpanderCaptionRequest;
                XPanderXPanderCaptionRequestEventHandler value2;
                do
                {
                    value2 = xPanderXPanderCaptionRequestEventHandler;
                    XPanderXPanderCaptionRequestEventHandler value3 = (XPanderXPanderCaptionRequestEventHandler)Delegate.Combine(value2, value);
                    xPanderXPanderCaptionRequestEventHandler = Interlocked.CompareExchange(ref xpanderCaptionRequest, value3, value2);
                }
                while (xPanderXPanderCaptionRequestEventHandler != value2);
            }
            remove {
                XPanderXPanderCaptionRequestEventHandler xPanderXPanderCaptionRequestEventHandler = xpanderCaptionRequest;
                XPanderXPanderCaptionRequestEventHandler value2;
                do
                {
                    value2 = xPanderXPanderCaptionRequestEventHandler;
                    XPanderXPanderCaptionRequestEventHandler value3 = (XPanderXPanderCaptionRequestEventHandler)Delegate.Remove(value2, value);
                    xPanderXPanderCaptionRequestEventHandler = Interlocked.CompareExchange(ref xpanderCaptionRequest, value3, value2);
                }
                while (xPanderXPanderCaptionRequestEventHandler != value2);
            }
        }

        private static readonly  log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		public PreferenceConfigGeneralAreaView() {
            InitializeComponent();
            // Layout is suspended around the Dock change. ResumeLayout(false) then resumes without
            // forcing an immediate layout pass.
            SuspendLayout();
            Dock = DockStyle.Fill;
			ResumeLayout(false);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
            // components stays null unless something assigns it, so it is checked before
            // disposing. base.Dispose runs either way.
            if ((disposing) && components != null) {
                components.Dispose();
            }
			base.Dispose(disposing);
		}
        private void InitializeComponent() {
            Name = "PreferenceConfigGeneralAreaView";
            Size = new System.Drawing.Size(512, 368);
        }

        public override bool Initialize() {
            // A false result from the base initialization is logged and passed on. This view adds
            // no setup of its own.
            if(!base.Initialize()) {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }
            return true;
        }

		 public override void ShutDown() {
            try {
				// Exceptions raised during shutdown are not rethrown here. They go to
				// ConfigAreaHelper instead.
				base.ShutDown();              
            } catch (Exception e) {
                ConfigAreaHelper.HandleShutDownException(e);
            }
         }

        #region IXpanderContent members

        /// <summary>
        /// The host may size this content anywhere between MinHeight 0 and MaxHeight 10000.
        /// </summary>
        public int MaxHeight => 10000;

        public int MinHeight => 0;

        public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
        {
            // Every flag is false, so neither a main nor a sub caption is requested. The empty
            // strings only satisfy the out parameters.
            mainCaptionRequested = false;
            mainCaption = "";
            subCaptionRequested = false;
            subCaption = "";
        }
  

        #endregion //IXpanderContent members
    }
}
