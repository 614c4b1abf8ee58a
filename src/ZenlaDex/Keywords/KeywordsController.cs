/*
 * Runs the keywords dialog. Initialize gathers user keywords from user preferences, system
 * keywords from KeywordsService and the study's current keywords, then hands a view copies of
 * these lists and wires its four events. The handlers save user keywords to preferences, diff
 * system keywords and save the changes through KeywordsModel, store or associate the chosen
 * keywords, and close the dialog through CloseDialogEvent. Gsid and ComponentContainer, and
 * optionally StudyInfoObj, must be set before Initialize. ShutDown disposes the view and drops the
 * lists.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using log4net;

namespace ZenlaDex.Keywords
{
    public class KeywordsController : BaseController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KeywordsController));

        private ArrayList userKeywords = new ArrayList();
        private ArrayList systemKeywords = new ArrayList();
        private ArrayList selectedKeywords = new ArrayList();
        public delegate void CloseDialogHandler(DialogResult result);
        private CloseDialogHandler closeDialog;

        private KeywordsView keywordsView;
        private KeywordsModel keywordsModel;

        public Control ComponentContainer {  get; set;  }
        public GlobalStudyId Gsid { get; set;  }
        /// <summary>
        /// Returns a new array on each read, so callers cannot change the controller's list. After
        /// the dialog closes with OK, it holds the keywords the user chose.
        /// </summary>
        public string[] SelectedKeywords { 
            get
            {
                string[] myArray = new string[selectedKeywords.Count];
                selectedKeywords.CopyTo(myArray);
                return myArray;
            } 
            set 
            { 
                selectedKeywords = new ArrayList(value);
            } 
        }
        public StudyInfo StudyInfoObj {  get; set; }
        /// <summary>
        /// When true, chosen keywords are only kept in SelectedKeywords and are not written to the
        /// study.
        /// </summary>
        public bool InvokedByTextArea { get; set; }

        public event CloseDialogHandler CloseDialogEvent 
        { 
            add { closeDialog += value; } 
            remove { closeDialog -= value; } 
        }

        public override bool Initialize()
        {
            // The model and the view are built only on the first Initialize. Later calls reload
            // fresh lists into the existing view.
            if (keywordsModel == null)
            {
                keywordsModel = new KeywordsModel { StudyUid = Gsid.StudyUid };
            }   
         
            userKeywords = GetUserKeywords();
            systemKeywords = KeywordsService.Instance.GetSystemKeywords();

            // Keywords come from StudyInfoObj when one is given, or else from the model when the
            // study uid is non-empty. Otherwise selectedKeywords keeps its earlier value, either
            // what the SelectedKeywords setter stored or an empty list.
            if (StudyInfoObj != null)
            {
                if (StudyInfoObj.Keywords != null)
                    selectedKeywords = new ArrayList(StudyInfoObj.Keywords);
                else
                    selectedKeywords = new ArrayList();
                keywordsModel.StudyInfoObj = StudyInfoObj;
            }
            else if (Gsid.StudyUid.Length > 0)
            {
                selectedKeywords = GetSelectedKeywords();
            }

            if (keywordsView == null)
            {
                keywordsView = new KeywordsView { Parent = ComponentContainer };
                keywordsView.SaveUserKeywordsEvent += keywordsView_SaveUserKeywords;
                keywordsView.SaveSystemKeywordsEvent += keywordsView_SaveSystemKeywords;
                keywordsView.AssociateKeywordsToStudyEvent += keywordsView_AssociateKeywordsToStudy;
                keywordsView.OperationCancelledEvent += keywordsView_OperationCancelled;

                // Permissions are read once, when the view is created. The associate right is
                // checked against this particular study.
                keywordsView.CanManageSystemKeywords = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.KEYWORDS.SYSTEM");
                keywordsView.CanEditKeywords         = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.KEYWORDS.EDIT");
                keywordsView.CanAssociateKeywords    = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.KEYWORDS.ASSOCIATE", Gsid);

                keywordsView.Initialize();
            }

            // Shallow clones, so edits made in the view do not touch the controller's lists until
            // a save handler updates them.
            keywordsView.UserKeywords = userKeywords.Clone() as ArrayList;
            keywordsView.SystemKeywords = systemKeywords.Clone() as ArrayList;
            keywordsView.SelectedKeywords = selectedKeywords.Clone() as ArrayList;

            keywordsView.LoadKeywords();
            return true;
        }

        public override void ShutDown()
        {
            closeDialog = null;

            if (keywordsView != null)
            {
                keywordsView.Dispose();
                keywordsView = null;
            }

            keywordsModel = null;
            userKeywords = null;
            systemKeywords = null;
            selectedKeywords = null;
            closeDialog = null;
        }

        /// <summary>
        /// A missing preference entry gives an empty list.
        /// </summary>
        private static ArrayList GetUserKeywords()
        {
            var kw = UserPreferences.GetArray("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsList", false);
            return kw ?? new ArrayList();
        }

        private ArrayList GetSelectedKeywords()
        {
            var result = new ArrayList();

            if (keywordsModel != null)
            {
                result = keywordsModel.GetSelectedKeywords();
            }
            return result;
        }

        private static void keywordsView_SaveUserKeywords(ArrayList keywordsList)
        {
            log.Debug("keywordsView_SaveUserKeywords(): saving user keywords to UserPreferences");
            UserPreferences.Set("zenlaDex-PreferencesImpaxUserKeywords", "UserKeywordsList", keywordsList, false);
        }

        /// <summary>
        /// Diffs the edited list against systemKeywords, updates systemKeywords in place and sends
        /// only the differences to the model. Example: with system [a, b] and edited [b, c], c is
        /// added, giving [a, b, c], and then a is removed, giving [b, c]. A keyword repeated in the
        /// edited list is added only once, because the first copy is already in systemKeywords when
        /// the second is checked.
        /// </summary>
        private void keywordsView_SaveSystemKeywords(ArrayList keywordsList)
        {
            var addKw = new ArrayList();    // keywords (resulting from the user's actions) to be added
            var removeKw = new ArrayList(); // keywords (resulting from the user's actions) to be removed
            bool isInLst = false;   // flag used in search loops

            // Find keywords to be added to and remain in the system keyword list.
            foreach (string itm in keywordsList)
            {
                foreach (string sysKw in systemKeywords)
                {
                    if (itm == sysKw) { isInLst = true; break; }
                }
                if (!isInLst) { addKw.Add(itm); systemKeywords.Add(itm); }
                isInLst = false;
            }
            // Find keywords to be removed from the system keyword list.
            // NOTE: Looping in reverse! Otherwise errors would occur when removing elements from the collection being iterated over.
            for (int i = systemKeywords.Count - 1; i >= 0; i--)
            {
                string sysKw = (string) systemKeywords[i];
                foreach (string itm in keywordsList)
                {
                    if (sysKw == itm) { isInLst = true; break; }
                }
                if (!isInLst) { removeKw.Add(sysKw); systemKeywords.RemoveAt(i); }
                isInLst = false;
            }
            // Save system keywords via the model component
            if (keywordsModel != null)
            {
                if (addKw.Count > 0) keywordsModel.AddSystemKeywords(addKw);
                if (removeKw.Count > 0) keywordsModel.DeleteSystemKeywords(removeKw);
            }
        }

        /// <summary>
        /// Records the choice first, so SelectedKeywords reflects it even when the study is not
        /// updated, as happens for a text-area call.
        /// </summary>
        private void keywordsView_AssociateKeywordsToStudy(ArrayList keywordsToAssociate)
        {
            selectedKeywords = new ArrayList(keywordsToAssociate);
            if (keywordsModel != null && !InvokedByTextArea)
            {
                try
                {
                    keywordsModel.AssociateKeywordsToStudy(keywordsToAssociate);
                }
                catch (System.Exception)
                {
                    // Logged by the model; the dialog stays open with the user's choice.
                    return;
                }
            }
            if (closeDialog != null) closeDialog(DialogResult.OK);
        }

        /// <summary>
        /// Closing with Cancel leaves selectedKeywords unchanged.
        /// </summary>
        private void keywordsView_OperationCancelled(object sender)
        {
            if (closeDialog != null) closeDialog(DialogResult.Cancel);
        }
    }
}
