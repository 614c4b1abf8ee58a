using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;

using log4net;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.TeachingFile {
	/// <summary>
	/// View showing the comments and reference links of a teaching file item.
	/// </summary>
	public class TeachingFileCommentsView : ZenlaDex.Framework.BaseComponentView {
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TeachingFile.TeachingFileCommentsView");
	
		#region Private Variables
		private const string AUTHOR = "AUTHOR";
		private const string TITLE = "TITLE";
		private const string URL = "URL";
 
		private Label commentsLabel;
		private System.Windows.Forms.RichTextBox teachingFileComments;
		private System.Windows.Forms.Label linksLabel;
		private C1.Win.C1FlexGrid.C1FlexGrid referenceLinks;
		private System.Windows.Forms.Button deleteLink;
		private System.Windows.Forms.Button addLink;
		private System.Windows.Forms.Keys keyPressed;
		private DataRow currentItem;
		private GlobalFolderId currentFolderId;
		private bool shuttingDown;
		private int referenceLinkCount;

		private string folderCommentContents;
		private bool	isDirty;

		private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Event that is fired, when a reference link has been changed ot added. If changed, the reference link is also stored in the xml of the folder comment field 
		/// </summary>
		public event UpdateTeachingFileInformationEventHandler UpdateInformationEvent;
		public delegate void UpdateTeachingFileInformationEventHandler(DataRow rowToUpdate, GlobalFolderId rowFolderId
			, string teachingFileComments, ArrayList teachingFileReferenceLinks);

		/// <summary>
		/// Event that is fired, when the number of reference links for an item changed. 
		/// </summary>
		public event ReferenceLinksEvent referenceLinksEvent;
		public delegate void ReferenceLinksEvent(string referenceLinkCount);


		/// <summary>
		/// Property IsDirty
		/// </summary>
		public bool IsDirty {
			get {return isDirty;}
		}


		#region Public Methods
		public TeachingFileCommentsView() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Initialize everything for this component: layout, columns, rows, data, color...
		/// </summary>
		public override bool Initialize() {
			log.Info("Initialize(): setting up TeachingFileComments view");

			currentItem = null;
			currentFolderId = null;
			isDirty = false;

			shuttingDown = false;

			// Set the background color for this component
			Dock = DockStyle.Fill;
			BackColor = GuiColors.TextareaBackground;

			commentsLabel.Text = LR.GetString("LR_TEACHING_FILE_COMMENTS") + ":";
			commentsLabel.ForeColor = GuiColors.TextareaTextTitle;
			commentsLabel.Font = GuiFonts.NormalBold(screenIndex);

			teachingFileComments.BackColor = GuiColors.TextareaBackgroundEditable;
			teachingFileComments.ForeColor = GuiColors.TextareaText;
			teachingFileComments.ReadOnly = true;

			linksLabel.Text = LR.GetString("LR_REFERENCE_LINKS") + ":";
			linksLabel.ForeColor = GuiColors.TextareaTextTitle;
			linksLabel.Font = GuiFonts.NormalBold(screenIndex);

			referenceLinks.BackColor = GuiColors.TextareaBackgroundEditable;
			referenceLinks.ForeColor = GuiColors.TextareaText;

			// There are three columns, author, title and URL, and one fixed header row; the column
			// indexes 0, 1 and 2 are used throughout the grid handlers.
			referenceLinks.Cols.Count = 3;
			referenceLinks.Rows.Count = 1;
			referenceLinks.Rows.Fixed = 1;
			referenceLinks.Cols.Fixed = 0;
			referenceLinks.Font = GuiFonts.NormalRegular(screenIndex);

			// Create a link style and set it as cell's style. Here we use
			// an underlined style.
			CellStyle csNew = referenceLinks.Styles.Add("NewLink");
			csNew.Font = new Font(referenceLinks.Font, FontStyle.Underline);
			csNew.ForeColor = GuiColors.TextareaText;

			// Create visited link style:
			CellStyle csOld = referenceLinks.Styles.Add("OldLink");
			csOld.Font = new Font(referenceLinks.Font, FontStyle.Underline);
			csOld.ForeColor = GuiColors.TextareaTextTitle;

			// These styles apply to the whole grid. Each individual part may
			// be configured separately.
			CellStyle csReal = referenceLinks.Styles.Normal;
			csReal.BackColor = GuiColors.TextareaBackgroundEditable;
			csReal.ForeColor = GuiColors.TextareaText;
			csReal.Trimming = StringTrimming.EllipsisCharacter;
			csReal.Border.Style = BorderStyleEnum.Flat;
			csReal = referenceLinks.Styles.Fixed;
			csReal.BackColor = GuiColors.TextareaBackgroundEditable;
			csReal.Border.Style = BorderStyleEnum.Raised;
			csReal.ForeColor = GuiColors.TextareaText;
			csReal = referenceLinks.Styles.Highlight;
			csReal.BackColor = GuiColors.TextareaText;
			csReal.ForeColor = GuiColors.TextareaBackgroundEditable;
			csReal = referenceLinks.Styles.EmptyArea;
			csReal.BackColor = GuiColors.TextareaBackgroundEditable;
			csReal.ForeColor = GuiColors.TextareaText;

			referenceLinks[0, 0] = LR.GetString("LR_AUTHOR");
			referenceLinks[0, 1] = LR.GetString("LR_TITLE");
			referenceLinks[0, 2] = LR.GetString("LR_URL");

			deleteLink.Text = LR.GetString("LR_DELETE");
			deleteLink.BackColor = GuiColors.ButtonBackColor;
			deleteLink.ForeColor = GuiColors.ButtonForeColor;
			deleteLink.Enabled = false;
			deleteLink.Font = GuiFonts.NormalRegular(screenIndex);

			addLink.Text = LR.GetString("LR_ADD_LINK");
			addLink.BackColor = GuiColors.ButtonBackColor;
			addLink.ForeColor = GuiColors.ButtonForeColor;
			addLink.Enabled = false;
			addLink.Font = GuiFonts.NormalRegular(screenIndex);

			GuiUtilities.SizeButton(this, deleteLink);
			GuiUtilities.SizeButton(this, addLink);

			log.Info("Initialize(): finished setting up TeachingFileComments view");
			return true;
		}

		/// <summary>
		/// save data, if dirty
		/// </summary>
		public override void ShutDown() {
			log.Debug("ShutDown(): shutting down TeachingFileCommentsView");
			shuttingDown = true;
			// Pending edits are saved on shutdown, which hands them to UpdateInformationEvent.
			if (isDirty) {
				Save();
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}

			// The event lists are cleared so that subscribers are no longer held by this view once
			// it is disposed.
			UpdateInformationEvent = null;
			referenceLinksEvent = null;
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.commentsLabel = new System.Windows.Forms.Label();
			this.teachingFileComments = new System.Windows.Forms.RichTextBox();
			this.linksLabel = new System.Windows.Forms.Label();
			this.referenceLinks = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.deleteLink = new System.Windows.Forms.Button();
			this.addLink = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.referenceLinks)).BeginInit();
			this.SuspendLayout();
			// 
			// commentsLabel
			// 
			this.commentsLabel.AutoSize = true;
			this.commentsLabel.BackColor = System.Drawing.Color.Transparent;
			this.commentsLabel.Location = new System.Drawing.Point(20, 20);
			this.commentsLabel.Name = "commentsLabel";
			this.commentsLabel.Size = new System.Drawing.Size(109, 21);
			this.commentsLabel.TabIndex = 0;
			this.commentsLabel.Text = "commentsLabel";
			// 
			// teachingFileComments
			// 
			this.teachingFileComments.Location = new System.Drawing.Point(20, 50);
			this.teachingFileComments.Name = "teachingFileComments";
			this.teachingFileComments.Size = new System.Drawing.Size(200, 100);
			this.teachingFileComments.TabIndex = 1;
			this.teachingFileComments.Text = "";
			this.teachingFileComments.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.teachingFileComments_LinkClicked);
			this.teachingFileComments.Enter += new System.EventHandler(this.teachingFileComments_Enter);
			// 
			// linksLabel
			// 
			this.linksLabel.AutoSize = true;
			this.linksLabel.BackColor = System.Drawing.Color.Transparent;
			this.linksLabel.Location = new System.Drawing.Point(20, 170);
			this.linksLabel.Name = "linksLabel";
			this.linksLabel.Size = new System.Drawing.Size(70, 21);
			this.linksLabel.TabIndex = 2;
			this.linksLabel.Text = "linksLabel";
			// 
			// referenceLinks
			// 
			this.referenceLinks.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Both;
			this.referenceLinks.BackColor = System.Drawing.SystemColors.Window;
			this.referenceLinks.ColumnInfo = "10,1,0,0,0,110,Columns:";
			this.referenceLinks.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.referenceLinks.ExtendLastCol = true;
			this.referenceLinks.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.referenceLinks.ForeColor = System.Drawing.SystemColors.WindowText;
			this.referenceLinks.Location = new System.Drawing.Point(20, 190);
			this.referenceLinks.Name = "referenceLinks";
			this.referenceLinks.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
			this.referenceLinks.Size = new System.Drawing.Size(200, 100);
			this.referenceLinks.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("");
			this.referenceLinks.TabIndex = 3;
			this.referenceLinks.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
			this.referenceLinks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.referenceLinks_MouseDown);
			this.referenceLinks.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.referenceLinks_AfterEdit);
			this.referenceLinks.MouseMove += new System.Windows.Forms.MouseEventHandler(this.referenceLinks_MouseMove);
			this.referenceLinks.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.referenceLinks_OwnerDrawCell);
			this.referenceLinks.KeyDownEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(this.referenceLinks_KeyDownEdit);
			this.referenceLinks.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.referenceLinks_BeforeEdit);
			this.referenceLinks.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.referenceLinks_StartEdit);
			// 
			// deleteLink
			// 
			this.deleteLink.Location = new System.Drawing.Point(20, 310);
			this.deleteLink.Name = "deleteLink";
			this.deleteLink.Size = new System.Drawing.Size(80, 25);
			this.deleteLink.TabIndex = 4;
			this.deleteLink.Text = "deleteLink";
			this.deleteLink.Click += new System.EventHandler(this.deleteLink_Click);
			// 
			// addLink
			// 
			this.addLink.Location = new System.Drawing.Point(120, 310);
			this.addLink.Name = "addLink";
			this.addLink.Size = new System.Drawing.Size(80, 25);
			this.addLink.TabIndex = 5;
			this.addLink.Text = "addLink";
			this.addLink.Click += new System.EventHandler(this.addLink_Click);
			// 
			// TeachingFileCommentsView
			// 
			this.Controls.Add(this.commentsLabel);
			this.Controls.Add(this.teachingFileComments);
			this.Controls.Add(this.linksLabel);
			this.Controls.Add(this.referenceLinks);
			this.Controls.Add(this.deleteLink);
			this.Controls.Add(this.addLink);
			this.AutoScroll = true;
			this.Name = "TeachingFileCommentsView";
			this.Size = new System.Drawing.Size(400, 256);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.TeachingFileCommentsView_Layout);
			((System.ComponentModel.ISupportInitialize)(this.referenceLinks)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region TeachingFileComments control events
		/// <summary>
		/// Position controls
		/// </summary>
		private void TeachingFileCommentsView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			// Do not setup layout, if ShutDown() was called
			if (shuttingDown) {
				// After ShutDown no layout is done, so controls are not measured or moved while
				// the view is being torn down.
				return;
			}
			SuspendLayout();

			const int BETWEEN_CONTROLS = 10;
			const int SIDE_MARGIN = 10;
			const int MIN_BUTTON_WIDTH = 20;

			// The scroll position is reset first so control positions are worked out from the top
			// of the panel and not from a scrolled offset.
			AutoScrollPosition = new Point(0, 0);

			// The width never drops below 160 (8 × 20), so the buttons keep room when the panel is
			// very narrow.
			int totalWidth = Math.Max(ClientSize.Width, MIN_BUTTON_WIDTH * 8);

			// For a 400-pixel client width, a button's text may wrap at 400 / 2 − 10 = 190 pixels,
			// and never at less than 20.
			int maxButtonWidth = Math.Max(totalWidth / 2 - SIDE_MARGIN, MIN_BUTTON_WIDTH);

			commentsLabel.Location = new Point(SIDE_MARGIN, BETWEEN_CONTROLS);
			teachingFileComments.Location = new Point(SIDE_MARGIN,  commentsLabel.Top + commentsLabel.Height + 2);
			teachingFileComments.Width = totalWidth - 2 * SIDE_MARGIN;

			linksLabel.Location = new Point(SIDE_MARGIN, teachingFileComments.Top + teachingFileComments.Height + BETWEEN_CONTROLS);
	
			referenceLinks.Location = new Point(SIDE_MARGIN, linksLabel.Top + linksLabel.Height + BETWEEN_CONTROLS);
			referenceLinks.Width = totalWidth - 2 * SIDE_MARGIN;

			SizeF textSize;
			using (Graphics g = Graphics.FromHwnd(addLink.Handle)) {
				textSize = g.MeasureString(addLink.Text, addLink.Font, maxButtonWidth);
			}
			// The 20 pixels added to the measured text width give each button some padding around
			// its text.
			addLink.Width = (int) textSize.Width + MIN_BUTTON_WIDTH;
			addLink.Location = new Point(totalWidth - SIDE_MARGIN - addLink.Bounds.Width, referenceLinks.Top + referenceLinks.Height + BETWEEN_CONTROLS);

			using (Graphics g = Graphics.FromHwnd(deleteLink.Handle)) {
				textSize = g.MeasureString(deleteLink.Text, deleteLink.Font, maxButtonWidth);
			}
			deleteLink.Width = (int) textSize.Width + MIN_BUTTON_WIDTH;
			// Delete sits to the left of Add, with one extra side margin between them, and both
			// are right-aligned below the grid.
			deleteLink.Location = new Point(totalWidth - (SIDE_MARGIN * 2) - (addLink.Bounds.Width) - (deleteLink.Bounds.Width), referenceLinks.Top + referenceLinks.Height + BETWEEN_CONTROLS);

			ResumeLayout();
		}

		#region Buttons events: deleteLink_Click and addLink_Click
		private void deleteLink_Click(object sender, System.EventArgs e) {
			referenceLinks.SelectionMode=SelectionModeEnum.CellRange;
			// Whole selected rows are removed first; if none are selected, the row of the current
			// cell is removed, but never the header row 0.
			if (referenceLinks.Rows.Selected.Count > 0) {
				foreach (Row selectedRow in referenceLinks.Rows.Selected) {
					referenceLinks.Rows.Remove(selectedRow);
				}
				isDirty = true;
			} else {
				if (referenceLinks.Row > 0) {
					referenceLinks.Rows.Remove(referenceLinks.Row);
					isDirty = true;
				}
			}
		}

		private void addLink_Click(object sender, System.EventArgs e) {
			referenceLinks.Rows.Add();
			referenceLinks.SelectionMode=SelectionModeEnum.Cell;
			// The new row is the last one, and editing starts in its author column so Tab can move
			// through title to URL.
			referenceLinks.StartEditing(referenceLinks.Rows.Count-1,0);
		}
		#endregion
		#endregion

		#region methods calles by TreeView or FolderItemsView
		/// <summary>
		/// Method to showall info of a foldeItem or have nothing
		/// </summary>
		/// <param name="selectedItemRow"> Parametre containing an item fron TEACH_FILE_ITEM or TEACH_FILE_CASE_ and DESTINATION</param>
		public void LoadViewData(DataRow selectedItemRow, GlobalFolderId folderId, bool isFolderItem) {
			// Remember Data
			currentItem = selectedItemRow;
			currentFolderId = folderId;	// not used in case of a patient

			// clear reference links before possibly reloading them
			referenceLinks.Clear(ClearFlags.UserData);
			referenceLinks[0, 0] = LR.GetString("LR_AUTHOR");
			referenceLinks[0, 1] = LR.GetString("LR_TITLE");
			referenceLinks[0, 2] = LR.GetString("LR_URL");
			referenceLinks.Rows.Count = 1;
			referenceLinkCount = 0;

			// Clear note
			folderCommentContents = "";

			// Check, if folder information passed in
			if (isFolderItem && selectedItemRow["ITEM_COMMENTS"] != null) {
				folderCommentContents = selectedItemRow["ITEM_COMMENTS"].ToString();
			} 
				
			// Without a folder item, the comment box is emptied and the links and buttons are
			// disabled.
			if (!isFolderItem) {
				// in case of a patient, there are no comments; the reference links are only in the comment field of a folder
				teachingFileComments.Text = folderCommentContents;
				
				// disable
				referenceLinks.Enabled = false;
				addLink.Enabled = false;
				deleteLink.Enabled = false;
			} else {
				// The buttons are switched on or off here, by the update right, when a folder item is
				// loaded.
				if(LoginSessionManager.IsAuthorizedForTeachingFolder("ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER", folderId)) {
					// folder(s) selected, allow updates
					referenceLinks.Enabled = true;
					addLink.Enabled = true;
					deleteLink.Enabled = true;
					teachingFileComments.ReadOnly = false;
				} else {
					referenceLinks.Enabled = false;
					addLink.Enabled = false;
					deleteLink.Enabled = false;
					teachingFileComments.ReadOnly = true;
				}
				teachingFileComments.Text = folderCommentContents;


				// are there reference links in the comment field
				if (folderCommentContents.Length > 0 && folderCommentContents.IndexOf("<") >= 0 && folderCommentContents.IndexOf(">") >= 0) {
					GenerateReferenceLinks(folderCommentContents);
				}
			}

			if (referenceLinksEvent != null) {
                // Fire Event for total of reference links
				referenceLinksEvent.Invoke(referenceLinkCount.ToString(NumberFormatInfo.InvariantInfo));
			}
		}

		/// <summary>
		/// Save loaded teaching file item and its parent folder data...
		/// by launching an event UpdateTeachingFileComments to the
		/// parent component "TeachingFile".
		/// </summary>
		public void Save() {
			// The dirty flag is cleared before the null check, so a call with no loaded item still
			// leaves the view clean and ShutDown will not try to save it again.
			isDirty = false;
			if (currentItem == null) {
				return;
			}

			if (UpdateInformationEvent != null) {
				// Send information
				ArrayList referenceLinkArray = null;

				// anything to save
				if (referenceLinks.Rows.Count > 1) {
					referenceLinkArray = new ArrayList();

					// Row 0 is the fixed header row, so data rows start at 1; rows with no author,
					// title or URL are left out of the list.
					for (int i = 1; i < referenceLinks.Rows.Count ; i++) {
						bool anything = false;
						ReferencLinkStruct reference;
						reference = new ReferencLinkStruct();
						if (referenceLinks[i, 0] != null && referenceLinks[i, 0].ToString().Length > 0) {
							anything = true;
							reference.author = referenceLinks[i, 0].ToString();
						}
						if (referenceLinks[i, 1] != null && referenceLinks[i, 1].ToString().Length > 0) {
							anything = true;
							reference.title = referenceLinks[i, 1].ToString();
						}
						// Unlike author and title, the URL cell counts as content whenever it is
						// non-null, even if its text is empty; any cell edited in the URL column
						// holds a Hyperlink after AfterEdit.
						if (referenceLinks[i, 2] != null) {
							anything = true;
							reference.url = referenceLinks[i, 2].ToString();
						}

						if (anything) {
							referenceLinkArray.Add(reference); 
						}
					}
				}
				// The comment text is sent even when no links exist, so comment edits are saved on
				// their own.
				UpdateInformationEvent.Invoke(currentItem, currentFolderId, teachingFileComments.Text, referenceLinkArray);
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// This method loads the information in the grid.
		/// </summary>
		/// <param name="referenceLinkItems">xml string</param>
		private void GenerateReferenceLinks(string referenceLinkItems) {
			// Load xml
			XmlDocument doc = new XmlDocument();
			// No resolver is set, so the document never fetches external entities or DTDs while it
			// loads.
			doc.XmlResolver = null;
			try {
				doc.LoadXml(referenceLinkItems);
			} catch (XmlException ex) {
				log.Warn("GenerateReferenceLinks(): comment is not valid xml", ex);
				return;
			}

			if (doc.HasChildNodes) {
				// root node
				XmlNode root = doc.FirstChild;

				// look for existing COMMENT node
				XmlElement commentNode = root["COMMENTS"];
				if (commentNode != null) { // -> comments exist
					teachingFileComments.Text = commentNode.GetAttribute("VALUE");
				} else {
					teachingFileComments.Text = "";
				}

				// permissions to update the links
				if (LoginSessionManager.IsAuthorizedForTeachingFolder("ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER", currentFolderId)) {
					// Comment editing follows the same update right that controls the grid and the
					// buttons.
					teachingFileComments.ReadOnly = false;
				} else {
					teachingFileComments.ReadOnly = true;
				}


				// Only child nodes that have children of their own are treated as links, so a leaf
				// such as the COMMENTS node is not added as a row.
				foreach (XmlNode node in root.ChildNodes) {
					if (node.HasChildNodes) {
						string titleValue = "";
						string authorValue = "";
						string urlValue = "";

						// exist specific nodes
						XmlElement authorNode = node[AUTHOR] as XmlElement; 
						XmlElement titleNode = node[TITLE] as XmlElement;
						XmlElement urlNode = node[URL];

						if (authorNode != null) {
							authorValue = authorNode.GetAttribute("VALUE");
						}

						if (titleNode != null) {
							titleValue = titleNode.GetAttribute("VALUE");	
						}

						if (urlNode != null) { // -> URL exists
							urlValue = urlNode.GetAttribute("VALUE");
						}

						// A node is added, and counted, only when at least one of author, title or
						// URL has a value; the count is reported through referenceLinksEvent.
						if (authorValue.Length > 0 || titleValue.Length > 0 || urlValue.Length > 0) {
							AddReferenceLink(authorValue, titleValue, urlValue, node.OuterXml);	
							referenceLinkCount++;
						}
					}
				}
			}
		}

		/// <summary>
		/// add a link to the referenceLinks grid
		/// </summary>
		private void AddReferenceLink(string authorValue, string titleValue, string urlValue, string xmlInfo) {
			// add row
			Row newRow = referenceLinks.Rows.Add();
			newRow[0] = authorValue;
			newRow[1] = titleValue;
			// The URL is stored as a Hyperlink and not as a string, because MouseMove, MouseDown
			// and OwnerDrawCell only react to cells holding a Hyperlink.
			newRow[2] = new Hyperlink(urlValue);
			// store node
			newRow.UserData= xmlInfo;
		}
		#endregion

		#region reference links events
		private void referenceLinks_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			if (e.Col == 2) {
				// store a hyperlink instead of a string
				Hyperlink content= new Hyperlink(Convert.ToString(@referenceLinks[e.Row, 2], CultureInfo.InvariantCulture));
				referenceLinks[e.Row, 2] = content;
				referenceLinks.Cols[2].Style = referenceLinks.Styles["NewLink"];
				// This restores range selection after addLink_Click switched the grid to
				// single-cell mode for the first edit.
				referenceLinks.SelectionMode = SelectionModeEnum.CellRange;
			}
		}
	
		private void referenceLinks_KeyDownEdit(object sender, C1.Win.C1FlexGrid.KeyEditEventArgs e) {
			keyPressed = e.KeyCode;
		}

		private void referenceLinks_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			isDirty = true;
		}

		private void referenceLinks_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
			if (LoginSessionManager.IsAuthorizedForTeachingFolder("ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER", currentFolderId)) {
				// check wether we tabbed out of the cell
				if (keyPressed.Equals(Keys.Tab)) {
					// The key is reset so a later edit started by the mouse does not chain again.
					keyPressed = Keys.None;
					switch (e.Col) {
						case 0 : // author
							referenceLinks.StartEditing(e.Row, 1);
							break;
						case 1 : // title
							referenceLinks.StartEditing(e.Row, 2);
							break;
						case 2 : // url
							break;
						default:
							log.Error("referenceLinks_BeforeEdit(): no valid column (" + e.Col.ToString(NumberFormatInfo.InvariantInfo) + ") defined in the grid");
							break;
					}
				}
			} else {
				// cancel editing
				e.Cancel = true;
			}
		}

		#region single click on hyperlink activates link in grid

		private void referenceLinks_MouseDown(object sender, MouseEventArgs e) {
			// The hand cursor is only set by MouseMove when the pointer is over link text, so a
			// click on empty space in a link cell does not open the link.
			if (this.Cursor == Cursors.Hand) {
				HitTestInfo hti = referenceLinks.HitTest(e.X, e.Y);
				if (hti.Type == HitTestTypeEnum.Cell) {
					Hyperlink url = (@referenceLinks[hti.Row, hti.Column]) as Hyperlink;
					
					if (url != null) {
						// to single-click activate a hyperlink
						url.Activate();
					}
				}
			}
		}

		private void referenceLinks_MouseMove(object sender, MouseEventArgs e) {
			HitTestInfo hti = referenceLinks.HitTest(e.X, e.Y);
			bool overLink = false;

			if(hti.Type == HitTestTypeEnum.Cell) {
				// get a Hyperlink object if cell contains one
				Hyperlink url = (@referenceLinks[hti.Row, hti.Column]) as Hyperlink;
				if(url != null) {
					// make sure mouse over the text, not in empty space beyond
					using (Graphics g = referenceLinks.CreateGraphics()) {Rectangle rc = referenceLinks.GetCellRect(hti.Row, hti.Column, false);
						int textWidth = (int)g.MeasureString(url.ToString(), referenceLinks.Font).Width;
						// The hit counts only within the measured text width from the cell's left
						// edge; for example, text 80 pixels wide in a 200-pixel cell reacts only
						// to the first 80 pixels.
						if(e.X-rc.Left <= textWidth) {
							overLink = true;
						}
					}
				}
			}
			this.Cursor = overLink ? Cursors.Hand : Cursors.Default;
		}
		#endregion

		/// <summary>
		/// this event is called when displaying the row content.
		/// If this is a cell with a link, set its style according to whether it was visited.
		/// </summary>
		private void referenceLinks_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e) {
			// Only cells drawn with the normal background are restyled, so selected or highlighted
			// cells keep their highlight colours.
			if(e.Style.BackColor == referenceLinks.Styles.Normal.BackColor) {
				Hyperlink url = (@referenceLinks[e.Row, e.Col]) as Hyperlink;
				if(url != null && e.Col == 2) {
					// Set cell's style according to whether the link is visited.
					e.Style = referenceLinks.Styles[url.Visited ? "OldLink" : "NewLink"];
				}
			}
		}
		#endregion

		#region teaching file comment events
		private void teachingFileComments_Enter(object sender, EventArgs e) {
			// A read-only comment box gives its focus to the label; an editable one is marked
			// dirty as soon as it is entered, even if nothing is typed.
			if (teachingFileComments.ReadOnly) {
				// remove the focus
				commentsLabel.Focus();
			} else {
				isDirty = true;
			}
		}

		/// <summary>
		/// this event is called when the user clicks on a link in the comments window
		/// </summary>
		private void teachingFileComments_LinkClicked(object sender, LinkClickedEventArgs e) {
			// open an url in the browser window
			Utilities.LaunchBrowser(e.LinkText);
		}
		#endregion
	}
}
