namespace ZenlaDex.TextArea
{
	using System.Windows.Forms;
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Drawing.Design;
    using System.Xml;
	
	using ZenlaDex.Framework;
    

    public class PictureBoxPanel : System.Windows.Forms.Panel
    {

        // PURPOSE:
        // - RE-RAISE SCROLL EVENTS OF SCROLL BARS
        // - KEEP TRACK OF CURRENT SCROLL POSITION OF SCROLL BARS

        private const int WM_HSCROLL = 0x0114;
        /// <summary>
        /// Scroll bar messages are handled by the base panel first; these three are then re-raised
        /// so the viewer can keep its drag origin in step with bar and wheel scrolling.
        /// </summary>
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x020A;

        public delegate void ScrollPositionChanged(object sender);

        public event ScrollPositionChanged OnScrollPositionChanged;


        /// <summary>
        /// The WndProc of the original, base Panel class overrides the standard WndProc procedure.
        /// This function is a hybrid of these two:
        /// - Every message being sent is passed through the standard WndProc procedure (invokes virtual function in Panel)
        /// - The message containing the 'Scroll' information is raised with an event
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            //first let the .Net handling pass (we are sure that the original scrollbar movements don't trigger new system messages
            base.WndProc(ref m);

            //now re-raise the scroll events
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
            {
                // Only called after base.WndProc has run, so subscribers reading
                // AutoScrollPosition see the position after the scroll has been applied.
                if (OnScrollPositionChanged != null)
                {
                    // The panel itself is passed as sender so handlers can read its
                    // AutoScrollPosition.
                    OnScrollPositionChanged(this);
                }
            }
        }

        /// <summary>
        /// To avoid automatic side effects of the .Net screen update procedures, the 
        /// 'ScollControlIntoView' member is overidden.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current display location keeps the panel where it is when a child
            // control gets focus, so clicking the picture box does not jump the scroll position
            // back to show the control.
            return this.DisplayRectangle.Location;
        }


        public PictureBoxPanel()
            : base()
        {
        }

    }

    /// <summary>
    /// Decorates the CollectionBase object with Canged event and typed access
    /// </summary>
    public class UseContextsCollection : System.Collections.CollectionBase
    {
        #region Events
        /// <summary>
        /// An explicit backing delegate lets the setter and other members test for subscribers and
        /// invoke them directly.
        /// </summary>
        private EventHandler _collectionChangedEvent;
        public event EventHandler CollectionChanged
        {
            add { _collectionChangedEvent += value; }
            remove { _collectionChangedEvent -= value; }
        }
        #endregion
        #region Methods
        public TaUseContexts this[int index]
        {
            // Every mutating member raises CollectionChanged with null event args; reads, IndexOf
            // and Contains raise nothing.
            set { List[index] = value; if (_collectionChangedEvent != null) _collectionChangedEvent(this, null); }
            get { return (TaUseContexts)List[index]; }
        }
        public int Add(TaUseContexts val)
        {
            int retVal = List.Add(val);
            if (_collectionChangedEvent != null) _collectionChangedEvent(this, null);
            return retVal;
        }
        public int IndexOf(TaUseContexts val)
        {
            return List.IndexOf(val);
        }
        public void Insert(int index, TaUseContexts val)
        {
            List.Insert(index, val);
            if (_collectionChangedEvent != null) _collectionChangedEvent(this, null);
        }
        public void Remove(TaUseContexts val)
        {
            // The event is raised even when the item was not in the list and nothing was removed.
            List.Remove(val);
            if (_collectionChangedEvent != null) _collectionChangedEvent(this, null);
        }
        public bool Contains(TaUseContexts val)
        {
            return List.Contains(val);
        }
        // Provide custom cleanup action.
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Clear goes through CollectionBase, so the event is raised here once the list has
            // been emptied.
            if (_collectionChangedEvent != null) _collectionChangedEvent(this, null);
        }
        #endregion
    }

    /// <summary>
    /// kleinere versie van dezelfde structuur als in FormDefintiions uit
    /// ZenlaDex.TextArea.Classes
    /// </summary>
    public class TaFormDefinitions
    {
        #region Constants

        internal const string c_XmlNodeName_FormDefinitions = "FormDefinitions";
        internal const string c_XmlNodeName_View = "View";
        internal const string c_XmlNodeName_FormDefinition = "FormDefinition";

        internal const string c_XmlAttrName_usecontext = "usecontext";
        internal const string c_XmlAttrName_id = "id";

        #endregion

        #region Properties
        public bool Changed
        {
            get
            {
                bool changed = false;
                // OR-ing every set means a change in any one view marks the whole definition set
                // as changed; all four sets must be non-null.
                changed |= HighlightsView.Changed;
                changed |= OrderDescriptionView.Changed;
                changed |= StudyDescriptionView.Changed;
                changed |= PatientInfoView.Changed;
                return changed;
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Returns the correct .. voor de highlight view als 1 van de 2 meegegeven wordt,
        /// maar voor het formdefview moeten we alle 4 considereren als we de tab gebruiken
        /// om vanuit de tab te schakelen
        /// </summary>
        /// <param name="viewEnum"></param>
        /// <returns>null als niet goed opgenomen</returns>
        public FormDefinitionSet GetFormDefinitionSet(FormDefViews viewEnum)
        {
            switch (viewEnum)
            {
                case FormDefViews.HighlightsView:
                    return HighlightsView;
                case FormDefViews.OrderDescriptionView:
                    return OrderDescriptionView;
                case FormDefViews.StudyDescriptionView:
                    return StudyDescriptionView;
                case (FormDefViews.PatientInfoView):
                    return PatientInfoView;
            }
            // Reached for Unknown and any other value that names no set, so callers must handle
            // null.
            return null;

        }



        /// <summary>
        /// Creates a deep copy of this object
        /// </summary>
        /// <returns></returns>
        public TaFormDefinitions Clone()
        {
            // Each set is cloned on its own, so edits to the copy do not show through in this
            // instance as long as FormDefinitionSet.Clone copies deeply.
            TaFormDefinitions copyDefs = new TaFormDefinitions();
            copyDefs.HighlightsView = HighlightsView.Clone();
            copyDefs.OrderDescriptionView = OrderDescriptionView.Clone();
            copyDefs.StudyDescriptionView = StudyDescriptionView.Clone();
            copyDefs.PatientInfoView = PatientInfoView.Clone();
            return copyDefs;
        }

        /// <summary>
        /// Opent xml en leest ieder viewtype in.
        /// </summary>
        public void LoadFromXmlString(string xmlConfigString)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external DTDs or entities are fetched while loading the
            // configuration string.
            doc.XmlResolver = null;
            doc.LoadXml(xmlConfigString);
            XmlNode node_Highlight_FormDefinitions = doc.DocumentElement; //FormDefinitions

            // Only View elements that are direct children of the root element are read; deeper or
            // differently named nodes are ignored.
            XmlNodeList node_highlightsViewFormDefinitions = node_Highlight_FormDefinitions.SelectNodes(c_XmlNodeName_View);
            foreach (XmlNode viewNode in node_highlightsViewFormDefinitions)
            {

                XmlNode viewIdAttribute = viewNode.Attributes[c_XmlAttrName_id];
                FormDefViews viewIdEnum = FormDefViews.Unknown;
                if (viewIdAttribute != null)
                {
                    try
                    {
                        // Parsing ignores case, so an id of "highlightsview" matches
                        // HighlightsView; any id that names no member falls back to Unknown
                        // instead of aborting the load.
                        viewIdEnum = (FormDefViews)Enum.Parse(typeof(FormDefViews), viewIdAttribute.Value, true);
                    }
                    catch
                    {
                        viewIdEnum = FormDefViews.Unknown;
                    }
                }


                switch (viewIdEnum)
                {
                    case FormDefViews.HighlightsView:
                        HighlightsView.LoadFromXmlNode(viewNode);
                        break;
                    case FormDefViews.OrderDescriptionView:
                        OrderDescriptionView.LoadFromXmlNode(viewNode);
                        break;
                    case FormDefViews.StudyDescriptionView:
                        StudyDescriptionView.LoadFromXmlNode(viewNode);
                        break;
                    case FormDefViews.PatientInfoView:
                        PatientInfoView.LoadFromXmlNode(viewNode);
                        break;
                    // Views with a missing or unrecognised id are skipped, and a set whose View
                    // element is absent keeps whatever it held before the load.
                    case FormDefViews.Unknown: break;
                }
            }
        }

        /// <summary>
        /// rijkere objecten naar xml
        /// </summary>
        /// <returns></returns>
        public string SaveToXmlString(bool unflagChanged)
        {
            XmlDocument doc = new XmlDocument();
            // root
            XmlElement root = doc.CreateElement(c_XmlNodeName_FormDefinitions);
            doc.AppendChild(root);

            // The four sets are always written in this fixed order, whatever order they were read
            // in.
            XmlElement nd = HighlightsView.SaveToXmlNode(doc, unflagChanged);
            root.AppendChild(nd);
            nd = OrderDescriptionView.SaveToXmlNode(doc, unflagChanged);
            root.AppendChild(nd);
            nd = StudyDescriptionView.SaveToXmlNode(doc, unflagChanged);
            root.AppendChild(nd);
            nd = PatientInfoView.SaveToXmlNode(doc, unflagChanged);
            root.AppendChild(nd);
            return doc.OuterXml;
        }

        #endregion

        #region Members
        public FormDefinitionSet HighlightsView = new FormDefinitionSet(FormDefViews.HighlightsView);

        public FormDefinitionSet OrderDescriptionView = new FormDefinitionSet(FormDefViews.OrderDescriptionView);

        public FormDefinitionSet StudyDescriptionView = new FormDefinitionSet(FormDefViews.StudyDescriptionView);

        public FormDefinitionSet PatientInfoView = new FormDefinitionSet(FormDefViews.PatientInfoView);

        #endregion
    }
}
