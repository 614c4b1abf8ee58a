/*
 * Provides a destination picker with three tab-like captions above one panel: RIS order search,
 * PACS study search, or a new PACS study. The active caption shows as a plain label and the other
 * two as links. Clicking a link sets activeTab, puts the matching child control into
 * destinationPanel, and re-runs layout and painting. OnPaint then outlines the active tab and the
 * panel. Search and create requests from the child controls are raised again as this control's own
 * events. The source study and allowed modalities are handed to the children, so set them before
 * calling Initialize.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using DotNetMagic.Controls;
using DotNetMagic.Common;

namespace ZenlaDex.QC
{
   public class QcStudyDestination : BaseQCControl
   {
      // events
      public delegate void SearchRis( object sender, string constraint);
      /// <summary>
      /// Raised when the RIS search child asks for a search; the sender passed on is that child
      /// control, not this one.
      /// </summary>
      public event SearchRis OnSearchRis;

      public delegate void SearchPacs( object sender, string constraint);
      public event SearchPacs OnSearchPacs;

      public delegate void CreateNewStudy( object sender, PacsStudy study);
      /// <summary>
      /// Raised only for new studies that carry a GlobalStudyId, and with this control as sender.
      /// </summary>
      public event CreateNewStudy OnCreateNewStudy;

      private enum ActiveTab  { Ris, Pacs, NewPacs};
      /// <summary>
      /// Decides which child sits in destinationPanel and which tab outline OnPaint draws; it
      /// starts on Ris to match the constructor, which adds only searchRis.
      /// </summary>
      private ActiveTab activeTab = ActiveTab.Ris;

      // Designer Created Controls
      private System.ComponentModel.Container components;
      private Label destinationLabel;
      private LabelOrLinkLabel risOrderLabel;
      protected LabelOrLinkLabel pacsStudyLabel;
      protected LabelOrLinkLabel newPacsStudyLabel;
      private Panel destinationPanel;

      protected SearchRisControl searchRis;
      protected SearchPacsControl searchPacs;
      private NewPacsStudyControl newPacs;

      /// <summary>
      /// Set by the layout handler to the panel bottom plus 5, so it holds 0 until the first layout
      /// has run.
      /// </summary>
      private int controlHeight;
      public int ControlHeight
      {
         get { return controlHeight; }
      }

      private PacsStudy sourceStudy = null;
      public PacsStudy SourceStudy
      {
         set
         {
            sourceStudy = value;
            // A null study is stored but not pushed to the children, which keep whatever study
            // they already had.
            if (sourceStudy != null)
            {
               if (searchRis != null)
               {
                  searchRis.SourceStudy = sourceStudy;
               }
               if (searchPacs != null)
               {
                  searchPacs.SourceStudy = sourceStudy;
               }
               if (newPacs != null)
               {
                  newPacs.SourceStudy = sourceStudy;
                  // The as-string cast turns a non-string value into null, and the accession
                  // number is pushed only when it is non-null, so an earlier one stays in place.
                  string accessionNumber = sourceStudy.ColumnData["study.accession_number"] as string;
                  if (accessionNumber != null)
                  {
                     newPacs.CurrentStudyAccessionNumber = accessionNumber;
                  }

                  // Unlike the accession number, date and time are pushed even when null, which
                  // replaces whatever the new-study control held.
                  string studyDate = sourceStudy.ColumnData["study.study_date"] as string;
                  newPacs.CurrentStudyDate = studyDate;

                  string studyTime = sourceStudy.ColumnData["study.study_time"] as string;
                  newPacs.CurrentStudyTime = studyTime;
               }
            }
         }

         get
         {
            return sourceStudy;
         }
      }

      private ArrayList allowedModalities = new ArrayList();
      /// <summary>
      /// Only Initialize passes this list on, so a list assigned after Initialize does not reach
      /// the search controls.
      /// </summary>
      public ArrayList AllowedModalities { get => allowedModalities; set => allowedModalities = value; }

      public QcStudyDestination()
      {
         InitializeComponent();

         BackColor = GuiColors.WorklistLightBackground;

         destinationLabel = new Label();
         destinationLabel.Text = LR.GetString("LR_DESTINATION");
         destinationLabel.AutoSize = true;
         destinationLabel.ForeColor = ZenlaDex.Framework.GuiColors.QcLabelForeColor;

         risOrderLabel = new LabelOrLinkLabel(LR.GetString("LR_RIS_ORDER"));
         risOrderLabel.OnLinkLabelClicked += new LabelOrLinkLabel.LinkLabelClicked(risOrderLabel_OnLinkLabelClicked);
         // The RIS caption starts as a plain label because the RIS search is the tab shown first.
         risOrderLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.Label);

         pacsStudyLabel = new LabelOrLinkLabel(LR.GetString("LR_PACS_STUDY"));
         pacsStudyLabel.OnLinkLabelClicked += new LabelOrLinkLabel.LinkLabelClicked(pacsStudyLabel_OnLinkLabelClicked);
         pacsStudyLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);

         newPacsStudyLabel = new LabelOrLinkLabel(LR.GetString("LR_NEW_PACS_STUDY"));
         newPacsStudyLabel.OnLinkLabelClicked += new LabelOrLinkLabel.LinkLabelClicked(newPacsStudyLabel_OnLinkLabelClicked);
         newPacsStudyLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);

         destinationPanel = new Panel();
         searchRis = new SearchRisControl();
         searchRis.OnSearchRis += new SearchRisControl.SearchRis(searchRis_OnSearch);
         searchRis.Dock = DockStyle.Fill;
         
         searchPacs = new SearchPacsControl();
         searchPacs.OnSearchPacs += new SearchPacsControl.SearchPacs(searchPacs_OnSearchPacs);
         searchPacs.Dock = DockStyle.Fill;

         newPacs = new NewPacsStudyControl();
         newPacs.OnCreateNewStudy += new NewPacsStudyControl.CreateNewStudy(newPacs_OnCreateNewStudy);
         newPacs.Dock = DockStyle.Fill;

         // Only the RIS search goes into the panel at first; the caption click handlers swap the
         // child later.
         destinationPanel.Controls.Add(searchRis);
         
         Controls.Add(destinationLabel);
         Controls.Add(risOrderLabel);
         Controls.Add(pacsStudyLabel);
         Controls.Add(newPacsStudyLabel);
         Controls.Add(destinationPanel);

         Layout += new LayoutEventHandler(QcStudyDestination_Layout);
      }

      public override bool Initialize()
      {
         // Copies the current study and modalities into both search controls before they
         // initialize; the new-study control gets its study only through the SourceStudy setter.
         searchRis.SourceStudy = sourceStudy;
         searchRis.AllowedModalities = allowedModalities;
         searchRis.Initialize();

         searchPacs.SourceStudy = sourceStudy;
         searchPacs.AllowedModalities = allowedModalities;
         searchPacs.Initialize();

         newPacs.Initialize();

         return true;
      }

      public override void ShutDown()
      {
         if (searchRis != null)
         {
            searchRis.ShutDown();
            searchRis.Dispose();
         }

         if (searchPacs != null)
         {
            searchPacs.ShutDown();
            searchPacs.Dispose();
         }

         if( newPacs != null)
         {
            newPacs.ShutDown();
            newPacs.Dispose();
         }

         // Clearing the outward events drops all outside subscribers, so this control no longer
         // references them.
         OnSearchPacs = null;
         OnSearchRis = null;
         OnCreateNewStudy = null;

         // Removing with a freshly built delegate works because delegates compare equal by target
         // and method.
         risOrderLabel.OnLinkLabelClicked -= new LabelOrLinkLabel.LinkLabelClicked(risOrderLabel_OnLinkLabelClicked);
         pacsStudyLabel.OnLinkLabelClicked -= new LabelOrLinkLabel.LinkLabelClicked(pacsStudyLabel_OnLinkLabelClicked);
         newPacsStudyLabel.OnLinkLabelClicked -= new LabelOrLinkLabel.LinkLabelClicked(newPacsStudyLabel_OnLinkLabelClicked);
      }

      // ***************************************************************************************
      // Misc Methods

      protected override void Dispose(bool disposing)
      {
         // Only the designer container is disposed here; the child controls are shut down and
         // disposed in ShutDown.
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);

         // The eight points trace one closed outline: the raised tab around the active caption,
         // then the body around the panel. For Ris with destinationLabel.Bottom 15,
         // risOrderLabel.Bottom 40, risOrderLabel.Right 100 and width 400, the path runs (0,45),
         // up to (0,20), across to (105,20), down to (105,45), right to (398,45), then to the
         // bottom corners.
         Point p1 = new Point(0, 0);
         Point p2 = new Point(0, 0);
         Point p3 = new Point(0, 0);
         Point p4 = new Point(0, 0);
         Point p5 = new Point(0, 0);
         Point p6 = new Point(0, 0);
         Point p7 = new Point(0, 0);
         Point p8 = new Point(0, 0);

         switch (activeTab)
         {
            case ActiveTab.Ris:
               p1 = new Point(0, risOrderLabel.Bottom + 5);
               // On the first tab the raised part starts at the control's left edge, so p2 repeats
               // p1.
               p2 = p1;
               p3 = new Point(0, destinationLabel.Bottom + 5);
               p4 = new Point(risOrderLabel.Right + 5, destinationLabel.Bottom + 5);
               p5 = new Point(risOrderLabel.Right + 5, risOrderLabel.Bottom + 5);
               p6 = new Point(ClientSize.Width - 2, risOrderLabel.Bottom + 5);
               p7 = new Point(ClientSize.Width - 2, ClientSize.Height - 2);
               p8 = new Point(0, ClientSize.Height - 2);
               break;

            case ActiveTab.Pacs:
               p1 = new Point(0, risOrderLabel.Bottom + 5);
               // Later tabs start their raised part 5 pixels past the Right of the caption before
               // them.
               p2 = new Point(risOrderLabel.Right + 5, risOrderLabel.Bottom + 5);
               p3 = new Point(risOrderLabel.Right + 5, destinationLabel.Bottom + 5);
               p4 = new Point(pacsStudyLabel.Right + 5, destinationLabel.Bottom + 5);
               p5 = new Point(pacsStudyLabel.Right + 5, risOrderLabel.Bottom + 5);
               p6 = new Point(ClientSize.Width - 2, risOrderLabel.Bottom + 5);
               p7 = new Point(ClientSize.Width - 2, ClientSize.Height - 2);
               p8 = new Point(0, ClientSize.Height - 2);
               break;

            case ActiveTab.NewPacs:
               p1 = new Point(0, risOrderLabel.Bottom + 5);
               p2 = new Point(pacsStudyLabel.Right + 5, risOrderLabel.Bottom + 5);
               p3 = new Point(pacsStudyLabel.Right + 5, destinationLabel.Bottom + 5);
               p4 = new Point(newPacsStudyLabel.Right + 5, destinationLabel.Bottom + 5);
               p5 = new Point(newPacsStudyLabel.Right + 5, risOrderLabel.Bottom + 5);
               p6 = new Point(ClientSize.Width - 2, risOrderLabel.Bottom + 5);
               p7 = new Point(ClientSize.Width - 2, ClientSize.Height - 2);
               p8 = new Point(0, ClientSize.Height - 2);
               break;
         }

         // DrawPolygon closes the shape itself by joining p8 back to p1.
         Point[] points = { p1, p2, p3, p4, p5, p6, p7, p8 };
         using (Pen pen = new Pen(ZenlaDex.Framework.GuiColors.QcLabelForeColor, 1.0f))
         {
            e.Graphics.DrawPolygon(pen, points);
         }
      }

      private void QcStudyDestination_Layout(object sender, LayoutEventArgs e)
      {
         SuspendLayout();

         destinationLabel.Location = new Point(0, 0);

         // Captions sit in one row 10 pixels below the heading and 20 pixels apart; each is placed
         // after the previous caption's Right, so caption widths decide the positions.
         risOrderLabel.Location = new Point(30, destinationLabel.Bottom + 10);
         pacsStudyLabel.Location = new Point(risOrderLabel.Right + 20, destinationLabel.Bottom + 10);
         newPacsStudyLabel.Location = new Point(pacsStudyLabel.Right + 20, destinationLabel.Bottom + 10);

         // Example: destinationLabel.Bottom 15 puts the captions at y 25. If risOrderLabel.Bottom
         // is 40, the panel starts at y 60, and a child height of 200 makes the panel 210 high,
         // giving ControlHeight 275.
         destinationPanel.Location = new Point(10, risOrderLabel.Bottom + 20);
         // The panel keeps a 10-pixel margin on each side; its height follows newPacs on the
         // new-study tab and searchRis on both other tabs.
         if (activeTab == ActiveTab.NewPacs)
         {
            destinationPanel.Size = new Size(ClientSize.Width - 20, newPacs.Height + 10);
         }
         else
         {
            destinationPanel.Size = new Size(ClientSize.Width - 20, searchRis.Height + 10);
         }

         controlHeight = destinationPanel.Bottom + 5;
         ResumeLayout();
      }

      private void risOrderLabel_OnLinkLabelClicked(object sender, string caption)
      {
         activeTab = ActiveTab.Ris;
         // Clearing before adding keeps exactly one child in the panel; the removed control is not
         // disposed, so it can be shown again later.
         destinationPanel.Controls.Clear();
         destinationPanel.Controls.Add(searchRis);

         // The clicked caption has already switched itself to a plain label, so only the other two
         // are turned into links here.
         pacsStudyLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);
         newPacsStudyLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);

         PerformLayout();
         Invalidate();
         // Lays out the parent form again after ControlHeight may have changed; ParentForm is used
         // without a null check, so this assumes the control sits on a form.
         ParentForm.PerformLayout();
      }

      private void pacsStudyLabel_OnLinkLabelClicked(object sender, string caption)
      {
         activeTab = ActiveTab.Pacs;
         destinationPanel.Controls.Clear();
         destinationPanel.Controls.Add( searchPacs);

         risOrderLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);
         newPacsStudyLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);

         Invalidate();
         PerformLayout();
         ParentForm.PerformLayout();
      }

      private void newPacsStudyLabel_OnLinkLabelClicked(object sender, string caption)
      {
         activeTab = ActiveTab.NewPacs;
         destinationPanel.Controls.Clear();
         destinationPanel.Controls.Add( newPacs);

         risOrderLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);
         pacsStudyLabel.ShowWhichLabel(LabelOrLinkLabel.WhichLabel.LinkLabel);

         Invalidate();
         PerformLayout();
         ParentForm.PerformLayout();
      }

      private void searchRis_OnSearch(object sender, string constraint)
      {
          OnSearchRis?.Invoke(sender, constraint);
      }

      private void searchPacs_OnSearchPacs(object sender, string constraint)
      {
          OnSearchPacs?.Invoke(sender, constraint);
      }

      private void newPacs_OnCreateNewStudy(object sender, PacsStudy newStudy)
      {
         // A new study without a GlobalStudyId is dropped with no event; otherwise the event goes
         // out with this control as sender.
         if (newStudy.GlobalStudyId != null)
         {
             OnCreateNewStudy?.Invoke(this, newStudy); 
         }
      }
   }

   /// <summary>
   /// Shows one caption either as a bold plain label or as a link by stacking both at the origin
   /// and making only one visible; a link click switches to the other form and reports the caption.
   /// </summary>
   public class LabelOrLinkLabel : System.Windows.Forms.UserControl
   {
      internal delegate void LinkLabelClicked(object sender, string caption);
      internal event LinkLabelClicked OnLinkLabelClicked;

      public enum WhichLabel { Label, LinkLabel };

      private Label label;
      private LinkLabel linkLabel;
      private string caption;

      public LabelOrLinkLabel(string caption)
      {
         this.caption = caption;
         label = new Label();
         label.Text = caption;
         label.AutoSize = true;
         label.ForeColor = ZenlaDex.Framework.GuiColors.QcSearchLabelForeColor;
         label.Font = GuiFonts.NormalBold(this);

         linkLabel = new LinkLabel();
         linkLabel.Text = caption;
         linkLabel.LinkColor = ZenlaDex.Framework.GuiColors.QcSearchLabelForeColor;
         linkLabel.VisitedLinkColor = ZenlaDex.Framework.GuiColors.QcSearchLabelForeColor;
         linkLabel.AutoSize = true;
         linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);

         Controls.Add(label);
         Controls.Add(linkLabel);

         // Starts as a plain label; callers switch it to a link with ShowWhichLabel.
         ShowWhichLabel(LabelOrLinkLabel.WhichLabel.Label);

         Layout += new LayoutEventHandler(LabelOrLinkLabel_Layout);
      }

      public void ShowWhichLabel(WhichLabel whichLabel)
      {
         switch( whichLabel)
         {
            case WhichLabel.Label:
               label.Visible = true;
               linkLabel.Visible = false;
               break;

            case WhichLabel.LinkLabel:
               label.Visible = false;
               linkLabel.Visible = true;
               break;
         }
      }
      private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         // The link can only be clicked while it is visible, so this branch normally turns the
         // caption into a plain label before listeners are told.
         if (label.Visible)
         {
            ShowWhichLabel(WhichLabel.LinkLabel);
         }
         else
         {
            ShowWhichLabel(WhichLabel.Label);
         }

         OnLinkLabelClicked?.Invoke(this, caption);
      }

      private void LabelOrLinkLabel_Layout(object sender, LayoutEventArgs e)
      {
         SuspendLayout();

         label.Location = new Point(0, 0);
         linkLabel.Location = new Point(0, 0);

         // Both children sit at the origin, and the control takes the larger width and height of
         // the two so that either one fits.
         int maxWidth = label.Width;
         int maxHeight = label.Height;

         if (linkLabel.Width > maxWidth)
         {
            maxWidth = linkLabel.Width;
         }

         if (linkLabel.Height > maxHeight)
         {
            maxHeight = linkLabel.Height;
         }
         
         Size = new Size(maxWidth, maxHeight);

         ResumeLayout();
      }
   } // class LabelOrLinkLabel
}
