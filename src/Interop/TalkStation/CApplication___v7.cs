/*
 * Declares the managed view of a COM automation object so .NET code can call it: methods that take
 * order numbers, report and section IDs or window coordinates, and properties for report text,
 * codes, window placement and flags. Every member has no body, because the runtime's wrapper
 * supplies each one and forwards the call to the component, which keeps all state such as the
 * current report and selection. No InterfaceType is given, so the interface is dual: early-bound
 * calls use vtable slots in declaration order, and late-bound calls use the DispId on each member.
 * Reordering, inserting or removing members, or changing a DispId, sends calls to the wrong
 * member. CS0108, the warning for a member hiding an inherited one, is switched off for the whole
 * file.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

#pragma warning disable 108

namespace Interop.TalkStation
{
   /// <summary>
   /// ComImport with this Guid makes the runtime ask the COM object for exactly this interface ID
   /// when a wrapper is cast to the interface; if the object does not answer to it, the cast throws
   /// InvalidCastException.
   /// </summary>
   [ComImport, Guid("6B2454AF-D36F-45A4-BDF6-3C7C4F4E750C"), TypeLibType((short) 16)]
   public interface CApplication___v7
   {
      /// <summary>
      /// Each property repeats one DispId on itself and on both accessors. Late-bound get and set
      /// reach the component through that same ID with different invoke kinds, so the three numbers
      /// must stay equal. Strings cross as BSTRs in both directions, and the runtime allocates and
      /// frees the native copies.
      /// </summary>
      [DispId(0x68030033)]
      string ActiveSectionID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030033)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030033)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// Declared as a 16-bit short, so an int value needs a cast, and a cast wraps silently:
      /// (short)40000 becomes 40000 - 65536 = -25536.
      /// </summary>
      [DispId(0x68030032)]
      short ActiveSectionIndex { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030032)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030032)] [param: In] set; }
      /// <summary>
      /// No method here has PreserveSig, so a failing HRESULT from the component is raised as an
      /// exception, usually COMException. The int the caller gets is the method's own return value,
      /// not the HRESULT. All order numbers travel as one string, and the component decides how to
      /// split it.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030034)]
      int AddOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);
      /// <summary>
      /// A bool in a COM interface marshals as VARIANT_BOOL by default, so the component receives
      /// -1 for true and 0 for false.
      /// </summary>
      [DispId(0x68030031)]
      bool AllowLogOff { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030031)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030031)] [param: In] set; }
      [DispId(0x68030030)]
      bool AlwaysOnTop { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030030)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030030)] [param: In] set; }
      /// <summary>
      /// Read-only. Only a getter is declared, so assigning it is a compile error, and this side
      /// gives the returned int no meaning.
      /// </summary>
      [DispId(0x6803002f)]
      int AppState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002f)] get; }
      [DispId(0x6803002e)]
      string AssessmentCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002e)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      [DispId(0x6803002d)]
      string AssessmentDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002d)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// Optional together with DefaultParameterValue lets C# callers leave arguments out, and the
      /// default is filled in at each call site. AssignAttendingDlg() sends (-1, -1) and
      /// AssignAttendingDlg(100) sends (100, -1). A changed default reaches callers only when they
      /// are rebuilt.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030035)]
      int AssignAttendingDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);
      [DispId(0x6803002b)]
      bool AutoCreateTempOrders { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002b)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002b)] [param: In] set; }
      [DispId(0x6803002a)]
      bool AutoSaveReports { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002a)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803002a)] [param: In] set; }
      /// <summary>
      /// Takes no argument, so what it acts on is decided entirely by state inside the component.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030038)]
      int CloseCurrentReport();
      [DispId(0x68030029)]
      bool ContinuousReco { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030029)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030029)] [param: In] set; }
      /// <summary>
      /// Read-only count. This side does not relate it to the ICD9 indexer's valid range.
      /// </summary>
      [DispId(0x68030027)]
      int CountICD9s { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030027)] get; }
      [DispId(0x68030026)]
      int CountOrders { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030026)] get; }
      [DispId(0x68030025)]
      bool DictationMode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030025)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030025)] [param: In] set; }
      [DispId(0x68030024)]
      bool DigitalDictation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030024)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030024)] [param: In] set; }
      /// <summary>
      /// Same shape as CloseCurrentReport: no argument, and an int result that this side does not
      /// interpret.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003b)]
      int DiscardCurrentReport();
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003c)]
      int EditMacros();
      /// <summary>
      /// This member and the next two are read-only error details kept by the component. Reading
      /// them is an ordinary property call, separate from any exception raised for a failing
      /// HRESULT.
      /// </summary>
      [DispId(0x68030023)]
      string ErrorDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030023)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      [DispId(0x68030022)]
      int ErrorNumber { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030022)] get; }
      [DispId(0x68030021)]
      string ErrorSource { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030021)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// Calls are matched by vtable slot and DispId, never by member name. The lower-case names
      /// height, left, top and width therefore matter only to C# source.
      /// </summary>
      [DispId(0x68030020)]
      int height { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030020)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030020)] [param: In] set; }
      /// <summary>
      /// The interface's only C# indexer, because C# allows one per type. IndexerName makes the
      /// accessor get_ICD9 to other languages, while C# callers write app[i]. qIndex goes to the
      /// component unchecked, and a failing HRESULT there surfaces as an exception.
      /// </summary>
      [IndexerName("ICD9"), DispId(0x6803001f)]
      string this[[In] int qIndex] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803001f)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      [DispId(0x6803001c)]
      int left { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803001c)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803001c)] [param: In] set; }
      /// <summary>
      /// bAutoLogoff defaults to false, so LogOff() sends false.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003e)]
      int LogOff([In, Optional, DefaultParameterValue(false)] bool bAutoLogoff);
      /// <summary>
      /// All three arguments are strings in the order user ID, password, server. Swapping any two
      /// still compiles, so named arguments guard the order.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003003f)]
      int Logon([In, MarshalAs(UnmanagedType.BStr)] string strUserID, [In, MarshalAs(UnmanagedType.BStr)] string strPassword, [In, MarshalAs(UnmanagedType.BStr)] string strServer);
      [DispId(0x6803001b)]
      bool Microphone { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803001b)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803001b)] [param: In] set; }
      [DispId(0x6803001a)]
      int MonitorToShowOn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803001a)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803001a)] [param: In] set; }
      /// <summary>
      /// Four ints with no defaults. Because all four share one type, the compiler cannot catch a
      /// wrong order; named arguments such as qWidth: keep them straight.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030040)]
      int Move([In] int qLeft, [In] int qTop, [In] int qWidth, [In] int qHeight);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030041)]
      int NewReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);
      /// <summary>
      /// This and NumberOfYMonitors are independent read-write ints, and setting one does not touch
      /// the other on this side.
      /// </summary>
      [DispId(0x68030019)]
      int NumberOfXMonitors { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030019)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030019)] [param: In] set; }
      [DispId(0x68030018)]
      int NumberOfYMonitors { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030018)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030018)] [param: In] set; }
      /// <summary>
      /// Takes a single order number, while AddOrders, NewReport and SetOrders take a string that
      /// may hold several.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030047)]
      int OpenReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);
      /// <summary>
      /// A read-only property with a parameter. C# has room for only one indexer, so Order is
      /// exposed as a SpecialName get_ method that shares the property's DispId, and callers write
      /// app.get_Order(i).
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030017)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_Order([In] int qIndex);
      /// <summary>
      /// Same pattern as get_Order, but keyed by an order-number string instead of an int position.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030016)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_OrderStatus([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);
      [DispId(0x68030015)]
      string PatientID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030015)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030015)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      [DispId(0x68030014)]
      string recallInterval { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030014)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030014)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      [DispId(0x68030013)]
      string RecommendationCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030013)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030013)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      [DispId(0x68030012)]
      string RecommendationDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030012)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// This and ReportState are read-only. Each read goes back to the component, because nothing
      /// is cached in the wrapper.
      /// </summary>
      [DispId(0x68030010)]
      string ReportID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030010)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      [DispId(0x6803000f)]
      int ReportState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000f)] get; }
      /// <summary>
      /// ReportText and ReportTextRTF are separate properties with separate DispIds. Every read
      /// fetches the current value from the component, so a set on one is seen through the other
      /// only if the component links them.
      /// </summary>
      [DispId(0x6803000e)]
      string ReportText { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000e)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      [DispId(0x6803000d)]
      string ReportTextRTF { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000d)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000d)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// Like the other report actions, it takes no report argument and works on the component's
      /// current state.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003004c)]
      int SaveCurrentReport();
      [DispId(0x6803000b)]
      string Server { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000b)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000b)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// Same string argument shape as AddOrders, but a different DispId and slot, so the two
      /// cannot be swapped for each other.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030051)]
      int SetOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);
      [DispId(0x6803000a)]
      bool ShowActions { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000a)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803000a)] [param: In] set; }
      [DispId(0x68030009)]
      bool ShowHeader { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030009)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030009)] [param: In] set; }
      /// <summary>
      /// qMode has no default and must be given. qX and qY default to 0, so ShowResultsBox(m) sends
      /// (m, 0, 0).
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030052)]
      int ShowResultsBox([In] int qMode, [In, Optional, DefaultParameterValue(0)] int qX, [In, Optional, DefaultParameterValue(0)] int qY);
      [DispId(0x68030008)]
      bool ShowTSReco { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030008)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030008)] [param: In] set; }
      [DispId(0x68030007)]
      string Side { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030007)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030007)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      [DispId(0x68030006)]
      string SiteCode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030006)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030006)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// Same default pattern as AssignAttendingDlg: each omitted coordinate is sent as -1.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030053)]
      int SystemPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);
      /// <summary>
      /// Returns void, so a failing HRESULT, raised as an exception, is the only outcome to check.
      /// Releasing the managed wrapper is separate, done through Marshal.ReleaseComObject or
      /// garbage collection.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030054)]
      void Terminate();
      [DispId(0x68030005)]
      int top { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030005)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030005)] [param: In] set; }
      /// <summary>
      /// This and UserPreferenceDlg take the same two optional coordinates, with -1 for each
      /// omitted one.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030056)]
      int UserAdminDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030057)]
      int UserPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);
      /// <summary>
      /// Passes one procedures string. VirtualAddendum below adds the report text as a second
      /// string after it.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030058)]
      int VirtualReport([In, MarshalAs(UnmanagedType.BStr)] string strProcedures);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030059)]
      int VirtualAddendum([In, MarshalAs(UnmanagedType.BStr)] string strProcedures, [In, MarshalAs(UnmanagedType.BStr)] string strReportText);
      [DispId(0x68030004)]
      bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030004)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030004)] [param: In] set; }
      /// <summary>
      /// Read-only string, with no setter to write a file name through this interface.
      /// </summary>
      [DispId(0x68030002)]
      string WAVFileName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030002)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      [DispId(0x68030001)]
      int width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030001)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030001)] [param: In] set; }
      /// <summary>
      /// A plain int in both directions; this side places no limit on which values may be set.
      /// </summary>
      [DispId(0x68030000)]
      int WindowState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030000)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030000)] [param: In] set; }
      /// <summary>
      /// Read-only. Logon receives a user ID as an argument, but this property only reads a value
      /// from the component.
      /// </summary>
      [DispId(0x6803005b)]
      string UserID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6803005b)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// An indexed read-write property split into set_ and get_ methods that share one DispId. The
      /// setter takes the index first and the new value last (p1), which is where COM puts the
      /// assigned value. Declaring the setter before the getter fixes their vtable slots.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803006e)]
      void set_ActionEnabled([In] short nAction, [In] bool p1);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803006e)]
      bool get_ActionEnabled([In] short nAction);
      /// <summary>
      /// Same split pattern and slot order as ActionEnabled, under its own DispId.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803006d)]
      void set_ActionVisible([In] short nAction, [In] bool p1);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803006d)]
      bool get_ActionVisible([In] short nAction);
      /// <summary>
      /// Takes the report ID first and the section ID second. AudioToMP3, AudioToWAV and
      /// get_ReportTextEx put the section first. All of these are strings, so a swap compiles, and
      /// named arguments avoid it.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803006c)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_AttendingID([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID);
      /// <summary>
      /// Same argument order as get_AttendingID: report ID, then section ID, both optional.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803006b)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_Contributors([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID);
      /// <summary>
      /// Write-only. Only a setter is declared, so C# code cannot read the value back, and a caller
      /// that needs it must keep its own copy.
      /// </summary>
      [DispId(0x68030069)]
      string DefaultSectionID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030069)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      [DispId(0x68030068)]
      string Department { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030068)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68030068)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
      /// <summary>
      /// This and the other ...Wnd methods take no arguments and return an int that this side does
      /// not interpret.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030073)]
      int DictationWnd();
      /// <summary>
      /// strMacroName is optional; when it is omitted, the declared default string is sent.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003007c)]
      int InsertMacro([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strMacroName);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030084)]
      int OrderListWnd();
      /// <summary>
      /// With no argument, the default format string with its %...% placeholders is sent as is.
      /// What the placeholders turn into is decided by the component.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030064)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_PatientName([In, Optional, DefaultParameterValue("%patientLast%, %patientFirst%"), MarshalAs(UnmanagedType.BStr)] string strFormat);
      /// <summary>
      /// strOrder is optional. Any order number passed is forwarded unchanged.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030062)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_ReportIDEx([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strOrder);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030089)]
      int ReportListWnd();
      /// <summary>
      /// Unlike most properties, this pair is declared as methods, and the setter takes its value
      /// by ref. The component may therefore write a value back into the caller's variable, for
      /// example int n = 5; app.set_ReportSelLength(ref n). The getter is declared before the
      /// setter, and that order fixes their slots.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030061)]
      int get_ReportSelLength();
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030061)]
      void set_ReportSelLength([In, Out] ref int p0);
      /// <summary>
      /// Same by-ref setter shape and getter-then-setter slot order as ReportSelLength, under its
      /// own DispId.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030060)]
      int get_ReportSelStart();
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030060)]
      void set_ReportSelStart([In, Out] ref int p0);
      /// <summary>
      /// Optional order string, like get_ReportIDEx. A status for an order number alone comes from
      /// get_OrderStatus.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803005f)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_ReportStatus([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strOrder);
      /// <summary>
      /// strPassword is optional. It crosses as a BSTR like any other string.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030090)]
      int SignCurrentReport([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strPassword);
      /// <summary>
      /// All three arguments are optional and ordered section ID, report ID, file. To pass only the
      /// output file, use a named argument (strMP3File: path) so the earlier two take their
      /// defaults.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003009d)]
      int AudioToMP3([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strMP3File);
      /// <summary>
      /// Same argument order and defaults as AudioToMP3, with a WAV file as the third argument.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003009e)]
      int AudioToWAV([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strWAVFile);
      /// <summary>
      /// strReportID is passed by reference in both directions, so the component may overwrite the
      /// caller's string. Copy it first if the value passed in is still needed after the call.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x6803009b)]
      int get_CountSections([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr), Out] ref string strReportID);
      /// <summary>
      /// bDeleteReport defaults to true, so DeleteOrder(n) sends true; pass false explicitly to
      /// send false.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x600300a3)]
      int DeleteOrder([In, MarshalAs(UnmanagedType.BStr)] string strOrderNum, [In, Optional, DefaultParameterValue(true)] bool bDeleteReport);
      /// <summary>
      /// Mirrors DeleteOrder: bDeleteOrders defaults to true, so DeleteReport(id) sends true.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x600300a4)]
      int DeleteReport([In, MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(true)] bool bDeleteOrders);
      /// <summary>
      /// strSectionID is required and strReportID is optional. This is the section-first order also
      /// used by get_ReportTextRTFEx.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030096)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_ReportTextEx([In] [MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030095)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_ReportTextRTFEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);
      /// <summary>
      /// The section is picked by an int position here, not by ID. get_CountSections reads a count,
      /// but this side checks no range.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x68030093)]
      [return: MarshalAs(UnmanagedType.BStr)]
      string get_SectionID([In] int qSectionNdx, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);
      /// <summary>
      /// Takes no argument and acts on the component's current state, like the other report
      /// actions.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x600300cb)]
      int SendToCorrectionist();
      /// <summary>
      /// This bool and the next are read-write flags, marshalled as VARIANT_BOOL like the other
      /// bools here.
      /// </summary>
      [DispId(0x680300ce)]
      bool FocusState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300ce)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300ce)] [param: In] set; }
      [DispId(0x680300cd)]
      bool IntegrationState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300cd)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300cd)] [param: In] set; }
      /// <summary>
      /// Read-only string taken from the component on each read.
      /// </summary>
      [DispId(0x680300cc)]
      string TalkVersion { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300cc)] [return: MarshalAs(UnmanagedType.BStr)] get; }
      /// <summary>
      /// Read-only flag. No setter is declared, so assigning it does not compile.
      /// </summary>
      [DispId(0x680300cf)]
      bool HasTempOrder { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300cf)] get; }
      [DispId(0x680300d0)]
      bool IMPAXStudyNavigationSync { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300d0)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x680300d0)] [param: In] set; }
      /// <summary>
      /// All four arguments are by ref in both directions, so the component may change any of them,
      /// and a returned string replaces the caller's. Unlike most methods here it returns a short,
      /// so comparisons against int constants need care with the 16-bit range.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030108)]
      short TalkStationOperation([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp2, [In, Out] ref short nOpCode1, [In, Out] ref short nOpCode2);
   }
}
