/*
 * Runs a small progress window that burns prepared directories to disc, driven by an XML string
 * passed as the only command-line argument. Main configures logging, allows one running instance
 * through a named mutex and passes the argument to Initialize. Initialize parses the XML into
 * drive, copy count, job reference, service URI, temporary directory and directory list, and
 * creates a default login session from the ticket. It then builds the themed window and starts a
 * CDWriter burn, whose progress, disc, copy and completion events update the labels and progress
 * bar. A five-second timer and focus changes also trigger repaints, and completion removes the
 * temporary export folder and exits.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Threading;
using System.Text;
using System.Timers;
using Microsoft.Win32;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;
using log4net.Config;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using lanrovel;

namespace ZenlaDex.MediaExportClient
{
	/// <summary>
	/// Burn DVDs.
	/// </summary>
	public class IMPAXCDBurn : System.Windows.Forms.Form
	{
		#region Private fields
		private System.Windows.Forms.Label burnLabel;
		private System.Windows.Forms.ProgressBar burnProgress;
		private System.Windows.Forms.Label progressLabel;
		private System.Windows.Forms.Label copiesLabel;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Captured once in Initialize after the form is sized; Layout reuses it so the width stays
        /// fixed while the height is recomputed.
        /// </summary>
        private int clientWidth;
		private string burnDrive;
	    /// <summary>
	    /// Defaults to 1 and is replaced by the copies attribute of BURN_REQUEST.
	    /// </summary>
	    private int copies = 1;
        /// <summary>
        /// Stored as a name and turned back into the enum with Enum.Parse in Initialize, so it must
        /// match a member name of Themes.
        /// </summary>
        private string theme = Framework.GuiColors.Themes.Odyssey.ToString();
		/// <summary>
		/// One slot per child node of BURN_REQUEST; a child that is not an element leaves its slot
		/// null.
		/// </summary>
		private DirectoryInfo[] cdsToBurn;
		private long jobRef = 0;
		private Uri webServiceUri = null;
		private string tempDir;
		/// <summary>
		/// Interval is 5000 ms; Elapsed is raised on a thread-pool thread, which is why UpdateGui
		/// marshals back to the form's thread.
		/// </summary>
		private System.Timers.Timer timer = new System.Timers.Timer(5000d);
		private static readonly Guid mutexGuid = new Guid("F2A4E14E-9234-4430-8674-5B2EE27C9568");
		/// <summary>
		/// Held in a static field so the mutex object stays referenced for the life of the process.
		/// </summary>
		private static Mutex instanceMutex;
	    #endregion

	    #region Log4Net
	    private static readonly ILog log = LogManager.GetLogger("ImpaxCDBurn");
	    #endregion
		#region Public methods and Constructors, includes static main
		/// <summary>
		/// CTOR
		/// </summary>
		public IMPAXCDBurn()
		{
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
		}

		/// <summary>
		/// Main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
		    // Logging is configured only when the public config file exists; ConfigureAndWatch
		    // reloads the settings when that file changes.
		    var configFile = new FileInfo(ImpaxSettings.PublicConfigFile);
            if (configFile.Exists)
                XmlConfigurator.ConfigureAndWatch(configFile);
				      
            LoginModuleFactory.Instance.DefaultName = "Renew"; // renew shows up first

			Cursor.Current = Cursors.WaitCursor;

			Thread.CurrentThread.Name = "CDBurnMainThread";
            // Copies the formatting culture into the UI culture, which .NET uses for resource
            // lookup.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
		    log.Debug
		        ("Main(): current culture: " +
		         Thread.CurrentThread.CurrentUICulture.EnglishName);

			// Returns before the mutex is created, so a run with no arguments does not block a
			// later instance.
			if (args.Length == 0)
			{
			    var msg = "Main(): burn application started with no command line args";
			    log.Error(msg);
				return;
			}

			Boolean ok;
            // Requests initial ownership; ok is false when another process already created a mutex
            // of this name, and that process then exits with code 1.
            instanceMutex = new Mutex(true, "IMPAXCDBurn.exe" + mutexGuid.ToString(), out ok);
			if (!ok)
			{
                log.Debug("Main(): application is already running");
                System.Environment.Exit(1);
			}

			// Only the first argument is used; an argument made only of whitespace trims to empty
			// and takes the error branch.
			string arg = args[0].Trim();
			if (arg.Length > 0)
			{
                log.Debug("Main(): starting burn application with command line xml");
				IMPAXCDBurn exportClient = new IMPAXCDBurn();
                exportClient.Initialize(arg);
				return;
			}
            else
            {
                    var msg = "Main(): burn application started with empty line args";
                    log.Error(msg);
                    return;    
            }

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Main/Constructors
		#region Constructor helpers
		/// <summary>
		/// Expects a root element whose children include CONFIG_SETTINGS (webServiceUri, ticket,
		/// ticket_id) and BURN_REQUEST (job_ref, burn_drive, copies, temp_dir, plus children
		/// carrying cd_dir); other child names are ignored. Only XmlException is caught here, so a
		/// missing attribute or a non-numeric job_ref or copies surfaces as an exception in
		/// Initialize.
		/// </summary>
		private bool ParseCommandLineXml(String xml)
		{
			bool result = true;
			XmlDocument doc = new XmlDocument();
			string ticket = "";
			string ticketId = "";

			try
			{
				doc.LoadXml(xml);
				foreach (XmlNode node in doc.DocumentElement)
				{
					switch (node.Name)
					{
					    case "CONFIG_SETTINGS":
							String uri = node.Attributes.GetNamedItem("webServiceUri").Value.ToString();
							log.Debug("ParseCommandLineXml(): found web service uri: " + uri);
				            
                            // An empty webServiceUri leaves webServiceUri null rather than
                            // building a Uri.
                            if (uri.Length > 0)
								webServiceUri = new Uri(uri);

							ticket = node.Attributes.GetNamedItem("ticket").Value.ToString();
							ticketId = node.Attributes.GetNamedItem("ticket_id").Value.ToString();
					        break;
						case "BURN_REQUEST":
							jobRef = Convert.ToInt64(node.Attributes.GetNamedItem("job_ref").Value);
                            log.Debug("ParseCommandLineXml(): found job ref: " + jobRef);

							burnDrive = node.Attributes.GetNamedItem("burn_drive").Value.ToString();
							log.Debug("ParseCommandLineXml(): found burn drive: " + burnDrive);

							copies = Convert.ToInt32(node.Attributes.GetNamedItem("copies").Value);
							log.Debug("ParseCommandLineXml(): " + copies + " copies specified.");

							tempDir = node.Attributes.GetNamedItem("temp_dir").Value.ToString();
							log.Debug("ParseCommandLineXml(): found temp dir: " + tempDir);

							// Returns false at once, so in that case no login session is created
							// even if the ticket was already read.
							if (node.ChildNodes.Count == 0)
							{
                                log.Error("ParseCommandLineXml(): no directories prepared");
								return false;
							}
							else
							{
								// Sized by ChildNodes.Count, which counts comments and text as
								// well as elements.
								cdsToBurn = new DirectoryInfo[node.ChildNodes.Count];
								for(int i = 0; i<node.ChildNodes.Count; i++)
								{
									XmlElement child = node.ChildNodes[i] as XmlElement;
									if (child != null)
									{
										String dir = child.Attributes.GetNamedItem("cd_dir").Value.ToString();
										cdsToBurn[i] = new DirectoryInfo(dir);
										log.Debug("ParseCommandLineXml(): found prepared cd directory: " + dir);
									}
								}
							}
					        break;
					}
				}
				// set the default session
				if (ticket.Length > 0 && ticketId.Length > 0)
				{
					LoginSessionManager.CreateDefaultSessionFromTicket(ticket, ticketId);
					result = true;
				}
                else
                {
                    log.Error("ParseCommandLineXml(): could not create default session from ticket");
                    result = false;
                }

			}
            catch (XmlException e)
			{
			    var msg = "ParseCommandLineXml(): could not parse command line xml, error: " + e.Message;
                log.Error(msg);
				
                return false;
			}
			return result;
		}

		#endregion
		#region initialize functions
        public bool Initialize(String doc)
		{
		    // Stays false if parsing throws, so every parse failure reaches the same error dialog
		    // and early return.
		    bool parseOK = false;
            try
            {
                parseOK = ParseCommandLineXml(doc);
            }
            catch (Exception e)
            {
                var msg = "Initialize(): error parsing command line xml, ex: " + e.Message;
                log.Error(msg);
            }

            if (!parseOK)
            {
                log.Error("Initialize(): could not get valid args, bailing out");
                MessageBox.Show(
                    this,
                    LR.GetString("LR_COULD_NOT_BURN_DISC"),
                    LR.GetString("LR_ERROR"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            // Runs only after the arguments parse, so a failed start shows the error box without
            // building any controls.
            InitializeComponent();

            // setup theme
            ThemeSerializer serializer = new ThemeSerializer();
            Framework.GuiColors.Themes themeEnum = (Framework.GuiColors.Themes)Enum.Parse(typeof(Framework.GuiColors.Themes),
                theme);
            Theme th = serializer.LoadNamedTheme(themeEnum);
            // Applied before the GuiColors colours are read below for the labels and background.
            ZenlaDex.Framework.GuiColors.Instance(th);

			Text = LR.GetString("LR_DISC_BURNING");
			StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = true;
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = true;
			Size = new Size(640, 480);
			
			// The form is 640 by 480 at this point, so clientWidth is the client width inside that
			// outer size.
			clientWidth = ClientSize.Width;

			Font = GuiFonts.NormalRegular(this);

			BackColor = GuiColors.PopupDialogBackColor;

			GotFocus += new EventHandler(IMPAXCDBurn_GotFocus);
			timer.Elapsed += new ElapsedEventHandler(IMPAXCDBurn_OnTimedEvent);
			timer.Enabled = true;

			burnLabel = new Label();
			burnLabel.AutoSize = true;
			burnLabel.ForeColor = GuiColors.LabelForeColor;
			// With more than one disc the label starts as "1 of N"; otherwise a single generic
			// burning text is shown.
			if (cdsToBurn != null && cdsToBurn.Length > 1)
			{
				burnLabel.Text = LR.GetString("LR_BURNING_BLAH_OF_BLAH", "1", cdsToBurn.Length.ToString());
			}
			else
			{
				burnLabel.Text = LR.GetString("LR_BURNING_DISC");
			}
			burnLabel.AutoSize = true;

			burnProgress = new ProgressBar();
			burnProgress.Minimum = 0;
			burnProgress.Maximum = 100;

			progressLabel = new Label();
			progressLabel.AutoSize = true;
			progressLabel.Font = GuiFonts.NormalRegular(this);
			progressLabel.ForeColor = GuiColors.LabelForeColor;
			progressLabel.Text = "";

			copiesLabel = new Label();
			copiesLabel.AutoSize = true;
			copiesLabel.Font = GuiFonts.NormalRegular(this);
			copiesLabel.ForeColor = GuiColors.LabelForeColor;
			// Starts at copy 1 of the requested count; writer_burnCopyCompletedEvent replaces the
			// first number later.
			copiesLabel.Text = LR.GetString("LR_COPY") + ": " + LR.GetString("LR_BLAH_OF_BLAH", "1", copies.ToString());	

			Controls.Add(burnLabel);
			Controls.Add(burnProgress);
			Controls.Add(progressLabel);
			Controls.Add(copiesLabel);

			Resize += new EventHandler(IMPAXCDBurn_Resize);
			Layout += new LayoutEventHandler(IMPAXCDBurn_Layout);
			Paint += new PaintEventHandler(IMPAXCDBurn_Paint);
			GotFocus += new EventHandler(IMPAXCDBurn_GotFocus);
			
			// Shown and painted before Burn is called, so the window is visible when the burn
			// starts.
			Show();

			Refresh();

			try
			{
			    var writer = new CDWriter();

				// All four handlers are attached before Burn so no event raised during the burn
				// goes unhandled.
				writer.burnUpdateEvent += new CDWriter.BurnProgressUpdate(writer_burnUpdateEvent);
				writer.burnDiscCompletedEvent += new CDWriter.BurnDiscCompleted(writer_burnDiscCompletedEvent);
				writer.burnCopyCompletedEvent += new CDWriter.BurnCopyCompleted(writer_burnCopyCompletedEvent);
				writer.burnOperationCompleted += new CDWriter.BurnOperationCompleted(writer_burnOperationCompleted);

				// Any exception from creating the writer or burning is logged with its stack,
				// shown as the generic burn error, and makes Initialize return false.
				writer.Burn(burnDrive, cdsToBurn, copies, jobRef, webServiceUri);
			}
			catch (Exception e)
			{
			    var msg = "Initialize(): error in the export client: " + e.Message;
                log.Error(msg,e);
				MessageBox.Show(
					this,
					LR.GetString("LR_COULD_NOT_BURN_DISC"),
					LR.GetString("LR_ERROR"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}

			return true;
		}
		#endregion
		#region Windows Generated Code
		/// <summary>
		/// Only creates the container so Dispose has something to release.
		/// </summary>
		private void InitializeComponent()
		{
		    components = new Container();
		}
		#endregion
		#region Event handlers
		
		#region GUI event handlers
		/// <summary>
		/// Runs on a timer thread every five seconds; UpdateGui handles the thread switch.
		/// </summary>
		private void IMPAXCDBurn_OnTimedEvent(object source, ElapsedEventArgs e)
		{
			UpdateGui();
		}

		/// <summary>
		/// Repaints the form and processes pending window messages, doing nothing once the form is
		/// disposing or disposed. When called from another thread it queues itself on the form's
		/// thread with BeginInvoke and returns without waiting.
		/// </summary>
		private void UpdateGui()
		{
			if (this.Disposing || this.IsDisposed)
				return;

			if (InvokeRequired)
			{
				log.Debug("UpdateGui(): calling back on the main thread");
				BeginInvoke(new UpdateGuiDelegate(UpdateGui));
				return;
			}

			Refresh();
			Application.DoEvents();
			Thread.Sleep(0);
		}

		/// <summary>
		/// Resizing reruns the same layout so positions and the fixed client size are reapplied.
		/// </summary>
		private void IMPAXCDBurn_Resize(object sender, System.EventArgs e)
		{
			IMPAXCDBurn_Layout(this, null);
		}

		private void IMPAXCDBurn_GotFocus(object sender, System.EventArgs e)
		{
			UpdateGui();
		}

		/// <summary>
		/// Stacks the controls top to bottom at x = 10, each below the previous one's Bottom, and
		/// stretches the progress bar to the client width minus 20. The client height then becomes
		/// copiesLabel.Bottom + 10 while the width is reset to clientWidth.
		/// </summary>
		private void IMPAXCDBurn_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			burnLabel.Location = new Point(10, 10);
			burnProgress.Location = new Point(10, burnLabel.Bottom + 5);
			burnProgress.Width = (ClientSize.Width - 20);
			progressLabel.Location = new Point(10, burnProgress.Bottom + 10);
			copiesLabel.Location = new Point(10, progressLabel.Bottom + 10);

			this.ClientSize = new Size(clientWidth, copiesLabel.Bottom + 10);
		}

		/// <summary>
		/// Draws a 2-pixel line at copiesLabel.Bottom + 10, the same value Layout uses as the
		/// client height, so the line sits on the bottom edge between 10-pixel side margins.
		/// </summary>
		private void IMPAXCDBurn_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{	
			using (Pen linePen = new Pen(GuiColors.FrameForeColor, 2))
			{	
				e.Graphics.DrawLine(linePen, 10, copiesLabel.Bottom + 10, ClientSize.Width - 10, copiesLabel.Bottom + 10);
			}
		}
		#endregion

		#region Exception handling
		/// <summary>
		/// Logs the exception when the object is an Exception (otherwise a generic message), shows
		/// the same error box as a failed burn, then ends the message loop on the current thread.
		/// </summary>
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception ex = e.ExceptionObject as Exception;
			if (ex != null)
			{
			    log.Error("CurrentDomain_UnhandledException(): error in the export client: " + ex.Message, ex);
			}
			else
			{
                log.Error("CurrentDomain_UnhandledException(): unhandled exception error in the export client");
			}

			MessageBox.Show(
				this,
				LR.GetString("LR_COULD_NOT_BURN_DISC"),
				LR.GetString("LR_ERROR"),
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		
			Application.ExitThread();
		}
		#endregion

		#region Burn Updates
		private delegate void UpdateGuiDelegate();

		/// <summary>
		/// IMAPI2 progress callback: the args object is cast to IDiscFormat2DataEventArgs and its
		/// CurrentAction picks the status text; any action not listed is shown with its raw enum
		/// value.
		/// </summary>
		private void writer_burnUpdateEvent([In, MarshalAs(UnmanagedType.IDispatch)] object sender, [In, MarshalAs(UnmanagedType.IDispatch)] object args)
		{
			IMAPI2.Interop.IDiscFormat2DataEventArgs updateArgs = args as IMAPI2.Interop.IDiscFormat2DataEventArgs;

			switch (updateArgs.CurrentAction)
			{
				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VALIDATING_MEDIA:
					progressLabel.Text = LR.GetString("LR_VALIDATING_DISC");
					break;

				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FORMATTING_MEDIA:
					progressLabel.Text = LR.GetString("LR_FORMATTING_DISC");
					break;
					
				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_INITIALIZING_HARDWARE:
					progressLabel.Text = LR.GetString("LR_INITIALIZING_HARDWARE");
					break;
					
				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_CALIBRATING_POWER:
					progressLabel.Text = LR.GetString("LR_CALIBRATING_POWER");
					break;

				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_WRITING_DATA:
					// Example: StartLba 0, LastWrittenLba 50000 and SectorCount 200000 give
					// progress 50000; because progress is a float the division is not truncated,
					// giving 25, so the bar gets Maximum 200000 and Value 50000 and the label
					// shows 25%.
					System.Int32	sectorCount = updateArgs.SectorCount;		// total sector count on media
					System.Int32	lastWrittenLba = updateArgs.LastWrittenLba;	// last sector written
					System.Int32	startLba = updateArgs.StartLba;				// first sector written

					float	percentProgress = 0;
					float	progress = lastWrittenLba - startLba;

					percentProgress = (progress / sectorCount) * 100;

					// Maximum is set before Value so the new value is checked against the current
					// sector count.
					burnProgress.Maximum = sectorCount;
					burnProgress.Value = (int)progress;
					progressLabel.Text = LR.GetString("LR_BURN_PROGRESS") + ": " + (int)percentProgress + "% " + LR.GetString("LR_COMPLETE");
					break;

				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_FINALIZATION:
					progressLabel.Text = LR.GetString("LR_FINALIZING_DISC");
					break;

				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_COMPLETED:
					progressLabel.Text = LR.GetString("LR_BURN_COMPLETE");
					break;

				case IMAPI2.Interop.IMAPI_FORMAT2_DATA_WRITE_ACTION.IMAPI_FORMAT2_DATA_WRITE_ACTION_VERIFYING:
					progressLabel.Text = LR.GetString("LR_VERIFYING_DISC");
					break;

				default:
					progressLabel.Text = LR.GetString("LR_UNKNOWN_BURN_ACTION") + ": " + updateArgs.CurrentAction;
					break;
			}
			
			// DoEvents processes pending window messages so the new text and bar position are
			// painted.
			Refresh();
			Application.DoEvents();
		}

		/// <summary>
		/// Only changes the display when several discs were requested: the label shows the reported
		/// count as the first number, and the status text and bar are cleared for the next disc.
		/// </summary>
		private void writer_burnDiscCompletedEvent(object sender, int completed)
		{
			if (cdsToBurn != null && cdsToBurn.Length > 1)
			{
				burnLabel.Text = LR.GetString("LR_BURNING_BLAH_OF_BLAH", completed.ToString(), cdsToBurn.Length.ToString());
				progressLabel.Text = "";
				burnProgress.Value = 0;
				Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Rewrites the copy counter with the reported count over the requested number of copies.
		/// </summary>
		private void writer_burnCopyCompletedEvent(object sender, int completed)
		{
			copiesLabel.Text = LR.GetString("LR_COPY") + ": " + LR.GetString("LR_BLAH_OF_BLAH", completed.ToString(), copies.ToString());
			Refresh();
			Application.DoEvents();
		}

		/// <summary>
		/// For a burn that was not cancelled, deletes the parent of tempDir recursively, and only
		/// if tempDir exists and its path starts with Path.GetTempPath(). For example, temp_dir set
		/// to the system temp path plus "A\B" removes the whole "A" folder. Delete errors are
		/// logged only, and the application exits whether or not the burn was cancelled.
		/// </summary>
		private void writer_burnOperationCompleted(object sender, bool cancelled)
		{
			if (!cancelled)
			{
				log.Debug("writer_burnOperationCompleted: Cleaning up the temporary media export directory.");
                try
				{
                    if (Directory.Exists(tempDir) && tempDir.StartsWith(Path.GetTempPath()))
                    {
                        var tempDirInfo = new DirectoryInfo(tempDir);
                        Directory.Delete(tempDirInfo.Parent.FullName, true);
                        log.Debug("writer_burnOperationCompleted: Deleted the temporary media export directory successfully.");
                    }
				}
				catch (Exception e)
				{
				    var msg = "writer_burnOperationCompleted: Failed to delete the temporary media export directory '" + tempDir + "'. Message: " + e.Message;
                    log.Error(msg);
				}
			}
			
			Application.Exit();
		}


		#endregion Burn Updates
	    #endregion Event handlers
	}
}
