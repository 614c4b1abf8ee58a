using System;
using System.Collections;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Framework.Services;
using impax_client_framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Discloses an MVC/MVP implementation of a controller for the Edit Enumerated Values form.
    /// </summary>
    public class EditEnumeratedValuesController : BaseController
    {
        /// <summary>
        /// The model holds the edited attribute values; the view reads it and raises events that
        /// the handlers below turn into model calls.
        /// </summary>
        private EditEnumeratedValuesModel model;
        private EditEnumeratedValuesView view;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditEnumeratedValuesController"/> class.
        /// </summary>
        /// <param name="currentAttribute">The currently selected attribute in the query panel.</param>
        public EditEnumeratedValuesController(EnumeratedValueAttribute currentAttribute)
            : this(ApplicationConfiguration.Current.CachedEnumeratedValues,
            EnumeratedValueAttribute.EditableValueAttributes, currentAttribute)
        {
            // fast path - default construction for the main GUI's use.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditEnumeratedValuesController"/> class.
        /// </summary>
        /// <param name="enumValDataSet">The enumeration val data set.</param>
        /// <param name="availableAttributes">The available attributes.</param>
        /// <param name="currentAttribute">The current attribute.</param>
        /// <remarks>This version supports testing less complex than the ApplicationConfiguration singleton</remarks>
        public EditEnumeratedValuesController(EnumeratedValuesData enumValDataSet, ArrayList availableAttributes,
            EnumeratedValueAttribute currentAttribute)
        {
            // The model is built first because the view is constructed over it.
            this.model = new EditEnumeratedValuesModel(enumValDataSet, availableAttributes, currentAttribute);
            this.view = new EditEnumeratedValuesView(this.model);
        }

        #region Controller Members

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // Saving is tied to the view's Closed event, so every change made in the dialog is
            // sent in one batch when it closes.
            view.Closed += view_Closed;

            view.SelectedAttributeIndexChangedEvent += view_SelectedAttributeIndexChanged;

            view.RemoveFlatButtonClickedEvent += view_FlatRemoveButtonClicked;
            view.RemoveGroupButtonClickedEvent += view_GroupRemoveButtonClicked;

            view.AddFlatValueEvent += view_AddFlatValue;
            view.ChangeFlatValueEvent += view_ChangeFlatValue;

            view.AddGroupValueEvent += view_AddGroupValue;
            view.ChangeGroupValueEvent += view_ChangeGroupValue;

            view.AddItemToGroupEvent += view_AddItemToGroup;
            view.RemoveItemFromGroupEvent += view_RemoveItemFromGroup;

            // Handlers are attached before the view initializes, so events raised during its setup
            // still reach the model.
            view.Initialize();
            
            return true;
        }

        /// <summary>
        /// Shuts down this instance.
        /// </summary>
        public override void ShutDown()
        {
            // Each subscription made in Initialize is removed here; a handler left attached would
            // keep this controller reachable from the view.
            view.Closed -= view_Closed;

            view.SelectedAttributeIndexChangedEvent -= view_SelectedAttributeIndexChanged;

            view.RemoveFlatButtonClickedEvent -= view_FlatRemoveButtonClicked;
            view.RemoveGroupButtonClickedEvent -= view_GroupRemoveButtonClicked;

            view.AddFlatValueEvent -= view_AddFlatValue;
            view.ChangeFlatValueEvent -= view_ChangeFlatValue;

            view.AddGroupValueEvent -= view_AddGroupValue;
            view.ChangeGroupValueEvent -= view_ChangeGroupValue;

            view.AddItemToGroupEvent -= view_AddItemToGroup;
            view.RemoveItemFromGroupEvent -= view_RemoveItemFromGroup;

            // Handlers are detached before the view is disposed, so closing during disposal does
            // not start another save.
            view.ShutDown();
            view.Dispose();

            // The model is shut down after the view, which still reads the model until its own
            // shutdown.
            model.ShutDown();

            base.ShutDown();
        }

        /// <summary>
        /// Shows the dialog modally.
        /// </summary>
        /// <param name="owner">The modal owner.</param>
        public void ShowDialogue(IWin32Window owner)
        {
            // TopMost keeps the editor above other top-level windows while it is modal.
            view.TopMost = true;
            // This call blocks until the dialog closes, which is after view_Closed has run the
            // save.
            view.ShowDialog(owner);
        }

        #endregion

        #region Interaction event handlers

        /// <summary>
        /// Handles the SelectedAttributeIndexChanged event of the view object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void view_SelectedAttributeIndexChanged(object sender, EventArgs e)
        {
            // Switching attribute only changes what the model exposes; edits made to the previous
            // attribute stay in the model until closing.
            model.CurrentAttribute = view.SelectedAttribute;
        }

        /// <summary>
        /// Handles the FlatRemoveButtonClicked event of the view object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void view_FlatRemoveButtonClicked(object sender, EventArgs e)
        {
            // The whole current selection goes to the model; an empty selection is passed on as it
            // is.
            model.RemoveFlatValues(view.SelectedFlatValues);
        }

        /// <summary>
        /// Handles the GroupRemoveButtonClicked event of the view object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void view_GroupRemoveButtonClicked(object sender, EventArgs e)
        {
            model.RemoveGroupValues(view.SelectedGroupValues);
        }

        /// <summary>
        /// Handles the AddFlatValue event of the view.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void view_AddFlatValue(FavouriteItemValue newValue)
        {
            model.AddFlatValue(newValue);
        }

        /// <summary>
        /// Handles the ChangeFlatValue event of the view.
        /// </summary>
        /// <param name="valToChange">The val to change.</param>
        /// <param name="newValue">The new value.</param>
        private void view_ChangeFlatValue(FavouriteItemValue valToChange, FavouriteItemValue newValue)
        {
            model.ChangeFlatValue(valToChange, newValue);
        }

        /// <summary>
        /// Handles the AddGroupValue event of the view.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void view_AddGroupValue(GroupedFavouriteItemValue newValue)
        {
            model.AddGroupValue(newValue);
        }

        /// <summary>
        /// Handles the ChangeGroupValue event of the view.
        /// </summary>
        /// <param name="valToChange">The val to change.</param>
        /// <param name="newValue">The new value.</param>
        private void view_ChangeGroupValue(GroupedFavouriteItemValue valToChange, GroupedFavouriteItemValue newValue)
        {
            model.ChangeGroupValue(valToChange, newValue);
        }

        /// <summary>
        /// Handles the AddItemToGroup event of the view.
        /// </summary>
        /// <param name="groupVal">The group val.</param>
        /// <param name="val">The val.</param>
        private void view_AddItemToGroup(GroupedFavouriteItemValue groupVal, IFavouriteItemValue val)
        {
            model.AddItemToGroup(groupVal, val);
        }

        /// <summary>
        /// Handles the RemoveItemFromGroup event of the view.
        /// </summary>
        /// <param name="groupVal">The group val.</param>
        /// <param name="val">The val.</param>
        private void view_RemoveItemFromGroup(GroupedFavouriteItemValue groupVal, IFavouriteItemValue val)
        {
            model.RemoveItemFromGroup(groupVal, val);
        }

        #endregion

        /// <summary>
        /// Handles the Closed event of the view.
        /// </summary>
        private void view_Closed(object sender, EventArgs e)
        {
            // Use the AdminConfigService.  
            AdminConfigService remoteService = new AdminConfigService();
            // The service address comes from configuration by name on every close, so a changed
            // endpoint takes effect on the next save.
            remoteService.Url = ApplicationConfiguration.GetServiceUri("EnumeratedValuesWebService").ToString();

            // A save is attempted on every close, including when nothing was edited; a failure
            // here propagates out of the Closed handler.
            EnumeratedAttributesSaver saver = new EnumeratedAttributesSaver(remoteService, StaticDataCache.Instance, ApplicationConfiguration.Current);
            saver.SaveEnumeratedValuesData();
        }
    }
}
