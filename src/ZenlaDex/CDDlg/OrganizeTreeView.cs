/*
 * A user control for arranging export data across discs. The caller sets CdData to a RootNode
 * whose children are the disc volumes, may set IncludeImageViewer, and then calls CreateControls.
 * The user can view one volume at a time, move a selected branch to another volume, add empty
 * volumes, choose the number of copies, and pick CD or DVD media. A cached size and fill fraction
 * for each volume is kept in `volumes`, in the same order as the root's children. currentVolIndex
 * points into both. Three events tell the host when burn readiness, media type or the
 * split-patient choice changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;


using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;



namespace ZenlaDex.CDDlg
{
	public class OrganizeTreeView : System.Windows.Forms.UserControl
	{

		
		/// <summary>
		/// Cached size and fill of one volume. UpdateVolumeSizes rebuilds the list, and
		/// cmdCreate_Click appends an empty entry so the list stays the same length as the root's
		/// children.
		/// </summary>
		private struct VolumeStruct
		{
			public double volumeSizeKb;
			/// <summary>
			/// A fraction of availableSpace, not a percentage: 0.5 means half full and values above
			/// 1 mean the volume is over capacity.
			/// </summary>
			public double percentageFilled;
		}

		private RootNode cdData;
		private bool includeImageViewer;
		/// <summary>
		/// Index of the volume shown in studyTree, used both in cdData.ChildAt and as an index into
		/// volumes.
		/// </summary>
		private int currentVolIndex;
		/// <summary>
		/// Fill fraction of the volume on display; the layout and the paint handler use it to draw
		/// the bar and place the used-space label.
		/// </summary>
		private double percentageFilled;
		/// <summary>
		/// Compared directly with volume sizes in KB, and divided by 1024 with integer division for
		/// the MB label, so 716800 is shown as 700.
		/// </summary>
		private int availableSpace;
		/// <summary>
		/// Stays false until CreateControls finishes, so that setting the media radio from the
		/// saved preference is neither saved back nor reported.
		/// </summary>
		private bool initialized;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.MediaExportClient.OrganizeTreeView");

		/// <summary>
		/// Most of these instances are replaced with new ones in CreateControls; diskSpaceError and
		/// volumes keep the ones created here.
		/// </summary>
		private Label lblCDList = new Label();
		private Label lblCDCount = new Label();
		private Label cdCapacityStatusLabel = new Label();
		private Label usedSpaceLabel = new Label();
		private Label availableSpaceLabel = new Label();
		private TreeView studyTree = new TreeView();
		private GroupBox actionsGroup = new GroupBox();
		private GroupBox copiesGroup = new GroupBox();
		private GroupBox mediaGroup = new GroupBox();
		private Label copiesLabel = new Label();
		private NumericUpDown copiesUpDown = new NumericUpDown();
		private ComboBox cboCDList = new ComboBox();
		private ComboBox cboMove = new ComboBox();
		private Button cmdMove = new Button();
		private Button cmdCreate = new Button();
		private CheckBox splitPatientsCheck = new CheckBox();
		private RadioButton cdRadio = new RadioButton();
		private RadioButton dvdRadio = new RadioButton();
		private ErrorProvider diskSpaceError = new ErrorProvider();
		private ArrayList volumes = new ArrayList();

	
		public RootNode CdData
		{
			get{ return cdData; }
			set{ cdData = value; }
		}
	
		public bool SplitPatients
		{
			get
			{
				// Reports the checkbox state; a null checkbox counts as split.
				return splitPatientsCheck == null || splitPatientsCheck.Checked;
			}
		}

		public int CopiesToBurn
		{
			get
			{
				// The up-down minimum is 1, and any lower value also maps to one copy.
				if (copiesUpDown.Value > 0)
				{
					return Convert.ToInt32(copiesUpDown.Value);
				}
				return 1;

			}
		}

		/// <summary>
		/// Only read by UpdateAvailableSpace, so it must be set before CreateControls or before a
		/// media change for the capacity to include it.
		/// </summary>
		public bool IncludeImageViewer
		{
			set
			{
				this.includeImageViewer = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The ErrorProvider is not in the Controls collection, so it is disposed here
				// explicitly.
				diskSpaceError.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// cdData must be set first, because the split-patient check below dereferences it. The
		/// capacity is loaded before RefreshTreeView because the fill fractions are divided by it.
		/// </summary>
		public void CreateControls()
		{			
			this.BackColor = GuiColors.PopupDialogBackColor;
			// Positions are set by hand in TreePanel_Layout on every layout pass rather than by
			// docking or anchoring.
			this.Layout+= new LayoutEventHandler(TreePanel_Layout);

			studyTree = new TreeView();
			studyTree.Name = "studyTree";
			studyTree.BackColor = GuiColors.ConfigAreaBackground;
			studyTree.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			studyTree.SelectedImageIndex = -1;
			studyTree.HideSelection = false;
			studyTree.BorderStyle = BorderStyle.None;
			studyTree.PathSeparator = " / ";
			studyTree.ShowLines = true;
			studyTree.FullRowSelect = true;
			studyTree.Scrollable = true;
			studyTree.AllowDrop = false;
			studyTree.LabelEdit = false;
			studyTree.Font = GuiFonts.SmallRegular(this); 
			studyTree.AfterSelect+= new  TreeViewEventHandler(studyTree_AfterSelect);
			

			lblCDList = new Label();
			lblCDList.Name = "lblCDList";
			lblCDList.Text = LR.GetString("LR_LIST_OF_CONTENTS_ON_DISC");
			lblCDList.Font = GuiFonts.NormalRegular(this); 
			lblCDList.ForeColor = GuiColors.LabelForeColor;
			lblCDList.AutoSize = true;

			lblCDCount = new Label();
			lblCDCount.Name = "lblCDCount";
			// Tag keeps the fixed prefix so that count updates can append the current number to
			// it.
			lblCDCount.Tag = LR.GetString("LR_NUMBER_OF_DISCS") + " ";
			lblCDCount.Text = LR.GetString("LR_NUMBER_OF_DISCS") + " ";
			lblCDCount.Font = GuiFonts.NormalRegular(this); 
			lblCDCount.ForeColor = GuiColors.LabelForeColor;
			lblCDCount.AutoSize = true;

			// This icon appears beside usedSpaceLabel when the shown volume exceeds media
			// capacity.
			diskSpaceError.Icon = GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico");
			
			cdCapacityStatusLabel = new Label();
			cdCapacityStatusLabel.Paint+= new PaintEventHandler(cdCapacityStatusLabel_Paint);
			usedSpaceLabel = new Label();
			usedSpaceLabel.Font = GuiFonts.SmallRegular(this); 
			usedSpaceLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			usedSpaceLabel.AutoSize = true;
			availableSpaceLabel = new Label();
			availableSpaceLabel.Font = GuiFonts.SmallRegular(this); 
			availableSpaceLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			availableSpaceLabel.AutoSize = true;

			base.Controls.Add(lblCDList);
			base.Controls.Add(lblCDCount);
			base.Controls.Add(cdCapacityStatusLabel);
			base.Controls.Add(cdCapacityStatusLabel);
			base.Controls.Add(usedSpaceLabel);
			base.Controls.Add(availableSpaceLabel);
			base.Controls.Add(copiesLabel);

			cboCDList = new ComboBox();
			cboCDList.SelectedIndexChanged+= new EventHandler(cboCDList_SelectedIndexChanged);
			cboCDList.DropDownStyle = ComboBoxStyle.DropDownList;

			actionsGroup = new GroupBox();
			actionsGroup.Text = LR.GetString("LR_ACTION");
			base.Controls.Add(actionsGroup);

			cmdMove = new Button();
			cmdMove.Text = LR.GetString("LR_MOVE_TO_DISC");
			cmdMove.Name = "cmdMove";
			cmdMove.Click+= new EventHandler(cmdMove_Click);
			cmdMove.BackColor = GuiColors.ButtonBackColor;
			cmdMove.ForeColor = GuiColors.ButtonForeColor;
			cmdMove.Font = GuiFonts.NormalRegular(this);
			GuiUtilities.SizeButton(this, cmdMove);

			cboMove = new ComboBox();
			cboMove.DropDownStyle = ComboBoxStyle.DropDownList;
			cboMove.Font = GuiFonts.NormalRegular(this); 
			cboMove.SelectedValueChanged+= new EventHandler(cboMove_SelectedValueChanged);

			cmdCreate = new Button();
			cmdCreate.Text = LR.GetString("LR_CREATE_NEW_DISC");
			cmdCreate.Name = "cmdCreate";
			cmdCreate.Click+= new EventHandler(cmdCreate_Click);
			cmdCreate.BackColor = GuiColors.ButtonBackColor;
			cmdCreate.ForeColor = GuiColors.ButtonForeColor;
			cmdCreate.Font = GuiFonts.NormalRegular(this);
			GuiUtilities.SizeButton(this, cmdCreate);
			
			splitPatientsCheck = new CheckBox();
			splitPatientsCheck.TabIndex = 0;
			splitPatientsCheck.Text = LR.GetString("LR_SPLIT_PATIENTS");
			splitPatientsCheck.CheckedChanged+= new EventHandler(splitPatientsCheck_CheckedChanged);
			splitPatientsCheck.Font = GuiFonts.NormalRegular(this);
			splitPatientsCheck.ForeColor = GuiColors.LabelForeColor;

			actionsGroup.Controls.Add(cmdMove);
			actionsGroup.Controls.Add(cmdCreate);
			actionsGroup.Controls.Add(splitPatientsCheck);
			actionsGroup.Controls.Add(cboMove);

			copiesGroup = new GroupBox();
			copiesGroup.Text = LR.GetString("LR_COPIES");

			copiesLabel = new Label();
			copiesLabel.Text = LR.GetString("LR_NUMBER_OF_COPIES");
			copiesLabel.Font = GuiFonts.NormalRegular(this); 
			copiesLabel.ForeColor = GuiColors.LabelForeColor;

			copiesUpDown = new NumericUpDown();
			copiesUpDown.Minimum = 1;
			copiesUpDown.Value = 1; 
			copiesUpDown.ValueChanged+= new EventHandler(copiesUpDown_ValueChanged);
			
			copiesGroup.Controls.Add(copiesLabel);
			copiesGroup.Controls.Add(copiesUpDown);

			mediaGroup = new GroupBox();
			mediaGroup.Text = LR.GetString("LR_MEDIA_TYPE");
			cdRadio = new RadioButton();
			cdRadio.CheckedChanged+= new EventHandler(CdDvdRadio_CheckedChanged);
			cdRadio.Font = GuiFonts.NormalRegular(this);
			cdRadio.Text = LR.GetString("LR_CD_ABBREV");
			dvdRadio = new RadioButton();
			dvdRadio.Font = GuiFonts.NormalRegular(this);
			dvdRadio.Text = LR.GetString("LR_DVD_ABBREV");
			// Preference "MediaIsCd" defaults to true. Because initialized is still false,
			// CdDvdRadio_CheckedChanged returns early here. DVD is checked explicitly so that one
			// of the pair is always selected.
			cdRadio.Checked = CDBurnUtilities.GetInstance().GetBoolPreferenceValue("MediaIsCd", true);
			if (!cdRadio.Checked)
			{
				dvdRadio.Checked = true;
			}
			mediaGroup.Controls.Add(cdRadio);
			mediaGroup.Controls.Add(dvdRadio);


			base.Controls.Add(mediaGroup);
			base.Controls.Add(copiesGroup);
			base.Controls.Add(studyTree);
			base.Controls.Add(cboCDList);
			
			// With a single patient the split option is disabled and stays unchecked, so
			// RefreshTreeView applies the MultiplePatient policy.
			if (!cdData.ContainsMultiplePatients)
			{
				splitPatientsCheck.Enabled = false;
			}
			else
			{
				splitPatientsCheck.Checked = (cdData.SortPolicy == NodeSortPolicy.SplitPatient);
			}
			UpdateAvailableSpace(false);
			RefreshTreeView();
			initialized = true; 
		}


		/// <summary>
		/// Reloads the capacity for the chosen media and viewer setting. Passing true rebuilds the
		/// tree so that every fill fraction uses the new capacity.
		/// </summary>
		private void UpdateAvailableSpace(bool refresh)
		{
			availableSpace = NodeUtil.GetMediaCapacity(cdRadio.Checked, includeImageViewer);
			availableSpaceLabel.Text = LR.GetString("LR_MB_AVAILABLE") + ": " + (availableSpace / 1024); 

			if (refresh)
			{
				RefreshTreeView();
			}
		}

		
		/// <summary>
		/// The top row is a label and a combo, vertically centred on each other by half their
		/// height difference: a 21 px combo and a 13 px label give 8, so the label moves down 4.
		/// Below the tree come the available-space label, the capacity bar and the used-space
		/// label. Then three group boxes sit side by side.
		/// </summary>
		private void TreePanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
		
			Graphics g = this.CreateGraphics();
	
			SizeF sz;
			int marginX = 10;
			int marginY = 10;
			int padding = 3;
			int buttonPadding = 25;

			// Both combos are sized to fit a three-digit disc number plus room for the drop-down
			// arrow.
			sz = g.MeasureString("888", lblCDCount.Font);
			int height = cboCDList.Height - lblCDList.Height;
			if (height >= 0)
			{
				lblCDList.Location  = new Point(marginX, marginY + height/2);
				cboCDList.Location = new Point(lblCDList.Right + padding, marginY);;
			}
			else
			{
				lblCDList.Location  = new Point(marginX, marginY);
				cboCDList.Location = new Point(lblCDList.Right + padding, marginY-height/2);;
			}
			cboCDList.Width = Convert.ToInt32(sz.Width) + buttonPadding;
			cboMove.Width = Convert.ToInt32(sz.Width) + buttonPadding;
			lblCDCount.Location = new Point(Width - lblCDCount.Width - marginX, lblCDList.Top + height/2);
			studyTree.Location = new Point(marginX, cboCDList.Bottom + marginY);

			// Controls inside actionsGroup are placed in the group's own coordinates and aligned
			// the same way as the top row.
			height = cboMove.Height - cmdMove.Height;
			if (height > 0)
			{
				cmdMove.Location = new Point(marginX, lblCDList.Height + marginY*2 + height/2);
				cboMove.Location = new Point(cmdMove.Right + padding, lblCDList.Height + marginY*2);
			}
			else
			{
				cmdMove.Location = new Point(marginX, lblCDList.Height + marginY*2);
				cboMove.Location = new Point(cmdMove.Right + marginX/2, lblCDList.Height + marginY*2 - height/2);
			}
			cmdCreate.Location = new Point(marginX, cmdMove.Bottom + marginY*2);
			sz = g.MeasureString(splitPatientsCheck.Text + "WWW", splitPatientsCheck.Font);
			splitPatientsCheck.Size = new Size((int)sz.Width, (int)sz.Height + padding);
			splitPatientsCheck.Location = new Point(cmdCreate.Left, cmdCreate.Bottom + 10);

			cdCapacityStatusLabel.Size = new Size(Width - marginX*2, 10);
			// The tree takes whatever height is left after the other rows, minus a fixed 60 px.
			studyTree.Size = new Size(Width - marginX*2, ClientSize.Height - lblCDCount.Height - cboCDList.Height - cdCapacityStatusLabel.Height - actionsGroup.Height - 60);

			actionsGroup.Location = new Point(studyTree.Left, cdCapacityStatusLabel.Bottom + 20);
			// The group is sized to enclose its right-most and lowest children plus margins.
			actionsGroup.Size = new Size(cmdMove.Left + splitPatientsCheck.Right + marginX*2, splitPatientsCheck.Bottom + 10);

			availableSpaceLabel.Location = new Point(cdCapacityStatusLabel.Right - availableSpaceLabel.Width, studyTree.Bottom + marginY*2);
			cdCapacityStatusLabel.Location = new Point(marginX, availableSpaceLabel.Bottom+2);

			// The used-space label starts at the bar's fill edge. If it would run past the
			// control's width, it is right-aligned to the bar's end instead.
			int testX = cdCapacityStatusLabel.Left + Convert.ToInt32(cdCapacityStatusLabel.Width * percentageFilled); 
			if (testX + usedSpaceLabel.Width > this.Width)
			{
				usedSpaceLabel.Location = new Point(cdCapacityStatusLabel.Right - usedSpaceLabel.Width, cdCapacityStatusLabel.Bottom + 2);
			}
			else
			{
				usedSpaceLabel.Location = new Point(testX, cdCapacityStatusLabel.Bottom + 2); 
			}
			
			
			copiesGroup.Location = new Point(actionsGroup.Right + 10, actionsGroup.Top);
			copiesGroup.Size = new Size(copiesLabel.Left + copiesUpDown.Right + marginX*2, actionsGroup.Height);
			sz = g.MeasureString("99", copiesUpDown.Font);
			// The up-down is twice as wide as the text "99".
			copiesUpDown.Size  = new Size(Convert.ToInt32(sz.Width)*2, Convert.ToInt32(sz.Height));
			copiesLabel.Location = new Point(marginX, lblCDList.Height + marginY*2);
	
			sz = g.MeasureString(copiesLabel.Text, copiesLabel.Font);
			// The copies label is capped so that the up-down and a 30 px margin still fit in the
			// group.
			int maxLabelWidth = copiesGroup.Width - copiesUpDown.Width - 30;
			if (sz.Width > maxLabelWidth)
			{
				copiesLabel.Width = maxLabelWidth;
			}
			else
			{
				copiesLabel.Width = Convert.ToInt32(sz.Width);
			}
			copiesUpDown.Location = new Point(copiesLabel.Right + 10, copiesLabel.Top);

			double nLines = 0;
			if(copiesLabel.Width > 0)
			{
				sz = g.MeasureString(copiesLabel.Text, copiesLabel.Font);

				// Estimates wrapped lines by rounding the measured width over the label width: 180
				// px of text in a 100 px label gives 1.8 + 0.5 = 2.3, which becomes 2 lines.
				int lineCnt = Convert.ToInt32( sz.Width / copiesLabel.Width +0.5 );
				nLines = (sz.Height + 2) * lineCnt;
			}
			copiesLabel.Height = Convert.ToInt32(nLines);

			mediaGroup.Location = new Point(copiesGroup.Right + 10, copiesGroup.Top);
			// The media group fills the remaining width to the right.
			mediaGroup.Size = new Size(this.ClientSize.Width - copiesGroup.Right - 20, copiesGroup.Height);
			cdRadio.Location = new Point(10, 30);
			cdRadio.Width = mediaGroup.Width - 20;
			dvdRadio.Location = new Point(cdRadio.Left, cdRadio.Bottom + 10);
			dvdRadio.Width = cdRadio.Width;
			g.Dispose();
		}


		/// <summary>
		/// Re-sorts the whole tree under the policy chosen by the checkbox, which can change how
		/// volumes are built. It then recomputes sizes, shows volume 0 and refills the disc combo
		/// with 1 to n. Setting index 0 on the freshly cleared combo raises SelectedIndexChanged,
		/// which finds volume 0 already shown and only picks a default move target.
		/// </summary>
		private void RefreshTreeView()
		{
			Cursor.Current = Cursors.WaitCursor;
			if (splitPatientsCheck.Checked)
			{
				cdData.SetSortPolicy(NodeSortPolicy.SplitPatient);
			}
			else
			{
				cdData.SetSortPolicy(NodeSortPolicy.MultiplePatient);
			}
			cdData.Sort(false);
			UpdateVolumeSizes();
			DisplayVolume(0);
			
			cboCDList.Items.Clear();		
			int nchild = cdData.ChildCount();	
			
			lblCDCount.Text = lblCDCount.Tag + nchild.ToString();	
			for (int i=1; i<=nchild; i++)
			{
				cboCDList.Items.Add(i.ToString());
			}
			cboCDList.SelectedIndex = 0;
			
			if (studyTree.Nodes.Count > 0)
			{
				studyTree.SelectedNode = studyTree.Nodes[0];
			}
			// The tree is left with no selection, so moving stays disabled until the user picks a
			// node.
			studyTree.SelectedNode = null;
			EnableButtons();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Fills the move combo with every 1-based disc number except the one shown: with 3 discs
		/// and index 1 it holds "1" and "3". Throws when the root has no volumes. volumes must
		/// already hold an entry for this index, because UpdateMediaUsageInfo reads it.
		/// </summary>
		private void DisplayVolume(int volume)
		{
			
			currentVolIndex = volume;
			
			cboMove.Items.Clear();			
			int Nvol = cdData.ChildCount();
			if (Nvol == 0)
			{
				throw new Exception("Data is not loaded"); 
			}
			
			if (Nvol > 0)
			{
				for (int i=1; i <= Nvol; i++)
				{
					if (i != volume + 1)
					{
						cboMove.Items.Add(i.ToString());
					}
				}
			}

			//Add new Volume node
			TreeNode node = cdData.ChildAt(volume).ToTreeNode();						

			studyTree.Nodes.Clear();
			studyTree.Nodes.Add(node);
			studyTree.ExpandAll();
			
			// The combo was just refilled and nothing is selected in it, so both controls end
			// disabled here. EnableButtons turns them back on once a node and a target are chosen.
			cmdMove.Enabled = cboMove.Items.Count > 0 && !(cboMove.SelectedIndex < 0);
			cboMove.Enabled = cmdMove.Enabled;
			UpdateMediaUsageInfo();

			cdCapacityStatusLabel.Refresh();
		}


		/// <summary>
		/// Rebuilds volumes from the current node sizes and raises okToBurn with true only when no
		/// volume exceeds capacity. For example, 800000 KB against 716800 gives a fraction of about
		/// 1.12 and reports false.
		/// </summary>
		private void UpdateVolumeSizes()
		{
			bool flagOkToBurn = false;
			volumes.Clear();

			// Zero means the capacity was never loaded, and it is the divisor below.
			if (availableSpace == 0)
			{
				UpdateAvailableSpace(false);
			}
			
			for (int i=0; i<cdData.ChildCount(); i++)
			{
				VolumeNode node = cdData.ChildAt(i) as VolumeNode;

				if (node == null)
				{
					continue;
				}
				
				VolumeStruct volStruct;
				volStruct.volumeSizeKb =  node.Size();
				volStruct.percentageFilled = volStruct.volumeSizeKb / availableSpace;
				if (!flagOkToBurn)
				{
					flagOkToBurn = (volStruct.volumeSizeKb > availableSpace);
				}
				volumes.Add(volStruct);
				}
				
				if (okToBurn != null)
				{
					okToBurn(this, !flagOkToBurn);
				}
			}			


			/// <summary>
			/// Reads the cached entry for currentVolIndex and sets percentageFilled. It shows the
			/// used size in rounded MB (358400 KB shows 350) and moves the label as in the layout.
			/// It shows the error icon only when the fraction is above 1.
			/// </summary>
			private void UpdateMediaUsageInfo()
			{
				VolumeStruct volStruct = (VolumeStruct)volumes[currentVolIndex];
				int testX = 0; 
				percentageFilled = volStruct.percentageFilled;
				usedSpaceLabel.Text = LR.GetString("LR_MB_USED") + ": " + Convert.ToInt32(volStruct.volumeSizeKb/1024.0); 

				testX = cdCapacityStatusLabel.Left + Convert.ToInt32(cdCapacityStatusLabel.Width * percentageFilled); 
				if (testX + usedSpaceLabel.Width > this.Width)
				{
					usedSpaceLabel.Location = new Point(cdCapacityStatusLabel.Right - usedSpaceLabel.Width, cdCapacityStatusLabel.Bottom + 2);
				}
				else
				{
					usedSpaceLabel.Location = new Point(testX, cdCapacityStatusLabel.Bottom + 2); 
				}

				if ((percentageFilled*100.0) > 100.0)
				{
					diskSpaceError.SetError(usedSpaceLabel, LR.GetString("LR_SIZE_OF_DISC_EXCEEDS_MEDIA_CAPACITY"));
					diskSpaceError.SetIconAlignment(usedSpaceLabel, ErrorIconAlignment.MiddleLeft);
				}
				else
				{
					diskSpaceError.SetError(usedSpaceLabel, string.Empty);
				}


			}


			/// <summary>
			/// At full or over, the whole bar is dark red. Otherwise the filled part is green and
			/// the rest light: a 400 px bar at 0.25 gets 100 px of green and 300 px of light.
			/// </summary>
			private void cdCapacityStatusLabel_Paint(object sender, PaintEventArgs  e)
			{
				int gw = cdCapacityStatusLabel.Width;
				int gh = cdCapacityStatusLabel.Height;

				using(Brush filledBrush = new SolidBrush(Color.DarkGreen))
				{
					using(Brush cdCapacityColorBrush = new SolidBrush(Color.DarkRed))
					{
						using(Brush availableBrush = new SolidBrush(Color.OldLace))
						{
							if ((percentageFilled * 100.0) >= 100.0)
							{
								e.Graphics.FillRectangle(cdCapacityColorBrush, 0, 0, gw, gh);
							}
							else
							{
								int pw = Convert.ToInt32(gw * percentageFilled);
								e.Graphics.FillRectangle(filledBrush, 0, 0, pw, gh); 
								e.Graphics.FillRectangle(availableBrush, pw, 0, gw - pw, gh);
							}
						}
					}
				}
			}






			/// <summary>
			/// The volume is redisplayed only when the chosen index differs from the one shown. In
			/// every case the first move target is preselected and the buttons are re-evaluated.
			/// </summary>
			private void cboCDList_SelectedIndexChanged(object sender, EventArgs e)
			{	
	
				if (cdData != null)
				{
					int index = cboCDList.SelectedIndex;
					if (currentVolIndex != index)
					{					
						DisplayVolume(index);
						if (studyTree.Nodes.Count > 0)
						{
							studyTree.SelectedNode = studyTree.Nodes[0];
						}
						studyTree.SelectedNode = null;
					}
				}

				if (cboMove.Items.Count > 0)
				{
					cboMove.SelectedIndex = 0;
				}

				EnableButtons();
			}

			private void cmdMove_Click(object sender, EventArgs e)
			{
				// The move combo holds one entry fewer than there are volumes, so this bounds its
				// selected index. The text is a 1-based disc number converted to a 0-based index.
				if (cboMove.SelectedIndex < 0 || cboMove.SelectedIndex >= cdData.ChildCount() - 1)
				{
					return;
				}
				
				int moveto = Convert.ToInt32(cboMove.Text) -1;
				if (moveto == currentVolIndex)
				{
					return;
				}

				TreeNode node = studyTree.SelectedNode;
				if (node == null)
				{
					return;
				}
			
				//enable the create node button if we are moving to the last volume
				if ( moveto == cdData.ChildCount() -1)
				{
					cmdCreate.Enabled = true;
				}


			//Precaution against deleting a volume	
				bool Remove = true;

				// Climbs from the selected node while each ancestor has exactly one child,
				// widening the moved branch so that no empty parent is left behind. If the climb
				// passes the volume node at the tree root, Remove stays true. Otherwise oldNode is
				// the first ancestor with siblings and Remove becomes false.
				TreeNode oldNode = node.Parent;
				while (oldNode != null)
				{
					if (((Node)oldNode.Tag).ChildCount() == 1)
					{
						node = oldNode;
						oldNode = oldNode.Parent;
					}
					else
					{
						Remove = (oldNode == null);
						break;
					}
				}
				
							
				Node destNode = cdData.ChildAt(moveto);
				
				// The whole volume would be emptied, so all its children are merged into the
				// target, which is then sorted, and the volume is removed. The target index drops
				// by one when it came after the removed volume: with current 0 and target 2, the
				// target becomes 1.
				if (Remove)
				{
				//Delete our volume
					Node delvol = cdData.ChildAt(currentVolIndex);
				
					for (int nchild=0; nchild < delvol.ChildCount(); nchild++)			
					{
						destNode.AddChild(delvol.ChildAt(nchild));			
					}
					//Sort the child
					destNode.Sort(false);
					cdData.RemoveChildAt(currentVolIndex);
					delvol.Clear();
					delvol = null;

					if (moveto > currentVolIndex)
					{
						moveto --;
					}

				//update the volume no, node ref & uid
					int nvol = cdData.ChildCount();
					// Renumbers the volumes after the removed one so that each Ref and Uid equals
					// its 1-based position.
					for (int i=currentVolIndex+1; i <= nvol; i++)
					{
						Node volNode = cdData.ChildAt(i-1);
						volNode.Ref = i;
						volNode.Uid = i.ToString();
					}
					// nvol is the count after removal, so this drops the combo's last entry.
					cboCDList.Items.RemoveAt(nvol);

					lblCDCount.Text = lblCDCount.Tag + nvol.ToString();

					DisplayVolume(moveto);
					// Setting the index raises SelectedIndexChanged, which sees that DisplayVolume
					// already set currentVolIndex and only resets the move target.
					cboCDList.SelectedIndex = moveto;
				}
				else
				{
				//move the node
					Node current = (Node)node.Tag;	
				
				//remove this node from its parent					    
					((Node)oldNode.Tag).RemoveChild(current);
				
					// The branch is detached from both the data tree and the displayed tree before
					// being attached elsewhere.
					oldNode.Nodes.Remove(node);
					node.Nodes.Clear();
					node = null;

				//need to clone the tree to ensure that the new node is not sharing any
				//referanced from the old tree
					while(!(current is PatientNode))
					{
						// Each pass wraps current in a Clone of the next ancestor and climbs,
						// until a PatientNode is on top. The destination then receives a separate
						// patient-level chain.
						Node clone = ((Node)oldNode.Tag).Clone();
						clone.AddChild(current);
						current = clone;
						oldNode = oldNode.Parent;
					}

					destNode.AddChild(current);
					destNode.Sort(false);
				}


				// Sizes change on both the source and the destination, so the cache, the label and
				// the bar are all refreshed.
				UpdateVolumeSizes();
				UpdateMediaUsageInfo();
				cdCapacityStatusLabel.Refresh();
				EnableButtons();
			
			}

			private void cmdCreate_Click(object sender, EventArgs e)
			{
				// The new volume is numbered one past the current count and starts empty.
				int nvol = cdData.ChildCount() + 1;

				lblCDCount.Text = lblCDCount.Tag + nvol.ToString();

				Node volume = new VolumeNode(nvol);
				cdData.AddChild(volume);

				cboCDList.Items.Add(nvol.ToString());
				cboMove.Items.Add(nvol.ToString());
				// The new disc becomes the preselected move target.
				cboMove.SelectedIndex = cboMove.Items.Count - 1;

				VolumeStruct volStruct;
				volStruct.percentageFilled = 0;
				volStruct.volumeSizeKb = 0;
				// A zero entry keeps volumes aligned with the root's children without a full
				// recompute.
				volumes.Add(volStruct);
				EnableButtons();
			}

			private void EnableButtons()
			{
				bool enabled = false;
				int level = 0;
				if (studyTree.SelectedNode != null)
				{
					// Level is the node's depth in the tree. Level 0 is the
					// disc node itself and cannot be moved. Levels 1 to 4 can be moved.
					level = studyTree.SelectedNode.Level;
					// Moving needs a node below the volume root at levels 1 to 4 and a selected
					// target disc.
					if (level == 1 || level == 2 ||
						level == 3 || level == 4)
					{
						if (cboMove.Items.Count > 0 && cboMove.SelectedIndex >= 0)
						{
							enabled = true;
						}
					}
				}

				cmdMove.Enabled = enabled;
				cboMove.Enabled = cmdMove.Enabled;
			}


			private void splitPatientsCheck_CheckedChanged(object sender, EventArgs e)
			{
				// Re-sorting rebuilds all volumes, then the host is told the new choice.
				RefreshTreeView();
				if (onSplitPatientChanged != null)
				{
					onSplitPatientChanged(this, splitPatientsCheck.Checked);
				}
			}

		private void studyTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			EnableButtons();
		}

		private void cboMove_SelectedValueChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void copiesUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Resets a cleared or non-positive value back to one copy.
			if (copiesUpDown.Text == ""|| copiesUpDown.Value <= 0)
			{
				copiesUpDown.Value = 1;
			}
		}

		private void CdDvdRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// Ignores the changes made while CreateControls sets the initial radio state.
			if (!initialized)
			{
				return;
			}
			if (onMediaTypeChanged != null)
			{
				onMediaTypeChanged(this, cdRadio.Checked);
			}
			// The choice is saved for next time, and the capacity and tree are recomputed for the
			// new media.
			CDBurnUtilities.GetInstance().SetBoolPreferenceValue("MediaIsCd", cdRadio.Checked);
			UpdateAvailableSpace(true);
		}

		public delegate void OkToBurnNotification(object sender, bool okToBurn);
		/// <summary>
		/// Raised by UpdateVolumeSizes with true when every volume fits the current media.
		/// </summary>
		public event OkToBurnNotification okToBurn;

		public delegate void MediaTypeChangedDelegate(object sender, bool mediaIsCd);
		/// <summary>
		/// The argument is true when CD is selected and false for DVD.
		/// </summary>
		public event MediaTypeChangedDelegate onMediaTypeChanged;

		public delegate void SplitPatientChangedDelegate(object sender, bool splitPatient);
		/// <summary>
		/// The argument is the new state of the split-patients checkbox.
		/// </summary>
		public event SplitPatientChangedDelegate onSplitPatientChanged;
		
		}	
		}
