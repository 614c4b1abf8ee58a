/*
 * Shows the user's saved favourite searches in a combo box and turns a selection into an action.
 * The combo always starts with a caption entry and ends with New..., plus Edit... once at least
 * one favourite is listed. Picking New asks the host for the current query through
 * OnGetQueryCriteria and saves it under a name. Picking Edit opens the edit dialog. Picking a
 * favourite raises OnSearchFavourite with its search type and XML criteria. The
 * savedFavouriteSearches list is the single store: the SavedFavouriteSearches setter and the edit
 * dialog both rebuild the combo from it, and combo entries are matched back to it by name.
 */
namespace ZenlaDex.AdvancedSearch
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using ZenlaDex.Client.Core.Data;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Framework;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.Pacs.Framework;
    using ZenlaDex.Xml.Serialization;
    using log4net;

    using ZenlaDex.Pacs.Data;

    using ZenlaDex.WorkListConstraints;

    public class FavouriteSearches : BaseComponentView
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.AdvancedSearch.AdvancedSearchView");
        private readonly IWorkListConfiguration workListConfiguration;

        private Container components;

        /// <summary>
        /// The combo is created after InitializeComponent and added to Controls. The Layout handler
        /// then keeps this control sized around it.
        /// </summary>
        public FavouriteSearches(IWorkListConfiguration workListConfiguration)
        {
            this.workListConfiguration = workListConfiguration;
            this.InitializeComponent();

            this.combo = new DynamicComboBox();
            this.combo.Name = "FavouriteSearchesCombo";
            this.combo.Width = 250;
            this.combo.BackColor = GuiColors.WorklistEditControlsBackColor;
            this.combo.ForeColor = GuiColors.WorklistEditControlsForeColor;
            this.combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combo.SelectedIndexChanged += new System.EventHandler(this.combo_SelectedIndexChanged);

            this.Controls.Add(this.combo);

            this.BackColor = GuiColors.WorklistDarkBackground;

            this.Layout += new LayoutEventHandler(this.FavouriteSearches_Layout);
        }

        public event GetQueryCriteria OnGetQueryCriteria;

        public event SearchFavourite OnSearchFavourite;

        /// <summary>
        /// Hands back the current query as XML through the out parameter. AddNewFavourite treats
        /// null or empty text as nothing to save.
        /// </summary>
        public delegate void GetQueryCriteria(object sender, out string queryCriteria);

        public delegate void SearchFavourite(SearchTypes searchType, string criteria);

        public WorkListTypes WorkListType { get; set; }

        private readonly DynamicComboBox combo;
        private EditFavouriteSearchDialog editFavouriteSearchDialog;
        private NewFavouriteSearchDialog newFavouriteSearchDialog;

        private List<SavedFavouriteSearch> savedFavouriteSearches = new List<SavedFavouriteSearch>();

        /// <summary>
        /// Setting the list rebuilds the combo at once, which also moves the selection back to the
        /// caption.
        /// </summary>
        public List<SavedFavouriteSearch> SavedFavouriteSearches
        {

            get
            {
                return this.savedFavouriteSearches;
            }

            set
            {
                this.savedFavouriteSearches = value;
                this.UpdateFavouriteComboBox();
            }
        }

        /// <summary>
        /// Rebuilds the entries as the caption at index 0, then favourite names sorted by name,
        /// then New..., then Edit... only when there are more than two entries, that is, at least
        /// one favourite. RIS favourites are left out unless RIS worklists are in use. Example:
        /// with no favourites the combo holds only the caption and New; with one favourite it holds
        /// the caption, the name, New and Edit.
        /// </summary>
        private void UpdateFavouriteComboBox()
        {
            this.combo.BeginUpdate();
            this.combo.Items.Clear();

            this.combo.Items.Add(LR.GetString("LR_FAVORITE_SEARCHES"));

            IEnumerable<string> favourites =
                   from item in this.savedFavouriteSearches
                   where item.SearchType != SearchTypes.Ris ||
                       this.workListConfiguration.UsingImpaxRisWorklists
                   orderby item.Name
                   select item.Name;

            // Calculate the max dropdown width
            int maxWidth = this.combo.Width;
            // The drop-down width starts at the combo's own width, so it is never narrower than
            // the combo and grows to the widest measured name.
            using (Graphics g = this.combo.CreateGraphics())
            {
                foreach (string item in favourites)
                {
                    int scrollBarWidth = 0;
                    // determine if a scroll bar will be shown
                    if (favourites.Count() + 3 > this.combo.MaxDropDownItems)
                    {
                        // The +3 counts the caption, New and Edit entries. For example, with
                        // MaxDropDownItems at 8, six favourites make nine entries, so the scroll
                        // bar width is added to each measured name.
                        scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
                    }

                    int itemWidth = (int)(g.MeasureString(item, this.combo.Font).Width + scrollBarWidth);
                    if (itemWidth > maxWidth)
                    {
                        maxWidth = itemWidth;
                    }
                    this.combo.Items.Add(item);
                }
            }

            this.combo.DropDownWidth = maxWidth;

            this.combo.Items.Add(LR.GetString("LR_NEW") + "...");

            if (this.combo.Items.Count > 2)
            {
                this.combo.Items.Add(LR.GetString("LR_EDIT") + "...");
            }

            // Items.Clear left no selection, so this raises SelectedIndexChanged, which reaches
            // SearchWithFavourite with the caption text. That raises a search only if a favourite
            // shares that text.
            this.combo.SelectedIndex = 0;
            this.combo.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            // Dropping the event handlers releases the references to subscribers once the control
            // is disposed.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                this.OnSearchFavourite = null;
                this.OnGetQueryCriteria = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Visual designer's method. Do not modify.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
        }
        #endregion

        void FavouriteSearches_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();
            // The control is sized to the combo plus two pixels each way, leaving a one-pixel
            // border of the background colour around it.
            this.Size = new Size(this.combo.Width + 2, this.combo.Height + 2);
            this.ResumeLayout();
        }

        public virtual void Reset()
        {
            this.combo.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs when New... is chosen. It gets the current query from the host, asks for a name and
        /// trims it. It then adds a favourite with the parsed QueryContentData unless an equal one
        /// already exists, in which case a warning is shown. Empty criteria, a cancelled dialog or
        /// a blank name add nothing.
        /// </summary>
        private void AddNewFavourite()
        {
            string queryCriteria = null;

            if (this.OnGetQueryCriteria != null)
            {
                this.OnGetQueryCriteria(this, out queryCriteria);
            }

            if (!string.IsNullOrEmpty(queryCriteria))
            {
                // The field stays set while the modal dialog is open, so a nested call from combo
                // events during that time does not open a second dialog.
                if (this.newFavouriteSearchDialog == null)
                {
                    this.newFavouriteSearchDialog = new NewFavouriteSearchDialog();
                    DialogResult result = this.newFavouriteSearchDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        string favouriteName = this.newFavouriteSearchDialog.FavouriteName;
                        if (favouriteName != null)
                        {
                            favouriteName = favouriteName.Trim();
                            if (favouriteName.Length > 0)
                            {
                                SavedFavouriteSearch savedFavourite = new SavedFavouriteSearch { Name = favouriteName };
                                try
                                {
                                    // A parse failure is only logged, and the favourite goes on
                                    // with QueryContentData left unset.
                                    savedFavourite.QueryContentData = SerializationHelper.FromXml(typeof(QueryContentData), queryCriteria) as QueryContentData;
                                }
                                catch (Exception ex)
                                {
                                    log.Error("AddNewFavourite(): Error deserializing saved favourite searches", ex);
                                }

                                bool nameExists = false;
                                foreach (var item in this.savedFavouriteSearches)
                                {
                                    // Equality is decided by SavedFavouriteSearch.Equals, and the
                                    // first match stops the scan.
                                    if (item.Equals(savedFavourite))
                                    {
                                        nameExists = true;
                                        break;
                                    }
                                }

                                if (!nameExists)
                                {
                                    // The search type comes from the current worklist type, so
                                    // SearchWithFavourite can later raise the search for the right
                                    // list.
                                    savedFavourite.SearchType = Utilities.GetSearchType(this.WorkListType);
                                    var list = this.savedFavouriteSearches;
                                    list.Add(savedFavourite);
                                    // Assigning the same list back through the property rebuilds
                                    // and re-sorts the combo.
                                    this.SavedFavouriteSearches = list;

                                    // Selecting the new entry raises SelectedIndexChanged, which
                                    // runs the new favourite straight away through
                                    // SearchWithFavourite.
                                    for (int x = 0; x < this.combo.Items.Count; x++)
                                    {
                                        string name = this.combo.Items[x] as string;
                                        if (name != null && name == savedFavourite.Name)
                                        {
                                            this.combo.SelectedIndex = x;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    GenericDialog.Show(this,
                                        LanguageResources.LR.GetString("LR_FAVORITE_SEARCH_NAME_EXISTS"),
                                        LR.GetString("LR_FAVORITE_SEARCH_NAME"),
                                        GenericDialog.GenericDialogButtons.OK,
                                        MessageBoxIcon.Warning);
                                }

                            }
                        }
                    }
                    else
                    {
                        this.combo.SelectedIndex = 0;
                    }

                    this.newFavouriteSearchDialog.Dispose();
                    this.newFavouriteSearchDialog = null;
                }
            }

            // If the combo still shows New... here, moving back to the caption lets the user pick
            // New again, because reselecting the current entry raises no change event.
            if (this.combo.SelectedItem as string == LR.GetString("LR_NEW") + "...")
            {
                this.combo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Opens the edit dialog on the same list instance, so deletions reported through
        /// OnDeleteFavouriteSearch act on this control's list. The combo is rebuilt after the
        /// dialog closes.
        /// </summary>
        private void EditFavourites()
        {
            if (this.editFavouriteSearchDialog == null)
            {
                this.editFavouriteSearchDialog =
                    new EditFavouriteSearchDialog { SavedFavouriteSearches = this.savedFavouriteSearches };

                this.editFavouriteSearchDialog.OnDeleteFavouriteSearch += editFavouriteSearchDialog_OnDeleteFavouriteSearch;

                this.editFavouriteSearchDialog.ShowDialog();
                this.editFavouriteSearchDialog.Dispose();
                this.editFavouriteSearchDialog = null;

                this.UpdateFavouriteComboBox();
            }
        }

        /// <summary>
        /// Finds the first favourite whose name equals the selected text and raises
        /// OnSearchFavourite with its search type and criteria serialized to XML. The caption, a
        /// name with no match, or a missing subscriber raises nothing. Serialization errors are
        /// logged instead.
        /// </summary>
        private void SearchWithFavourite()
        {
            string favouriteName = this.combo.SelectedItem as string;
            if (favouriteName == null)
            {
                return;
            }

            SavedFavouriteSearch savedFavourite = null;
            foreach (var item in this.savedFavouriteSearches)
            {
                if (favouriteName == item.Name)
                {
                    savedFavourite = item;
                    break;
                }
            }

            if (savedFavourite != null && this.OnSearchFavourite != null)
            {
                try
                {
                    this.OnSearchFavourite(savedFavourite.SearchType, SerializationHelper.ToXml(savedFavourite.QueryContentData));
                }
                catch (Exception ex)
                {
                    log.Error("SearchWithFavourite(): Error serializing saved favourite searches", ex);
                }
            }
        }

        /// <summary>
        /// Dispatches on the selected text, compared against the localized New... and Edit...
        /// labels. Anything else, including the caption, is treated as a favourite name.
        /// </summary>
        private void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.combo.SelectedItem as string == LR.GetString("LR_NEW") + "...")
            {
                this.AddNewFavourite();
                return;
            }

            if (this.combo.SelectedItem as string == LR.GetString("LR_EDIT") + "...")
            {
                this.EditFavourites();
                return;
            }

            this.SearchWithFavourite();
        }

        /// <summary>
        /// Removes the first favourite with the given name from the list and its entry from the
        /// combo. A null or unknown name changes nothing.
        /// </summary>
        private void editFavouriteSearchDialog_OnDeleteFavouriteSearch(object sender, string favourite)
        {
            if (favourite == null)
            {
                return;
            }

            SavedFavouriteSearch itemToRemove = null;
            foreach (var item in this.savedFavouriteSearches)
            {
                if (favourite == item.Name)
                {
                    itemToRemove = item;
                    break;
                }
            }
            if (itemToRemove != null)
            {
                this.savedFavouriteSearches.Remove(itemToRemove);
                this.combo.Items.Remove(favourite);
            }
        }
    }
}
