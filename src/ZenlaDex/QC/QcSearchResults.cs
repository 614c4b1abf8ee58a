/*
 * Shows QC search results in a single-select worklist hosted on a fill-docked panel, and exposes
 * the selected row as a PacsStudy. The constructor builds the worklist definition from the default
 * QC columns, configures the worklist and initialises it before the panel is added to this
 * control. Results come either from a query (SearchRis with a broker and the Redi worklist type,
 * SearchPacs with no broker and the Local type) or from NewStudy, which loads one study directly
 * and selects it. ClearResults empties the list, ShutDown shuts the worklist down, and Dispose
 * releases the component container.
 */
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.WorkList;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.QC
{
    /// <summary>
    /// <para>
    /// The search results worklist.
    /// </para>
    /// </summary>
    public class QcResultsWorkList : WorkListContentController
    {
        #region Constructor

        /// <summary>
        /// Constructs a new instance of <see cref="QcResultsWorkList"/>.
        /// </summary>
        public QcResultsWorkList()
            : base()
        {
        }

        #endregion
    }

    /// <summary>
    /// Displays the results of the LSD (patients / studies) search
    /// </summary>
    public class QcSearchResults : BaseQCControl
    {
        #region Member Variables
        private Container components;

        /// <summary>
        /// The result worklist panel.
        /// </summary>
        private readonly Panel resultsWorklistPanel;

        /// <summary>
        /// The result worklist.
        /// </summary>
        protected QcResultsWorkList resultsWorklist;

        /// <summary>
        /// List of columns.
        /// </summary>
        private readonly ArrayList qcResultsWorklistColumns;

        #endregion

        #region Public Properties

        /// <summary>
        /// Static, so one value is shared by every instance of this control.
        /// </summary>
        public static string UserDn { get; set; }

        /// <summary>
        /// The selected source study.
        /// </summary>
        public PacsStudy SelectedStudy
        {
            get
            {
                // Returns null when there is no worklist, no selection, or the first selected item
                // is not a PacsStudy.
                if ( resultsWorklist != null )
                {
                    List<IWorkListItem> selectedItems = resultsWorklist.SelectedWorkListItems;

                    // SingleSelect is set in the constructor, so the first selected item is the
                    // only one; the 'as' cast gives null for an item of another type.
                    if ( selectedItems != null && selectedItems.Count > 0 )
                    {
                        PacsStudy _study = selectedItems[0] as PacsStudy;
                        return _study;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of <see cref="QcSearchResults"/>, intializing this object.
        /// </summary>
        public QcSearchResults()
        {
            InitializeComponent();
            BackColor = GuiColors.WorklistLightBackground;
            // The same column list is kept in the field and handed to the worklist definition
            // below.
            qcResultsWorklistColumns = FixupController.DefaultQcColumns();

            resultsWorklistPanel = new Panel {Dock = DockStyle.Fill, Font = GuiFonts.NormalRegular( this )};
            WorkListMetaData definition = new WorkListMetaData {
                WorkListName = "QCResults", 
                WorkListType = WorkListTypes.QcSearchResults, 
                ListRef = 0, 
                WorkListCaption = "", 
                ActiveSort = false, 
                WorkListColumns = qcResultsWorklistColumns
            };
            // Resizing is allowed but column customisation, sorting and the context menu are off.
            // Handing over the panel as ComponentContainer places the worklist inside it.
            resultsWorklist = new QcResultsWorkList {
                AllowColumnResize = true, 
                AllowColumnCustomize = false, 
                AllowSorting = AllowSortingEnum.None,
                ComponentContainer = resultsWorklistPanel, 
                DisableSelect = false, 
                ShowContextMenu = false, 
                SingleSelect = true, 
                WorkListControllerType = WorkListControllerTypes.QC,
                WorkListDefinition = definition
            };
            // Initialize runs only after every property, including the definition and container,
            // has been set; the panel is added to this control afterwards.
            resultsWorklist.Initialize();

            Controls.Add( resultsWorklistPanel );
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public override void ShutDown()
        {
            resultsWorklist.ShutDown();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null ) {components.Dispose();}
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        public void SearchRis( string constraint, string[] columns, GlobalAeId broker )
        {
            // The RIS search passes the broker and WorkListTypes.Redi; SearchPacs makes the same
            // call with a null broker and WorkListTypes.Local.
            resultsWorklist.DoQuery( constraint, columns, broker, true, true, true, null, WorkListTypes.Redi );
        }
        public void SearchPacs( string constraint, string[] columns )
        {
            resultsWorklist.DoQuery( constraint, columns, null, true, true, true, null, WorkListTypes.Local );
        }

        /// <summary>
        /// Sets the selected item in the results worklist.
        /// </summary>
        /// <param name="study">The study to show and select.</param>
        public void NewStudy( PacsStudy study )
        {
            // The no-results label is hidden and the contents are replaced by this one study,
            // which is then selected so that SelectedStudy returns it.
            resultsWorklist.ShowNoResultsLabel = false;
            resultsWorklist.SetWorkListManually( study );
            resultsWorklist.SelectAll();
        }

        /// <summary>
        /// Clears the worklist.
        /// </summary>
        public void ClearResults()
        {
            resultsWorklist.RemoveAllItems();
        }

    }
}
