/*
 * Connects managed event handlers to a COM object's event source through the standard
 * connection-point protocol, and declares a COM audio-device interface. The event provider is
 * built around an object that must support IConnectionPointContainer. On the first handler added,
 * it looks up one connection point and creates a list of sink helpers. Every add creates a fresh
 * sink helper holding just one delegate, advises it on that connection point, and stores it with
 * its cookie. A remove finds the first helper whose delegate equals the handler, unadvises it, and
 * releases the connection point once the list empties. The sink helper's methods are what COM
 * calls back; each forwards to its delegate only when one is set.
 */
namespace SMAUDIOLib
{
	/// <summary>
	/// COM-visible sink that receives the source's callbacks. ClassInterfaceType.None generates no
	/// class interface, so COM sees only the implemented event interface. FHidden keeps the type
	/// out of type-library browsers. The source calls every advised sink for every event, so each
	/// helper receives all eleven callbacks but forwards only the one whose delegate the provider
	/// set.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class _DSmAudioEvents_SinkHelper : _DSmAudioEvents
	{
		/// <summary>
		/// Token returned by IConnectionPoint.Advise for this helper; the provider passes it back
		/// to Unadvise to detach exactly this sink.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// One delegate field per event, eleven in all; the provider assigns just one of them per
		/// helper and leaves the rest null.
		/// </summary>
		public _DSmAudioEvents_ControlDeviceEventHandler m_ControlDeviceDelegate;

		public _DSmAudioEvents_EOSEventHandler m_EOSDelegate;

		public _DSmAudioEvents_ErrorEventHandler m_ErrorDelegate;

		public _DSmAudioEvents_RecordModeEventHandler m_RecordModeDelegate;

		public _DSmAudioEvents_SoundLengthEventHandler m_SoundLengthDelegate;

		public _DSmAudioEvents_SoundPositionEventHandler m_SoundPositionDelegate;

		public _DSmAudioEvents_StateEventHandler m_StateDelegate;

		public _DSmAudioEvents_VolumeEventHandler m_VolumeDelegate;

		public _DSmAudioEvents_DownloadLengthEventHandler m_DownloadLengthDelegate;

		public _DSmAudioEvents_SpokenInstructionEventHandler m_SpokenInstructionDelegate;

		public _DSmAudioEvents_BarcodeEventHandler m_BarcodeDelegate;

		/// <summary>
		/// Internal, so only code in this assembly creates helpers; the provider fills the cookie
		/// and one delegate after construction.
		/// </summary>
		internal _DSmAudioEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_ControlDeviceDelegate = null;
			this.m_EOSDelegate = null;
			this.m_ErrorDelegate = null;
			this.m_RecordModeDelegate = null;
			this.m_SoundLengthDelegate = null;
			this.m_SoundPositionDelegate = null;
			this.m_StateDelegate = null;
			this.m_VolumeDelegate = null;
			this.m_DownloadLengthDelegate = null;
			this.m_SpokenInstructionDelegate = null;
			this.m_BarcodeDelegate = null;
			return;
		}

		/// <summary>
		/// Callback entry point: with no ControlDevice delegate set, the call returns without
		/// effect, which is the normal path for helpers advised for other events.
		/// </summary>
		public void ControlDevice(SmXAudioControlDeviceEvent deviceEvent, SmXAudioControlDevice device)
		{
			if (this.m_ControlDeviceDelegate != null)
			{
				this.m_ControlDeviceDelegate(deviceEvent, device);
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Takes no arguments; the delegate is invoked with none.
		/// </summary>
		public void EOS()
		{
			if (this.m_EOSDelegate != null)
			{
				this.m_EOSDelegate();
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// The error value is passed to the delegate unchanged.
		/// </summary>
		public void Error(SmXAudioError error)
		{
			if (this.m_ErrorDelegate != null)
			{
				this.m_ErrorDelegate(error);
				return;
			}
			else
			{
				return;
			}
		}

		public void RecordMode(SmXRecordMode mode)
		{
			if (this.m_RecordModeDelegate != null)
			{
				this.m_RecordModeDelegate(mode);
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Length value is forwarded as received, with no range check here.
		/// </summary>
		public void SoundLength(int length)
		{
			if (this.m_SoundLengthDelegate != null)
			{
				this.m_SoundLengthDelegate(length);
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Position is forwarded as received; no comparison against any earlier SoundLength value
		/// is made.
		/// </summary>
		public void SoundPosition(int position)
		{
			if (this.m_SoundPositionDelegate != null)
			{
				this.m_SoundPositionDelegate(position);
				return;
			}
			else
			{
				return;
			}
		}

		public void State(SmXAudioState state)
		{
			if (this.m_StateDelegate != null)
			{
				this.m_StateDelegate(state);
				return;
			}
			else
			{
				return;
			}
		}

		public void Volume(int volume)
		{
			if (this.m_VolumeDelegate != null)
			{
				this.m_VolumeDelegate(volume);
				return;
			}
			else
			{
				return;
			}
		}

		public void DownloadLength(int length)
		{
			if (this.m_DownloadLengthDelegate != null)
			{
				this.m_DownloadLengthDelegate(length);
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Like EOS, a no-argument notification forwarded only when the delegate is set.
		/// </summary>
		public void SpokenInstruction()
		{
			if (this.m_SpokenInstructionDelegate != null)
			{
				this.m_SpokenInstructionDelegate();
				return;
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// The barcode string is handed to the delegate exactly as marshalled from the COM call,
		/// with no check.
		/// </summary>
		public void Barcode(string barcode)
		{
			if (this.m_BarcodeDelegate != null)
			{
				this.m_BarcodeDelegate(barcode);
				return;
			}
			else
			{
				return;
			}
		}
	}

	/// <summary>
	/// COM interface imported by GUID, not defined in managed code. FDual with FDispatchable means
	/// it can be called through its vtable or through IDispatch using the DispIds below.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.GuidAttribute("B55AA160-EF20-4BFB-9550-6051D317C0D6")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	public interface IAudioDevice
	{
		/// <summary>
		/// InternalCall with ComImport means the runtime supplies the body as a call into the COM
		/// object. Both strings are marshalled in only, as BSTRs.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		void SetRecordingDevice([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.InAttribute()]
		string user, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.InAttribute()]
		string deviceName);

		/// <summary>
		/// Same shape as SetRecordingDevice, with a different DispId, so the two calls are told
		/// apart only by their dispatch identifiers.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		void SetPlaybackDevice([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.InAttribute()]
		string user, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.InAttribute()]
		string deviceName);

		/// <summary>
		/// The settings string crosses to COM as an in-only BSTR; no managed code checks its
		/// content.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		void ConfigureRecordingDevice([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.InAttribute()]
		string Settings);

		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(6)]
		void ConfigurePlaybackDevice([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		[System.Runtime.InteropServices.InAttribute()]
		string Settings);
	}

	sealed partial class _DSmAudioEvents_EventProvider : _DSmAudioEvents_Event, System.IDisposable
	{
		/// <summary>
		/// Set once in the constructor; Init queries it for the connection point.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Sink helpers for all event types share this list, in the order they were added. It is
		/// null before the first add and again after the last helper is removed.
		/// </summary>
		System.Collections.ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means no connection is active; each add method checks this to decide whether Init
		/// must run first.
		/// </summary>
		System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Lazily fetches the connection point for the event interface and creates the helper list.
		/// It is called only from inside the locked add methods.
		/// </summary>
		void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint;
			connectionPoint = null;
			System.Guid eventsGuid;
			byte[] guidBytes;
			// System.Guid's byte-array constructor requires exactly 16 bytes and throws
			// ArgumentException otherwise.
			guidBytes = new byte[16];
			guidBytes[0] = 50;
			guidBytes[1] = 161;
			guidBytes[2] = 90;
			guidBytes[3] = 181;
			guidBytes[4] = 32;
			guidBytes[5] = 239;
			guidBytes[6] = 251;
			guidBytes[7] = 75;
			guidBytes[8] = 149;
			guidBytes[9] = 80;
			guidBytes[10] = 96;
			guidBytes[11] = 81;
			guidBytes[12] = 211;
			guidBytes[13] = 23;
			guidBytes[14] = 192;
			guidBytes[15] = 214;
			eventsGuid = new System.Guid(guidBytes);
			// A failing HRESULT surfaces as an exception. In that case m_ConnectionPoint stays
			// null and the list is never created, so the next add tries Init again.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
			this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)connectionPoint;
			// Created only after a connection point was found, so the list and m_ConnectionPoint
			// become non-null together.
			this.m_aEventSinkHelpers = new System.Collections.ArrayList();
			return;
		}

		/// <summary>
		/// Only stores the container; no COM call happens until the first handler is added. The
		/// cast throws InvalidCastException when the object does not support
		/// IConnectionPointContainer.
		/// </summary>
		public _DSmAudioEvents_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
			return;
		}

		/// <summary>
		/// Each call advises a new sink, even when the same handler is added twice. That handler is
		/// then invoked once per registration.
		/// </summary>
		public void add_ControlDevice(_DSmAudioEvents_ControlDeviceEventHandler handler)
		{
			// Locking on this serializes every add and remove, so Init, Advise and list updates
			// never interleave. The finally block below always releases the lock, even when Advise
			// or Init throws.
			System.Threading.Monitor.Enter(this);
			try
			{
				// The first add, and the first add after the list emptied, reconnects through
				// Init.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				// The cookie is stored only after Advise returns. An event the source raises in
				// between reaches a helper with no delegate set and is ignored.
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_ControlDeviceDelegate = handler;
				// Only reached when Advise succeeded; if Advise throws, the helper is not tracked
				// and nothing needs undoing here.
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Removing a handler that was never added, or is null, leaves everything as it was. A null
		/// handler fails the Equals test below for every helper.
		/// </summary>
		public void remove_ControlDevice(_DSmAudioEvents_ControlDeviceEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				// Null here means either no add ever ran or the last helper was already removed;
				// in both cases nothing is detached.
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					// Count is read before RemoveAt, so the count <= 1 test below still sees the
					// size the list had before this removal.
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Delegate equality compares target and method, so a new delegate
							// built from the same method and object still matches.
							if (sinkHelper.m_ControlDeviceDelegate != null && sinkHelper.m_ControlDeviceDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// True only when the removed helper was the last one. For example,
								// with count 1 the helper at index 0 is removed and unadvised,
								// then the connection point is released and both fields return to
								// null. The next add must call Init again.
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								// Only the first matching helper is removed, so a handler added
								// twice needs two removes.
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Same sequence as add_ControlDevice, with only the EOS delegate set on the new helper.
		/// </summary>
		public void add_EOS(_DSmAudioEvents_EOSEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_EOSDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Example: the list holds [A with a ControlDevice delegate, B with this EOS handler], so
		/// count is 2. Index 0 has no EOS delegate, so index moves to 1. B matches, is removed and
		/// unadvised, and because 2 &gt; 1 the connection stays open for A.
		/// </summary>
		public void remove_EOS(_DSmAudioEvents_EOSEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Helpers created for other events have a null EOS delegate and are
							// skipped by the null test before Equals is called.
							if (sinkHelper.m_EOSDelegate != null && sinkHelper.m_EOSDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Adding a null handler still advises a sink. Its Error callback does nothing, since the
		/// sink checks for null first.
		/// </summary>
		public void add_Error(_DSmAudioEvents_ErrorEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_ErrorDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// The scan stops at the first match or when index reaches the saved count, so each helper
		/// is visited at most once.
		/// </summary>
		public void remove_Error(_DSmAudioEvents_ErrorEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_ErrorDelegate != null && sinkHelper.m_ErrorDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								// Unadvise runs after the helper has left the list, so even if
								// Unadvise throws, the helper is no longer tracked.
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Record-mode handlers each get their own sink and cookie in the shared list.
		/// </summary>
		public void add_RecordMode(_DSmAudioEvents_RecordModeEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecordModeDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Only a helper whose RecordMode delegate equals the handler is touched; helpers for other
		/// events keep their connections.
		/// </summary>
		public void remove_RecordMode(_DSmAudioEvents_RecordModeEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_RecordModeDelegate != null && sinkHelper.m_RecordModeDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// SoundLength handlers follow the same lock, Init, Advise and store order as every other
		/// add method.
		/// </summary>
		public void add_SoundLength(_DSmAudioEvents_SoundLengthEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SoundLengthDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// An empty list is not possible here; it is set to null instead, so the 0 &lt; count check
		/// only guards the loop entry.
		/// </summary>
		public void remove_SoundLength(_DSmAudioEvents_SoundLengthEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SoundLengthDelegate != null && sinkHelper.m_SoundLengthDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Each position handler costs one Advise call and one list entry.
		/// </summary>
		public void add_SoundPosition(_DSmAudioEvents_SoundPositionEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SoundPositionDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// When the list empties here, the connection point is released even if it was first opened
		/// for a different event type.
		/// </summary>
		public void remove_SoundPosition(_DSmAudioEvents_SoundPositionEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SoundPositionDelegate != null && sinkHelper.m_SoundPositionDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Adds a state handler, reusing the connection point if one is already open.
		/// </summary>
		public void add_State(_DSmAudioEvents_StateEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_StateDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Matching by delegate equality means a different delegate instance for the same method
		/// and target removes the earlier registration.
		/// </summary>
		public void remove_State(_DSmAudioEvents_StateEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_StateDelegate != null && sinkHelper.m_StateDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Volume handlers are stored like all others; the int value reaches them unchanged through
		/// the sink.
		/// </summary>
		public void add_Volume(_DSmAudioEvents_VolumeEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_VolumeDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Stops after the first equal Volume delegate; any duplicate registration stays advised.
		/// </summary>
		public void remove_Volume(_DSmAudioEvents_VolumeEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_VolumeDelegate != null && sinkHelper.m_VolumeDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Adds a download-length handler through the same shared connection point.
		/// </summary>
		public void add_DownloadLength(_DSmAudioEvents_DownloadLengthEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_DownloadLengthDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Releasing the connection point here also nulls the list, so a later remove call on any
		/// event returns at the null check.
		/// </summary>
		public void remove_DownloadLength(_DSmAudioEvents_DownloadLengthEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_DownloadLengthDelegate != null && sinkHelper.m_DownloadLengthDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// A spoken-instruction handler gets its own sink, like every other event.
		/// </summary>
		public void add_SpokenInstruction(_DSmAudioEvents_SpokenInstructionEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_SpokenInstructionDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// The scan walks the helpers in insertion order, so the earliest matching registration is
		/// the one detached.
		/// </summary>
		public void remove_SpokenInstruction(_DSmAudioEvents_SpokenInstructionEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_SpokenInstructionDelegate != null && sinkHelper.m_SpokenInstructionDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Barcode is the last event type; its add follows the same steps as every other add.
		/// </summary>
		public void add_Barcode(_DSmAudioEvents_BarcodeEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DSmAudioEvents_SinkHelper sinkHelper;
				sinkHelper = new _DSmAudioEvents_SinkHelper();
				int cookie;
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_BarcodeDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// After this removal, if no helpers remain, the provider holds no COM connection until the
		/// next add.
		/// </summary>
		public void remove_Barcode(_DSmAudioEvents_BarcodeEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count;
					count = this.m_aEventSinkHelpers.Count;
					int index;
					index = 0;
					if (0 < count)
					{
						do
						{
							_DSmAudioEvents_SinkHelper sinkHelper;
							sinkHelper = (_DSmAudioEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (sinkHelper.m_BarcodeDelegate != null && sinkHelper.m_BarcodeDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							else
							{
								index = index + 1;
							}
						}
						while (index < count);
					}
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
			return;
		}

		/// <summary>
		/// Runs Finalize on this instance and then suppresses the finalizer queue entry, so that
		/// finalization work is not repeated later by the garbage collector.
		/// </summary>
		public void Dispose()
		{
			// C# does not allow calling Finalize directly, so it is looked up on System.Object and
			// invoked through reflection. For a virtual method, Invoke dispatches to the most
			// derived override.
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
			// Placed after the Finalize call, so finalization is suppressed only when that call
			// returned without throwing.
			System.GC.SuppressFinalize(this);
			return;
		}
	}
}
