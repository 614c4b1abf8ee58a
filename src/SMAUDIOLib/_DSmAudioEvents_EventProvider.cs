/*
 * Connects .NET event subscriptions to the connection-point event source of a COM object. The
 * constructor keeps the object's connection-point container. The first add_ call runs Init, which
 * gets the connection point for one outgoing interface and starts a shared list of sink helpers.
 * Each add_ method creates a new _DSmAudioEvents_SinkHelper, registers it with Advise, records the
 * returned cookie and the one delegate it carries, and appends it to the list. Each remove_ method
 * finds the first helper with an equal delegate, unadvises its cookie and drops it. Once the last
 * helper is gone, both fields are nulled so a later add_ runs Init again.
 */
namespace SMAUDIOLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _DSmAudioEvents_EventProvider : SMAUDIOLib._DSmAudioEvents_Event, System.IDisposable
    {
        //Local storage for ConnectionPointContainer
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        //An ArrayList for storing a list of helpers.
        private System.Collections.ArrayList m_aEventSinkHelpers;
        //Local storage for the ConnectionPoint
        private UCOMIConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Gets the connection point for the event interface identified by the GUID below and
        /// starts an empty helper list. Only the add_ methods call it, and only while
        /// m_ConnectionPoint is null, so it runs on the first subscription and again after the last
        /// removal. The container stored by the constructor is reused each time. If
        /// FindConnectionPoint throws, m_ConnectionPoint stays null and the next add_ tries again.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint pCP = null;
            // The GUID is built from its 16-byte form and must stay byte for byte as it is,
            // because the container matches connection points by this interface ID.
            System.Guid tmp_guid = new System.Guid(new byte[] { 0x51, 0xB2, 0xD5, 0xF7, 0x31, 0xAE, 0xD4, 0x11, 0x88, 0xB0, 0x0, 0x8, 0xC7, 0x69, 0x1C, 0x18 });

            // FindConnectionPoint takes the ID by ref, and a ref argument needs a variable, which
            // is why the GUID sits in a local.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out pCP);
            m_ConnectionPoint = (UCOMIConnectionPoint) pCP;

            // The list is created only after the lookup succeeds, so it and m_ConnectionPoint
            // become non-null together here and are set to null together in the remove_ methods.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        //Delegate functions.
        public void add_Barcode(SMAUDIOLib._DSmAudioEvents_BarcodeEventHandler handler)
        {
            // Locking on this instance means the lazy Init, the Advise and the list append happen
            // as one step with respect to every other add_ or remove_ call on this provider.
            lock(this)
            {
                // Nothing contacts the COM source until a handler is first attached, and this line
                // re-runs Init after the last handler was removed.
                if (m_ConnectionPoint == null) Init();

                // Each subscription gets its own helper and its own Advise connection, so three
                // handlers attached to Barcode mean three separate connections on the source, each
                // with its own cookie.
                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                // Advise hands the helper to the COM source as an event sink and returns a cookie
                // for that connection; if it throws, the helper never reaches the list, so the
                // list matches the connections that were actually made.
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                // The cookie is stored on the helper because Unadvise needs exactly this value to
                // end this connection later.
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                // Only the Barcode delegate is assigned here; remove_Barcode later finds this
                // helper by comparing the handler against this field.
                tmp_EvSink.m_BarcodeDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Detaches one Barcode handler by scanning the list from the front for the first helper
        /// whose Barcode delegate is non-null and Equals the handler, removing that entry and
        /// unadvising its cookie. A handler added twice has two helpers, so it must be removed
        /// twice. An unmatched handler, or a call before any add_ or after the last removal,
        /// changes nothing.
        /// </summary>
        public void remove_Barcode(SMAUDIOLib._DSmAudioEvents_BarcodeEventHandler handler)
        {
            lock(this)
            {
                // Null means no subscriptions exist, either because Init has not run or because
                // the last removal released everything, so there is nothing to unadvise.
                if (m_aEventSinkHelpers == null) return;
                // aCount is the list size before removal; it is read once, so the loop bound stays
                // fixed, and the break after a removal keeps the loop from reading past the
                // shortened list.
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                // Guards the do/while, whose body would otherwise index element 0 of an empty
                // list.
                if (0 < aCount)
                {
                    do
                    {
                        // The cast holds because only the add_ methods put items into this list,
                        // and each adds a _DSmAudioEvents_SinkHelper.
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        // The null check runs before Equals so it is never called on a missing
                        // delegate. Delegate equality compares target and method, so a new
                        // delegate built from the same method and object still matches.
                        if (tmp_EvSink.m_BarcodeDelegate != null && (bool) tmp_EvSink.m_BarcodeDelegate.Equals(handler))
                        {
                            // The entry leaves the list before Unadvise is called; the index does
                            // not need adjusting because the loop ends with break.
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            // aCount <= 1 means the helper just removed was the only one in the
                            // list. For example, with aCount 2 removing either helper keeps the
                            // connection point; with aCount 1 the list is now empty and everything
                            // is torn down.
                            if (aCount <= 1)
                            {
                                // Releasing the runtime callable wrapper drops the
                                // connection-point reference obtained in Init; the container
                                // reference is kept so Init can look the connection point up
                                // again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                // Nulling both fields restores the state that add_ tests for
                                // (m_ConnectionPoint) and that remove_ tests for
                                // (m_aEventSinkHelpers).
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Follows the same pattern as add_Barcode but fills the SpokenInstruction slot of a new
        /// helper. The list is shared by all events, so it holds helpers of every kind in the order
        /// they were attached.
        /// </summary>
        public void add_SpokenInstruction(SMAUDIOLib._DSmAudioEvents_SpokenInstructionEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                // If Init has just run, this is the first Advise on the newly found connection
                // point.
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_SpokenInstructionDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Compares only the SpokenInstruction field, so a helper created by another add_ method is
        /// matched only through its own event's remove_ method.
        /// </summary>
        public void remove_SpokenInstruction(SMAUDIOLib._DSmAudioEvents_SpokenInstructionEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        // For example, with two SpokenInstruction helpers holding handlers X and
                        // Y, removing Y works like this: at index 0, X does not equal Y; at index
                        // 1 it matches, so RemoveAt(1) runs and the second cookie is unadvised.
                        // Because aCount is 2, the connection point stays.
                        if (tmp_EvSink.m_SpokenInstructionDelegate != null && (bool) tmp_EvSink.m_SpokenInstructionDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            // aCount counts helpers for every event, so removing the last
                            // SpokenInstruction handler keeps the connection point while handlers
                            // for other events remain.
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Same subscription steps as the other add_ methods, storing the handler in the
        /// DownloadLength slot; the lazy Init check and Advise run under the same lock.
        /// </summary>
        public void add_DownloadLength(SMAUDIOLib._DSmAudioEvents_DownloadLengthEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_DownloadLengthDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Same teardown as remove_Barcode, keyed on the DownloadLength field of each helper.
        /// </summary>
        public void remove_DownloadLength(SMAUDIOLib._DSmAudioEvents_DownloadLengthEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_DownloadLengthDelegate != null && (bool) tmp_EvSink.m_DownloadLengthDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            // Unadvise gets the cookie that Advise returned for this particular
                            // helper, which ends only that one connection.
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes a Volume handler through its own new helper and connection.
        /// </summary>
        public void add_Volume(SMAUDIOLib._DSmAudioEvents_VolumeEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_VolumeDelegate = handler;
                // Appending at the end means remove_ scans meet older subscriptions first.
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// When several helpers hold equal Volume delegates, the one attached earliest is removed.
        /// </summary>
        public void remove_Volume(SMAUDIOLib._DSmAudioEvents_VolumeEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_VolumeDelegate != null && (bool) tmp_EvSink.m_VolumeDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            // The teardown below happens only when this was the last helper of any
                            // kind.
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes a State handler through a new helper, keeping the cookie and delegate
        /// together on that helper.
        /// </summary>
        public void add_State(SMAUDIOLib._DSmAudioEvents_StateEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                // Assigned after Advise has succeeded, so a failed Advise leaves no helper and no
                // delegate behind.
                tmp_EvSink.m_StateDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Removes the first helper whose State delegate equals the handler, then releases the
        /// connection point if no helpers remain.
        /// </summary>
        public void remove_State(SMAUDIOLib._DSmAudioEvents_StateEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_StateDelegate != null && (bool) tmp_EvSink.m_StateDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // break stops the scan after one match, which also avoids indexing
                            // with the old aCount once RemoveAt has shortened the list.
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes a SoundPosition handler; it is a separate connection from any other
        /// handler's, even one attached to the same object.
        /// </summary>
        public void add_SoundPosition(SMAUDIOLib._DSmAudioEvents_SoundPositionEventHandler handler)
        {
            lock(this)
            {
                // Re-runs Init when an earlier removal emptied the list and released the
                // connection point.
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_SoundPositionDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Removes one SoundPosition subscription, matched by delegate equality.
        /// </summary>
        public void remove_SoundPosition(SMAUDIOLib._DSmAudioEvents_SoundPositionEventHandler handler)
        {
            lock(this)
            {
                // Returns quietly when nothing is subscribed, so removing an unknown handler is
                // harmless.
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_SoundPositionDelegate != null && (bool) tmp_EvSink.m_SoundPositionDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            if (aCount <= 1)
                            {
                                // Runs only when aCount was 1, that is when the list has just
                                // become empty.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes a SoundLength handler with the same lazy Init and Advise steps.
        /// </summary>
        public void add_SoundLength(SMAUDIOLib._DSmAudioEvents_SoundLengthEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                // The helper is registered with the source before it is stored in the list, so the
                // stored cookie always belongs to a connection that was actually made.
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_SoundLengthDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Removes one SoundLength subscription; other events' helpers stay connected.
        /// </summary>
        public void remove_SoundLength(SMAUDIOLib._DSmAudioEvents_SoundLengthEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_SoundLengthDelegate != null && (bool) tmp_EvSink.m_SoundLengthDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            // Uses the count taken before removal, so 1 here means the list is now
                            // empty.
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes a RecordMode handler through its own helper.
        /// </summary>
        public void add_RecordMode(SMAUDIOLib._DSmAudioEvents_RecordModeEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_RecordModeDelegate = handler;
                // The shared list now also holds this RecordMode helper; its position decides
                // which equal handler a later removal takes first.
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Removes the first RecordMode helper holding an equal delegate.
        /// </summary>
        public void remove_RecordMode(SMAUDIOLib._DSmAudioEvents_RecordModeEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_RecordModeDelegate != null && (bool) tmp_EvSink.m_RecordModeDelegate.Equals(handler))
                        {
                            // List removal comes before Unadvise, matching the order in every
                            // other remove_ method.
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes an Error handler with a new helper and connection.
        /// </summary>
        public void add_Error(SMAUDIOLib._DSmAudioEvents_ErrorEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                // The cookie returned here is what remove_Error later passes to Unadvise.
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_ErrorDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Removes one Error subscription and tears down the connection point if it was the last
        /// helper of any kind.
        /// </summary>
        public void remove_Error(SMAUDIOLib._DSmAudioEvents_ErrorEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_ErrorDelegate != null && (bool) tmp_EvSink.m_ErrorDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            // A list holding only this one helper gives aCount 1, so the
                            // connection point is released and both fields are nulled.
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes an EOS handler, creating the connection point first if none is held.
        /// </summary>
        public void add_EOS(SMAUDIOLib._DSmAudioEvents_EOSEventHandler handler)
        {
            lock(this)
            {
                // After a full teardown, this finds the connection point again through the
                // container that is still held.
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_EOSDelegate = handler;
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Removes one EOS subscription by delegate equality.
        /// </summary>
        public void remove_EOS(SMAUDIOLib._DSmAudioEvents_EOSEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        // Only the EOS field is compared; an equal delegate held in another
                        // event's slot is not matched here.
                        if (tmp_EvSink.m_EOSDelegate != null && (bool) tmp_EvSink.m_EOSDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }


        /// <summary>
        /// Subscribes a ControlDevice handler through a new helper and connection.
        /// </summary>
        public void add_ControlDevice(SMAUDIOLib._DSmAudioEvents_ControlDeviceEventHandler handler)
        {
            lock(this)
            {
                if (m_ConnectionPoint == null) Init();

                _DSmAudioEvents_SinkHelper tmp_EvSink = new _DSmAudioEvents_SinkHelper();
                System.Int32 tmp_Cookie;
                m_ConnectionPoint.Advise(tmp_EvSink, out tmp_Cookie);
                tmp_EvSink.m_dwCookie = (int) tmp_Cookie;
                tmp_EvSink.m_ControlDeviceDelegate = handler;
                // The handler is reachable for removal only through this list entry and its
                // ControlDevice field.
                m_aEventSinkHelpers.Add(tmp_EvSink);
            }
        }

        /// <summary>
        /// Removes one ControlDevice subscription and releases the connection point once the list
        /// is empty.
        /// </summary>
        public void remove_ControlDevice(SMAUDIOLib._DSmAudioEvents_ControlDeviceEventHandler handler)
        {
            lock(this)
            {
                if (m_aEventSinkHelpers == null) return;
                System.Int32 aCount = (int) m_aEventSinkHelpers.Count;
                System.Int32 index = 0;
                if (0 < aCount)
                {
                    do
                    {
                        _DSmAudioEvents_SinkHelper tmp_EvSink = (_DSmAudioEvents_SinkHelper) m_aEventSinkHelpers[(int) index];
                        if (tmp_EvSink.m_ControlDeviceDelegate != null && (bool) tmp_EvSink.m_ControlDeviceDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt((int) index);
                            m_ConnectionPoint.Unadvise((int) tmp_EvSink.m_dwCookie);
                            // With aCount above 1, the connection point and list stay in place for
                            // the remaining subscriptions.
                            if (aCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    }
                    while (index < aCount);
                }
            }
        }

        //Constructor
        public _DSmAudioEvents_EventProvider(System.Object hObj)
        {
            // The cast throws if hObj does not expose the connection-point container interface. No
            // connection point is looked up here; that waits for the first add_ call.
            this.m_ConnectionPointContainer = ((UCOMIConnectionPointContainer) (hObj));
        }

    	/// <summary>
    	/// Runs Dispose(true) and then tells the garbage collector not to run this object's
    	/// finalizer.
    	/// </summary>
    	public void Dispose()
    	{
    		Dispose(true);
    		System.GC.SuppressFinalize(this);
    	}
    }
}
