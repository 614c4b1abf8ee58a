/*
 * Declares COM interop types for an audio wizard component: an IDispatch event interface, a dual
 * control interface, two creatable coclasses with the same members, the result, page and language
 * enums, and a provider that connects .NET delegates to the COM event. A caller creates a coclass,
 * can read or write the recording and playback device lists, and calls StartAudioWizard. When the
 * wizard finishes, the server calls AudioWizardComplete on each advised sink. Each handler added
 * through the provider gets its own sink and connection cookie, and all of them share one
 * connection point that is obtained lazily and released when the last sink is removed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System;
using System.Collections;
using System.Threading;

namespace SMXAUDWIZLib
{
    /// <summary>
    /// Dispatch-only source interface: the server calls AudioWizardComplete through IDispatch with
    /// DispId 1, passing the wizard's result code.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("B55AA148-EF20-4BFB-9550-6051D317C0D6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSmAudioWizardEvents
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AudioWizardComplete(SmXAudioWizardError Result);
    }
    /// <summary>
    /// ComImport class with a Guid, so constructing it with new creates the COM object through that
    /// CLSID; ComSourceInterfaces takes a null-delimited list of source interfaces, here only the
    /// wizard event interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B55AA14D-EF20-4BFB-9550-6051D317C0D6")]
    [ComSourceInterfaces("SMXAUDWIZLib._DSmAudioWizardEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class SmAudioWizardClass : ISmAudioWizard, SmAudioWizard, _DSmAudioWizardEvents_Event
    {
        /// <summary>
        /// Getter and setter share DispId 14, so COM sees them as one property;
        /// UnmanagedType.Struct marshals the object as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(14)]
        public virtual extern object get_RecordingDeviceList();

        /// <summary>
        /// Passed by reference but marked In only, so the value goes to the server and changes made
        /// by the callee are not copied back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(14)]
        public virtual extern void set_RecordingDeviceList([MarshalAs(UnmanagedType.Struct), In] ref object stringlist);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_PlaybackDeviceList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(15)]
        public virtual extern void set_PlaybackDeviceList([MarshalAs(UnmanagedType.Struct), In] ref object stringlist);

        /// <summary>
        /// DispId 1 matches StartAudioWizard on ISmAudioWizard, so calls through the class or the
        /// interface reach the same dispatch member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void StartAudioWizard(SmXAudioWizardPages Pages);
    }
    /// <summary>
    /// Dual interface: callers can bind through the vtable or by DispId, and the property DispIds
    /// 14 and 15 match those on both coclasses.
    /// </summary>
    [ComImport]
    [Guid("B55AA147-EF20-4BFB-9550-6051D317C0D6")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISmAudioWizard
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartAudioWizard(SmXAudioWizardPages Pages);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [SpecialName]
        [DispId(14)]
        object get_RecordingDeviceList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(14)]
        void set_RecordingDeviceList([MarshalAs(UnmanagedType.Struct), In] ref object stringlist);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_PlaybackDeviceList();

        [SpecialName]
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void set_PlaybackDeviceList([MarshalAs(UnmanagedType.Struct), In] ref object stringlist);
    }
    /// <summary>
    /// Has the same members, DispIds and event source as SmAudioWizardClass but a different CLSID,
    /// so new creates a different COM class.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("SMXAUDWIZLib._DSmAudioWizardEvents\0\0")]
    [Guid("F7D5B279-AE31-11D4-88B0-0008C7691C18")]
    public class SmSndWizClass : ISmAudioWizard, SmSndWiz, _DSmAudioWizardEvents_Event
    {
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(14)]
        public virtual extern object get_RecordingDeviceList();

        [DispId(14)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_RecordingDeviceList([MarshalAs(UnmanagedType.Struct), In] ref object stringlist);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(15)]
        public virtual extern object get_PlaybackDeviceList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(15)]
        public virtual extern void set_PlaybackDeviceList([MarshalAs(UnmanagedType.Struct), In] ref object stringlist);

        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StartAudioWizard(SmXAudioWizardPages Pages);
    }

    /// <summary>
    /// Signature of handlers for the wizard-complete event; the sink helper calls it with the
    /// result it receives.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSmAudioWizardEvents_AudioWizardCompleteEventHandler(SmXAudioWizardError Result);

    [Guid("B55AA149-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioWizardError
    {
        /// <summary>
        /// Only smxaudwdOK and smxaudwdFALSE are non-negative; every other member is negative, so a
        /// sign test separates those two from the rest.
        /// </summary>
        smxaudwdOK = 0,
        smxaudwdPOINTER = -2147467261,
        smxaudwdNOTIMPL = -2147467263,
        smxaudwdINVALIDARG = -2147024809,
        smxaudwdFAIL = -2147467259,
        smxaudwdFALSE = 1,
        smxaudwdNotPersistent = -2147211263,
        smxaudwdAudioSystemNotUseable = -2147211262,
        smxaudwdUserAborted = -2147211261,
        smxaudwdAudioBadUsable = -2147211259,
        smxaudwdAudioNotTested = -2147211258,
        smxaudwdNoInputSignal = -2147211257,
        smxaudwdCalculationCanceled = -2147211256,
        smxaudwdDataNotUsable = -2147211255,
        smxaudwdDistortion = -2147211254,
        smxaudwdBadUsableDistortion = -2147211253,
        smxaudwdUnknown = -2147211252,
        smxaudwdUIAlreadyRunning = -2147211251,
        smxaudwdInternal = -2147209266,
        smxaudwdUnexpected = -2147209265,
        smxaudwdNotPersistentInputChannel = -2147211250,
        smxaudwdNotPersistentRecordingDevice = -2147211249,

        // Name the speech layer (061) uses for the same result
        SmXaudWizardErrorSuccessful = smxaudwdOK
    }

    /// <summary>
    /// Each named page is a distinct bit (1, 2, 4, 8, 16), and smxaudwdAll at 0xff has all eight
    /// low bits set, including smxaudwdSelectDevice.
    /// </summary>
    [Guid("B55AA14A-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioWizardPages
    {
        smxaudwdWelcome = 1,
        smxaudwdVolume = 2,
        smxaudwdCalibrate = 4,
        smxaudwdSummary = 8,
        smxaudwdAll = 0xff,
        smxaudwdSelectDevice = 16
    }

    public enum SmXDSmAudioWizardEventDispIds
    {
        /// <summary>
        /// Same value as the DispId on _DSmAudioWizardEvents.AudioWizardComplete.
        /// </summary>
        DISPID_EVENT_AUDWD_AUDIOWIZARDCOMPLETE = 1
    }

    [Guid("F7D5B26B-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXLanguage
    {
        smxEnglish = 0x36,
        smxGerman = 0x16,
        smxFrench = 0x1d,
        smxDutch = 12,
        smxFinnish = 0x28,
        smxNorwegian = 0x20,
        smxSwedish = 0x13,
        smxSpanish = 0x12,
        smxDefault = 0
    }

    internal sealed partial class _DSmAudioWizardEvents_EventProvider : _DSmAudioWizardEvents_Event, IDisposable
    {
        // Fields
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Taken from the constructor argument and kept for the provider's lifetime; Init asks it
        /// for the connection point again each time the previous one has been released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null until the first handler is added, and set back to null when the last handler is
        /// removed or on Dispose, which tells add_AudioWizardComplete to call Init again.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        // Methods
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Interface ID of the event source the provider asks the container for.
            Guid riid = new Guid(new byte[] { 0x48, 0xa1, 90, 0xb5, 0x20, 0xef, 0xfb, 0x4b, 0x95, 80, 0x60, 0x51, 0xd3, 0x17, 0xc0, 0xd6 });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = (IConnectionPoint)ppCP;
            // A fresh list replaces the one that removal or Dispose set to null, so cookies from a
            // released connection point never mix with new ones.
            m_aEventSinkHelpers = new ArrayList();
        }

        public _DSmAudioWizardEvents_EventProvider(object container)
        {
            // Makes no COM call here; the connection point is found only when the first handler is
            // added.
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        public void add_AudioWizardComplete(_DSmAudioWizardEvents_AudioWizardCompleteEventHandler h)
        {
            // Locking on the provider serializes add, remove and Dispose, so the connection point
            // and sink list change together.
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSmAudioWizardEvents_SinkHelper pUnkSink = new _DSmAudioWizardEvents_SinkHelper();
                int pdwCookie = 0;
                // Each handler gets its own sink object and cookie, so adding the same delegate
                // twice creates two subscriptions.
                m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
                pUnkSink.m_dwCookie = pdwCookie;
                // The delegate is set after Advise; a callback that arrives in between finds a
                // null delegate, and the sink then does nothing.
                pUnkSink.m_AudioWizardCompleteDelegate = h;
                m_aEventSinkHelpers.Add(pUnkSink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void remove_AudioWizardComplete(_DSmAudioWizardEvents_AudioWizardCompleteEventHandler h)
        {
            Monitor.Enter(this);
            try
            {
                // Null if no handler was ever added or the connection point has already been
                // released, and then removal does nothing.
                if (m_aEventSinkHelpers != null)
                {
                    // Count is taken before removal: with two sinks, removing one leaves count at
                    // 2 and keeps the connection point; removing the last then sees count 1 and
                    // releases it.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            _DSmAudioWizardEvents_SinkHelper item = (_DSmAudioWizardEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // True exactly when the stored delegate equals h by Delegate.Equals.
                            if ((item.m_AudioWizardCompleteDelegate != null) && ((1 & (item.m_AudioWizardCompleteDelegate.Equals(h) ? 1 : 0)) != 0))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(item.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first matching sink is removed, so a handler added
                                // twice needs two removals.
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void Dispose()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    // Every remaining subscription is ended with its own cookie before the shared
                    // connection point is released.
                    foreach (_DSmAudioWizardEvents_SinkHelper item in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(item.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
            // Called outside the lock, after the connection point state has been cleared.
            GC.SuppressFinalize(this);
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DSmAudioWizardEvents_SinkHelper : _DSmAudioWizardEvents
    {
        // Fields
        public _DSmAudioWizardEvents_AudioWizardCompleteEventHandler m_AudioWizardCompleteDelegate;
        /// <summary>
        /// Cookie from Advise that Unadvise needs; zero until add_AudioWizardComplete stores the
        /// real one.
        /// </summary>
        public int m_dwCookie;

        // Methods
        internal _DSmAudioWizardEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_AudioWizardCompleteDelegate = null;
        }

        public void AudioWizardComplete(SmXAudioWizardError result)
        {
            // Reading the field once means the null check and the call use the same delegate even
            // if the field changes between them.
            _DSmAudioWizardEvents_AudioWizardCompleteEventHandler all =
                m_AudioWizardCompleteDelegate;
            if (all != null)
            {
                all(result);
            }
        }
    }
}
