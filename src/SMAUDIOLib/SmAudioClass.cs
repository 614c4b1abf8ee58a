/*
 * Wraps a registered COM audio component for .NET: the runtime creates the native object from the
 * class GUID and sends every extern member below to it, so no method here has a managed body.
 * Callers reach it through the ISmAudio and SmAudio interfaces, because no class interface is
 * generated. Events raised by the component arrive through the _DSmAudioEvents source interface,
 * which managed code subscribes to via _DSmAudioEvents_Event. The class has no fields, so whatever
 * these calls change is held by the native component.
 */
namespace SMAUDIOLib
{
	using System.Runtime.CompilerServices;
	using System;
	using System.Runtime.InteropServices;


	/// <summary>
	/// ComImport with the Guid makes new SmAudioClass() ask COM for that CLSID. The
	/// ComSourceInterfaces string is the attribute's null-separated list of event interfaces, with
	/// a double null ending the list.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("F7D5B253-AE31-11D4-88B0-0008C7691C18"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("SMAUDIOLib._DSmAudioEvents\0\0")]
	public class SmAudioClass : ISmAudio, SmAudio, _DSmAudioEvents_Event
	{

		/// <summary>
		/// Each DispId is the dispatch identifier a late-bound IDispatch caller uses. A failing
		/// HRESULT from the component surfaces in .NET as an exception instead of a return code.
		/// </summary>
		[DispId(1)]
		public virtual extern void Initialize();
		[DispId(2)]
		public virtual extern void Deinitialize();
		[DispId(3)]
		public virtual extern void ActivateControlDevice();
		[DispId(4)]
		public virtual extern void DeactivateControlDevice();
		[DispId(5)]
		public virtual extern void NewFile();
		[DispId(6)]
		public virtual extern void OpenFile([MarshalAs(UnmanagedType.BStr)] string FileName);
		[DispId(7)]
		public virtual extern void SaveFile();
		[DispId(8)]
		public virtual extern void SaveFileAs([MarshalAs(UnmanagedType.BStr)] string NewFileName);
		[DispId(9)]
		public virtual extern void CloseFile();
		[DispId(10)]
		public virtual extern void Play();
		/// <summary>
		/// The units of From and To are defined by the native component; the same pair of int
		/// bounds is taken by DeleteFromTo and WindFromTo.
		/// </summary>
		[DispId(11)]
		public virtual extern void PlayFromTo(int From, int To);

		/// <summary>
		/// The argument is marshalled as a COM VARIANT, so any value that converts to one can be
		/// passed; its expected contents are checked only by the component.
		/// </summary>
		[DispId(13)]
		public virtual extern void PlayList([MarshalAs(UnmanagedType.Struct)] object PlayList);
		[DispId(14)]
		public virtual extern void Stop();
		[DispId(15)]
		public virtual extern void Record();
		[DispId(16)]
		public virtual extern void FastForward();
		[DispId(17)]
		public virtual extern void FastRewind();
		[DispId(18)]
		public virtual extern void DeleteFromTo(int From, int To);
		[DispId(19)]
		public virtual extern void UndoLastDelete();
		/// <summary>
		/// A get_ and set_ method that share one DispId form a single COM property; here DispId 20
		/// is AudioFeedback. TypeLibFunc(12) is the TypeLibFuncFlags combination FBindable (4) and
		/// FRequestEdit (8).
		/// </summary>
		[DispId(20), TypeLibFunc(12)]
		public virtual extern bool get_AudioFeedback();
		[TypeLibFunc(12), DispId(20)]
		public virtual extern void set_AudioFeedback([In] bool pVal);
		/// <summary>
		/// The setter for DispId 21 is declared here and its getter is declared far below, but both
		/// halves still form one AudioFormat property.
		/// </summary>
		[DispId(21)]
		public virtual extern void set_AudioFormat([In] SmXAudioFormat pVal);
		[DispId(22), TypeLibFunc(12)]
		public virtual extern int get_AutoBackspaceInterval();
		[TypeLibFunc(12), DispId(22)]
		public virtual extern void set_AutoBackspaceInterval([In] int pVal);
		/// <summary>
		/// This property takes parameters, so COM treats it as indexed: one boolean is stored per
		/// pair of control-device event and control source, and the setter's value comes last.
		/// </summary>
		[DispId(23), TypeLibFunc(12)]
		public virtual extern bool get_DefaultControlDeviceHandling(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource);
		[TypeLibFunc(12), DispId(23)]
		public virtual extern void set_DefaultControlDeviceHandling(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource, [In] bool pVal);
		[DispId(24), TypeLibFunc(12)]
		public virtual extern int get_EOSTime();
		[TypeLibFunc(12), DispId(24)]
		public virtual extern void set_EOSTime([In] int pVal);
		[DispId(25), TypeLibFunc(12)]
		public virtual extern bool get_FileModified();
		/// <summary>
		/// The string comes back as a COM BSTR, which the marshaller turns into a managed string.
		/// FileName has no setter.
		/// </summary>
		[TypeLibFunc(12), DispId(26)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_FileName();
		[TypeLibFunc(12), DispId(27)]
		public virtual extern int get_GlobalPlaybackSpeed();
		[TypeLibFunc(12), DispId(27)]
		public virtual extern void set_GlobalPlaybackSpeed([In] int pVal);
		[TypeLibFunc(12), DispId(28)]
		public virtual extern int get_GlobalTone();
		[DispId(28), TypeLibFunc(12)]
		public virtual extern void set_GlobalTone([In] int pVal);
		[TypeLibFunc(12), DispId(29)]
		public virtual extern int get_GlobalWaveVolume();
		[DispId(29), TypeLibFunc(12)]
		public virtual extern void set_GlobalWaveVolume([In] int pVal);
		/// <summary>
		/// Passed and returned as a plain IDispatch object, so .NET sees only object and must cast
		/// or use late binding to reach its members.
		/// </summary>
		[TypeLibFunc(12), DispId(30)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object get_ISmCorrection();
		[DispId(30), TypeLibFunc(12)]
		public virtual extern void set_ISmCorrection([In, MarshalAs(UnmanagedType.IDispatch)] object pVal);
		/// <summary>
		/// LastError is read-only and returns the component's own SmXAudioError enumeration, not an
		/// exception.
		/// </summary>
		[DispId(31)]
		public virtual extern SmXAudioError get_LastError();
		[DispId(32), TypeLibFunc(12)]
		public virtual extern int get_NotificationIntervalAudio();
		[TypeLibFunc(12), DispId(32)]
		public virtual extern void set_NotificationIntervalAudio([In] int pVal);
		[DispId(33), TypeLibFunc(12)]
		public virtual extern int get_NotificationIntervalPosLen();
		[DispId(33), TypeLibFunc(12)]
		public virtual extern void set_NotificationIntervalPosLen([In] int pVal);
		/// <summary>
		/// Unlike most properties here, OpenTempCopy carries no TypeLibFunc flags.
		/// </summary>
		[DispId(34)]
		public virtual extern bool get_OpenTempCopy();
		[DispId(34)]
		public virtual extern void set_OpenTempCopy([In] bool pVal);
		[DispId(35), TypeLibFunc(12)]
		public virtual extern SmXRecordMode get_RecordMode();
		[DispId(35), TypeLibFunc(12)]
		public virtual extern void set_RecordMode([In] SmXRecordMode pVal);
		[DispId(36)]
		public virtual extern int get_SoundLength();
		[DispId(37), TypeLibFunc(12)]
		public virtual extern int get_SoundPosition();
		[DispId(37), TypeLibFunc(12)]
		public virtual extern void set_SoundPosition([In] int pVal);
		[DispId(38)]
		public virtual extern SmXAudioState get_State();
		[DispId(39), TypeLibFunc(12)]
		public virtual extern int get_VORLevel();
		[DispId(39), TypeLibFunc(12)]
		public virtual extern void set_VORLevel([In] int pVal);
		[TypeLibFunc(12), DispId(40)]
		public virtual extern int get_WindingSpeed();
		[DispId(40), TypeLibFunc(12)]
		public virtual extern void set_WindingSpeed([In] int pVal);
		[DispId(41)]
		public virtual extern bool get_IsSomethingToUndo();
		[DispId(42)]
		public virtual extern void WindFromTo(int From, int To);
		[DispId(43)]
		public virtual extern int get_DownloadLength();
		[DispId(44)]
		public virtual extern bool get_IsDownloadComplete();
		[TypeLibFunc(12), DispId(45)]
		public virtual extern int get_NotificationIntervalDownloadLen();
		[DispId(45), TypeLibFunc(12)]
		public virtual extern void set_NotificationIntervalDownloadLen([In] int pVal);
		[TypeLibFunc(12), DispId(46)]
		public virtual extern bool get_OpenReadOnly();
		[DispId(46), TypeLibFunc(12)]
		public virtual extern void set_OpenReadOnly([In] bool pVal);
		/// <summary>
		/// A read-only indexed property: the enResource argument chooses which resource is queried.
		/// </summary>
		[DispId(47)]
		public virtual extern bool get_IsResourceAvailable([In] SmXAudioResource enResource);
		[TypeLibFunc(12), DispId(48)]
		public virtual extern int get_GlobalFootControlSerialPort();
		[DispId(48), TypeLibFunc(12)]
		public virtual extern void set_GlobalFootControlSerialPort([In] int pVal);
		[DispId(49)]
		public virtual extern void RecordPause();
		[TypeLibFunc(12), DispId(50)]
		public virtual extern SmXAudioLEDState get_LEDState();
		[DispId(50), TypeLibFunc(12)]
		public virtual extern void set_LEDState([In] SmXAudioLEDState pVal);
		[DispId(51)]

		public virtual extern void RecordSpokenInstruction();
		/// <summary>
		/// SpokenInstructionList is exchanged as a VARIANT in both directions, like the PlayList
		/// argument.
		/// </summary>
		[TypeLibFunc(12), DispId(52)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object get_SpokenInstructionList();
		[TypeLibFunc(12), DispId(52)]
		public virtual extern void set_SpokenInstructionList([In, MarshalAs(UnmanagedType.Struct)] object pVal);
		[DispId(53), TypeLibFunc(12)]
		public virtual extern SmXFileType get_NewFileType();
		[TypeLibFunc(12), DispId(53)]
		public virtual extern void set_NewFileType([In] SmXFileType pVal);
		[DispId(21), TypeLibFunc(12)]
		public virtual extern SmXAudioFormat get_AudioFormat();
		[DispId(54), TypeLibFunc(12)]
		public virtual extern SmXAudioWAVEFORMATEX get_CustomAudioFormat();
		/// <summary>
		/// The WAVEFORMATEX-style struct is passed by reference as the put value, while the getter
		/// returns it by value.
		/// </summary>
		[DispId(54), TypeLibFunc(12)]
		public virtual extern void set_CustomAudioFormat([In] ref SmXAudioWAVEFORMATEX pVal);
		[TypeLibFunc(12), DispId(55)]
		public virtual extern bool get_HandsFreeMode();
		[DispId(55), TypeLibFunc(12)]
		public virtual extern void set_HandsFreeMode([In] bool pVal);

		[TypeLibFunc(12), DispId(56)]
		public virtual extern bool get_AcousticRecordStandbyIndication();
		[TypeLibFunc(12), DispId(56)]
		public virtual extern void set_AcousticRecordStandbyIndication([In] bool pVal);
		[DispId(57), TypeLibFunc(12)]
		public virtual extern bool get_RecordStandbyAfterNewFile();
		[DispId(57), TypeLibFunc(12)]
		public virtual extern void set_RecordStandbyAfterNewFile([In] bool pVal);
		[TypeLibFunc(12), DispId(58)]
		public virtual extern bool get_ControlDeviceButtons(SmXAudioControlDevice ControlSource);
		[DispId(58), TypeLibFunc(12)]
		public virtual extern void set_ControlDeviceButtons(SmXAudioControlDevice ControlSource, [In] bool pVal);
		/// <summary>
		/// Password has only a setter, so no getter exists for it.
		/// </summary>
		[TypeLibFunc(12), DispId(59)]
		public virtual extern void set_Password([MarshalAs(UnmanagedType.BStr)] string A_1);
		/// <summary>
		/// The outcome is returned through the ref bool argument rather than a return value; its
		/// value on entry is passed to the component as well.
		/// </summary>
		[DispId(60), TypeLibFunc(12)]
		public virtual extern void FileEncrypted(ref bool pVal);
		[DispId(61), TypeLibFunc(12)]
		public virtual extern bool get_DeviceSettings(SmXDeviceSettings Settings);
		[DispId(61), TypeLibFunc(12)]
		public virtual extern void set_DeviceSettings(SmXDeviceSettings Settings, [In] bool pVal);
		/// <summary>
		/// LEDNumber picks the light and the two enums pick colour and blink rate; which numbers
		/// are valid is defined by the native component.
		/// </summary>
		[DispId(62)]
		public virtual extern void SetLED(int LEDNumber, SmXLEDColor color, SmXLEDBlinkFrequency frequency);
	}
}
