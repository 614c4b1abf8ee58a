/*
 * Shows the comdlg32 print dialog for a PrintDocument and, when the user confirms, runs the print
 * handler, which by default prints that document. ShowDialog calls InvokePrintDlg, which copies
 * the document's PrinterSettings into native DEVMODE and DEVNAMES handles, fills a PRINTDLG (or
 * its 64-bit layout) with flags taken from the boolean properties, shows the dialog and copies the
 * user's choices back into the settings. A hook procedure receives the dialog's messages: it
 * records the window handle, places the window, tracks moves and disposes the instance when the
 * window is destroyed. Document must be set before ShowDialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure 
{	
	/// <summary>
	/// Summary description for PrintDialogEx.
	/// </summary>
	public sealed class PrintDialogEx:IDisposable
	{	
		/*
		 * Define delegate for window state event	  
		 */
		public delegate void WindowStateDelegate(object sender, Microsoft.Win32.RegistryKey key);
        /// <summary>
        /// Caption of the status dialog that PrintEventHandler creates when ShowStatusDialog is
        /// set.
        /// </summary>
        public static readonly string TITLE = "Print";

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public PrintDialogEx()
		{
			m_oResourceList = new ArrayList();
			// Binding PrintEventHandler here means a confirmed dialog prints Document unless a
			// caller replaces HandlePrintEvent.
			this.HandlePrintEvent = new EventHandler(this.PrintEventHandler);
			AllowPrintToFile      = true;
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="oPrintDlg">PrintDialog</param>
		public PrintDialogEx(PrintDialogEx oPrintDlg):this()
		{
			// Only these display options and Parent are copied; AllowSomePages, AllowSelection,
			// BackgroundPrint, DefaultArea and Document keep the values the default constructor
			// gives them.
			ShowNetwork           = oPrintDlg.ShowNetwork;
			TopMost               = oPrintDlg.TopMost;
			AllowPrintToFile      = oPrintDlg.AllowPrintToFile;
			ShowHelp              = oPrintDlg.ShowHelp;	
			ShowStatusDialog      = oPrintDlg.ShowStatusDialog;
			Parent                = oPrintDlg.Parent;
			// Handlers bound to the source instance are rebound to this copy, so a confirmed copy
			// prints its own Document with its own settings.
			HandlePrintEvent	  = null;
			if (oPrintDlg.HandlePrintEvent != null)
			{
				foreach (Delegate d in oPrintDlg.HandlePrintEvent.GetInvocationList())
				{
					// A delegate whose Target is some other object is added unchanged, so it still
					// runs against that object.
					HandlePrintEvent += (d.Target == oPrintDlg) ? (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this, d.Method) : (EventHandler)d;
				}
			}
		}
		#endregion

		#region Destructor
		/// <summary>
		/// Destructor.
		/// </summary>
		~PrintDialogEx()
		{
			// Passes false, so Dispose skips SuppressFinalize but still frees the template memory
			// and destroys any windows listed in m_oResourceList.
			Dispose(false);
		}
		#endregion

		#region Private fields
        /// <summary>
        /// Backing store for both the m_oPrintEventHandler event and the HandlePrintEvent property,
        /// so assigning the property replaces every handler added through the event.
        /// </summary>
        private System.EventHandler cl;

        private Control _userControl;
        /// <summary>
        /// Holds boxed IntPtr window handles, each of which Dispose passes to DestroyWindow before
        /// clearing the list.
        /// </summary>
        private ArrayList m_oResourceList;
        private IntPtr m_nHandle;									// handle of the dialog
        private IntPtr _ipTemplate = System.IntPtr.Zero;
		/*
		 * Public property		  
		 */
        private IntPtr m_hParent;
        private PrintDocument m_oPrintDoc = null;
        private bool m_bAllowPrintToFile;
        private bool m_bAllowSomePages;
        private bool m_bAllowSelection;
        private bool m_bShowHelp;
        private bool m_bShowNetwork;
        private bool m_bTopMost;
        private Rectangle m_oDefaultArea;
        private bool m_bShowStatusDialog;
        private bool m_bBackgroundPrint;
        // non public field
        private uint m_hDialogFont = 0;
        /// <summary>
        /// The last placement of the dialog window, in screen coordinates. These fields are not
        /// reset between dialogs, so a later ShowDialog on the same instance reuses the size and
        /// position from the previous one when DefaultArea is empty.
        /// </summary>
        private int m_normalLeft = 0;
        private int m_normalTop = 0;
        private int m_normalWidth = 0;
        private int m_normalHeight = 0;

		#endregion
		#region Event Handler

		/// <summary>
		/// Create an event that needs to be hooked.
		/// </summary>
        public event EventHandler m_oPrintEventHandler
        {
            add
            {
                // Lock-free update: build the combined delegate from the value just read, then
                // store it only if cl still holds that value; if another thread changed cl in
                // between, CompareExchange returns the newer value and the loop retries with it.
                EventHandler x = this.cl;
                EventHandler y;
                do
                {
                    y = x;
                    EventHandler z = (EventHandler)System.Delegate.Combine(y, value);
                    x = System.Threading.Interlocked.CompareExchange(ref this.cl, z, y);
                }
                while ((object)x != (object)y);
            }

            remove
            {
                EventHandler x = this.cl;
                EventHandler y;
                do
                {
                    y = x;
                    // Same retry loop as add, with Delegate.Remove instead of Combine.
                    EventHandler z = (EventHandler)System.Delegate.Remove(y, value);
                    x = System.Threading.Interlocked.CompareExchange(ref this.cl, z, y);
                }
                while ((object)x != (object)y);
            }
        }
		#region External Methods

		#region Styles flags

        //
		// PrintDlg() parameter
		//
		internal class PrintFlag 
		{
			/// <summary>
			/// Bit values for PRINTDLG.Flags; InvokePrintDlg combines them with OR and clears them
			/// with AND NOT through setFlag.
			/// </summary>
			public const int PD_ALLPAGES =					0;
			public const int PD_SELECTION =					1;
			public const int PD_PAGENUMS =					2;
			public const int PD_NOSELECTION =				4;
			public const int PD_NOPAGENUMS =				8;
			public const int PD_COLLATE =					16;
			public const int PD_PRINTTOFILE =				32;
			public const int PD_PRINTSETUP =				64;
			public const int PD_NOWARNING =					128;
			public const int PD_RETURNDC =					256;
			public const int PD_RETURNIC =					512;
			public const int PD_RETURNDEFAULT =				1024;
			public const int PD_SHOWHELP =					2048;
			public const int PD_ENABLEPRINTHOOK =			4096;
			public const int PD_ENABLESETUPHOOK =			8192;
			public const int PD_ENABLEPRINTTEMPLATE =		16384;
			public const int PD_ENABLESETUPTEMPLATE =		32768;
			public const int PD_ENABLEPRINTTEMPLATEHANDLE =	65536;
			public const int PD_ENABLESETUPTEMPLATEHANDLE =	131072;
			public const int PD_USEDEVMODECOPIES =			262144;
			public const int PD_USEDEVMODECOPIESANDCOLLATE =262144;
			public const int PD_DISABLEPRINTTOFILE =		524288;
			public const int PD_HIDEPRINTTOFILE =			1048576;
			public const int PD_NONETWORKBUTTON =			2097152;
			public PrintFlag(){}
		}
		#endregion

		#region Structure
		//
		// PRINTPAGERANGE structure
		//
		[
			StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Auto),
			ComVisible(false)
        ]
        internal class PRINTPAGERANGE 
		{
			public int nFromPage;
			public int nToPage;
			public PRINTPAGERANGE(){}
		}

		/// <summary>
		/// Pack=1 lays the fields out with no padding between them; this layout is used when
		/// IntPtr.Size is 4.
		/// </summary>
		[
			StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Auto),
			ComVisible(false)
        ]
        internal class PRINTDLG 
		{
			public int    lStructSize;
            public IntPtr hwndOwner;
            public IntPtr hDevMode;
            public IntPtr hDevNames;
            public IntPtr hDC = System.IntPtr.Zero;
			public int    Flags;
			public short  FromPage;
			public short  ToPage;
			public short  MinPage;
			public short  MaxPage;
			public short  Copies;
            public IntPtr hInstance = System.IntPtr.Zero;
            public IntPtr lCustData = System.IntPtr.Zero;

            /// <summary>
            /// Marshaled as a native function pointer, so the dialog calls back into
            /// PrintHookProcImpl.
            /// </summary>
            public PrintHookProc lpfnPrintHook;
            public IntPtr lpfnSetupHook = System.IntPtr.Zero;
			/*
             * Resource Id instead of handle or pointer.	
             */
            public IntPtr lpPrintTemplateName = System.IntPtr.Zero;
            public IntPtr lpSetupTemplateName = System.IntPtr.Zero;
            public IntPtr hPrintTemplate = System.IntPtr.Zero;

            public IntPtr hSetupTemplate = System.IntPtr.Zero;
			public PRINTDLG(){}
		}

		/// <summary>
		/// Same fields with default alignment; PrintDlg64 uses this layout when IntPtr.Size is 8.
		/// </summary>
		[
			StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto),
			ComVisible(false)
		]
		internal class PRINTDLG_64
		{
			public int    lStructSize;
			public IntPtr hwndOwner;
			public IntPtr hDevMode;
			public IntPtr hDevNames;
			public IntPtr hDC = System.IntPtr.Zero;
			public int    Flags;
			public short  FromPage;
			public short  ToPage;
			public short  MinPage;
			public short  MaxPage;
			public short  Copies;
			public IntPtr hInstance = System.IntPtr.Zero;
			public IntPtr lCustData = System.IntPtr.Zero;
			public PrintHookProc lpfnPrintHook;
			public IntPtr lpfnSetupHook = System.IntPtr.Zero;
			public IntPtr lpPrintTemplateName = System.IntPtr.Zero;
			public IntPtr lpSetupTemplateName = System.IntPtr.Zero;
			public IntPtr hPrintTemplate = System.IntPtr.Zero;
			public IntPtr hSetupTemplate = System.IntPtr.Zero;
		}
		#endregion

		#region DLL Import
		/// <summary>
		/// The class argument is marshaled [In, Out], so values the dialog writes, such as new
		/// DEVMODE and DEVNAMES handles and Flags, come back in the same object.
		/// </summary>
		[	
			DllImport("comdlg32.dll",
				 CharSet=CharSet.Auto, 
				 SetLastError=false)
        ]
        [return: MarshalAsAttribute(UnmanagedType.Bool)]
        static extern bool PrintDlg([In, Out] PRINTDLG lppd);

		[	
			DllImport("comdlg32.dll",
				 CharSet=CharSet.Auto, 
				 SetLastError=false)
        ]
        [return: MarshalAsAttribute(UnmanagedType.Bool)]
        static extern bool PrintDlg([In, Out] PRINTDLG_64 lppd);

		[DllImport("kernel32.dll")]
		static extern IntPtr GlobalFree(IntPtr hMem);
		#endregion

		#endregion

		#region Properties



		/// <summary>
		/// Handle of win32 window.
		/// </summary>
		public IntPtr Handle
		{
			get { return m_nHandle; }
			set { m_nHandle = value; }
		}

		/// <summary>
		/// Parent wind handle of win32 window.
		/// </summary>
		public IntPtr Parent
		{
			get { return m_hParent; }
			set { m_hParent = value; }
		}

		/// <summary>
		///  A printable document. 
		/// </summary>
		public PrintDocument Document
		{
			get { return m_oPrintDoc;  }
			set { m_oPrintDoc= value; }
		}

		/// <summary>
		/// Allow printing to a file or not.
		/// </summary>
		public bool AllowPrintToFile
		{
			get { return m_bAllowPrintToFile;  }
			set { m_bAllowPrintToFile= value; }
		}

		/// <summary>
		/// Allow printing only some of the pages or not.
		/// </summary>
		public bool AllowSomePages
		{
			get { return m_bAllowSomePages;  }
			set { m_bAllowSomePages= value; }
		}
		
		public bool AllowSelection
		{
			get { return m_bAllowSelection;  }
			set { m_bAllowSelection= value; }
		}

		/// <summary>
		/// Show help button or not.
		/// </summary>
		public bool ShowHelp
		{
			get { return m_bShowHelp;  }
			set { m_bShowHelp= value; }
		}

		/// <summary>
		/// Show network button or not.
		/// </summary>
		public bool ShowNetwork
		{
			get { return m_bShowNetwork;  }
			set { m_bShowNetwork= value; }
		}

		/// <summary>
		///  Set the print dialog to be set the topmost (stays on top other windows) or not.
		/// </summary>
		public bool TopMost
		{
			get { return m_bTopMost;  }
			set { m_bTopMost= value; }
		}
		/// <summary>
		/// Default dialog position and size
		/// </summary>
		public Rectangle DefaultArea
		{
			get 
			{
				return m_oDefaultArea;  
			}
			set 
			{
				m_oDefaultArea= value;
			}
		}

		/// <summary>
		/// Show Status dialog during printing or not.
		/// </summary>
		public bool ShowStatusDialog
		{
			get { return m_bShowStatusDialog;  }
			set { m_bShowStatusDialog= value; }
		}


		/// <summary>
		/// Handle the print event.
		/// </summary>
		public EventHandler HandlePrintEvent
		{
			get { return this.cl;  }
			set { this.cl= value; }
        }

		#endregion

		#region Show Method
		/// <summary>
		/// Invoke the print dialog.
		/// </summary>
		/// <returns>DialogResult</returns>
		public DialogResult ShowDialog()
		{
			DialogResult oResult = DialogResult.Cancel;
			// Throws if Document is null, since its PrinterSettings are read before the dialog
			// opens.
			PrinterSettings settings = this.Document.PrinterSettings;
            PrinterResolution resolution = settings.DefaultPageSettings.PrinterResolution;
			oResult = this.InvokePrintDlg(settings);
			// A cancelled or failed dialog returns Cancel and never runs the handler.
			if(oResult == DialogResult.OK)
			{
				if (this.HandlePrintEvent	!= null)
				{
					// Invoked with null EventArgs; every delegate in the list runs, in the order
					// it was added.
					this.HandlePrintEvent.Invoke(this, null);
				}
			}
			return oResult;
		}
		#endregion
		#region Print Handler
		/// <summary>
		/// Allow printing in background thread or not.
		/// </summary>
		public bool BackgroundPrint
		{
			get { return m_bBackgroundPrint;  }
			set { m_bBackgroundPrint= value; }
		}
		private void PrintEventHandler(Object sender, EventArgs e)
		{
            // The standard controller is used either directly or wrapped by the status dialog
            // captioned with TITLE.
            PrintController stdPrintController = new StandardPrintController();
			if (this.ShowStatusDialog)
			{
                this.Document.PrintController = new PrintControllerWithStatusDialog(stdPrintController, PrintDialogEx.TITLE);
			}
			else
			{
				this.Document.PrintController = stdPrintController;
			
			}
			if (this.BackgroundPrint)
			{
				EventHandler myDelegate = new EventHandler(this.OnPrint);
				// Starts OnPrint asynchronously and returns at once, so ShowDialog can come back
				// before printing ends; OnPrintComplete is the completion callback.
				myDelegate.BeginInvoke(this, null, new AsyncCallback(this.OnPrintComplete), null);
			}
			else
			{
				this.OnPrint(this , null);
			}
		}

		private void OnPrint(Object sender, EventArgs e)
		{
			try
			{
				// Any exception from printing is caught and shown in an error message box
				// captioned with Application.ProductName, so it never reaches the caller of
				// ShowDialog.
				this.Document.Print();
			}
			catch(Exception oE)
			{
				MessageBox.Show(oE.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void OnPrintComplete(IAsyncResult r)
		{
		}
		#endregion
		#region InvokePrintDialog

		internal DialogResult InvokePrintDlg(PrinterSettings printerSettings)
		{
			bool dialogAccepted;

			DialogResult dResult;

            PRINTDLG ppd = new PRINTDLG();
			// The native side checks the structure size, so it is taken from the marshaled layout
			// of this class.
			ppd.lStructSize = Marshal.SizeOf(ppd);
			ppd.hwndOwner  = this.Parent;
			// GetHdevmode and GetHdevnames allocate global memory copies of the settings, which
			// must be released with GlobalFree after use.
			ppd.hDevMode = printerSettings.GetHdevmode();
			ppd.hDevNames= printerSettings.GetHdevnames();

			// Starts from hook enabled plus page numbers off; the setFlag calls below adjust this.
			// Example: AllowPrintToFile true, ShowHelp false, ShowNetwork false, AllowSelection
			// false, AllowSomePages true gives 4104, then +2097152, then +4, then -8, which is
			// 2101252.
			ppd.Flags = PrintFlag.PD_ENABLEPRINTHOOK | PrintFlag.PD_NOPAGENUMS;


			setFlag(ref ppd.Flags, PrintFlag.PD_HIDEPRINTTOFILE,   !AllowPrintToFile);
			setFlag(ref ppd.Flags, PrintFlag.PD_SHOWHELP,          ShowHelp);  
			setFlag(ref ppd.Flags, PrintFlag.PD_NONETWORKBUTTON,   !ShowNetwork);
			setFlag(ref ppd.Flags, PrintFlag.PD_NOSELECTION,       !AllowSelection);
			setFlag(ref ppd.Flags, PrintFlag.PD_NOPAGENUMS,        !AllowSomePages);


			// ppd is still read after the dialog returns, which keeps this delegate reachable
			// while the dialog is calling it.
			ppd.lpfnPrintHook = new PrintHookProc(this.PrintHookProcImpl);


			/*
			 * Invoke onLoad before showing the Win32 dialog.
			 */
			this.OnLoad(null, null);

			// Show the dialog 
			dialogAccepted = (IntPtr.Size == 8) ? PrintDlg64(ppd) : PrintDlg(ppd);


			// The dialog may replace these handles, so the values read back from ppd are copied
			// into the settings and only then freed.
			printerSettings.SetHdevmode(ppd.hDevMode);
			printerSettings.SetHdevnames(ppd.hDevNames);
			GlobalFree(ppd.hDevMode);
			GlobalFree(ppd.hDevNames);

			/*
			 * Invoke OnClosing after closing Win32 dialog.	  
			 */
			this.OnClosing(null,null);

			// PrintDlg returns false both when the user cancels and when the call fails, and both
			// give Cancel.
			if(!dialogAccepted)   
			{	dResult= DialogResult.Cancel;
			}
			else
			{
				dResult= DialogResult.OK;
			}
			return dResult;
		}

		private bool setFlag(ref int nFlag, int nValue, bool bSet)
		{
			bool bResult = true;
			try 
			{
				// Sets the bits of nValue when bSet is true, otherwise clears them. Example: nFlag
				// 4104, nValue 8, bSet false gives 4096. The result is written back through ref.
				if(bSet)
				{ nFlag = nFlag | nValue; }
				else
				{ nFlag = nFlag & ~nValue; }
			}
			catch(System.Exception)
			{
				bResult = false;
			}
			return bResult;
		}
		#endregion

		/// <summary>
		/// Copies only owner, device handles, flags and hook into the 64-bit layout, calls the
		/// dialog, then writes the returned handles, hDC and Flags back into ppd, which the caller
		/// reads.
		/// </summary>
		private static bool PrintDlg64(PRINTDLG ppd)
		{
			PRINTDLG_64 pd = new PRINTDLG_64();
			pd.lStructSize   = Marshal.SizeOf(pd);
			pd.hwndOwner     = ppd.hwndOwner;
			pd.hDevMode      = ppd.hDevMode;
			pd.hDevNames     = ppd.hDevNames;
			pd.Flags         = ppd.Flags;
			pd.lpfnPrintHook = ppd.lpfnPrintHook;
			bool bResult = PrintDlg(pd);
			ppd.hDevMode  = pd.hDevMode;
			ppd.hDevNames = pd.hDevNames;
			ppd.hDC       = pd.hDC;
			ppd.Flags     = pd.Flags;
			return bResult;
		}

		internal delegate System.IntPtr PrintHookProc(System.IntPtr hWnd, ushort msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Returns zero for each message it handles, which leaves the dialog's default processing
		/// in place.
		/// </summary>
		internal IntPtr PrintHookProcImpl(IntPtr hPrintDlgWnd, ushort msg, IntPtr wParam, IntPtr lParam)
		{
			switch (msg)
			{
				case Win32Utilities.WM_INITDIALOG:
				{	
					// Later calls to the private GetWindowRect and OnMove rely on this handle.
					this.Handle = hPrintDlgWnd;

       				
					// -1 is the Win32 value for topmost placement, passed as unsigned; 0 places
					// the window at the top without making it topmost.
					System.UInt32 setZ = this.TopMost ? unchecked((uint)-1) : 0u;
					ushort nHow = WndPos.SWP_SHOWWINDOW;
				
					#region Use the default area if the client has set one

					Rectangle oDefaultRect= this.DefaultArea;
					// Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero, so
					// a rectangle with a position but zero size is copied here and then replaced
					// by the fallback below.
					if (!oDefaultRect.IsEmpty)
					{
						m_normalLeft   = oDefaultRect.Left;  
						m_normalTop    = oDefaultRect.Top;   
						m_normalWidth  = oDefaultRect.Width; 
						m_normalHeight = oDefaultRect.Height; 
					}
					#endregion

					#region Client has defined entirely blank rectangle, assume current placement

					//
					// CLIENT HAS NOT SPECIFIED ANY DEFAULT RECTANGLE - ASSUME CURENT WINDOW PLACEMENT
					//
					if (m_normalWidth < 1 || m_normalHeight < 1)
					{
						// Screen coordinates, as SetWindowPos expects for the top-level dialog.
						RECT rect = new RECT();
						Win32Utilities.GetWindowRect(this.Handle, ref rect);
						m_normalLeft= rect.left;
						m_normalTop = rect.top;
						m_normalWidth = rect.right - rect.left;
						m_normalHeight = rect.bottom - rect.top;
					}
					#endregion

					Win32Utilities.SetWindowPos(this.Handle, setZ, m_normalLeft, m_normalTop,  
                            m_normalWidth, m_normalHeight, nHow);
					break;
				}
				case Win32Utilities.WM_DESTROY:
				{
					// Frees the template memory and any listed windows when the dialog window goes
					// away; the instance can still be shown again.
					this.Dispose(true);
					break;
				}
				case Win32Utilities.WM_MOVE:
				{
					// With a DefaultArea set, moves are not recorded, so the next dialog opens at
					// DefaultArea again.
					if (this.DefaultArea.IsEmpty)
					{
                        this.OnMove(null, null);
					}
                    return new System.IntPtr(0); // must return 0
				}
				case Win32Utilities.WM_NOTIFY:
				{
					IntPtr rMemory = lParam;
					// Reads the notification header from lParam; the code is taken but does not
					// change the result.
					OfNotify ofn = (OfNotify)Marshal.PtrToStructure(rMemory, typeof(OfNotify));
					ushort code = ofn.hdr.code;

					return new System.IntPtr(0); // must return 0
				}
			}

			return new System.IntPtr (0);
		}

		/// <summary>
		/// Initialize all the extended controls (addin )to maintain the aesthetic view of win32 dialog.		  
		/// </summary>
		/// <param name="hPrintDlgWnd"></param>
		private void InitExtendedControls(IntPtr hPrintDlgWnd)
		{
			Rectangle rc;
			rc = new Rectangle();

			IntPtr hWndItem;
			// Shifts the OK and Cancel buttons down by EXT_DIALOG_PADDING pixels, keeping their
			// size, to leave room for the user control.
			hWndItem = Win32Utilities.GetDlgItem(hPrintDlgWnd, IDOK);
			if (this.GetWindowRect(hWndItem, ref rc))
			{
				Win32Utilities.MoveWindow(hWndItem, rc.X , rc.Y + EXT_DIALOG_PADDING, rc.Width, rc.Height, true);
			}
			
			hWndItem = Win32Utilities.GetDlgItem(hPrintDlgWnd, ID_CANCEL);

			if (this.GetWindowRect(hWndItem, ref rc))
			{
                Win32Utilities.MoveWindow(hWndItem, rc.X, rc.Y + EXT_DIALOG_PADDING, rc.Width, rc.Height, true);
			}
		

			Rectangle targetRect;
			targetRect = new Rectangle();
			IntPtr hControlDlg;
			// Places _userControl under dialog item 1075 at two of its heights plus 5 pixels below
			// its top. Example: item at Y 100 with height 20 puts the control at Y 145, as wide as
			// the item and EXT_DIALOG_PADDING tall. _userControl must be non-null here.
			hControlDlg = Win32Utilities.GetDlgItem(hPrintDlgWnd, 1075);
			this.GetWindowRect(hControlDlg, ref targetRect);

			Win32Utilities.MoveWindow(this._userControl.Handle, targetRect.X, targetRect.Y + targetRect.Height * 2 + 5, targetRect.Width, EXT_DIALOG_PADDING , true);
		}

		/// <summary>
		/// Obtain the rectangle of *relative coordinate? of the window.
		/// </summary>
		/// <param name="hWnd"></param>
		/// <param name="lpRect"></param>
		/// <returns></returns>
		private bool GetWindowRect(IntPtr hWnd, ref Rectangle lpRect)
		{
			bool bRet = false;
			try 
			{
				RECT rect;
				rect = new RECT();
                Win32Utilities.GetWindowRect(hWnd, ref rect);
				// The dialog itself is converted into the coordinates of Parent, any other window
				// into those of the dialog. Example: a screen rectangle (300,200)-(400,230) with
				// the dialog's client origin at (250,150) gives X 50, Y 50, width 100, height 30.
				IntPtr wktmp = (hWnd == this.Handle)?this.Parent:this.Handle;

				POINT pTop;
				pTop.X = rect.left;
				pTop.Y = rect.top;
                Win32Utilities.ScreenToClient(wktmp, ref pTop);

				POINT pBottom;
				pBottom.X = rect.right ;
				pBottom.Y = rect.bottom ;
                Win32Utilities.ScreenToClient(wktmp, ref pBottom);

				lpRect.X = pTop.X;
				lpRect.Width = pBottom.X - pTop.X;
				lpRect.Y = pTop.Y;
				lpRect.Height = pBottom.Y - pTop.Y;
				bRet = true;
			}
			catch
			{
			}
			// False only when an exception was thrown; a failed native GetWindowRect still returns
			// true.
			return bRet;

		}
		#region Font Declaration
		public uint DlgFont
		{
			get 
			{ return m_hDialogFont;  }
			set 
			{ m_hDialogFont = value; }
		}
		#endregion
		#region Window Events
		private void OnLoad(Object sender, System.EventArgs e)
		{
		}

		private void OnClosing(System.Object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		private void OnMove(object sender, System.EventArgs e)
		{
            RECT rect;
            rect = new RECT();
			// Keeps the stored size and updates only the left and top, which the next
			// WM_INITDIALOG passes to SetWindowPos.
			if (Win32Utilities.GetWindowRect(this.Handle, ref rect))
			{
                m_normalLeft= rect.left;
                m_normalTop = rect.top;
			}
		}
  
		#endregion
		#region IDisposable Members

		public void Dispose()
		{
			// Dispose(true) also suppresses the finalizer; WM_DESTROY in the hook takes this same
			// path.
			this.Dispose(true);
		}

		public void Dispose(bool disposing) 
		{
			//
			// Release resources!
			//
			if ( disposing ) 
			{
				GC.SuppressFinalize(this);
			}

			// Freeing IntPtr.Zero with FreeCoTaskMem does nothing, so this is harmless while no
			// template has been allocated.
			Marshal.FreeCoTaskMem(_ipTemplate);

			for (int i=0 ; i<m_oResourceList.Count ; i++)
			{
                IntPtr hControl = (IntPtr)m_oResourceList[i];
				Win32Utilities.DestroyWindow(hControl);
			}
			m_oResourceList.Clear();

		}




		#endregion
		#region Constants
		/// <summary>
		/// Standard dialog item IDs of the OK and Cancel buttons, used by InitExtendedControls.
		/// </summary>
		private const int IDOK        = 1;
		private const int ID_CANCEL   = 2;
		private const int ID_PROPERTY = 1025;

		private const int _PANEL_GAP_FACTOR=3;
		private const int _CONTENT_PANEL_ID=1072;
        private const int DEFAULT_WIDTH = 510;
        private const int DEFAULT_HEIGHT = 315;
        /// <summary>
        /// Used both as the downward shift of the OK and Cancel buttons and as the height of the
        /// user control.
        /// </summary>
        private const int EXT_DIALOG_PADDING= 80;
		#endregion
		#endregion
	}
}
