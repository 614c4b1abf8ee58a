using System;
using System.Runtime.InteropServices;
using log4net;

namespace ZenlaDex.Authentication.Common
{
	/// <summary>
	/// Enums that returns information on card state
	/// </summary>
	enum CARD_STATE
	{
	  /// <summary>
	  /// Bit flags that are combined in the reader state, so tests must mask single bits instead of
	  /// comparing whole values.
	  /// </summary>
	  UNAWARE = 0x00,
	  IGNORE = 0x01,
	  CHANGED = 0x02,
	  UNKNOWN = 0x04,
	  UNAVAILABLE = 0x08,
	  EMPTY = 0x10,
	  PRESENT = 0x20,
	  ATRMATCH = 0x40,
	  EXCLUSIVE = 0x80,
	  INUSE = 0x100,
	  MUTE = 0x200, 
	  UNPOWERED = 0x400,
	};
	/// <summary>
	/// Scard_ReaderState structure
	/// This structure is used by SCardGetStatusChange
	/// </summary>
	internal struct SCard_ReaderState
	{
	  public string m_szReader;
	  public IntPtr m_pvUserData;
	  public uint m_dwCurrentState;
	  public uint m_dwEventState;
	  public uint m_cbAtr;
	  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
	  public byte[] m_rgbAtr;
	};
	/// <summary>
	/// WinSmartcard class
	/// This class declares the smart card API calls.
	/// </summary>
	internal class WinSmartCard
	{
	  //Constants 
	  public const uint SCOPE_USER			= (0x00000000);  /**< Scope in user space */
	  /// <summary>
	  /// Return codes are compared as int, so the high-bit timeout code needs an unchecked cast.
	  /// </summary>
	  public const int SCARD_S_SUCCESS		= (0x00000000);  /**< No error was encountered. */
	  public const int SCARD_E_TIMEOUT		= unchecked((int)0x8010000A);  /**< The user-specified timeout value has expired. */
    
    //SCardGetStatusChange
    [DllImport("winscard.dll", SetLastError = true)]
    public static extern int SCardGetStatusChange(
      uint hContext, uint dwTimeout, [In, Out] SCard_ReaderState[] rgReaderStates, uint cReaders);

    //Win32 api call declarations
    [DllImport("winscard.dll", SetLastError = true)]
    public static extern int SCardListReaders(uint hContext, [MarshalAs(UnmanagedType.LPTStr)] string mszGroups, 
      IntPtr mszReaders, out uint pcchReaders);
    [DllImport("winscard.dll", SetLastError = true)]
    public static extern int SCardEstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, 
      IntPtr phContext);

    [DllImport("winscard.dll", SetLastError = true)]
    public static extern int SCardReleaseContext(uint hContext);

    [DllImport("winscard.dll", SetLastError = true)]
    public static extern int SCardIsValidContext(uint hContext);
	};
	/// <summary>
	/// SmartCardDetection class
	/// This class watches a smart card reader for card insertion and removal.
	/// </summary>
  public class SmartCardDetection {
    
    //a handle to the smart card resource manager context
    private uint m_hContext;
    
    /// <summary>
    /// define a delegate 
    /// </summary>
    public delegate void CardInsertedEventHandler();
    public delegate void CardRemovedEventHandler();
    public delegate void CardWatcherFailureEventHandler();

    // define the actual event carrier
    public event CardInsertedEventHandler CardInsertedEvent;
    public event CardRemovedEventHandler CardRemovedEvent;
    public event CardWatcherFailureEventHandler CardFailureEvent;

    public uint TimeoutValue
    {
      get { return timeoutValue; }
      set { timeoutValue = value; }
    }
    /// <summary>
    /// StopCardDetectionEvents
    /// </summary>
    private bool stopCardDetectionEvents;
    public bool StopCardDetectionEvents
    {
      get { return stopCardDetectionEvents; }
      set { stopCardDetectionEvents = value;  }
    }
    // Membervariables.
    private uint timeoutValue = 1000;
    private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Authentication.Common.SmartCardDetection");

    /// <summary>
    /// The finalizer only sets the flag; a loop still running on another thread leaves at its next
    /// pass.
    /// </summary>
    ~SmartCardDetection()
    {
        StopCardDetectionEvents = true;
    }

    /// <summary>
    /// List All readers
    /// </summary>
    public string [] ListReaders() {
      EstablishContext(WinSmartCard.SCOPE_USER);
      uint bufflen = 0;
		  string [] readerList = null;
      //get length
      IntPtr mszReaders = IntPtr.Zero;

      // The first call passes a null buffer to get the required length; the second fills a buffer
      // of that size.
      int rc = WinSmartCard.SCardListReaders(m_hContext, null, mszReaders, out bufflen);

      //get readers
      if (WinSmartCard.SCARD_S_SUCCESS == rc) {
        mszReaders = Marshal.AllocHGlobal((int)bufflen);
        rc = WinSmartCard.SCardListReaders(m_hContext, null, mszReaders, out bufflen);
        if (WinSmartCard.SCARD_S_SUCCESS == rc) {
          //buffer should now contain a double byte buffer of 0 byte delimited reader list
          int nullcount = 0;
          char[] buff = new char[bufflen];
          //iterate through and count the delimiters
          for (uint i = 0; i < bufflen; i++) {
            // The result is a list of names, each ending in a zero, with one more zero closing the
            // list.
            buff[i] = (char)Marshal.ReadByte(mszReaders, (int)i);
            if (buff[i] == 0) {
              nullcount++;
            }
          }
          //trim for last delimiter
          nullcount--;
          //now separate it into readers
          if (nullcount != 0)
          {
            readerList = new string[nullcount];
            char[] temp = new char[bufflen];
            uint tempIndex      = 0, itr = 0;
            uint readerListIndex = 0;
            // The last zero is skipped; each zero before it ends one name and starts a new buffer,
            // so "A\0B\0\0" yields "A" and "B".
            for (itr = 0; itr < bufflen-1; itr++)
            {
              temp[tempIndex] = buff[itr];
              if(temp[tempIndex] == 0)
              {
                readerList[readerListIndex] = new string(temp, 0, (int)tempIndex);
                readerListIndex++;
                temp = new char[bufflen];
                tempIndex = 0;
              }
              else
                tempIndex++;
            }
          }
        }
        // Freed only on the branch where it was allocated; when the length query fails the pointer
        // is still IntPtr.Zero.
        Marshal.FreeHGlobal(mszReaders);
      }
      ReleaseContext();
      return readerList;
    }


    /// <summary>
    /// Establish the card context
    /// </summary>
    public void EstablishContext(uint Scope)
    {
      // The native call writes the handle through this pointer, so a buffer of the handle's size
      // is allocated and freed after reading it.
      IntPtr context = Marshal.AllocHGlobal(Marshal.SizeOf(this.m_hContext));
 
      //establish context
      int rc = WinSmartCard.SCardEstablishContext(Scope, IntPtr.Zero, IntPtr.Zero, context);
      if (WinSmartCard.SCARD_S_SUCCESS == rc) {
        m_hContext = (uint)Marshal.ReadInt32(context);
      }
      else {
        log.Error("SCardEstablishContext error: " + rc + " proper context required with smart card database");
        //trigger failure event
        CardFailure();
      }
      Marshal.FreeHGlobal(context);
    }

    /// <summary>
    /// Release the card context
    /// </summary>
    public void ReleaseContext() {
      if (m_hContext != 0) {
        //release context
        int rc = WinSmartCard.SCardReleaseContext(m_hContext);
        if (WinSmartCard.SCARD_S_SUCCESS != rc) {
          log.Error("SCardReleaseContext error: " + rc + " unable to release context");
          //trigger failure event
          CardFailure();
        }
        // Reset to zero so a second call does not release the same handle again.
        m_hContext = 0;
      }
    }

    /// <summary>
    /// smart card detection loop that detects whether cards are inserted or removed
    /// </summary>
    public void RunCardDetection()
    {
      // A separate context is used for the loop, because ListReaders releases the shared one
      // before returning.
      uint context = 0;
      stopCardDetectionEvents = false;

      //generate reader list
      string [] readerList = ListReaders();
      //if reader list is empty trigger failure and exit thread
      if (readerList == null)
      {
        CardFailure();
        return;
      }

      //establish context
      IntPtr pcontext = Marshal.AllocHGlobal(Marshal.SizeOf(context));
      if (WinSmartCard.SCARD_S_SUCCESS != WinSmartCard.SCardEstablishContext(WinSmartCard.SCOPE_USER, 
         IntPtr.Zero, IntPtr.Zero, pcontext))
      {
        Marshal.FreeHGlobal(pcontext);
        CardFailure();
      }
      else
      {
        context = (uint)Marshal.ReadInt32(pcontext);
        Marshal.FreeHGlobal(pcontext);
		    SCard_ReaderState[] ReaderState = new SCard_ReaderState[1];
        // UNAWARE as the starting state makes the first SCardGetStatusChange return at once with
        // the reader's real state.
        ReaderState[0].m_dwCurrentState = (uint)CARD_STATE.UNAWARE;
        // Only the first reader in the list is watched.
        ReaderState[0].m_szReader = readerList[0];
     		uint state;
        uint currentState = ReaderState[0].m_dwCurrentState;
        //call until stopCardDetection
        while (!stopCardDetectionEvents)
        {
          if (WinSmartCard.SCARD_S_SUCCESS != WinSmartCard.SCardIsValidContext(context)) {
            //trigger failure event
            CardFailure();
            break;
          }
          
          // The wait ends after timeoutValue milliseconds with a timeout code, so the loop can
          // check the stop flag at least that often.
          int result = WinSmartCard.SCardGetStatusChange(context, timeoutValue, ReaderState, 1); //wait for the timeout value

          if (result == WinSmartCard.SCARD_S_SUCCESS)
          {
            //m_dwEventState gives the new state of the card after the state has changed.
            state = ReaderState[0].m_dwEventState;

            // The state known before this change, needed to tell a real insertion from a repeat of
            // a card already present.
            currentState = ReaderState[0].m_dwCurrentState;

            // State changed.
            if((state & (uint)CARD_STATE.CHANGED) == (uint)CARD_STATE.CHANGED) 
            {
              // Card Removed Case.
              if(((state & (uint)CARD_STATE.EMPTY) == (uint)CARD_STATE.EMPTY) && 
                  ((currentState & (uint)CARD_STATE.MUTE) != (uint)CARD_STATE.MUTE))
              {
                CardRemoved();
              }

              // Card Inserted Case
              else if (((state & (uint)CARD_STATE.PRESENT) == (uint)CARD_STATE.PRESENT) 
                && ((state & (uint)CARD_STATE.PRESENT) != (currentState & (uint)CARD_STATE.PRESENT))
                && ((state & (uint)CARD_STATE.MUTE) != (uint)CARD_STATE.MUTE))
              {
                CardInserted();
              }
              // this is required if card is already inserted and the detection code is started. 
              else
              {
                // A card already in the reader at start shows no PRESENT transition, so the ATR
                // match flag is used to report it as inserted.
                if ((state & (uint)CARD_STATE.ATRMATCH) == (uint)CARD_STATE.ATRMATCH)
                {
                  CardInserted();
                }
              }
            }
            //Update the card state
            ReaderState[0].m_dwCurrentState = state;
          }
          else if (WinSmartCard.SCARD_E_TIMEOUT != result)  // Something Else is wrong
          {
            // A timeout just repeats the loop; any other error raises the failure event and ends
            // watching.
            CardFailure();
            break;
          }
        }
      }
      
      //release context
      WinSmartCard.SCardReleaseContext(context);
    }

    /// <summary>
    /// Card Inserted, call event handler
    /// </summary>
    private void CardInserted()
    {
      // Handlers run on the thread that calls RunCardDetection, not on the UI thread.
      if(CardInsertedEvent != null)
        CardInsertedEvent();
    }

    /// <summary>
    /// Card Removed, call event handler
    /// </summary>
    private void CardRemoved()
    {
      if(CardRemovedEvent != null)
        CardRemovedEvent();
    }

    /// <summary>
    /// Card Watcher Failed, call event handler
    /// </summary>
    private void CardFailure()
    {
      if(CardFailureEvent != null)
        CardFailureEvent();
    }
    
  }
}
