/*
 * Connects a message-editing model to its dialog view. Initialize builds both objects and
 * subscribes to their events, and each view request (new message, select, save, delete, insert
 * link) is passed to the model through a shared ThrowableCallWrapper, with results pushed back
 * into the view. When the model raises DataLoaded, the message names are fetched and handed to the
 * view. The new-message and link dialogs are created for each request, shown modally over the main
 * editor and disposed when they close. Initialize must run before ShowView, LoadData or ShutDown,
 * because the model and view fields stay null until then.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
namespace ZenlaDex.AtAGlance.Config
{
    public class AtAGlanceConfigController: BaseController
    {
        #region Public Methods

        public AtAGlanceConfigController()
        {
        }

        /// <summary>
        /// Makes the model and the editor's view and joins their events to this controller.
        /// </summary>
        public override bool Initialize()
        {
            model = new AtAGlanceConfigModel();
            callWrapper.WrapCall(new DelegateModelInitialize(model.Initialize));
            model.DataLoaded += new AtAGlanceConfigModel.DataLoadedDelegate(OnModelDataLoaded);

            view = new AtAGlanceConfigView();
            callWrapper.WrapCall(new DelegateViewInitialize(view.Initialize));
            view.NewMessageRequested += new AtAGlanceConfigView.NewMessageRequestedDelegate(OnNewMessageRequested);
            view.MessageRequested += new AtAGlanceConfigView.MessageRequestedDelegate(OnMessageRequested);
            view.SaveRequested += new AtAGlanceConfigView.SaveRequestedDelegate(OnViewSaveRequested);
            view.DeleteRequested += new AtAGlanceConfigView.DeleteRequestedDelegate(OnViewDeleteRequested);
            view.LinkRequested += new EventHandler(OnViewLinkRequested);
            // The result reflects base.Initialize only; the results of the wrapped model and view
            // Initialize calls are not inspected.
            return base.Initialize();
        }

        public override void ShutDown()
        {
            // Each -= builds a new delegate for the same method on this instance, and delegate
            // equality matches it to the one added in Initialize, so the handler is removed.
            // Handlers come off before the view is shut down and disposed.
            model.DataLoaded -= new AtAGlanceConfigModel.DataLoadedDelegate(OnModelDataLoaded);
            view.NewMessageRequested -= new AtAGlanceConfigView.NewMessageRequestedDelegate(OnNewMessageRequested);
            view.MessageRequested -= new AtAGlanceConfigView.MessageRequestedDelegate(OnMessageRequested);
            view.SaveRequested -= new AtAGlanceConfigView.SaveRequestedDelegate(OnViewSaveRequested);
            view.DeleteRequested -= new AtAGlanceConfigView.DeleteRequestedDelegate(OnViewDeleteRequested);
            view.LinkRequested -= new EventHandler(OnViewLinkRequested);
            callWrapper.WrapCall(new DelegateViewShutDown(view.ShutDown));
            view.Dispose();
            base.ShutDown();
        }

        public Uri AdminServiceUrl
        {
            get { return adminServiceUrl; }
            set { adminServiceUrl = value; }
        }

        public void ShowView()
        {
            new ExceptionLogger(view);
            // ShowDialog is modal, so this returns only once the editor is closed.
            view.ShowDialog();
        }

        public void HideView()
        {
            view.Hide();
        }

        public void LoadData()
        {
            // The message list reaches the view only through the DataLoaded handler, not through
            // this call.
            callWrapper.WrapCall(
                new DelegateModelLoadData(model.LoadData));
        }

        #endregion

        #region Private Methods

        private void OnNewMessageRequested(object sender)
        {
            // This local view shadows the field; this.view is the main editor, which owns this
            // modal dialog, and the dialog is disposed once it closes.
            AtAGlanceConfigNewMessageView view =
                new AtAGlanceConfigNewMessageView();

            callWrapper.WrapCall(
                new DelegateViewInitialize(view.Initialize));

            // OnNewMessageCreated validates and adds the name while this dialog is still open.
            view.NewMessageCreated += new
                AtAGlanceConfigNewMessageView.NewMessageCreatedDelegate(
                OnNewMessageCreated);

            new ExceptionLogger(view);
            view.ShowDialog(this.view);
            view.Dispose();
        }

        private void OnNewMessageCreated(
            object sender,
            string messageName)
        {
            // Here too the local view is the new-message dialog that sent the event, and this.view
            // is the main editor; a sender of any other type is ignored.
            AtAGlanceConfigNewMessageView view =
                sender as AtAGlanceConfigNewMessageView;

            if (view != null)
            {
                // A duplicate name leaves the dialog open with a validation message, and nothing
                // is added.
                if (model.MessageNameExists(messageName))
                {
                    // Display failed validation
                    view.FailNameValidation(LR.GetString("LR_NAME_ALREADY_EXISTS"));
                }
                else if (callWrapper.WrapCall(
                    new DelegateModelAddMessage(model.AddMessage),
                    messageName) == ThrowableCallWrapperResult.Success)
                {
                    // The dialog closes only after AddMessage reports Success. The new message is
                    // then fetched and selected in the main editor, with the GetMessage result
                    // handed on through WrapCallReturnObject by the very next wrapped call, so no
                    // other wrapped call may go between the two.
                    view.Close();

                    callWrapper.WrapCall(
                        new DelegateModelGetMessage(model.GetMessage),
                        messageName);

                    callWrapper.WrapCall(
                        new DelegateViewSetCurrentMessage(
                        this.view.SetCurrentMessage),
                        callWrapper.WrapCallReturnObject);
                }
            }
        }

        private void OnMessageRequested(object sender, string messageName)
        {
            AtAGlanceConfigView view = sender as AtAGlanceConfigView;

            if (view != null)
            {
                // The view is updated only if GetMessage succeeded, and the found message is
                // passed on through WrapCallReturnObject.
                if (callWrapper.WrapCall(
                    new DelegateModelGetMessage(model.GetMessage),
                    messageName) == ThrowableCallWrapperResult.Success)
                {
                    callWrapper.WrapCall(
                        new DelegateViewSetCurrentMessage(view.SetCurrentMessage),
                        callWrapper.WrapCallReturnObject);
                }
            }
        }

        private void OnModelDataLoaded(object sender)
        {
            // The names list is passed to the view's LoadData through WrapCallReturnObject, so the
            // view is refilled on every DataLoaded event.
            callWrapper.WrapCall(
                new DelegateModelGetMessageNames(
                model.GetMessageNames));

            callWrapper.WrapCall(
                new DelegateViewLoadData(view.LoadData),
                callWrapper.WrapCallReturnObject);
        }

        private bool OnViewSaveRequested(object sender, AtAGlanceMessage message)
        {
            callWrapper.WrapCall(
                new DelegateModelSaveMessage(model.SaveMessage),
                message);

            // The value returned to the view's SaveRequested event is the wrapper's return object
            // from the SaveMessage call, unboxed as bool.
            return (bool)callWrapper.WrapCallReturnObject;
        }

        private void OnViewDeleteRequested(object sender, string messageName)
        {
            AtAGlanceConfigView view = sender as AtAGlanceConfigView;

            if (view != null)
            {
                // The editor is cleared only when the delete succeeded; otherwise it keeps showing
                // the message.
                if (callWrapper.WrapCall(
                    new DelegateModelDeleteMessage(model.DeleteMessage),
                    messageName) == ThrowableCallWrapperResult.Success)
                {
                    view.Clear();
                }
            }
        }

        private void OnViewLinkRequested(object sender, EventArgs e)
        {
            // A new link dialog is made for each request, owned by the main editor and disposed
            // after it closes; OnLinkSaved inserts any link it saves.
            AtAGlanceConfigLinkView view = new AtAGlanceConfigLinkView();
            view.LinkSaved += new AtAGlanceConfigLinkView.LinkSavedDelegate(OnLinkSaved);
            new ExceptionLogger(view);
            view.ShowDialog(this.view);
            view.Dispose();
        }

        private void OnLinkSaved(object sender, LinkEventArgs e)
        {
            // Here view is the field, so the link's Name and Location go to the main editor, not
            // to the dialog that raised the event.
            callWrapper.WrapCall(new
                DelegateViewInsertLink(view.InsertLink),
                e.Name,
                e.Location);
        }
        #endregion

        // Design by contract delegate signatures:
        private delegate bool DelegateModelAddMessage(string messageName);
        private delegate bool DelegateModelDeleteMessage(string messageName);
        private delegate AtAGlanceMessage DelegateModelGetMessage(string name);
        private delegate ArrayList DelegateModelGetMessageNames();
        private delegate bool DelegateModelInitialize();
        private delegate void DelegateModelLoadData();
        private delegate bool DelegateModelSaveMessage(AtAGlanceMessage message);
        private delegate bool DelegateViewInitialize();
        private delegate void DelegateViewInsertLink(
            string name,
            string location);
        private delegate void DelegateViewLoadData(ArrayList data);
        private delegate void DelegateViewSetCurrentMessage(AtAGlanceMessage message);
        private delegate void DelegateViewShutDown();

        #region Private Fields

        private AtAGlanceConfigView view;
        private AtAGlanceConfigModel model;
        private Uri adminServiceUrl;
        /// <summary>
        /// One wrapper serves every call in this controller, so a return object has to be read
        /// before the next wrapped call runs.
        /// </summary>
        private ThrowableCallWrapper callWrapper =
            new ThrowableCallWrapper();
        #endregion
    }
}
