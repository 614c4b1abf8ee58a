namespace Interop.TalkStation
{
    using System.Runtime.InteropServices;

    // Delegates of the __CApplication events that TalkStation.cs does not declare; __CApplication_SinkHelper
    // (Interop.TalkStation_sink.cs) and the application's events use them. Each keeps the parameter list of its
    // __CApplication member.

    [ComVisible(false)]
    public delegate void __CApplication_ReportStateChangedExEventHandler([In][Out] ref int qReportState, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strReportID);

    [ComVisible(false)]
    public delegate void __CApplication_SpeechCommandEventHandler([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRule, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strPhrase, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strParsed, [In][Out] ref int qCmdID);

    [ComVisible(false)]
    public delegate void __CApplication_TalkStationEventActionEventHandler([In][MarshalAs(UnmanagedType.BStr)] string strAction);

    [ComVisible(false)]
    public delegate void __CApplication_SendToCorrectionistOccurrenceEventHandler([In][MarshalAs(UnmanagedType.BStr)] string orderList);

    [ComVisible(false)]
    public delegate void __CApplication_ClearOccurrenceEventHandler([In][MarshalAs(UnmanagedType.BStr)] string orderList);

    [ComVisible(false)]
    public delegate void __CApplication_DiscardOccurrenceEventHandler([In][MarshalAs(UnmanagedType.BStr)] string orderList);
}
