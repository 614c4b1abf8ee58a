/*
 * Connects .NET delegates to the events of a COM connection point. Each add_ method advises the
 * source with a new __context_server_SinkHelper that holds the subscriber's delegate and the
 * cookie returned by Advise, and keeps that helper in a shared list. Each remove_ method finds the
 * first helper holding an equal delegate for that event, unadvises its cookie and drops it from
 * the list. Init looks up the connection point on the first subscription, using the container
 * given to the constructor. When the last helper of any kind is removed, the connection point is
 * released and cleared along with the list, so a later subscription looks it up again. Every add
 * and remove call locks on the instance, so they run one at a time against the shared list and
 * connection point.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections;
namespace allaro {
   
   /// <summary>
   /// This class contains the implementations of the Advise method on the ConnectionPoint class.
   /// It enables clients to provide delegates that respond
   /// to the events.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   internal sealed partial class __context_server_EventProvider : __context_server_Event, IDisposable 
   {
      
      /// <summary>
      /// Container passed to the constructor. Init queries it for the connection point whenever
      /// m_ConnectionPoint is null, so it must stay set for as long as events can be subscribed.
      /// </summary>
      private UCOMIConnectionPointContainer m_ConnectionPointContainer = null;    
      /// <summary>
      /// Holds one helper per successful add call, in subscription order and across all events. It
      /// is null until Init runs and is set back to null when the last helper is removed, which is
      /// why the remove methods treat null as a count of 0.
      /// </summary>
      private ArrayList m_aEventSinkHelpers = null;
      /// <summary>
      /// Acts as the "initialized" test. Every add method calls Init while this is null, and the
      /// remove methods release and null it once no helpers remain.
      /// </summary>
      private UCOMIConnectionPoint m_ConnectionPoint = null;

      /// <summary>
      /// Looks up the connection point for one outgoing interface and starts a fresh helper list.
      /// It is called only from the add methods, under the instance lock, and only when
      /// m_ConnectionPoint is null.
      /// </summary>
      private void Init() 
      {
         UCOMIConnectionPoint tmpConnectionPoint;
         // Interface identifier of the event interface whose connection point is requested.
         // FindConnectionPoint takes it by reference, hence the local variable.
         Guid tmpIID = new Guid(0x192ad08f, 0x1213, 0x11d4, 0x87, 0x56, 0x00, 0x50, 0x04, 0x64, 0xd5, 0x54);
         // If the container has no connection point for this identifier, the interop call throws.
         // Init then stops before the list is created, and the calling add method fails without
         // subscribing anything.
         m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
         m_ConnectionPoint = (UCOMIConnectionPoint)tmpConnectionPoint;
         // The list is created here rather than in the field initializer, so it is rebuilt each
         // time the connection point is looked up again after a full teardown.
         m_aEventSinkHelpers = new ArrayList();
      }
   
      /// <summary>
      /// Subscribes a handler for the action event. It ensures the connection point exists, advises
      /// it with a new helper, then records the cookie and delegate on that helper and keeps it.
      /// Each call makes its own advise, so adding the same delegate twice yields two helpers with
      /// two cookies.
      /// </summary>
      public void add_action(__context_server_actionEventHandler value) 
      {
         // Locking on the instance makes the null test, Init, Advise and list append one step with
         // respect to every other add and remove method in this class.
         lock(this) 
         {
            // This is null on the first subscription, or on the first one after the last helper
            // was removed. In either case Init looks the connection point up and creates the list.
            if (null == m_ConnectionPoint) 
               Init();
            // The helper has a slot for each event's delegate. Only this event's slot is filled,
            // which is how the remove methods tell helpers for different events apart.
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            // If Advise throws, the helper has not yet been added to the list and no cookie is
            // stored, so nothing is left behind to unadvise.
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            // The cookie is the only handle Unadvise accepts, so the matching remove method reads
            // it back from this field.
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_actionDelegate = value;
            // Keeping the helper in the list keeps it referenced and lets its cookie be found
            // later. List order equals subscription order, which decides which duplicate a remove
            // call finds first.
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Unsubscribes one action handler. It scans from the front for the first helper whose action
      /// delegate equals value, removes it, unadvises its cookie, and tears down the connection
      /// point if it was the only helper. Example: with A, B, A subscribed, removing A drops index
      /// 0 only, leaving B and the second A advised. A value that matches nothing changes nothing.
      /// </summary>
      public void remove_action(__context_server_actionEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            // aCount is read once and never updated. That is sound only because the loop breaks
            // immediately after its single RemoveAt.
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               // Delegate Equals compares target and method, and for multicast delegates the whole
               // invocation list, so a new delegate built from the same method and object still
               // matches. The null test skips helpers created for other events.
               if (null != tmpSinkHelper.m_actionDelegate && tmpSinkHelper.m_actionDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  // The helper has already left the list when Unadvise runs. If Unadvise throws,
                  // the helper is not put back.
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  // aCount is the count before RemoveAt, so a value of 1 means the list is now
                  // empty. Example: with one helper, aCount is 1 and the connection point is
                  // released; with two, aCount is 2 and it is kept.
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     // Clearing this makes the next add method call Init and look the connection
                     // point up again.
                     m_ConnectionPoint = null;
                     // The field is set to null rather than an empty list. The remove methods read
                     // null as a count of 0, and Init creates a new list on the next add.
                     m_aEventSinkHelpers = null;
                  }
                  // Stops after the first match, because i and aCount no longer describe the list
                  // after RemoveAt. Each call removes exactly one subscription.
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a ShowDisplayListTrigger handler using the same steps as add_action. Only the
      /// helper's ShowDisplayListTrigger slot is set, and the shared connection point and list come
      /// from whichever event was subscribed first.
      /// </summary>
      public void add_ShowDisplayListTrigger(__context_server_ShowDisplayListTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Every event shares one connection point, so an earlier subscription to any other
            // event means Init is skipped here.
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            // One Advise per handler means each subscription gets its own cookie, independent of
            // other handlers for the same event.
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_ShowDisplayListTriggerDelegate = value;
            // This helper joins the one shared list, next to helpers for every other event.
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first ShowDisplayListTrigger handler equal to value. It only considers helpers
      /// whose ShowDisplayListTrigger slot is set and leaves every other helper in place.
      /// </summary>
      public void remove_ShowDisplayListTrigger(__context_server_ShowDisplayListTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            // Helpers for every event are walked here; non-matching ones are passed over by the
            // condition below.
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_ShowDisplayListTriggerDelegate && tmpSinkHelper.m_ShowDisplayListTriggerDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  // Teardown depends on the total number of helpers across all events. Removing
                  // the last ShowDisplayListTrigger handler keeps the connection point while
                  // handlers for other events remain.
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     // Once this is null, later remove calls for any event find a count of 0 and
                     // return without doing anything.
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a StudyReadTrigger handler. The lazy Init, the per-handler Advise and the list
      /// append follow the same order as the other add methods.
      /// </summary>
      public void add_StudyReadTrigger(__context_server_StudyReadTriggerEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            // The cookie is produced by this call, so it can only be stored on the helper
            // afterwards.
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            // Only this slot is set; the helper's other event slots remain unset, so other events'
            // remove methods will not match it.
            tmpSinkHelper.m_StudyReadTriggerDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first StudyReadTrigger handler equal to value. With no subscriptions at all
      /// the list is null, aCount is 0 and the loop does not run.
      /// </summary>
      public void remove_StudyReadTrigger(__context_server_StudyReadTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               // Only the StudyReadTrigger slot is examined, so an equal delegate subscribed
               // through a different event is never removed here.
               if (null != tmpSinkHelper.m_StudyReadTriggerDelegate && tmpSinkHelper.m_StudyReadTriggerDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  // Unadvise uses the cookie saved by add_StudyReadTrigger for this particular
                  // helper; other helpers' advises are untouched.
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  // Example: two StudyReadTrigger handlers and nothing else, so the first removal
                  // sees aCount 2 and keeps the connection point, and the second sees aCount 1 and
                  // releases it.
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes an AddToDisplayListTrigger handler. The lazy Init, the per-handler Advise and
      /// the list append follow the same order as the other add methods.
      /// </summary>
      public void add_AddToDisplayListTrigger(__context_server_AddToDisplayListTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Init is also reached here after every handler of every event has been removed,
            // because the final removal nulls the connection point.
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            // The helper is added to the list only after both the cookie and the delegate are set.
            tmpSinkHelper.m_AddToDisplayListTriggerDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first AddToDisplayListTrigger handler equal to value, then unadvises it and,
      /// if no helpers of any kind remain, releases the connection point.
      /// </summary>
      public void remove_AddToDisplayListTrigger(__context_server_AddToDisplayListTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               // Because the scan goes from the front, the oldest matching subscription is the one
               // removed when the same delegate was added more than once.
               if (null != tmpSinkHelper.m_AddToDisplayListTriggerDelegate && tmpSinkHelper.m_AddToDisplayListTriggerDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  // aCount counts helpers for all events. A list holding one
                  // AddToDisplayListTrigger helper and one helper for another event gives 2 here,
                  // so nothing is released.
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     // After release the old COM reference must not be used again; nulling the
                     // field ensures the next add obtains a new one.
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a ResetDisplayListTrigger handler. The lazy Init, the per-handler Advise and
      /// the list append follow the same order as the other add methods.
      /// </summary>
      public void add_ResetDisplayListTrigger(__context_server_ResetDisplayListTriggerEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            // The helper object itself is handed to the connection point as the sink, so the
            // source holds a reference to it until Unadvise.
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_ResetDisplayListTriggerDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first ResetDisplayListTrigger handler equal to value, using the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_ResetDisplayListTrigger(__context_server_ResetDisplayListTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               // Delegates of other events live in other slots, so a helper belongs to this event
               // exactly when this slot is non-null.
               if (null != tmpSinkHelper.m_ResetDisplayListTriggerDelegate && tmpSinkHelper.m_ResetDisplayListTriggerDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  // This is the only place besides the other remove methods where the connection
                  // point is released; add methods never release it.
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a LaunchApplicationTrigger handler. The lazy Init, the per-handler Advise and
      /// the list append follow the same order as the other add methods.
      /// </summary>
      public void add_LaunchApplicationTrigger(__context_server_LaunchApplicationTriggerEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            // If this throws after Init succeeded, the connection point and an empty list stay in
            // place, and later add calls reuse them.
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_LaunchApplicationTriggerDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first LaunchApplicationTrigger handler equal to value, with the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_LaunchApplicationTrigger(__context_server_LaunchApplicationTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_LaunchApplicationTriggerDelegate && tmpSinkHelper.m_LaunchApplicationTriggerDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  // The cookie is what Unadvise takes; the delegate itself is never passed to the
                  // connection point.
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  // Any other LaunchApplicationTrigger helpers holding the same delegate stay
                  // advised until further remove calls.
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a PerformUserValidationTrigger handler. The lazy Init, the per-handler Advise
      /// and the list append follow the same order as the other add methods.
      /// </summary>
      public void add_PerformUserValidationTrigger(__context_server_PerformUserValidationTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Init runs inside the lock, so two threads subscribing at once cannot both look up
            // the connection point.
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            // The delegate is stored exactly as passed; this method does not check it for null.
            tmpSinkHelper.m_PerformUserValidationTriggerDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first PerformUserValidationTrigger handler equal to value, with the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_PerformUserValidationTrigger(__context_server_PerformUserValidationTriggerEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               // The null check comes first, so Equals is only called on a stored delegate and
               // never on value itself.
               if (null != tmpSinkHelper.m_PerformUserValidationTriggerDelegate && tmpSinkHelper.m_PerformUserValidationTriggerDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  // Example: three helpers of mixed events give aCount 3, so after this removal
                  // the other two keep the connection point alive.
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a StudyStatusChange handler. The lazy Init, the per-handler Advise and the list
      /// append follow the same order as the other add methods.
      /// </summary>
      public void add_StudyStatusChange(__context_server_StudyStatusChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            // The slot set here is what remove_StudyStatusChange later checks for null and
            // equality.
            tmpSinkHelper.m_StudyStatusChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first StudyStatusChange handler equal to value, with the same scan, unadvise
      /// and teardown as the other remove methods.
      /// </summary>
      public void remove_StudyStatusChange(__context_server_StudyStatusChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               // A helper whose slot is set matches when its delegate equals value; unrelated
               // helpers fail the null test and are skipped.
               if (null != tmpSinkHelper.m_StudyStatusChangeDelegate && tmpSinkHelper.m_StudyStatusChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     // After the last helper is gone, both fields are null again, which is the
                     // same state the provider had right after construction.
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes an AlwaysOnTopChange handler. The lazy Init, the per-handler Advise and the
      /// list append follow the same order as the other add methods.
      /// </summary>
      public void add_AlwaysOnTopChange(__context_server_AlwaysOnTopChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_AlwaysOnTopChangeDelegate = value;
            // Appending at the end keeps earlier subscriptions ahead of this one in the removal
            // scan.
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first AlwaysOnTopChange handler equal to value, with the same scan, unadvise
      /// and teardown as the other remove methods.
      /// </summary>
      public void remove_AlwaysOnTopChange(__context_server_AlwaysOnTopChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_AlwaysOnTopChangeDelegate && tmpSinkHelper.m_AlwaysOnTopChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  // A count of 1 means this helper was the only entry of any kind, so nothing else
                  // still needs the connection point.
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a PasswordChange handler. The lazy Init, the per-handler Advise and the list
      /// append follow the same order as the other add methods.
      /// </summary>
      public void add_PasswordChange(__context_server_PasswordChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_PasswordChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first PasswordChange handler equal to value, with the same scan, unadvise and
      /// teardown as the other remove methods.
      /// </summary>
      public void remove_PasswordChange(__context_server_PasswordChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               // Matching is by delegate equality, so the caller must pass a delegate equal to the
               // one originally added.
               if (null != tmpSinkHelper.m_PasswordChangeDelegate && tmpSinkHelper.m_PasswordChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a UserNameChange handler. The lazy Init, the per-handler Advise and the list
      /// append follow the same order as the other add methods.
      /// </summary>
      public void add_UserNameChange(__context_server_UserNameChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_UserNameChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first UserNameChange handler equal to value, with the same scan, unadvise and
      /// teardown as the other remove methods.
      /// </summary>
      public void remove_UserNameChange(__context_server_UserNameChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_UserNameChangeDelegate && tmpSinkHelper.m_UserNameChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes an ApplicationNameChange handler. The lazy Init, the per-handler Advise and the
      /// list append follow the same order as the other add methods.
      /// </summary>
      public void add_ApplicationNameChange(__context_server_ApplicationNameChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_ApplicationNameChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first ApplicationNameChange handler equal to value, with the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_ApplicationNameChange(__context_server_ApplicationNameChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_ApplicationNameChangeDelegate && tmpSinkHelper.m_ApplicationNameChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes an AccessionNumberChange handler. The lazy Init, the per-handler Advise and the
      /// list append follow the same order as the other add methods.
      /// </summary>
      public void add_AccessionNumberChange(__context_server_AccessionNumberChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_AccessionNumberChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first AccessionNumberChange handler equal to value, with the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_AccessionNumberChange(__context_server_AccessionNumberChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_AccessionNumberChangeDelegate && tmpSinkHelper.m_AccessionNumberChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a PatientIdentifierChange handler. The lazy Init, the per-handler Advise and
      /// the list append follow the same order as the other add methods.
      /// </summary>
      public void add_PatientIdentifierChange(__context_server_PatientIdentifierChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_PatientIdentifierChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first PatientIdentifierChange handler equal to value, with the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_PatientIdentifierChange(__context_server_PatientIdentifierChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_PatientIdentifierChangeDelegate && tmpSinkHelper.m_PatientIdentifierChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a StudyIdentifierChange handler. The lazy Init, the per-handler Advise and the
      /// list append follow the same order as the other add methods.
      /// </summary>
      public void add_StudyIdentifierChange(__context_server_StudyIdentifierChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_StudyIdentifierChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first StudyIdentifierChange handler equal to value, with the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_StudyIdentifierChange(__context_server_StudyIdentifierChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_StudyIdentifierChangeDelegate && tmpSinkHelper.m_StudyIdentifierChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes an IconSizeChange handler. The lazy Init, the per-handler Advise and the list
      /// append follow the same order as the other add methods.
      /// </summary>
      public void add_IconSizeChange(__context_server_IconSizeChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_IconSizeChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first IconSizeChange handler equal to value, with the same scan, unadvise and
      /// teardown as the other remove methods.
      /// </summary>
      public void remove_IconSizeChange(__context_server_IconSizeChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_IconSizeChangeDelegate && tmpSinkHelper.m_IconSizeChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a FontChange handler. The lazy Init, the per-handler Advise and the list append
      /// follow the same order as the other add methods.
      /// </summary>
      public void add_FontChange(__context_server_FontChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_FontChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first FontChange handler equal to value, with the same scan, unadvise and
      /// teardown as the other remove methods.
      /// </summary>
      public void remove_FontChange(__context_server_FontChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_FontChangeDelegate && tmpSinkHelper.m_FontChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Subscribes a ScreenAttributeChange handler. The lazy Init, the per-handler Advise and the
      /// list append follow the same order as the other add methods.
      /// </summary>
      public void add_ScreenAttributeChange(__context_server_ScreenAttributeChangeEventHandler value) 
      {
         lock(this) 
         {
            if (null == m_ConnectionPoint) 
               Init();
            __context_server_SinkHelper tmpSinkHelper = new __context_server_SinkHelper();
            int cookie = 0;
            m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
            tmpSinkHelper.m_dwCookie = cookie;
            tmpSinkHelper.m_ScreenAttributeChangeDelegate = value;
            m_aEventSinkHelpers.Add(tmpSinkHelper);
         }
      }


      /// <summary>
      /// Removes the first ScreenAttributeChange handler equal to value, with the same scan,
      /// unadvise and teardown as the other remove methods.
      /// </summary>
      public void remove_ScreenAttributeChange(__context_server_ScreenAttributeChangeEventHandler value) 
      {
         lock(this) 
         {
            // Find the __context_server_SinkHelper tmpSinkHelper which has the matching delegate.
            int aCount = (null == m_aEventSinkHelpers) ? 0 : m_aEventSinkHelpers.Count;
            for (int i=0; i<aCount; i++) 
            {
               __context_server_SinkHelper tmpSinkHelper = (__context_server_SinkHelper)m_aEventSinkHelpers[i];
               if (null != tmpSinkHelper.m_ScreenAttributeChangeDelegate && tmpSinkHelper.m_ScreenAttributeChangeDelegate.Equals(value))
               {
                  // We found the object, we now remove it.
                  m_aEventSinkHelpers.RemoveAt(i);
                  m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                  if (1 >= aCount)
                  {
                     // If last event is unhooked then release connection point and null everything out.
                     Marshal.ReleaseComObject(m_ConnectionPoint);
                     m_ConnectionPoint = null;
                     m_aEventSinkHelpers = null;
                  }
                  break;
               }
            }
         }
      }
   
      /// <summary>
      /// Stores the container only; no COM call is made until the first add method runs Init.
      /// </summary>
      public __context_server_EventProvider(object pContainer) 
      {
         // The cast throws InvalidCastException if pContainer does not support
         // UCOMIConnectionPointContainer. A null pContainer passes the cast and only fails later,
         // when Init calls FindConnectionPoint on it.
         m_ConnectionPointContainer = (UCOMIConnectionPointContainer)pContainer;
      }

      /// <summary>
      /// Invokes the class's non-public Finalize method through reflection and then tells the
      /// garbage collector not to finalize this object.
      /// </summary>
      public void Dispose()
      {
         // GetMethod searches the runtime type for a non-public instance method named Finalize,
         // and Invoke with null passes no arguments.
         GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
         // This keeps the garbage collector from calling Finalize again after the explicit call
         // above.
         GC.SuppressFinalize(this);
      }
   }
}
