/*
 * Polls the default login session on a Windows Forms timer and raises ticketExpired when a tick
 * finds the session expired. Callers subscribe, may set Frequency, then call StartTimeoutDetector.
 * StopTimeoutDetector and Dispose disable the timer, detach the tick handler and drop every
 * subscriber.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ZenlaDex.Framework;


#endregion
namespace ZenlaDex.Pacs.Application
{
    public class EprTimeoutDetector
    {
       public delegate void TicketExpired(object sender);
       private System.Windows.Forms.Timer timer;
       /// <summary>
       /// Tick interval in milliseconds; the default of 60000 polls once a minute.
       /// </summary>
       private int frequency = 60000;
       private TicketExpired ck;

       public EprTimeoutDetector()
       {
           timer = new System.Windows.Forms.Timer();
           timer.Tick += new EventHandler(TimerHandler);
       }

       /// <summary>
       /// Copied to the timer only in StartTimeoutDetector, so a change made while running applies
       /// at the next start.
       /// </summary>
       public int Frequency
       {
           get
           {
               return frequency;
           }
           set
           {
               frequency = value;
           }
       }

        public event TicketExpired ticketExpired
        {
            // Lock-free subscribe: combine the handler with a snapshot of ck and store it only if
            // ck still equals that snapshot; if another thread changed ck meanwhile, retry from
            // the value CompareExchange returned.
            add
            {
                TicketExpired handler = ck;
                TicketExpired prevHandler;
                do
                {
                    prevHandler = handler;
                    TicketExpired newHandler = (TicketExpired)System.Delegate.Combine(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<TicketExpired>(ref ck, newHandler, prevHandler);
                } while (handler != prevHandler);
            }
            // Same compare-and-swap loop as add, with the handler removed instead of combined.
            remove
            {
                TicketExpired handler = ck;
                TicketExpired prevHandler;
                do
                {
                    prevHandler = handler;
                    TicketExpired newHandler = (TicketExpired)System.Delegate.Remove(prevHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<TicketExpired>(ref ck, newHandler, prevHandler);
                } while (handler != prevHandler);
            }
        }   
        

       public void StartTimeoutDetector()
       {
           timer.Interval = frequency;
           timer.Enabled = true;
       }

       public void StopTimeoutDetector()
       {
           timer.Enabled = false;
           timer.Tick -= new EventHandler(TimerHandler); // remove the timer handler
           ck = null;
       }

       public void Dispose()
       {
           StopTimeoutDetector();
           timer.Dispose();
       }

       /// <summary>
       /// Once the session is expired, every later tick raises the event again, with this detector
       /// as sender, until the detector is stopped.
       /// </summary>
       private void TimerHandler(Object sender, EventArgs e)
       {
           if (GetTicketTimeoutTime())
           {
               if (ck != null)
               {
                   ck(this);
               }
           }
       }

       private bool GetTicketTimeoutTime()
       {
           LoginSession session = LoginSessionManager.GetDefaultSession();

           if (session.IsExpired())
           {
               return true;
           }
           else
           {
               return false;
           }
       }   
  }
}
