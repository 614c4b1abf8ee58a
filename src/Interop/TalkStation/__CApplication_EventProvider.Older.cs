/*
 * Lets managed code subscribe to the application's COM events through one connection point, with
 * an add_ and a remove_ method for each event. An add_ call looks up the connection point through
 * Init on first use, creates a __CApplication_SinkHelper that holds the handler, calls Advise with
 * it and keeps the helper in a list shared by all events. The matching remove_ call finds the
 * first helper whose field for that event equals the handler, takes it out of the list and calls
 * Unadvise with its cookie. The connection point and the helper list are set together by Init and
 * set to null together when the list empties, either through a remove_ call or through Dispose.
 * The container passed to the constructor stays for the provider's lifetime, so the cycle of Init,
 * adds, removes and release can repeat.
 */
namespace Interop.TalkStation {
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using System.Collections;

	/// <summary>
	/// Each delegate here is the parameter type of one add_/remove_ pair below and the type of one
	/// field on __CApplication_SinkHelper. Changing a signature here changes which handlers that
	/// pair accepts.
	/// </summary>
	internal delegate void __CApplication_WindowStateChangedEventHandler(int wState);

	/// <summary>
	/// DiscardOccurrence and ClearOccurrence both take a single int, but their delegate types are
	/// distinct. A handler for one cannot be passed to the other's add_ method without building a
	/// new delegate.
	/// </summary>
	internal delegate void __CApplication_DiscardOccurrenceEventHandler(int dir);

	internal delegate void __CApplication_ClearOccurrenceEventHandler(int dir);

	/// <summary>
	/// The parameterless delegates that follow take no arguments, so handlers of those events
	/// receive no values.
	/// </summary>
	internal delegate void __CApplication_HasFocusOccurrenceEventHandler();

	internal delegate void __CApplication_LostFocusOccurrenceEventHandler();

	internal delegate void __CApplication_SendToCorrectionistOccurrenceEventHandler();

	internal delegate void __CApplication_StartDictationOccurrenceEventHandler();

	internal delegate void __CApplication_StopDictationOccurrenceEventHandler();

	internal delegate void __CApplication_TalkStationEventActionEventHandler(string action);

	internal delegate void __CApplication_SignOffOccurrenceEventHandler();

	internal delegate void __CApplication_SpeechMicButtonUpEventHandler(int param1, int param2, int param3);

	internal delegate void __CApplication_SpeechMicButtonDownEventHandler(int param1, int param2, int param3);

	/// <summary>
	/// SpeechCommand and ReportStateChangedEx both take six values; only SpeechCommand has a
	/// string, in second place.
	/// </summary>
	internal delegate void __CApplication_SpeechCommandEventHandler(int param1, string param2, int param3, int param4, int param5, int param6);

	internal delegate void __CApplication_ReportStateChangedExEventHandler(int param1, int param2, int param3, int param4, int param5, int param6);

	internal delegate void __CApplication_ReportStateChangedEventHandler(int param1, int param2, int param3, int param4, int param5);

	/// <summary>
	/// KeyUp and KeyDown share the (short, short) parameter list, while KeyPress takes one short.
	/// </summary>
	internal delegate void __CApplication_KeyUpEventHandler(short KeyCode, short Shift);

	internal delegate void __CApplication_KeyPressEventHandler(short KeyAscii);

	internal delegate void __CApplication_KeyDownEventHandler(short KeyCode, short Shift);

	internal delegate void __CApplication_DictationModeEventHandler(int param1, int param2, int param3);

	/// <summary>
	/// Unlike the other delegates, AppStateChanged passes a StationStateCode rather than a
	/// primitive or string value.
	/// </summary>
	internal delegate void __CApplication_AppStateChangedEventHandler(StationStateCode state);

	internal delegate void __CApplication_ActionIssuedEventHandler(string action);

	/// <summary>
	/// Holds one connection cookie and one delegate. Only the field for the event it was created
	/// for is assigned; the rest stay null. One instance is created for each add_ call and is
	/// passed to Advise as the sink object.
	/// </summary>
	internal sealed class __CApplication_SinkHelper {
		/// <summary>
		/// This is the cookie returned by Advise. It must reach Unadvise unchanged to end this
		/// helper's connection.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// In this class, each delegate field is written by one add_ method and compared by the
		/// matching remove_ method.
		/// </summary>
		public __CApplication_WindowStateChangedEventHandler m_WindowStateChangedDelegate;

		public __CApplication_DiscardOccurrenceEventHandler m_DiscardOccurrenceDelegate;

		public __CApplication_ClearOccurrenceEventHandler m_ClearOccurrenceDelegate;

		public __CApplication_HasFocusOccurrenceEventHandler m_HasFocusOccurrenceDelegate;

		public __CApplication_LostFocusOccurrenceEventHandler m_LostFocusOccurrenceDelegate;

		public __CApplication_SendToCorrectionistOccurrenceEventHandler m_SendToCorrectionistOccurrenceDelegate;

		public __CApplication_StartDictationOccurrenceEventHandler m_StartDictationOccurrenceDelegate;

		public __CApplication_StopDictationOccurrenceEventHandler m_StopDictationOccurrenceDelegate;

		public __CApplication_TalkStationEventActionEventHandler m_TalkStationEventActionDelegate;

		public __CApplication_SignOffOccurrenceEventHandler m_SignOffOccurrenceDelegate;

		public __CApplication_SpeechMicButtonUpEventHandler m_SpeechMicButtonUpDelegate;

		public __CApplication_SpeechMicButtonDownEventHandler m_SpeechMicButtonDownDelegate;

		public __CApplication_SpeechCommandEventHandler m_SpeechCommandDelegate;

		public __CApplication_ReportStateChangedExEventHandler m_ReportStateChangedExDelegate;

		public __CApplication_ReportStateChangedEventHandler m_ReportStateChangedDelegate;

		public __CApplication_KeyUpEventHandler m_KeyUpDelegate;

		public __CApplication_KeyPressEventHandler m_KeyPressDelegate;

		public __CApplication_KeyDownEventHandler m_KeyDownDelegate;

		public __CApplication_DictationModeEventHandler m_DictationModeDelegate;

		public __CApplication_AppStateChangedEventHandler m_AppStateChangedDelegate;

		public __CApplication_ActionIssuedEventHandler m_ActionIssuedDelegate;
	}

	internal sealed partial class __CApplication_EventProvider : __CApplication_Event, IDisposable {
		/// <summary>
		/// This is the application object, cast once in the constructor. It is kept for the
		/// lifetime of the provider so Init can run again after the connection point has been
		/// released.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// One helper per registered handler, across all events. It is null before the first add
		/// and again after the last handler is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means no event is connected yet. Each add_ method checks this field to decide
		/// whether to call Init.
		/// </summary>
		private UCOMIConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// This is called lazily from every add_ method while m_ConnectionPoint is null. It finds
		/// the outgoing interface by its GUID and starts a new, empty helper list. It is also
		/// called again after the last handler of any event is removed, because that removal clears
		/// both fields.
		/// </summary>
		private void Init() {
			// FindConnectionPoint fills this through its out parameter. If the call throws,
			// neither field below is assigned, so m_ConnectionPoint stays null and the next add_
			// call tries Init again.
			UCOMIConnectionPoint tmp = null;

			// This GUID selects which outgoing interface of the container is connected to. The
			// same connection point carries all the events in this class, so changing it affects
			// every add_ and remove_ method at once.
			Guid tmp2 = new Guid("F3972C36-909D-4CE7-918F-9CB056C0A61B");

			// A failing HRESULT from the container, such as no connection point for this GUID,
			// surfaces as an exception here. It propagates out of the add_ call that triggered
			// Init, so no helper is created or advised.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp2, out tmp);

			// The connection point is stored only after the lookup has succeeded, which keeps the
			// null test in the add_ methods a reliable sign that Init completed.
			m_ConnectionPoint = (UCOMIConnectionPoint)tmp;

			// A fresh list replaces whatever the field held. Init runs only while
			// m_ConnectionPoint is null, and every path that nulls it also nulls this list, so no
			// live helper is dropped here.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// MethodImplOptions.Synchronized locks on this instance. Because every add_ and remove_
		/// method takes the same lock, changes to the list and the connection point never
		/// interleave between threads.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_WindowStateChanged(__CApplication_WindowStateChangedEventHandler handler) {
			// Between a release and the next Init the two fields are null together, so testing the
			// connection point alone is enough.
			if (m_ConnectionPoint == null) {
				// Init is not synchronized itself; it runs under the instance lock this method
				// already holds.
				Init();
			}

			// Every handler gets its own helper and its own Advise call, so the application holds
			// one connection per registered handler. Adding the same delegate twice makes two
			// connections, and each needs its own remove call.
			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			// Zero is only the initial value for the out argument, and Advise overwrites it.
			int tmp = 0;
			// Advise returns the cookie that identifies this connection. It is stored in the
			// helper because Unadvise in the matching remove_ method needs exactly this value.
			m_ConnectionPoint.Advise(helper, out tmp);

			// If Advise throws, this assignment and the list add below are skipped, so the list
			// never holds a helper without a cookie.
			helper.m_dwCookie = tmp;

			// Only the field for this one event is set on the helper. The other delegate fields
			// stay null, and the remove_ loops rely on that when they skip helpers registered for
			// other events.
			helper.m_WindowStateChangedDelegate = handler;
			// Helpers are appended, so the list is in registration order and a remove_ scan meets
			// the earliest matching helper first.
			m_aEventSinkHelpers.Add(helper);
		}

		/// <summary>
		/// Worked case: the list holds [KeyUp A, WindowStateChanged B, KeyUp C] and B is removed.
		/// count is 3; index 0 has a null WindowStateChanged field and is skipped, index 1 matches,
		/// and RemoveAt(1) leaves two helpers. Since 3 is more than 1, the connection point stays
		/// open for A and C.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_WindowStateChanged(__CApplication_WindowStateChangedEventHandler handler) {
			// The count is taken once, before any removal. It bounds the loop and also decides
			// whether the removed helper was the last one.
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			// Both i and count refer to the list as it was on entry. Only the match branch changes
			// the list, and it leaves the loop at once.
			int i = 0;

			// With an empty list nothing is unadvised. A handler that was never added is ignored
			// without error.
			if (i < count) {
				for (; ; ) {
					// The cast holds because the add_ methods in this class put only
					// __CApplication_SinkHelper instances into the list.
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					// Delegate equality compares the target and the method, so a new delegate
					// built from the same method and object still matches. The null check skips
					// helpers that belong to other events. Only the first match is removed,
					// because of the break below.
					if (helper.m_WindowStateChangedDelegate != null && helper.m_WindowStateChangedDelegate.Equals(handler)) {
						// The helper is taken out of the list before Unadvise. The for loop stops
						// right after this, so the shifted indexes are never read again.
						m_aEventSinkHelpers.RemoveAt(i);

						// The cookie comes from the matching add_ call. The helper has already
						// left the list, so if Unadvise throws, the list no longer tracks that
						// connection and the count check below is skipped.
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// The count was read before RemoveAt, so a value of one or less here means
						// the helper just removed was the last one in the list. The connection
						// point is then released and both fields are cleared, so the next add
						// starts again through Init.
						if (count <= 1) {
							// ReleaseComObject drops the runtime wrapper's reference to the
							// connection point. The object in m_ConnectionPointContainer is not
							// released and remains available for a later Init.
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							// With the list null, a later remove_ call reads a count of zero and
							// returns without touching m_ConnectionPoint.
							m_aEventSinkHelpers = null;
						}
						// This break is needed alongside the count test. With count 3 and a match
						// at index 1, continuing would set i to 2 and read list[2] from a list
						// that now holds only two items.
						break;
					}

					// No match at this index yet, so the loop moves on until every helper present
					// at entry has been checked.
					i++;

					// The bound is the count from entry. Nothing was removed on this path, so it
					// still equals the list's size.
					if (i >= count) {
						break;
					}
				}
			}
		}

		/// <summary>
		/// DiscardOccurrence handlers share the connection point and list with every other event,
		/// so adding one after any other event already has a handler does not call Init.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_DiscardOccurrence(__CApplication_DiscardOccurrenceEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			// Each Advise call gives the application one more sink. With two DiscardOccurrence
			// handlers registered, two helpers are advised separately.
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// This field alone marks the helper as a DiscardOccurrence registration, and
			// remove_DiscardOccurrence finds the helper by it.
			helper.m_DiscardOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		/// <summary>
		/// Example: after handler H is added to DiscardOccurrence twice, the list is [h1, h2]. The
		/// first remove_DiscardOccurrence(H) takes out h1 with count 2, so the connection point
		/// stays. A second call takes out h2 with count 1 and releases it.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_DiscardOccurrence(__CApplication_DiscardOccurrenceEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_DiscardOccurrenceDelegate != null && helper.m_DiscardOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// count covers the helpers of every event, not just DiscardOccurrence.
						// Removing the last DiscardOccurrence handler therefore keeps the
						// connection while any other event still has a helper.
						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_ClearOccurrence(__CApplication_ClearOccurrenceEventHandler handler) {
			// This test also covers a provider that was disposed earlier. Dispose clears
			// m_ConnectionPoint, so this add reconnects through Init using the kept container.
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// A null handler is accepted and advised. Its helper field stays null, so no remove_
			// call can match it, and it is unadvised only by ReleaseAllSinkHelpers.
			helper.m_ClearOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_ClearOccurrence(__CApplication_ClearOccurrenceEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					// ClearOccurrence and DiscardOccurrence have the same parameters, but only
					// this field is compared, so a DiscardOccurrence registration is never removed
					// here.
					if (helper.m_ClearOccurrenceDelegate != null && helper.m_ClearOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_HasFocusOccurrence(__CApplication_HasFocusOccurrenceEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			// The helper object itself is passed as the sink, and the list keeps a managed
			// reference to it until removal.
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_HasFocusOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_HasFocusOccurrence(__CApplication_HasFocusOccurrenceEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			// Removing a HasFocusOccurrence handler that was registered only for
			// LostFocusOccurrence scans every helper and matches none, leaving the list and the
			// connection unchanged.
			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_HasFocusOccurrenceDelegate != null && helper.m_HasFocusOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_LostFocusOccurrence(__CApplication_LostFocusOccurrenceEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// HasFocusOccurrence and LostFocusOccurrence use separate fields. The same method
			// registered under both needs one remove call for each event.
			helper.m_LostFocusOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_LostFocusOccurrence(__CApplication_LostFocusOccurrenceEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_LostFocusOccurrenceDelegate != null && helper.m_LostFocusOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_SendToCorrectionistOccurrence(__CApplication_SendToCorrectionistOccurrenceEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_SendToCorrectionistOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_SendToCorrectionistOccurrence(__CApplication_SendToCorrectionistOccurrenceEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_SendToCorrectionistOccurrenceDelegate != null && helper.m_SendToCorrectionistOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// Worked case for the last helper: the list holds only this event's
						// helper, so count is 1. The match at index 0 is removed and unadvised,
						// and count <= 1 releases the connection point and nulls both fields.
						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_StartDictationOccurrence(__CApplication_StartDictationOccurrenceEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			// Init has already set the connection point by now. If Advise throws, the list stays
			// initialized but empty, and later adds skip Init and reuse it.
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_StartDictationOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_StartDictationOccurrence(__CApplication_StartDictationOccurrenceEventHandler handler) {
			// If no add_ call has run, the list is still null, so count is zero here and the
			// remove returns at once.
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_StartDictationOccurrenceDelegate != null && helper.m_StartDictationOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_StopDictationOccurrence(__CApplication_StopDictationOccurrenceEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_StopDictationOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_StopDictationOccurrence(__CApplication_StopDictationOccurrenceEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_StopDictationOccurrenceDelegate != null && helper.m_StopDictationOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// When count is exactly 1, index 0 is the only index the loop can reach,
						// so a match there always takes this branch.
						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		/// <summary>
		/// TalkStationEventAction and ActionIssued both take one string, but each has its own
		/// helper field. A handler registered under one is not removed by the other's remove_
		/// method.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_TalkStationEventAction(__CApplication_TalkStationEventActionEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_TalkStationEventActionDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_TalkStationEventAction(__CApplication_TalkStationEventActionEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_TalkStationEventActionDelegate != null && helper.m_TalkStationEventActionDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_SignOffOccurrence(__CApplication_SignOffOccurrenceEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			// A new helper is created even when the same delegate is already registered, because
			// nothing here checks the list for duplicates.
			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_SignOffOccurrenceDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_SignOffOccurrence(__CApplication_SignOffOccurrenceEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_SignOffOccurrenceDelegate != null && helper.m_SignOffOccurrenceDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_SpeechMicButtonUp(__CApplication_SpeechMicButtonUpEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			// Advise runs while the instance lock is held, so a slow Advise delays every other
			// add_ and remove_ call on this provider.
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_SpeechMicButtonUpDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_SpeechMicButtonUp(__CApplication_SpeechMicButtonUpEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_SpeechMicButtonUpDelegate != null && helper.m_SpeechMicButtonUpDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_SpeechMicButtonDown(__CApplication_SpeechMicButtonDownEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// SpeechMicButtonUp and SpeechMicButtonDown have identical parameter lists but
			// separate delegate types and fields, so each event keeps its own registrations.
			helper.m_SpeechMicButtonDownDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_SpeechMicButtonDown(__CApplication_SpeechMicButtonDownEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_SpeechMicButtonDownDelegate != null && helper.m_SpeechMicButtonDownDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_SpeechCommand(__CApplication_SpeechCommandEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			// Once Init has set m_ConnectionPoint, this goes straight to Advise and the lookup by
			// GUID is not repeated.
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_SpeechCommandDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_SpeechCommand(__CApplication_SpeechCommandEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					// Equals here is delegate equality. For a multicast handler, it matches only a
					// helper holding an equal invocation list.
					if (helper.m_SpeechCommandDelegate != null && helper.m_SpeechCommandDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_ReportStateChangedEx(__CApplication_ReportStateChangedExEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_ReportStateChangedExDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_ReportStateChangedEx(__CApplication_ReportStateChangedExEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_ReportStateChangedExDelegate != null && helper.m_ReportStateChangedExDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_ReportStateChanged(__CApplication_ReportStateChangedEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// ReportStateChanged and ReportStateChangedEx are separate events with separate
			// fields, so registering for one does not register for the other.
			helper.m_ReportStateChangedDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_ReportStateChanged(__CApplication_ReportStateChangedEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_ReportStateChangedDelegate != null && helper.m_ReportStateChangedDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}
						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_KeyUp(__CApplication_KeyUpEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// KeyUp and KeyDown handlers share a parameter list, but the delegate types differ, so
			// passing a KeyDown handler to remove_KeyUp fails at compile time.
			helper.m_KeyUpDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_KeyUp(__CApplication_KeyUpEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_KeyUpDelegate != null && helper.m_KeyUpDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_KeyPress(__CApplication_KeyPressEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_KeyPressDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		/// <summary>
		/// remove_KeyPress returns quietly when no KeyPress helper matches, even if the list holds
		/// helpers for other events.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_KeyPress(__CApplication_KeyPressEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_KeyPressDelegate != null && helper.m_KeyPressDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_KeyDown(__CApplication_KeyDownEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_KeyDownDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_KeyDown(__CApplication_KeyDownEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_KeyDownDelegate != null && helper.m_KeyDownDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_DictationMode(__CApplication_DictationModeEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			helper.m_DictationModeDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_DictationMode(__CApplication_DictationModeEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_DictationModeDelegate != null && helper.m_DictationModeDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_AppStateChanged(__CApplication_AppStateChangedEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// The StationStateCode parameter plays no part in registration; the handler is stored
			// and matched like any other delegate.
			helper.m_AppStateChangedDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_AppStateChanged(__CApplication_AppStateChangedEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_AppStateChangedDelegate != null && helper.m_AppStateChangedDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_ActionIssued(__CApplication_ActionIssuedEventHandler handler) {
			if (m_ConnectionPoint == null) {
				Init();
			}

			__CApplication_SinkHelper helper = new __CApplication_SinkHelper();

			int tmp = 0;
			m_ConnectionPoint.Advise(helper, out tmp);

			helper.m_dwCookie = tmp;

			// A helper added here has every other delegate field left null, like helpers from the
			// other add_ methods.
			helper.m_ActionIssuedDelegate = handler;
			m_aEventSinkHelpers.Add(helper);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_ActionIssued(__CApplication_ActionIssuedEventHandler handler) {
			int count = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
			int i = 0;

			if (i < count) {
				for (; ; ) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];

					if (helper.m_ActionIssuedDelegate != null && helper.m_ActionIssuedDelegate.Equals(handler)) {
						m_aEventSinkHelpers.RemoveAt(i);

						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// As in every remove_ method, the test uses the shared count. Removing the
						// last ActionIssued handler releases the connection only when its helper
						// was the sole helper left.
						if (count <= 1) {
							Marshal.ReleaseComObject(m_ConnectionPoint);

							m_ConnectionPoint = null;

							m_aEventSinkHelpers = null;
						}

						break;
					}

					i++;

					if (i >= count) {
						break;
					}
				}
			}
		}

		/// <summary>
		/// The argument must be the COM object for the application. The cast to
		/// UCOMIConnectionPointContainer throws InvalidCastException when it is not, so a wrong
		/// object fails here rather than at the first add. No connection point is looked up yet;
		/// that waits for the first add.
		/// </summary>
		public __CApplication_EventProvider(object pointContainer) {
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer)pointContainer;
		}

		/// <summary>
		/// SuppressFinalize keeps the finalizer from running a second time after the same cleanup
		/// was done here.
		/// </summary>
		public void Dispose() {
			// The release runs before SuppressFinalize, so if an Unadvise inside it throws,
			// SuppressFinalize is not reached.
			ReleaseAllSinkHelpers();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The instance lock keeps an add_ or remove_ call on another thread from changing the list
		/// while it is walked. Dispose itself is not locked and reaches the list only through this
		/// method.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void ReleaseAllSinkHelpers() {
			// A null connection point means nothing is advised. Calling Dispose a second time, or
			// before any add, does nothing here.
			if (m_ConnectionPoint != null) {
				// The list is non-null whenever m_ConnectionPoint is, because Init sets both and
				// every release clears both.
				int count = m_aEventSinkHelpers.Count;
				// Nothing is removed inside the loop, so the indexes stay valid. Every helper is
				// unadvised by its cookie, including helpers whose handler field is null.
				for (int i = 0; i < count; i++) {
					__CApplication_SinkHelper helper = (__CApplication_SinkHelper)m_aEventSinkHelpers[i];
					// If one Unadvise throws, the loop stops, and the remaining helpers, the
					// release and the field resets below are all skipped.
					m_ConnectionPoint.Unadvise(helper.m_dwCookie);
				}
				// The connection point is released once for the whole list, after all its cookies
				// have been unadvised.
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				// Clearing both fields returns the provider to its state after construction, so a
				// later add_ call starts over through Init.
				m_aEventSinkHelpers = null;
			}
		}
	}
}
