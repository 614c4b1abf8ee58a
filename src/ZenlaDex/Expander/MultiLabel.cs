/*
 * Shows one caption in one of two forms: a plain Label while the panel is active, and a LinkLabel
 * while it is not. Both sit at the panel's origin, and only one is visible at a time. Initialize
 * must run first: it sets up both labels, wires their click handlers, adds them as children and
 * resets State with the given list reference and zero counts. Both labels start hidden, so nothing
 * shows until Active is set. Either click raises CaptionSelectedEvent with the panel as sender and
 * a flag that tells which label was clicked, and OnLayout sizes the panel to the label that
 * matches the active flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.Framework;

namespace ZenlaDex.Expander
{
    class MultiLabel:Panel
    {
        public WorklistState State { get; private set; }

        /// <summary>the label is used for captions in an active worklist view</summary>
        readonly Label label;

        /// <summary>the link label is used for the expand bar</summary>
        readonly LinkLabel linkLabel;

        public MultiLabel()
        {            
            Name = "MultiLabel";
            label = new Label();
            linkLabel = new LinkLabel();
            State = new WorklistState();
        }

        /// <summary>
        /// Starts false, so OnLayout measures the link label until Active is set.
        /// </summary>
        bool active;
        public delegate void CaptionSelectedDelegate(object sender,bool isLinkLabel);

        /// <summary>
        /// Backing field for CaptionSelectedEvent; the click handlers invoke it directly.
        /// </summary>
        private CaptionSelectedDelegate captionSelectedDelegate;
        public event CaptionSelectedDelegate CaptionSelectedEvent
        {
            add
            {
                // A lock-free add. It reads the current delegate and builds a combined one. Then
                // it swaps the new one in only if the field still holds the value it read;
                // otherwise it retries using the value that another thread stored. Delegates are
                // immutable, so += makes a new instance and never changes the one being compared.
                CaptionSelectedDelegate tmp = captionSelectedDelegate;
                CaptionSelectedDelegate newDelegate;
                CaptionSelectedDelegate previous;
                do
                {
                    previous = tmp;
                    newDelegate = previous;
                    newDelegate += value;
                    tmp = System.Threading.Interlocked.CompareExchange(ref captionSelectedDelegate, newDelegate, previous);
                } while (tmp != previous);
            }
            remove
            {
                // The same compare-and-swap retry loop as add, but it removes the handler from the
                // current chain.
                CaptionSelectedDelegate tmp = captionSelectedDelegate;
                CaptionSelectedDelegate newDelegate;
                CaptionSelectedDelegate previous;
                do
                {
                    previous = tmp;
                    newDelegate = previous;
                    newDelegate -= value;
                    tmp = System.Threading.Interlocked.CompareExchange(ref captionSelectedDelegate, newDelegate, previous);
                } while (tmp != previous);
            }
        }

        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                // Changing the flag only switches which label is visible; the width is updated
                // when the next layout pass runs.
                ShowActive(active);
            }
        }

        /// <summary>
        /// Both labels take the panel's Font as it is at this moment, so a later Font change on the
        /// panel does not reach them.
        /// </summary>
        public void Initialize(string caption, long listref)
        {

            label.Name = "label";
            label.Font = Font;
            label.BorderStyle = BorderStyle.None;
            label.Text = caption;
            label.ForeColor = GuiColors.CaptionTextColor;
            label.AutoSize = true;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.ForeColor = GuiColors.CaptionTextColor;
            // Hidden until Active is set, which is what decides the visible form.
            label.Visible = false;
            label.Cursor = Cursors.Default;

            label.Click += label_Click;

            linkLabel.Name = "linkLabel";
            linkLabel.Font = Font;
            linkLabel.BorderStyle = BorderStyle.None;
            linkLabel.Text = caption;
            linkLabel.ForeColor = GuiColors.CaptionTextColor;
            linkLabel.LinkColor = GuiColors.CaptionTextColor;
            linkLabel.ActiveLinkColor = GuiColors.CaptionTextColor;
            linkLabel.VisitedLinkColor = GuiColors.CaptionTextColor;
            linkLabel.AutoSize = true;
            linkLabel.TextAlign = ContentAlignment.MiddleCenter;
            linkLabel.ForeColor = GuiColors.CaptionTextColor;
            linkLabel.Visible = false;

            linkLabel.LinkClicked += linkLabel_LinkClicked;

            // State is reset to this list with an empty group collection and zero studies, so a
            // caption shows no stale counts until new state is filled in.
            State.ListRef = listref;
            State.ShowEmergencyButton = false;
            State.ShowErrorIcon = false;
            State.PriorityGroupingCountStates = new PriorityGroupingCountStates();
            State.StudyCount = 0;
            State.MaxResults = false;

            Controls.Add(label);
            Controls.Add(linkLabel);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            label.Location = new Point(0, 0);
            linkLabel.Location = new Point(0, 0);

            // Both labels are at (0, 0) and share the same text, so the panel takes the width of
            // whichever one the active flag selects.
            int w = active ? label.Width : linkLabel.Width;

            Width = w;

            base.OnLayout(levent);
        }

        void ShowActive(bool isActive)
        {
            if (isActive)
            {
                linkLabel.Visible = false;
                label.Visible = true;
            }
            else
            {
                label.Visible = false;
                linkLabel.Visible = true;                
            }
        }

        void label_Click(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            // The panel itself is passed as sender, not the inner label, and false marks a click
            // on the plain label.
            if(ctrl!=null && captionSelectedDelegate!=null)
                captionSelectedDelegate(this, false);
        }

        void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Control ctrl = sender as Control;
            // True marks a click on the link label, which is the form shown while the panel is
            // inactive.
            if (ctrl != null && captionSelectedDelegate != null)
                captionSelectedDelegate(this, true);
        }


        /// <summary>
        /// Both labels get the text, so switching Active later still shows the same caption.
        /// </summary>
        public void UpdateCaption(String txt)
        {
            label.Text = txt;
            linkLabel.Text = txt;
        }
    }
}
