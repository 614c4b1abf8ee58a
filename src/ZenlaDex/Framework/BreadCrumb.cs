using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using log4net;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// The crumbs can either be labels which indicate the previous value, or a button with an image, etc., which
    /// will map to a breadcrumb in a path.
    /// </summary>
    public partial class BreadCrumb : UserControl
    {
        /// <summary>
        /// The logger is named after the declaring type's full name.
        /// </summary>
        private static readonly ILog log =
                    LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().ReflectedType.FullName);

        /// <summary>
        /// Both scroll controls start hidden and only appear once a crumb overflows the panel.
        /// </summary>
        public BreadCrumb()
        {
            InitializeComponent();
            
            // Hide "extra" breadcrumb scrolling
            EnableLeftScroll(false);
            EnableRightScroll(false);

            // Set the "fillers" for the "..." based on scroll positions
            margin = labelLeftFiller.Width + 2;
            // With the 16-pixel filler, margin is 18. The first crumb starts just right of the
            // left "...", and the usable width is panelMain.Width minus 36.
            startingPosition = margin;
        }

        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (toolTipLabels != null)
                {
                    toolTipLabels.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        private int firstNode;
        private int lastNode;
        private int nodesDisplayed;
        private int startingPosition;
        private Color linkColor;
        private int totalWidth;
        private ArrayList labels = new ArrayList();
        private Hashtable items = new Hashtable();
        private int padding = 1;
        private int margin = 2;

        [Description("Color for the Bread Crumb links.")]
        [Category("Appearance")]
        public Color LinkColor
        {
            get { return linkColor; }
            set { linkColor = value; }
        }

        public Hashtable Items
        {
            get { return items; }
        }

        /// <summary>
        /// Attempts to return object in panel at index.
        /// </summary>
        /// <param name="index">zero based index parameter)</param>
        /// <returns>
        /// Returns object, if found.  
        /// Otherwise, null if index is out of bounds of the labels array.
        /// </returns>
        public object GetItemAt(int index)
        {
            // labels alternates crumb and delimiter (crumb, ":", crumb, ":", ...), so crumb n sits
            // at index 2n; GetItemAt(2) reads labels[4].
            index *= 2;

            // A negative index or one past the end throws inside and comes back as null after
            // logging.
            try
            {
                return items[((Label) labels[index]).Tag];
            }
            catch (Exception)
            {
                log.Error("GetItemAt: item not found.");
                return null;
            }
        }

        /// <summary>
        /// Clear Bread Crumb links
        /// </summary>
        public void Clear()
        // Resets the panel to the way it was at the beginning.
        {
            items.Clear();
            // Both collections are emptied together, because Add relies on items.Count and
            // labels.Count staying in step with the alternating layout.
            labels.Clear();

            // Hide "extra" breadcrumb scrolling
            EnableLeftScroll(false);
            EnableRightScroll(false);

            // Remove the controls out of the panel
            ClearMainPanel();

            // Reset global vars
            startingPosition = margin;
            totalWidth = 0;
            nodesDisplayed = 0;
            firstNode = 0;
            lastNode = 0;
        }

        /// <summary>
        /// Clears the controls in the main panel, preserving the left and right filler labels.
        /// </summary>
        private void ClearMainPanel()
        {
            // Clearing removes the fillers too, so they are added back. The panel therefore never
            // has fewer than two controls.
            panelMain.Controls.Clear();
            panelMain.Controls.Add(labelRightFiller);
            panelMain.Controls.Add(labelLeftFiller);
        }

        /// <summary>
        /// Add an item to the bread crumb navigation path
        /// </summary>
        /// <param name="item">Object to create crumb for.</param>
        /// <param name="key">Key used to find object if it is clicked.</param>
        /// <param name="displayText">Text of crumb.</param>
        public void Add(object item, object key, string displayText)
        {
            string txt = displayText;

            using (Image i = new Bitmap(1, 1))

            // Create the graphic object.
            using (Graphics g = Graphics.FromImage(i))
            {
                Label crumbLabel = new Label();
                Label delimterLabel = null;

                // The key is added first, so a duplicate or null key throws from the Hashtable
                // before any label is created.
                items.Add(key, item);

                // Create delimiter if there are items, and add it to the left
                // of the Breadcrumb label
                if (items.Count > 1)
                {
                    // Every crumb after the first is preceded by a ":" label, which keeps crumbs
                    // at even indexes in labels.
                    log.Debug("Add(): Adding delimter label");
                    delimterLabel = new Label();
                    delimterLabel.Location = new Point(startingPosition, 0);
                    delimterLabel.Name = item.ToString() + "Divider";
                    delimterLabel.Size = new Size(8, 16);
                    delimterLabel.TabIndex = (items.Count * 2) + 1;
                    delimterLabel.Text = ":";
                    delimterLabel.TextAlign = ContentAlignment.MiddleCenter;

                    // Resize the object label to be as long as is possible.
                    SizeF sz = g.MeasureString(delimterLabel.Text, crumbLabel.Font);
                    delimterLabel.Size = new Size(Convert.ToInt32(sz.Width), 16);

                    // Update current position for next label
                    startingPosition = startingPosition + delimterLabel.Width + padding;

                    // Update width, count labels with padding as well
                    totalWidth = totalWidth + delimterLabel.Width + padding;

                    // Not really necessary, but will keep labels arrayList  mirroring contents of
                    // panel.
                    labels.Add(delimterLabel);
                }

                // change font to the parent's font
                crumbLabel.Font = Font;
                // change forecolor to parents forecolor
                crumbLabel.ForeColor = this.ForeColor;

                // If we already have a breadcrumb, we can make that one a link
                // since we just added a new breadcrumb
                if (labels.Count > 1 && labels.Count % 2 == 0)
                {
                    // labels.Count is even right after a delimiter is added, so labels[Count - 2]
                    // is the previous crumb. Adding the second crumb turns labels[0] into a link,
                    // and the newest crumb is never clickable.
                    Label lastLabel = (Label) labels[labels.Count - 2];

                    // change font to the parent's font
                    lastLabel.Font = new Font(Font.FontFamily,
                                              Font.Size,
                                              FontStyle.Underline,
                                              Font.Unit);

                    // change forecolor to parent's forecolor or indicated for links
                    if (!LinkColor.IsEmpty)
                    {
                        // An unset LinkColor is Color.Empty, which falls back to ForeColor.
                        lastLabel.ForeColor = LinkColor;
                    }
                    else
                    {
                        lastLabel.ForeColor = this.ForeColor;
                    }

                    // indicate it is a link and give it an event.
                    lastLabel.Cursor = Cursors.Hand;
                    // Each crumb reaches this branch only once, when its successor is added, so
                    // the handler is attached once.
                    lastLabel.Click += new EventHandler(OnLabelClick);
                }

                // For this version, we are only supporting labels as crumbs, so the other type will be
                // set using their component name as the text.
                log.Debug("Add(): Adding object label");
                crumbLabel.Location = new Point(startingPosition, 0);
                crumbLabel.Name = item.ToString();
                crumbLabel.TabIndex = (items.Count)*2;
                crumbLabel.TextAlign = ContentAlignment.MiddleCenter;
                crumbLabel.Text = txt;
                // Tag holds the key, which is how clicks and GetItemAt map a label back to its
                // item.
                crumbLabel.Tag = key;
                crumbLabel.MouseHover += new EventHandler(OnLabelMouseHover);

                // Resize the object label to be as long as is possible.
                SizeF stringSize = g.MeasureString(crumbLabel.Text, crumbLabel.Font);
                crumbLabel.Size = new Size(Convert.ToInt32(stringSize.Width)+2, 16);

                // Update current position for next label
                startingPosition = startingPosition + crumbLabel.Width + padding;

                // Update width, count labels with padding as well
                totalWidth = totalWidth + crumbLabel.Width + padding;

                // Not really necessary, but will keep labels arrayList  mirroring contents of
                // panel.
                labels.Add(crumbLabel);

                // Determine whether new labels can be added to the currently displayed
                // panel or if the new label will not fit as is  and the right scroll button
                // must be displayed
                if (totalWidth < (panelMain.Width - (margin*2)))
                {
                    // Add separator for non-first object label.
                    if (delimterLabel != null)
                    {
                        panelMain.Controls.Add(delimterLabel);
                    }
                    panelMain.Controls.Add(crumbLabel);
                    // lastNode becomes the labels index of the newest visible crumb: 0, then 2, 4
                    // and so on.
                    lastNode = nodesDisplayed;
                    nodesDisplayed = nodesDisplayed + 2;
                }
                else
                {
                    // totalWidth keeps counting crumbs that are not shown, so once one crumb
                    // overflows, every later Add lands here too. The panel always holds the two
                    // fillers, so Controls[Count - 1] exists.
                    if (panelMain.Controls[panelMain.Controls.Count - 1].Text == ":")
                    {
                        panelMain.Controls[panelMain.Controls.Count - 1].Visible = false;
                    }
                    EnableRightScroll(true);

                    // Keep track of them eventhough there is no room.
                    nodesDisplayed++;
                }
            }

        }

        /// <summary>
        /// Makes the Breadcrumb scroll panel visible and enabled or hidden and disabled
        /// </summary>
        /// <param name="enabled">Enabled visible.</param>
        private void EnableLeftScroll(bool enabled)
        {
            buttonLeft.Enabled = enabled;
            labelLeftFiller.Visible = enabled;
        }

        /// <summary>
        /// Makes the Breadcrumb scroll panel visible and enabled or hidden and disabled
        /// </summary>
        /// <param name="enabled">Enabled visible.</param>
        private void EnableRightScroll(bool enabled)
        {
            buttonRight.Enabled = enabled;
            labelRightFiller.Visible = enabled;
        }

        /// <summary>
        /// Scrolls crumbs to the left.
        /// </summary>
        private void ScrollLeft()
        {
            // Set up HS as a place holder for current new set of labels
            ArrayList hs = new ArrayList();

            // Start going to the right
            // Add:  Always one more object label, then display divider and start over.
            // If we have the one label, we must check to see if it adds any controls and skip
            // the delimiter if it does 
            lastNode = lastNode + 2;
            // This moves the right edge one crumb further. Past the end it is clamped to the last
            // label, which is a crumb because a non-empty labels list has an odd count.
            int fn = lastNode;
            if (fn >= labels.Count)
            {
                log.Error("ScrollLeft(): tryed to scroll past end of control. Scrolling to last control");
                lastNode = labels.Count - 1;
                fn = lastNode;
            }

            // Clear the main panel to add new crumbs
            ClearMainPanel();

            // Set counting variables for display
            totalWidth = 0;
            startingPosition = margin;
            // With the designer sizes this is 440 - 36 = 404 pixels.
            int viewableWidth = panelMain.Width - (margin*2);

            // Display last spectrum label.
            totalWidth = ((Label) labels[fn]).Width + padding;
            hs.Add(labels[fn]);

            // **
            // Display divider and preceeding spectrum label
            fn--;
            if (fn >= 0)
            {
                totalWidth = totalWidth + ((Label) labels[fn]).Width + padding;
            }

            // The width already includes the next label to the left when checked, so the label
            // that would overflow is not added.
            while ((totalWidth <= viewableWidth) && (fn > -1))
            {
                hs.Add(labels[fn]);
                fn--;
                // If we decrement < 0, don't add that last delimiter
                if (fn >= 0)
                {
                    totalWidth = totalWidth + ((Label) labels[fn]).Width + padding;
                }
            }

            // copy the current fn into the global
            firstNode = fn + 1;

            // firstNode is the labels index of the leftmost label kept, and left scrolling stays
            // available while anything lies before it.
            EnableLeftScroll(firstNode > 0);
            EnableRightScroll(lastNode < labels.Count - 1);

            // Add controls to panel in current order.
            // Loop through the controls, depending on the
            // control nodes.
            Label l;
            // hs was filled right to left, so it is walked backwards to lay out controls left to
            // right.
            for (int i = hs.Count - 1; i > -1; i--)
            {
                l = (Label) hs[i];
                if (l.Text != ":")
                {
                    // reset control's location if it isn;t a delimiter
                    l.Location = new Point(startingPosition, 0);
                    startingPosition += l.Width + padding;
                    panelMain.Controls.Add(l);
                }
                else if ((l.Text == ":") && (i == lastNode))
                {
                    // Didn't have room for both in scroll views, so
                    // no delimiter, and we need to roll over so the there
                    // is an object label indicating a previous item.
                    lastNode--;
                }
                else if ((l.Text == ":") && (i == hs.Count - 1))
                {
                    // A delimiter at the far left is dropped and firstNode is moved onto the crumb
                    // after it, so the view never starts with ":".
                    firstNode++;
                }
                else
                {
                    l.Location = new Point(startingPosition, 0);
                    startingPosition += l.Width + padding;
                    panelMain.Controls.Add(l);
                }
            }
        }


        /// <summary>
        /// Class-scope scrollRight method()
        /// Scrolls crumbs to the right.
        /// </summary>
        private void ScrollRight()
        {
            // Set up HS as a place holder for current new set of labels
            ArrayList hs = new ArrayList();

            // Start going to the right
            // Add:  Always one more object label, then display divider and start over.
            // If we have the one label, we must check to see if it adds any controls and skip
            // the delimiter if it does.
            // In this case, we are making sure we don't go past bounds for our labels array.
            // amount to scroll.
            // Divider and object place
            firstNode = firstNode - 2;
            // to the left.
            int fn = firstNode;
            // Scrolling before the start clamps firstNode to 0 and leaves the current view as it
            // is.
            if (fn < 0)
            {
                firstNode = 0;
                log.Error("ScrollRight(): trying to scroll past beginning of control");
                return;
            }

            // Clear the main panel to add new crumbs
            ClearMainPanel();

            // Set counting variables for display
            totalWidth = 0;
            startingPosition = margin;
            int viewableWidth = panelMain.Width - (margin*2);

            // Display last spectrum label.
            totalWidth = ((Label) labels[fn]).Width + padding;
            hs.Add(labels[fn]);

            // **
            // Display divider and preceeding spectrum label
            fn++;
            totalWidth = totalWidth + ((Label) labels[fn]).Width + padding;

            while ((totalWidth <= viewableWidth) && (fn < labels.Count - 1))
            {
                hs.Add(labels[fn]);
                fn++;
                totalWidth = totalWidth + ((Label) labels[fn]).Width + padding;
            }


            if (fn < 0)
            {
                fn = 0;
            }

            // copy the current fn into the global
            lastNode = fn - 1;

            EnableRightScroll(lastNode < labels.Count - 1);
            EnableLeftScroll(firstNode > 0);

            // Add controls to panel in current order.
            // Loop through the controls, depending on the
            // control nodes.
            Label l;
            // hs was filled left to right, so it is laid out in order.
            for (int i = 0; i < hs.Count; i++)
            {
                l = (Label) hs[i];
                if (l.Text != ":")
                {
                    // reset control's location if it isn;t a delimiter
                    l.Location = new Point(startingPosition, 0);
                    startingPosition += l.Width + padding;
                    panelMain.Controls.Add(l);
                }
                    // Didn't have room for both in scroll views, so
                    // no delimiter, and we need to roll over so the there
                    // is an object label indicating a previous item.
                else if ((l.Text == ":") && (i == 0))
                {
                    // A leading delimiter is not shown, and firstNode moves onto the crumb after
                    // it.
                    firstNode++;
                }
                    // Didn't have room for both in scroll views, so
                    // no delimiter, and we need to roll over so the there
                    // is an object label indicating a previous item.
                else if ((l.Text == ":") && (i == hs.Count - 1))
                {
                    // A trailing delimiter is not shown, and lastNode moves back onto the crumb
                    // before it.
                    lastNode--;
                }
                else
                {
                    l.Location = new Point(startingPosition, 0);
                    startingPosition += l.Width + padding;
                    panelMain.Controls.Add(l);
                }
            }
        }

        // Declare a delegate
        public delegate void CrumbClickHandler(object sender, CrumbEventArgs e);

        // Declare an event of our new delegate type
        public event CrumbClickHandler CrumbClick;

        /// <summary>
        /// Class event wrapper.
        /// </summary>
        /// <param name="sender"></param>
        private void OnCrumbClick(object sender)
        {
            // If there's no subscribers, get out.
            if (CrumbClick == null)
            {
                return;
            }

            // Only crumb labels subscribe to Click, so sender is always a Label whose Tag is an
            // items key.
            Label clickLabel = (Label)sender;

            // Subscribers receive the stored item, not the key or the label.
            CrumbClick(this, new CrumbEventArgs(items[clickLabel.Tag]));
        }

        /// <summary>
        /// Event for a crumb being clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLabelClick(object sender, EventArgs e)
        {
            OnCrumbClick(sender);
        }

        /// <summary>
        /// Event for right scroll button being clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonRightClick(object sender, EventArgs e)
        {
            // The right button reveals later crumbs, which shifts the content leftwards, hence
            // ScrollLeft.
            ScrollLeft();
        }

        /// <summary>
        /// Event for left scroll button being clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonLeftClick(object sender, EventArgs e)
        {
            // The left button brings earlier crumbs back, shifting content rightwards, hence
            // ScrollRight.
            ScrollRight();
        }

        /// <summary>
        /// Display tool tip.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLabelMouseHover(object sender, EventArgs e)
        {
            // The tooltip repeats the crumb's full text and is set again on every hover.
            toolTipLabels.SetToolTip((Label) sender, ((Label) sender).Text);
        }

    }
}
