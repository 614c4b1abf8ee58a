using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.CycleControl
{
	/// <summary>
	/// OpenItemPanel is a single, floating "tray" instance that
	/// encodes the State of an open object.  Currently this is intended
	///	to be a session's open patient, or open worklist, but should
	/// be fairly general in scope.  
	/// </summary>
	public class OpenItemPanel : BaseComponentView
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.CycleControl.OpenItemPanel");

        private const int MAX_CYCLE_PANEL_WIDTH = 300;

        public delegate void OpenItemPanelClickedHandler(OpenItemPanel sender, PatientStudyList patient);
		private event OpenItemPanelClickedHandler OpenItemPanelClicked;
		private event OpenItemPanelClickedHandler OpenItemPanelDoubleClicked;

		public delegate void PatientSetAsideEvent(object sender, PatientStudyList patient);
		private event PatientSetAsideEvent PatientSetAside;

		public delegate void ShowContextMenuEvent(OpenItemPanel sender);
		private event ShowContextMenuEvent ShowContextMenu;
		
		private event EventHandler CloseMe;

		System.Windows.Forms.Label identificationOneLabel;
		System.Windows.Forms.Button setAsideButton;

		private string labelOneActualText = null, labelOneDisplayableText = null;
		private Font viewFontBold = null;
		private Color activatedForeColor;
		private Color deactivatedForeColor;

		private ToolTip toolTip = null;
		
		private string setAsideLRString;

        private bool cyclePanel = false;
        private bool showToolTip = true;
		
        private string alternatePatientNames = "";

		private PatientStudyList currentPatient;
        public PatientStudyList CurrentPatient
        {
            get { return currentPatient; }

            set
            {
                currentPatient = value;

                if (currentPatient == null)
                {
                    this.labelOneActualText = "";
                    identificationOneLabel.Text = labelOneActualText;
                }
                else
                {
                    try
                    {
                        SuspendLayout();

                        Activated = false;
                        closeButton.BackgroundImage = this.closeButtonImage;
                        closeButton.Visible = false;

                        // Initialize our text to the current patient's name.

                        //find the 'best' study that contains the current
                        //patient data as its own, and display that patients name
                        //if none contains the 'correct' information, display
                        //the first studies information
                        PacsStudy targetStudy = null;
                        if (currentPatient.StudyList != null && currentPatient.StudyList.Count > 0)
                        {
                            targetStudy = currentPatient.StudyList[0];
                            if (currentPatient.ThisPatient != null)
                            {
                                foreach (PacsStudy study in currentPatient.StudyList)
                                {
                                    if (study.PatientId != null && !study.IsATeachingFile && study.PatientId.Equals(currentPatient.ThisPatient.PatientId))
                                    {
                                        targetStudy = study;
                                        break;
                                    }
                                }
                            }

                        }
                        string patientName = "";
                        if (targetStudy != null) // If we couldn't get an actual study (e.g. ece MRN Open), CanLoad() will do the name lookup.
                        {
                            if (ApplicationConfiguration.Current.SiteInformation.UseUtf8Fields)
                            {
                                // Extended alphabet enabled.
                                string[] attributes = { "patient.patient_name_sb_utf8", "patient.patient_name_id_utf8", "patient.patient_name_ph_utf8", "patient.patient_name" };
                                PacsStudy refreshedStudy = null;
                                if (targetStudy.GlobalStudyId != null)
                                    refreshedStudy = PacsStudyCache.GetInstance().GetPacsStudy(targetStudy.GlobalStudyId, attributes);
                                if (refreshedStudy == null)
                                    refreshedStudy = targetStudy;
                                else
                                    targetStudy = refreshedStudy;
                                // If a preferred name is set specified and non-empty, use it instead of the Western preferred name.
                                if (!string.IsNullOrEmpty(refreshedStudy.PreferredPatientName))
                                    patientName = Utilities.FormatData(DataTypes.Name, refreshedStudy.PreferredPatientName);
                                else
                                    patientName = Utilities.FormatData(DataTypes.Name, refreshedStudy.PatientName);
                                alternatePatientNames = targetStudy.AlternatePatientNames();
                            }
                            else if (targetStudy.PatientName == null)
                            {
                                PacsStudy refreshedStudy = null;
                                if (targetStudy.GlobalStudyId != null)
                                    refreshedStudy = PacsStudyCache.GetInstance().QueryForStudyAttributes(targetStudy.GlobalStudyId, new string[] { "patient.patient_name" });
                                if (refreshedStudy != null)
                                    patientName = Utilities.FormatData(DataTypes.Name, refreshedStudy.PatientName);
                                else
                                    targetStudy = null;
                            }
                            else
                            {
                                patientName = Utilities.FormatData(DataTypes.Name, targetStudy.PatientName);
                            }
                        };


                        if (string.IsNullOrEmpty(patientName))
                        {
                            labelOneActualText = currentPatient.ThisPatient != null ? Utilities.FormatData(DataTypes.Name, currentPatient.ThisPatient.PatientName) : "";
                        }
                        else
                        {
                            labelOneActualText = patientName;
                        }

                        //if we didn't get a viable name, fallback and display the id
                        if (string.IsNullOrEmpty(labelOneActualText) && targetStudy != null && targetStudy.PatientId != null)
                            labelOneActualText = targetStudy.PatientId.PatientId;

                        identificationOneLabel.Text = labelOneActualText;
                    }
                    catch (System.Exception ex)
                    {
                        log.Error("CurrentPatient: Unable to set current patient", ex);
                    }
                    finally
                    {
                        ResumeLayout(false);
                    }
                }
            }
        }

		public event EventHandler closePanel
		{
			add
			{
				EventHandler handler;
				do
				{
					handler = CloseMe;
					EventHandler newHandler = (EventHandler)System.Delegate.Combine(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref CloseMe, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
			remove
			{
				EventHandler handler;
				do
				{
					handler = CloseMe;
					EventHandler newHandler = (EventHandler)System.Delegate.Remove(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref CloseMe, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
		}

		public event OpenItemPanelClickedHandler openItemPanelClicked
		{
			add
			{
				OpenItemPanelClickedHandler handler;
				do
				{
					handler = OpenItemPanelClicked;
					OpenItemPanelClickedHandler newHandler = (OpenItemPanelClickedHandler)System.Delegate.Combine(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref OpenItemPanelClicked, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
			remove
			{
				OpenItemPanelClickedHandler handler;
				do
				{
					handler = OpenItemPanelClicked;
					OpenItemPanelClickedHandler newHandler = (OpenItemPanelClickedHandler)System.Delegate.Remove(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref OpenItemPanelClicked, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
		}

		public event OpenItemPanelClickedHandler openItemPanelDoubleClicked
		{
			add
			{
				OpenItemPanelClickedHandler handler;
				do
				{
					handler = OpenItemPanelDoubleClicked;
					OpenItemPanelClickedHandler newHandler = (OpenItemPanelClickedHandler)System.Delegate.Combine(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref OpenItemPanelDoubleClicked, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
			remove
			{
				OpenItemPanelClickedHandler handler;
				do
				{
					handler = OpenItemPanelDoubleClicked;
					OpenItemPanelClickedHandler newHandler = (OpenItemPanelClickedHandler)System.Delegate.Remove(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref OpenItemPanelDoubleClicked, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
		}

		public event PatientSetAsideEvent patientSetAsideEvent
		{
			add
			{
				PatientSetAsideEvent handler;
				do
				{
					handler = PatientSetAside;
					PatientSetAsideEvent newHandler = (PatientSetAsideEvent)System.Delegate.Combine(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref PatientSetAside, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
			remove
			{
				PatientSetAsideEvent handler;
				do
				{
					handler = PatientSetAside;
					PatientSetAsideEvent newHandler = (PatientSetAsideEvent)System.Delegate.Remove(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref PatientSetAside, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
		}

		public event ShowContextMenuEvent showContextMenu
		{
			add
			{
				ShowContextMenuEvent handler;
				do
				{
					handler = ShowContextMenu;
					ShowContextMenuEvent newHandler = (ShowContextMenuEvent)System.Delegate.Combine(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref ShowContextMenu, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
			remove
			{
				ShowContextMenuEvent handler;
				do
				{
					handler = ShowContextMenu;
					ShowContextMenuEvent newHandler = (ShowContextMenuEvent)System.Delegate.Remove(handler, value);
					if (System.Threading.Interlocked.CompareExchange(ref ShowContextMenu, newHandler, handler) == handler)
					{
						break;
					}
				}
				while (true);
			}
		}

		public Font ViewFont
		{
			get { return viewFontBold; }

			set
			{
				viewFontBold = value != null ? new Font(value, FontStyle.Bold) : new Font(this.Font, FontStyle.Bold);
			}
		}

        public bool CyclePanel
        {
            get { return cyclePanel; }
            set {cyclePanel = value;}
        }

        public bool ShowToolTip
        {
            get { return showToolTip; }
            set { showToolTip = value; }
        }

        public bool Activated { get; private set; }

        private int controlHeight = 30;
        public int ControlHeight
        {
            get { return controlHeight; }
            set { controlHeight = value; }
        }

	    /// <summary>
	    /// Initializes a new instance of the <see cref="OpenItemPanel"/> class.
	    /// </summary>
	    public OpenItemPanel()
	    {
	        //set double bufferring such that repaint efforts don't flicker
	        base.SetStyle(ControlStyles.UserPaint |
	                      ControlStyles.ResizeRedraw |
	                      ControlStyles.AllPaintingInWmPaint |
	                      ControlStyles.OptimizedDoubleBuffer,
	                      true);
	        base.UpdateStyles();

	        InitializeComponent();

	        toolTip = new ToolTip
	                    {
	                        ShowAlways = true,
	                        Active = true
	                    };

	        clickTimer = new Timer {Interval = 250};
	        clickTimer.Tick += clickTimer_Tick;

	        activeCloseButtonImage = ImpaxGraphics.GetBitmap("bmp_tray_close_light.bmp", Color.Cyan);
	        closeButtonImage = ImpaxGraphics.GetBitmap("bmp_tray_close_dark.bmp", Color.Cyan);

	        closeButton = new Button
	                          {
	                              Visible = false,
	                              Cursor = Cursors.Hand,
	                              BackgroundImage = closeButtonImage,
	                              Size = new Size(closeButtonImage.Width, closeButtonImage.Height),
	                              Text = ""
	                          };
	        closeButton.MouseEnter += closeButton_MouseEnter;
	        closeButton.MouseLeave += closeButton_MouseLeave;
	        closeButton.Click += closeButton_Click;
	        Controls.Add(closeButton);

	        Visible = false;
	        Layout += OpenItemPanel_Layout;
	    }
        private void closeButton_MouseEnter(Object sender, EventArgs e)
        {
            OpenItemPanel_MouseEnter(sender, e);
        }
        private void closeButton_MouseLeave(Object sender, EventArgs e)
        {
            OpenItemPanel_MouseLeave(sender, e);
        }
        private void closeButton_Click(Object sender, EventArgs e)
        {
            if (CloseMe != null)
            {
                CloseMe(this, e);
            }            
        }
		#region Initializer and Dispose Methods

        public override bool Initialize()
        {
            Height = controlHeight;
            Font = viewFontBold;

            this.activatedForeColor = GuiColors.ButtonBackColor;
            this.deactivatedForeColor = GuiColors.CycleListInactivePatient;

            this.activatedStatImagePendingJobsImage = ImpaxGraphics.GetBitmap("BMP_JOB_IN_PROGRESS_GREY", Color.Cyan);
            this.deactivatedStatImagePendingJobsImage = ImpaxGraphics.GetBitmap("BMP_JOB_IN_PROGRESS_DARK_GREY", Color.Cyan);
            if (this.cyclePanel)
            {
                scaleFactor = controlHeight/30.0;
                scaleFactor = (scaleFactor<1.5) ? 1.0 : 1.5;
            }
            this.activatedSetAsideImage = ImpaxGraphics.GetScaledBitmap("BMP_setaside_grey.bmp", scaleFactor, Color.Cyan);
            this.deactivatedSetAsideImage = ImpaxGraphics.GetScaledBitmap("BMP_setaside.bmp", scaleFactor, Color.Cyan);

            identificationOneLabel.ForeColor = this.deactivatedForeColor;
            setAsideLRString = LR.GetString("LR_SET_ASIDE");

            if (!this.cyclePanel)
            {
                setAsideButton.Visible = false;
            }
            else
            {
                // Initilaize cleanup button
                setAsideButton.BackColor = GuiColors.ButtonForeColor;				
                setAsideButton.ForeColor = Color.Black;

                setAsideButton.Width = activatedSetAsideImage.Width + 2;
                setAsideButton.Height = activatedSetAsideImage.Height + 4;

                setAsideButton.Visible = true;
            }

            return true;
        }

        private Timer clickTimer = null;
        private Image activatedStatImagePendingJobsImage = null;
        private Image deactivatedStatImagePendingJobsImage = null;
        // Set aside image for medium and larger items
        private Image activatedSetAsideImage = null;
        private Image deactivatedSetAsideImage = null;
        // Close button (clear manual change / clear break the glass).
        private double scaleFactor = 1.0;		        // Right now it is 1.0 or 1.5, so it doesn't matter if we compare a double to 0. But if we add other scale factors in the future, we may need to introduce a threshold, e.g. (value < 0.001)
        private readonly Bitmap activeCloseButtonImage;
        private readonly Bitmap closeButtonImage;
        private readonly Button closeButton;

		/// <summary>
		/// Clean up resources.
		/// </summary>
		/// <param name="disposing">True, when disposing; false in finalizer.</param>
		protected override void Dispose(bool disposing)
		{
		    try
		    {
		        if (disposing)
		        {
		            Layout -= OpenItemPanel_Layout;
		            if (clickTimer != null)
		            {
		                clickTimer.Tick -= clickTimer_Tick;
		                clickTimer.Dispose();
		            }

		            if (toolTip != null)
		            {
		                toolTip.Dispose();
		            }
		            if (viewFontBold != null)
		            {
		                viewFontBold.Dispose();
		            }

		            if (activatedStatImagePendingJobsImage != null)
		            {
		                activatedStatImagePendingJobsImage.Dispose();
		            }

		            if (deactivatedStatImagePendingJobsImage != null)
		            {
		                deactivatedStatImagePendingJobsImage.Dispose();
		            }

		            if (activatedSetAsideImage != null)
		            {
		                activatedSetAsideImage.Dispose();
		            }

		            if (deactivatedSetAsideImage != null)
		            {
		                deactivatedSetAsideImage.Dispose();
		            }

		            if (setAsideButton != null)
		            {
		                setAsideButton.Image = null;
		            }

                    if (closeButtonImage != null)
                    {
                        closeButtonImage.Dispose();
                    }

                    if (activeCloseButtonImage != null)
                    {
                        activeCloseButtonImage.Dispose();
                    }
		        }

		        base.Dispose(disposing);
		    }
		    catch (Exception ex)
		    {
		        log.Error("Dispose(): could not shut down open item panel", ex);
		    }
		    finally
		    {
                PatientSetAside = null;
                OpenItemPanelDoubleClicked = null;
                OpenItemPanelClicked = null;
                ShowContextMenu = null;
                CloseMe = null;
				toolTip = null;
                viewFontBold = null;
		    }
		}

		#endregion Initializer and Dispose Methods

		#region Component Designer Generated Initializer Method (< PLEASE do not edit the following code! >)

		private void InitializeComponent()
		{
            this.identificationOneLabel = new System.Windows.Forms.Label();
            this.setAsideButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // 
            // identificationOneLabel
            // 
            this.identificationOneLabel.AutoSize = true;
            this.identificationOneLabel.BackColor = System.Drawing.Color.Transparent;
            this.identificationOneLabel.Location = new System.Drawing.Point(8, 12);
            this.identificationOneLabel.Name = "identificationOneLabel";
            this.identificationOneLabel.Size = new System.Drawing.Size(173, 24);
            this.identificationOneLabel.TabIndex = 0;
            this.identificationOneLabel.Text = "";
            this.identificationOneLabel.MouseUp += OpenItemPanel_MouseUp;
            this.identificationOneLabel.MouseEnter += OpenItemPanel_MouseEnter;
            this.identificationOneLabel.MouseLeave += OpenItemPanel_MouseLeave;
            this.identificationOneLabel.TextAlign = ContentAlignment.MiddleLeft;

            //
            // setAsideButton
            //
            this.setAsideButton.FlatStyle = FlatStyle.Flat;
            this.setAsideButton.Location = new System.Drawing.Point(196, 12);
            this.setAsideButton.Name = "setAsideButton";
            this.setAsideButton.Size = new System.Drawing.Size(32, 32);
            this.setAsideButton.TabIndex = 3;
            this.setAsideButton.TabStop = false;
            this.setAsideButton.Click += new System.EventHandler(this.setAsideButton_Click);

            //
            // OpenItemPanel
            // 
            this.MouseUp += OpenItemPanel_MouseUp;
            this.MouseEnter += OpenItemPanel_MouseEnter;
            this.Controls.Add(this.identificationOneLabel);
            this.Controls.Add(this.setAsideButton);
            this.MouseLeave += OpenItemPanel_MouseLeave;
            this.Name = "OpenItemPanel";
            this.Size = new System.Drawing.Size(364, 30);
            this.ResumeLayout(false);
		}
		#endregion Component Designer Generated Initializer Method (< PLEASE do not edit the above code! >)
        #region Paint Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            if (IsDisposed || Disposing)
                return;

            base.OnPaint(e);
            toolTip.RemoveAll();
            PointF topLeft = new PointF(0.0F, 0.0F);
            PointF topRight = new PointF(ClientSize.Width - 1, 0.0F);
            PointF bottommLeft = new PointF(0.0F,	ClientSize.Height -4 ); //3d test
            PointF bottomLeftBezierCenter = new PointF(4,	ClientSize.Height -1); //3d test
            PointF bottommRight = new PointF(ClientSize.Width - 1, ClientSize.Height - 4);
            PointF bottommRightBezierCenter = new PointF(ClientSize.Width -4, ClientSize.Height -1);
            
            PointF[] points1 = { bottommLeft, bottomLeftBezierCenter };
            PointF[] points2 = {bottommRight, bottommRightBezierCenter};

            GraphicsPath path;

            Brush enabledZone = new SolidBrush((Activated) ? GuiColors.ButtonForeColor : GuiColors.ButtonBackColor);

            using (enabledZone)
            {
                path = new GraphicsPath();
                path.AddLine(topLeft, bottommLeft);
                path.AddCurve(points1, 1.0f);
                if (cyclePanel)
                {
                    int cliPosition = ClientSize.Width - setAsideButton.Width - 3;
                    path.AddLine(bottomLeftBezierCenter, new Point(cliPosition, ClientSize.Height - 2));
                    path.AddLine(cliPosition, ClientSize.Height - 2, cliPosition, 0);
                }
                else
                {
                    path.AddLine(bottomLeftBezierCenter, bottommRightBezierCenter);
                    path.AddCurve(points2, 1.0f);
                    path.AddLine(bottommRight, topRight);
                }

                e.Graphics.FillPath(enabledZone, path);
                path.Dispose();
            }

            if (cyclePanel)
            {
                setAsideButton.BackColor = GuiColors.ButtonBackColor;
                setAsideButton.ForeColor = GuiColors.ButtonBackColor;
            }

            using (Pen borderPen = new Pen(GuiColors.TextareaBorderRegular, 1.0f))
            {
                Pen faintBorderPen = new Pen(GuiColors.TextareaBorderFaint, 1.0f);
                using (faintBorderPen)
                {
                    if (cyclePanel)
                        e.Graphics.DrawLine(faintBorderPen, topLeft, new Point((int)topLeft.X, ClientSize.Height));
                    else
                    {
                        e.Graphics.DrawLine(borderPen, topLeft, bottommLeft);
                        e.Graphics.DrawCurve(borderPen, points1, 1.0f);
                        e.Graphics.DrawLine(borderPen, bottomLeftBezierCenter, bottommRightBezierCenter);
                    }
                }
            }

            // Draw job in progress on open item
            float xPos = identificationOneLabel.Right + 1;
            if (currentPatient != null && currentPatient.HasUnavailableStudies)
            {
                if (Activated && activatedStatImagePendingJobsImage != null)
                    e.Graphics.DrawImage(activatedStatImagePendingJobsImage, xPos, (ClientSize.Height - activatedStatImagePendingJobsImage.Height) / 2);
                else if (deactivatedStatImagePendingJobsImage != null)
                    e.Graphics.DrawImage(deactivatedStatImagePendingJobsImage, xPos, (ClientSize.Height - deactivatedStatImagePendingJobsImage.Height) / 2);
            }

            using (Pen faintBorderPen = new Pen(GuiColors.TextareaBorderFaint, 1.0f))
            {
                using (Pen borderPen = new Pen(GuiColors.TextareaBorderRegular, 1.0f))
                {
                    if (cyclePanel)
                    {
                        int cliPosition = ClientSize.Width - setAsideButton.Width - 3; // 3 = spacing
                        e.Graphics.DrawLine(faintBorderPen, cliPosition, 0, cliPosition, ClientSize.Height - 2);
                        e.Graphics.DrawCurve(borderPen, points2, 1.0f);
                        e.Graphics.DrawLine(borderPen, bottommRight, topRight);
                        if (Activated)
                            e.Graphics.DrawLine(faintBorderPen, cliPosition, 0, ClientSize.Width, 0);
                    }
                    else
                    {
                        e.Graphics.DrawCurve(faintBorderPen, points2, 1.0f);
                        e.Graphics.DrawLine(faintBorderPen, bottommRight, topRight);
                    }
                }
            }


            // Set the tool tips.
            if (showToolTip)
            {
                if (cyclePanel)
                {
                    toolTip.SetToolTip(setAsideButton, setAsideLRString);
                    if (!string.IsNullOrEmpty(alternatePatientNames))
                    {
                        toolTip.SetToolTip(identificationOneLabel, alternatePatientNames);
                    }
                    else if (labelOneDisplayableText != labelOneActualText)
                    {
                        // The tooltip should display the non-abbreviated form of the string.
                        // Hover the mouse over to see it.
                        toolTip.SetToolTip(identificationOneLabel, labelOneActualText);
                    }
                }
                else
                {
                    // The tooltip should display the non-abbreviated form of the string.
                    // Hover the mouse over to see it.
                    toolTip.SetToolTip(identificationOneLabel, labelOneActualText);
                }
            }
        }

        #endregion Paint Methods

        #region Event Handlers

        private void setAsideButton_Click(object sender, EventArgs e)
        {
            if (this.PatientSetAside != null)
            {
                this.PatientSetAside(this, this.currentPatient);
            }
        }

		private void RaiseClickEvent (bool bDoubleClick)
		{
			if ((OpenItemPanelClicked != null) && (bDoubleClick == false))
			{
				OpenItemPanelClicked(this, currentPatient);
			}
			else if ((OpenItemPanelDoubleClicked != null) && (bDoubleClick))
			{
				OpenItemPanelDoubleClicked(this, currentPatient);
			}
		}

		public void Deactivate()
		{
			if (Activated)
			{
				Activated = false;
                closeButton.Visible = false;
                closeButton.BackgroundImage = closeButtonImage;

			    // Update the panel on the changed state.
				this.Refresh();
			}//end if
		}


		public void Activate()
		{
		    if (!Activated)
		    {
		        Activated = true;
                closeButton.BackgroundImage = activeCloseButtonImage;
                closeButton.Visible = true;

			    // Update the panel on the changed state.
				this.Refresh();
			}//end if
		}

		//// mouse interaction handlers ////
		private void OpenItemPanel_MouseEnter(object sender, EventArgs e)
		{
		    closeButton.Visible = true;

		    if (Activated == false)
			{
				this.Cursor = Cursors.Hand;
            
				identificationOneLabel.ForeColor = GuiColors.TextareaTextTitle;
			}
			else
			{
				this.Cursor = Cursors.Default;
				identificationOneLabel.ForeColor = activatedForeColor;
			}//end else		
		}//end OpenItemPanel_MouseEnter

        private void OpenItemPanel_MouseLeave(object sender, EventArgs e)
        {
            Point placeInControlCoordinates = PointToClient(Control.MousePosition);
            if (closeButton.Bounds.Contains(placeInControlCoordinates))
                return;
            else if (!Activated)
                closeButton.Visible = false;

            this.Cursor = Cursors.Default;
            identificationOneLabel.ForeColor = Activated ? activatedForeColor : deactivatedForeColor;
        }//end OpenItemPanel_OnMouseLeave

        private void OpenItemPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ShowContextMenu(this);
            }
            else if (clickTimer.Enabled)
            {
                clickTimer.Stop();
                RaiseClickEvent(true);
                return;
            }
            else
            {
                clickTimer.Start();
            }

        }

        private void clickTimer_Tick(Object sender, EventArgs e)
        {
            clickTimer.Stop();
            RaiseClickEvent(false);
        }

        private void OpenItemPanel_Layout(object sender, LayoutEventArgs e)
        {
            // The layout subroutine counts on the identificationOneLabel
            // resizing to have its preferred size.  It also sets its location.
            // If the label is disposed, InvokeRequired will return false.  Therefore, we use both
            // the disposed check and InvokeRequired check.  After the label is confirmed to be valid, 
            // executing the sequence
            // SuspendLayout() ... ResumeLayout(performLayout=true)
            // should not modify the label between those two calls since it doesn't involve a form load event 
            // which will dispose of the label.
            if (identificationOneLabel.IsDisposed || identificationOneLabel.InvokeRequired || !IsHandleCreated)
                return;
            if (IsDisposed || Disposing)
                return;

            SuspendLayout();

            int cliPanelWidth = 0;

            identificationOneLabel.Visible = false;

            if (Activated)
            {
                // This item is currently active
                identificationOneLabel.ForeColor = activatedForeColor;
                setAsideButton.Image = this.activatedSetAsideImage;
            }
            else
            {
                // This item is idle
                identificationOneLabel.ForeColor = this.deactivatedForeColor;
                setAsideButton.Image = this.deactivatedSetAsideImage;
            }

            // Set the location for the identificationOneLabel.
            if (identificationOneLabel.Text.Length > 0)
            {
                int labelTopY = (ClientSize.Height - identificationOneLabel.Height) / 2;
                identificationOneLabel.Location = new Point(5, labelTopY);
                identificationOneLabel.Visible = true;
            }

            if (cyclePanel && identificationOneLabel.Width > MAX_CYCLE_PANEL_WIDTH)
            {
                // Find the length of "...".
                using (Graphics g = identificationOneLabel.CreateGraphics())
                {
                    int ellipsisWidth = GuiUtilities.MeasureDisplayStringWidth(g, "...", identificationOneLabel.Font);
                    if (identificationOneLabel.Width + ellipsisWidth > MAX_CYCLE_PANEL_WIDTH)
                    {
                        // The label is too wide: Truncate it down.
                        labelOneDisplayableText = "";
                        for (int charsToUse = 1; charsToUse <= identificationOneLabel.Text.Length; charsToUse++)
                        {
                            string testString = identificationOneLabel.Text.Substring(0, charsToUse) + "...";
                            if (GuiUtilities.MeasureDisplayStringWidth(g, testString, identificationOneLabel.Font) > MAX_CYCLE_PANEL_WIDTH)
                                break;
                            labelOneDisplayableText = testString;
                        }
                    }
                    else
                        labelOneDisplayableText = labelOneActualText;
                }
            }
            else
            {
                // The label fits: Use it unabridged.
                labelOneDisplayableText = labelOneActualText;
            }
            identificationOneLabel.Text = labelOneDisplayableText;

            // Resize the panel so that showing any labels, the job in progress image
            // and cleanup button is not restricted by the original size
            cliPanelWidth += 6 + identificationOneLabel.Width;
            if (currentPatient != null && currentPatient.HasUnavailableStudies && activatedStatImagePendingJobsImage != null)
                cliPanelWidth += activatedStatImagePendingJobsImage.Width;
            closeButton.Location = new Point(cliPanelWidth, (this.Height - closeButton.Height) / 2);
            cliPanelWidth += closeButton.Width + 4;

            if (cyclePanel)
                cliPanelWidth += setAsideButton.Width + 3;// +3 for the set aside/cleanup button spacing 

            ClientSize = new Size(cliPanelWidth, ClientSize.Height);

            ResumeLayout();

            if (cyclePanel)
            {
                // Must update the set aside position after the panel is re-sized
                setAsideButton.Location = new Point(cliPanelWidth - setAsideButton.Width - 2, (this.Height - setAsideButton.Height) / 2 - 1);
            }
        }


        #endregion Event Handlers
    }
}
