/*
 * Shows a scrolling panel of configuration elements for data bindings, grouped under optional
 * caption elements, and keeps one selected element in step with a layout view. InitialiseData
 * builds the elements, then UpdateControlDataBindingInfo links each data element to the control
 * IDs whose binding string matches its own. ControlManipulatedInView and SetSelection carry
 * selection from the layout into the list, while events raised by data elements come back through
 * OnViewConfigElementManipulated and are raised again by this box. RemoveAllDataItemControls
 * unhooks, clears and disposes the elements before each rebuild and on dispose.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

#endregion 

namespace ZenlaDex.TextArea.ViewConfiguration
{
	public class ViewConfigBox : Panel
	{
        private static readonly log4net.ILog log = 
            log4net.LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType);

        /// <summary>
        /// Created once in the constructor; it is added to each non-group element in
        /// AddDataItemControl and removed from them in RemoveAllDataItemControls.
        /// </summary>
        private ViewConfigActionEventHandler _elemManipulatedEventHandler;

        public event ViewConfigActionEventHandler ViewConfigElementManipulated;
        private ViewConfigElement _selectedCfgElement;

        public ViewConfigBox()
		{
			this.AutoScroll = true;
			this.DockPadding.All = 8;
            _elemManipulatedEventHandler = new ViewConfigActionEventHandler(OnViewConfigElementManipulated);
		}

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Only when disposing managed resources are the element handlers unhooked and the
            // elements disposed.
            if (disposing)
            {
                RemoveAllDataItemControls();
            }
        }

		public void InitialiseData(DataBindingsCollection[] datafieldGroups, FormViewerLayouts fvLayout, bool enableHighlightCheckbox)
		{
            RemoveAllDataItemControls();

            // Groups and items are added in reverse because each new element is docked Top and so
            // lands above those added before it; this puts the first group first and each group's
            // caption above its items.
            for (int g = datafieldGroups.Length-1; g >= 0; g--)
            {
                DataBindingsCollection dataBindingCollection = datafieldGroups[g];

                for (int i = dataBindingCollection.Count-1; i >= 0; i--)
                {
                    // force the label above the first item in a group
                    DataBindingInfo dfInfo = dataBindingCollection[i];
                    // Connectors join an item to its neighbours: with a captioned group of three
                    // items, item 0 gets above=true and below=true, and item 2 gets above=true and
                    // below=false; without a caption, item 0 gets no connector above.
                    bool makeConnectorAbove = dataBindingCollection.Tag != null || i > 0;
                    bool makeConnectorBelow = i < dataBindingCollection.Count-1;

                    VisualisationInfo visInfo = ViewConfigurationSettings.GetVisualisation(dfInfo, fvLayout);
                    AddDataItemControl(false, makeConnectorAbove, makeConnectorBelow, dfInfo.DisplayName, dfInfo, visInfo, enableHighlightCheckbox);
                }

                // A caption element is added only for groups with a Tag, after their items so it
                // shows above them; it links downward only if the group has items.
                if (dataBindingCollection.Tag != null)
                {
                    string caption;

                    // SourceObjects tags get a localised caption; any other tag shows its ToString
                    // text.
                    if (dataBindingCollection.Tag is TaskData.SourceObjects)
                    {
                        TaskData.SourceObjects so = (TaskData.SourceObjects) dataBindingCollection.Tag;
                        caption = ViewConfigurationSettings.GetLocalisedCaption(so);
                    }
                    else
                    {
                        caption = dataBindingCollection.Tag.ToString();
                    }

                    AddDataItemControl(true, false, dataBindingCollection.Count>0, caption, null, null, false);
                }
            }            
		}

        /// <summary>
        /// Returns the total number of control IDs assigned to all data elements. An element is
        /// marked highlighted only when exactly one control uses its binding and that ID is in
        /// highlightedControlIds; this method never clears a highlight.
        /// </summary>
        public int UpdateControlDataBindingInfo(Hashtable controlDataBindingTable, ArrayList highlightedControlIds)
        {
            int num_assigned_controls = 0;
            
            foreach (Control control in Controls)
            {
                if (control is ViewConfigElement && !((ViewConfigElement) control).IsGroup)
                {
                    ViewConfigElement cfgElem = (ViewConfigElement)control;
                    string complex_binding = cfgElem.DataInfo.ToString();
                    StringCollection control_ids = GetControlIdsWithSpecifiedDataBindingString(controlDataBindingTable, complex_binding);
                    num_assigned_controls += control_ids.Count;
                    cfgElem.ControlsWithThisBinding = control_ids;

                    if (control_ids.Count == 1 && highlightedControlIds.Contains(control_ids[0]))
                    {
                        cfgElem.Highlighted = true;
                    }
                }
            }
            
            // Clears selection after relinking, since the previous selection may no longer match
            // the new IDs.
            SelectedCfgElement = null;

            return num_assigned_controls;
        }

		/// <summary>
		/// Returns true when some element lists the control ID, so the caller can keep selection in
		/// sync; only select is handled here, and every other operation is passed to the element.
		/// </summary>
		public bool ControlManipulatedInView(string controlID, Operations operation)
		{
			// return true if the element was found to sync selection between layout and list
			ViewConfigElement dataItemControl = FindDataItemControl(controlID);

			if (dataItemControl != null)
			{
                if (operation == Operations.select)
                {
                    // unselect previous selection and select current
                    SelectedCfgElement = dataItemControl;
                }
                else
                {
                    // other operations are deligated to the called element
                    dataItemControl.ControlManipulatedInView(controlID, operation);
                }

                return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// A null or empty ID clears the selection; an ID no element lists leaves the current
        /// selection unchanged.
        /// </summary>
        public void SetSelection(string controlID)
        {
            if (controlID == null || controlID.Length == 0)
            {
                SelectedCfgElement = null;
            }
            else
            {
                ViewConfigElement dataItemControl = FindDataItemControl(controlID);

                if (dataItemControl != null)
                {
                    SelectedCfgElement = dataItemControl;
                }
            }
        }

        /// <summary>
        /// The setter deselects the old element before marking the new one and scrolling it into
        /// view; setting null only deselects.
        /// </summary>
        private ViewConfigElement SelectedCfgElement
        {
            get
            {
                return _selectedCfgElement;
            }
            set
            {
                if (_selectedCfgElement != null)
                {
                    _selectedCfgElement.IsSelected = false;
                }

                _selectedCfgElement = value;

                if (_selectedCfgElement != null)
                {
                    _selectedCfgElement.IsSelected = true;

                    ScrollControlIntoView(_selectedCfgElement);
                }
            }
        }

        /// <summary>
        /// Scans every table entry and collects the keys whose value equals the binding string; the
        /// result is empty when none match.
        /// </summary>
        private StringCollection GetControlIdsWithSpecifiedDataBindingString(Hashtable controlDataBindingTable, string dataBindingString)
        {
            StringCollection control_ids = new StringCollection();

            foreach (DictionaryEntry dictionaryEntry in controlDataBindingTable)
            {
                if ((string)dictionaryEntry.Value == dataBindingString)
                {
                    control_ids.Add((string)dictionaryEntry.Key);
                }
            }

            return control_ids;
        }

		/// <summary>
		/// Group elements get no handler, so only data elements can report manipulations back
		/// through this box.
		/// </summary>
		private void AddDataItemControl(bool isGroup, bool connectedItemsAbove, bool connectedItemsBelow,
                                        string caption, DataBindingInfo dfInfo, VisualisationInfo visInfo, bool enableHighlightCheckbox)
		{
            ViewConfigElement ctrl = new ViewConfigElement(isGroup, connectedItemsAbove, connectedItemsBelow, dfInfo, visInfo, enableHighlightCheckbox);
			ctrl.Text = caption;
			this.Controls.Add(ctrl);
			ctrl.Dock = System.Windows.Forms.DockStyle.Top;

            if (!isGroup)
            {
                ctrl.ViewConfigElementManipulated += _elemManipulatedEventHandler;
            }
		}

        /// <summary>
        /// Handlers are removed only from non-group elements, matching where AddDataItemControl
        /// added them.
        /// </summary>
        public void RemoveAllDataItemControls()
        {
            foreach (Control c in Controls)
            {
                ViewConfigElement cfgElem = c as ViewConfigElement;
                if (cfgElem != null && !cfgElem.IsGroup)
                {
                    cfgElem.ViewConfigElementManipulated -= _elemManipulatedEventHandler;
                }
            }                        
            // The controls are copied first so they can still be disposed after Clear has emptied
            // the collection.
            Control[] removedControls = new Control[Controls.Count];
            Controls.CopyTo(removedControls, 0);
            SuspendLayout();
            Controls.Clear();
            ResumeLayout();
            // The field is cleared directly rather than through the property, so no deselect or
            // scroll reaches an element about to be disposed.
            _selectedCfgElement = null;
            foreach (Control removed in removedControls)
            {
                removed.Dispose();
            }
        }

		/// <summary>
		/// Returns the first element whose DataInfo equals the argument; the loop stops on a match,
		/// and the notFound check keeps a scan without a match from returning the last element
		/// examined.
		/// </summary>
		private ViewConfigElement FindDataItemControl(DataBindingInfo dataInfo)
		{
			bool notFound = true;
			ViewConfigElement dataElement = null;

			for (int i = 0; notFound && i < Controls.Count; i++)
			{
				dataElement = Controls[i] as ViewConfigElement;

				if (dataElement != null && dataElement.DataInfo != null && dataElement.DataInfo.Equals(dataInfo))
				{
					notFound = false;
				}
			}

			if (notFound)
			{
				return null;
			}
			else
			{
				return dataElement;
			}
		}

        /// <summary>
        /// Matches against ControlsWithThisBinding, which stays null until
        /// UpdateControlDataBindingInfo has run, so before that no element is found.
        /// </summary>
        private ViewConfigElement FindDataItemControl(string controlId)
        {
            bool notFound = true;
            ViewConfigElement dataElement = null;

            for (int i = 0; notFound && i < Controls.Count; i++)
            {
                dataElement = Controls[i] as ViewConfigElement;

                if (dataElement != null && dataElement.ControlsWithThisBinding != null
                    && dataElement.ControlsWithThisBinding.Contains(controlId))
                {
                    notFound = false;
                }
            }

            if (notFound)
            {
                return null;
            }
            else
            {
                return dataElement;
            }
        }

		/// <summary>
		/// Select events move the selection to the sending element first; every event is then
		/// raised again with this box as sender.
		/// </summary>
		private void OnViewConfigElementManipulated(object sender, ViewConfigActionArgs ea)
		{
            bool processResponse = true;

            if (ea.Operation == Operations.select)
            {
                // unselect previous selection and select current
                ViewConfigElement o = (ViewConfigElement) sender;
                SelectedCfgElement = o;
            }

            if (processResponse && this.ViewConfigElementManipulated != null)
            {
                ViewConfigElementManipulated(this, ea);
            }
		}
	}
}
