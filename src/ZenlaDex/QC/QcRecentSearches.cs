using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
namespace ZenlaDex.QC {
    /// <summary>
    /// Zero matches recent searches panel.  This control facilitates search 
    /// output by displaying the most recent three search buttons in the QC tool.  
    /// Users can click on these buttons to cause a search to run that duplicates
    /// what the user did to get associated search context.  If there are no recent
    /// searches, this control does not display anything.
    /// </summary>
    public class QcRecentSearches : BaseQCControl {
        /// <summary>
        /// Logger name is the fully qualified class name, written as a string.
        /// </summary>
        private static readonly log4net.ILog log = 
            log4net.LogManager.GetLogger("ZenlaDex.QC.QcRecentSearches"); 
        //--------------
        // Constructor.
        //--------------
        public QcRecentSearches() {
            InitializeComponent();
            this.BackColor = ZenlaDex.Framework.GuiColors.WorklistLightBackground;
            // Create button one.
            buttonOne = new Button();
            buttonOne.BackColor = ZenlaDex.Framework.GuiColors.QcRecentSearchButtonBackColor;
            buttonOne.ForeColor = ZenlaDex.Framework.GuiColors.QcRecentSearchButtonForeColor;
            // All three buttons share one click handler. The search each button replays travels in
            // its Tag.
            buttonOne.Click += new EventHandler(this.OnRecentSearchClick);
            // Create button two.
            buttonTwo = new Button();
            buttonTwo.BackColor = ZenlaDex.Framework.GuiColors.QcRecentSearchButtonBackColor;
            buttonTwo.ForeColor = ZenlaDex.Framework.GuiColors.QcRecentSearchButtonForeColor;
            buttonTwo.Click += new EventHandler(this.OnRecentSearchClick);
            // Create button three.
            buttonThree = new Button();
            buttonThree.BackColor = ZenlaDex.Framework.GuiColors.QcRecentSearchButtonBackColor;
            buttonThree.ForeColor = ZenlaDex.Framework.GuiColors.QcRecentSearchButtonForeColor;
            buttonThree.Click += new EventHandler(this.OnRecentSearchClick);
            // Create label.
            label = new Label();
            label.AutoSize = true;
            label.Text = LR.GetString("LR_RECENT_SEARCHES");
            label.ForeColor = ZenlaDex.Framework.GuiColors.QcLabelForeColor;
            // The label is placed at the origin and the buttons are laid out to its right.
            Controls.Add(label);
            // Add buttons.
            Controls.Add(buttonOne);
            Controls.Add(buttonTwo);
            Controls.Add(buttonThree);
            // Initialize that recent searches array list.
            this.recentSearches = new ArrayList();
            // Register layout event.
            this.Layout += new LayoutEventHandler(QcRecentSearches_Layout);
        }
        //--------------------
        // Public Methods.
        //--------------------
        /// <summary>
        /// Add recent search.  This method adds a recent search.  Note that
        /// recent searches are unique by a combination of the withinLast date
        /// passed in, and the modality passed in.  There can only be three
        /// recent searches at any one time, and the oldest will be replaced each
        /// time a new recent search is added.
        /// </summary>
        /// <param name="withinLast">within last number</param>
        /// <param name="modality">modality of the search</param>
        public void AddRecentSearch(int withinLast, string modality) {
            // First, is this a recent search that aready exists?
            bool existingRecentSearch = false;
            // A search is identified by the pair of withinLast and modality. A repeat only
            // refreshes When, which makes it the newest entry and the last one to be replaced. Its
            // button text is unchanged, so no UI refresh is done.
            foreach (RecentSearch recentSearch in recentSearches) {
                if ((recentSearch.WithinLast == withinLast) && 
                        (recentSearch.Modality == modality)) {
                    existingRecentSearch = true;
                    recentSearch.When = DateTime.Now;
                    break;
                }
            }
            // If a new recent search, add it or replace.
            if (!existingRecentSearch) {
                RecentSearch newRecentSearch = new RecentSearch();
                newRecentSearch.WithinLast = withinLast;
                newRecentSearch.Modality = modality;
                newRecentSearch.When = DateTime.Now;
                // The limit of three matches the three buttons. Initialize only maps indexes 0 to
                // 2.
                if (recentSearches.Count == 3) {
                    // Replace the oldest recent search.
                    DateTime oldest = DateTime.MaxValue;
                    int index = 0;
                    for (int i=0; i < recentSearches.Count; i++) {
                        RecentSearch rs = recentSearches[i] as RecentSearch;
                        if (rs.When < oldest) {
                            index = i;
                            oldest = rs.When;
                        }
                    }
                    // We've found the oldest recent search.  Replace it.
                    recentSearches[index] = newRecentSearch;
                } else {
                    // We are adding, not replacing.
                    recentSearches.Add(newRecentSearch);
                }
                // Update the UI.
                this.Initialize();
            }
        }

        //----------------------------
        // BaseQCControl Overrides
        //----------------------------
        public override bool Initialize(){
            // Set control visibility based on whether there is anything to store.
            if (recentSearches.Count == 0) {
                // With no searches the whole control is hidden and the buttons are not touched.
                Visible = false;
                return true;
            } else {
                Visible = true;
            }
            // Load the buttons.
            for (int i=0; i < recentSearches.Count; i++) {
                RecentSearch recentSearch = recentSearches[i] as RecentSearch;
                switch (i) {
                    case (0) : 
                        // Button text is the modality, a space and withinLast, for example "CT 7".
                        // Setting Tag is what makes the layout show this button and the click
                        // replay it.
                        buttonOne.Text = recentSearch.Modality + " " + recentSearch.WithinLast;
                        buttonOne.Tag = recentSearch;
                        GuiUtilities.SizeButton(this, buttonOne);
                        break;
                    case (1) :
                        buttonTwo.Text = recentSearch.Modality + " " + recentSearch.WithinLast;
                        buttonTwo.Tag = recentSearch;
                        GuiUtilities.SizeButton(this, buttonTwo);
                        break;
                    case (2) :
                        buttonThree.Text = recentSearch.Modality + " " + recentSearch.WithinLast;
                        buttonThree.Tag = recentSearch;
                        GuiUtilities.SizeButton(this, buttonThree);
                        break;
                    default :
                        break;
                }
            }
            // Perform layout.
            PerformLayout();
            return true;
        }

        /// <summary>
        /// Shut us down.
        /// </summary>
        public override void ShutDown(){
            // Dropping all subscribers means clicks after shutdown raise nothing.
            RecentSearchClicked = null;
        }

        /// <summary>
        /// Dispose of resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container{};
        }

        //----------------
        // Private Events.
        //---------------
        
        /// <summary>
        /// Layout event.
        /// </summary>
        private void QcRecentSearches_Layout(object sender, LayoutEventArgs e) {
            // Buttons with a null Tag are hidden. Each visible button sits 2 pixels right of the
            // previous one, and the control grows to the last visible button plus 2. For example,
            // a label ending at x=80 and a 50-wide button one give a button from 85 to 135 and a
            // control width of 137.
            SuspendLayout();
            // Label.
            label.Location = new Point(0, 0);
            // Button one.
            if (buttonOne.Tag != null) {
                buttonOne.Location = new Point(label.Right + 5, label.Top);
                buttonOne.Visible = true;
                this.Size = new Size(buttonOne.Right + 2, buttonOne.Bottom + 2);
            } else {
                buttonOne.Visible = false;   
            }
            // Button Two.
            if (buttonTwo.Tag != null) {
                buttonTwo.Location = new Point(buttonOne.Right + 2, buttonOne.Top);
                buttonTwo.Visible = true;
                this.Size = new Size(buttonTwo.Right + 2, buttonTwo.Bottom + 2);
            } else {
                buttonTwo.Visible = false;
            }
            // Button Three
            if (buttonThree.Tag != null) {
                buttonThree.Location = new Point(buttonTwo.Right + 2, buttonTwo.Top);
                buttonThree.Visible = true;
                this.Size = new Size(buttonThree.Right + 2, buttonThree.Bottom + 2);
            } else {
                buttonThree.Visible = false;
            }
            // Finish.
            ResumeLayout();
        }

        /// <summary>
        /// On recent search click
        /// </summary>
        private void OnRecentSearchClick(object sender, EventArgs e) {
            Button button = sender as Button;
            if (button != null) {
                // Clicks are ignored unless the button holds a RecentSearch.
                RecentSearch recentSearch = button.Tag as RecentSearch;
                if (recentSearch != null) {
                    if (RecentSearchClicked != null) {
                        RecentSearchClicked(this, recentSearch);
                    }
                }
            }
        }

        /// <summary>
        /// Serialize.  Return a string that represents recent searches, if any.
        /// </summary>
        /// <returns>XML represenation of recent searches</returns>
        public string Serialize() {
            // An empty string is returned both when there are no searches and when serialization
            // fails.
            string serializedData = "";
            // Empty.
            if (recentSearches.Count == 0) {
                return serializedData;
            }
            log.Debug("Serialize(): serializing recent searches");
            // Serialize the recent searches.
            System.IO.StringWriter writer = null;
            XmlTextWriter xWriter = null;
            try {
                // ArrayList is untyped, so RecentSearch has to be listed as an extra type for the
                // serializer to write it.
                XmlSerializer serializer = GetRecentSearchSerializer();
                writer = new System.IO.StringWriter();
                xWriter = new XmlTextWriter(writer);
                xWriter.WriteRaw(""); 
                serializer.Serialize(xWriter, recentSearches);
                serializedData = writer.ToString();
            }
            catch (Exception serialException) {
                ExceptionLogger.LogException(serialException,
                    "Serialize(): could not serialize recent searches",
                    true, true);
            }
            finally {
                if (writer != null) {
                    writer.Close();
                }
                if (xWriter != null) {
                    xWriter.Close();
                }
            }
            // Done.
            return serializedData;
        }

        /// <summary>
        /// Deserialize the recent searches.
        /// </summary>
        /// <param name="xml">xml containing recent searches</param>
        /// <returns>arraylist of RecentSearch</returns>
        public ArrayList Deserialize(string xml) {
            // Empty input gives null, while a failed parse gives an empty list, so callers must
            // handle both. The result is returned and is not loaded into this control.
            if (xml.Length == 0) {
                return null;
            }
            log.Debug("DeserializeRecentSearches(): deserializing recent searches");
            ArrayList output = new ArrayList();
            XmlSerializer serializer = GetRecentSearchSerializer();
            System.IO.StringReader reader = null; 
            try {
                reader = new System.IO.StringReader(xml);
                output = (ArrayList)(serializer.Deserialize(reader));
            }
            catch (Exception deserialException) {
                ExceptionLogger.LogException(deserialException,
                    "DeserializeRecentSearches(): could not deserialize recent searches",
                    true, true);
            }
            finally {
                reader.Close();
            }
            return output;
        }

        //--------
        // Events.
        //--------
        public delegate void RecentSearchClick(object sender, RecentSearch search);
        /// <summary>
        /// Raised with the RecentSearch held by the clicked button.
        /// </summary>
        public event RecentSearchClick RecentSearchClicked;

        //------------
        // Data Elements.
        //--------------
        private Button buttonOne;
        private Button buttonTwo;
        private Button buttonThree;
        private Label label;
        /// <summary>
        /// Holds at most three RecentSearch entries. The index of each entry is the button it is
        /// shown on.
        /// </summary>
        private ArrayList recentSearches;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Shared serializer for the recent searches list, created once on first use.
        /// </summary>
        private static XmlSerializer recentSearchSerializer = null;
        private static XmlSerializer GetRecentSearchSerializer() {
            if (recentSearchSerializer == null) {
                recentSearchSerializer = new XmlSerializer(typeof(ArrayList), 
                    new Type[] { typeof(RecentSearch)});
            }
            return recentSearchSerializer;
        }
    }
}
