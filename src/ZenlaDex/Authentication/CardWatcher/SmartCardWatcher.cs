/*
 * Watches a smart card reader on a background thread and raises events when a card is inserted or
 * removed, or when watching fails. The constructor opens a CryptokiDevice, records whether a card
 * is present and starts the polling thread. Each poll compares a fresh presence reading with the
 * stored flag, fires the matching event on a change, then sleeps. The device and the thread are
 * shared between the caller and the watcher thread until Dispose releases the device and aborts
 * the thread.
 */
namespace ZenlaDex.Authentication.CardWatcher {
  using System;
  using System.Threading;
  using log4net;
  using ZenlaDex.Authentication.SmartCard;
    public class SmartCardWatcher : IDisposable {
        #region event delegates
        public delegate void CardRemovedEventHandler();
        public delegate void CardInsertedEventHandler();
        public delegate void CardWatcherFailureEventHandler();
        #endregion
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Authentication.SmartCardWatcher.SmartCardWatcher");
        private Thread t;
        private CryptokiDevice smartCardReader;
        /// <summary>
        /// Last observed presence state, set by the constructor and by the polling thread; a
        /// transition is detected only when a new reading differs from it.
        /// </summary>
        private bool smartCardPresent;
        private bool disposed;
        private CardRemovedEventHandler cardRemovedEvent;
        private CardInsertedEventHandler cardInsertedEvent;
	      private	CardWatcherFailureEventHandler cardWatcherFailureEvent;
 
        /// <summary>
        /// Seconds to sleep between polls, since it is passed as the seconds part of a TimeSpan;
        /// Convert.ToInt32 throws OverflowException for values above int.MaxValue.
        /// </summary>
        private int pollingInterval;
        public event CardRemovedEventHandler CardRemovedEvent{
          add{
              CardRemovedEventHandler cp, newp;
              do{
                cp = cardRemovedEvent;
                // CompareExchange returns the value the field held, so the loop repeats until no
                // other thread changed the field between the read and the swap, and only then is
                // the combined delegate stored.
                CardRemovedEventHandler x = (CardRemovedEventHandler)Delegate.Combine(cp, value);
                newp = System.Threading.Interlocked.CompareExchange(ref cardRemovedEvent, x, cp);
              }while(cp!=newp);
          }
          remove{
            CardRemovedEventHandler cp, newp;
              do{
                cp = cardRemovedEvent;
                // Delegate.Remove returns null once the last handler is gone, which is why the
                // polling thread checks each event field for null before invoking it.
                CardRemovedEventHandler x = (CardRemovedEventHandler)Delegate.Remove(cp, value);
                newp = System.Threading.Interlocked.CompareExchange(ref cardRemovedEvent, x, cp);
              }while(cp!=newp);
          }
        }
        public event CardInsertedEventHandler CardInsertedEvent{
          add{
              CardInsertedEventHandler cp, newp;
              do{
                cp = cardInsertedEvent;
                CardInsertedEventHandler x = (CardInsertedEventHandler)Delegate.Combine(cp, value);
                newp = System.Threading.Interlocked.CompareExchange(ref cardInsertedEvent, x, cp);
              }while(cp!=newp);
          }
          remove{
            CardInsertedEventHandler cp, newp;
              do{
                cp = cardInsertedEvent;
                CardInsertedEventHandler x = (CardInsertedEventHandler)Delegate.Remove(cp, value);
                newp = System.Threading.Interlocked.CompareExchange(ref cardInsertedEvent, x, cp);
              }while(cp!=newp);
          }
        }
        public event CardWatcherFailureEventHandler CardWatcherFailureEvent{
          add{
              CardWatcherFailureEventHandler cp, newp;
              do{
                cp = cardWatcherFailureEvent;
                CardWatcherFailureEventHandler x = (CardWatcherFailureEventHandler)Delegate.Combine(cp, value);
                newp = System.Threading.Interlocked.CompareExchange(ref cardWatcherFailureEvent, x, cp);
              }while(cp!=newp);
          }
          remove{
            CardWatcherFailureEventHandler cp, newp;
              do{
                cp = cardWatcherFailureEvent;
                CardWatcherFailureEventHandler x = (CardWatcherFailureEventHandler)Delegate.Remove(cp,value);
                newp = System.Threading.Interlocked.CompareExchange(ref cardWatcherFailureEvent, x, cp);
              }while(cp!=newp);
          }
        }        	 
        public bool SmartCardPresent{
            get {return smartCardPresent;}
        }
        /// <summary>
        /// A new CryptokiDevice is created here whenever the field is null, so reading this never
        /// throws a NullReferenceException.
        /// </summary>
        public String UserId {
        	get {
        	    if(smartCardReader==null){
        	        smartCardReader = new CryptokiDevice();
        	    }
        			return smartCardReader.UserId;
        	}
        }
        /// <summary>
        /// The presence flag is read before the thread starts, so SmartCardPresent has a value as
        /// soon as construction returns.
        /// </summary>
        public SmartCardWatcher(uint pollingInterval) {
          this.pollingInterval = Convert.ToInt32(pollingInterval);
          smartCardReader = new CryptokiDevice();
          smartCardPresent = smartCardReader.CardPresent;
          t = new Thread(WatchCardDevice);
          t.Name = "WatchCardDeviceThread";
          t.Start();
        }
        /// <summary>
        /// Handlers run on this thread, not on the thread that subscribed them, and a slow handler
        /// delays the next poll.
        /// </summary>
        private void WatchCardDevice() {
          if(smartCardReader != null) {	
            try {
              log.Info("WatchCardDevice(): Obtained handle to Smart Card Device.");
              // The flag is read again here so the first comparison uses the state at thread
              // start.
              smartCardPresent = smartCardReader.CardPresent;
              while(true){
                  bool cardPresent = smartCardReader.CardPresent;
                  // Example: flag true and reading false raises CardRemovedEvent and sets the flag
                  // to false, so the next poll with the card still out raises nothing.
                  if(!cardPresent && smartCardPresent){
                    log.Debug("WatchCardDevice(): Smart Card removal from reader detected.");
                    if(cardRemovedEvent!=null) {cardRemovedEvent.Invoke();}
                    smartCardPresent = false;
                  }
                  else if(cardPresent && smartCardPresent==false){
                    log.Debug("WatchCardDevice(): Smart Card insertion into reader detected.");
                    if(cardInsertedEvent!=null) {cardInsertedEvent.Invoke();}
                    smartCardPresent = true;
                  }
                  // Example: an interval of 5 sleeps five seconds, so a change can take up to that
                  // long to be reported.
                  System.Threading.Thread.Sleep(new TimeSpan(0, 0, pollingInterval));
              }
            } catch(ThreadAbortException ex) {
	            log.Debug("WatchCardDevice(): WatchCardDeviceThread was aborted.",ex);
	            return;
            } catch(CryptokiDeviceException out_of_ex) {
              log.Debug("WatchCardDevice(): Problem occurred while interacting with the Smart Card Reader.",out_of_ex);
              if(cardWatcherFailureEvent!=null) {cardWatcherFailureEvent.Invoke();}
              return;
            }
          }
          // Reached only when no device existed as the thread started.
          log.Error("WatchCardDevice(): Could not obtain an instance of the CryptokiDevice.  Cannot monitor smart card reader.");
          if(cardWatcherFailureEvent!=null) {cardWatcherFailureEvent.Invoke();}
        }
        public void Dispose() {
          Dispose(true);
          // The finalizer is suppressed because the device and the thread have already been dealt
          // with.
          GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag makes repeat calls do nothing; the device is disposed and cleared
        /// before the polling thread is aborted.
        /// </summary>
        protected void Dispose(Boolean disposing) {
          if(!disposed){
            if(smartCardReader != null){
              log.Debug("Dispose(): Calling dispose method on CryptokiDevice.");
              smartCardReader.Dispose();
              log.Debug("Dispose(): Finished calling dispose method on CryptokiDevice.");
              smartCardReader = null;
            }
            if(t != null) {
              t.Abort();
            }
          }
          disposed = true;
        }
        ~SmartCardWatcher() {
          Dispose(false);
        }
    } // end of class SmartCardWatcher
} // end of namespace
