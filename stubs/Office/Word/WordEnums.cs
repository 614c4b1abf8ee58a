// Stand-in for the enumerations of Microsoft Word's object model (Microsoft.Office.Interop.Word) that the
// reporting code names; values as in Word's type library, only the members the code uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel { wdAlertsNone = 0, wdAlertsMessageBox = -2, wdAlertsAll = -1 }
    public enum WdArrangeStyle { wdTiled = 0, wdIcons = 1 }
    public enum WdBookmarkSortBy { wdSortByName = 0, wdSortByLocation = 1 }
    public enum WdBreakType { wdSectionBreakNextPage = 2, wdSectionBreakContinuous = 3, wdPageBreak = 7 }
    public enum WdCharacterCase { wdLowerCase = 0, wdUpperCase = 1 }
    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }
    public enum WdColorIndex { wdAuto = 0, wdBlack = 1 }
    public enum WdDefaultFilePath { wdDocumentsPath = 0, wdUserTemplatesPath = 2, wdWorkgroupTemplatesPath = 3, wdStartupPath = 8 }
    public enum WdFieldType
    {
        wdFieldEmpty = -1, wdFieldDate = 31, wdFieldCreateDate = 21, wdFieldTime = 32, wdFieldPage = 33,
        wdFieldNumPages = 26, wdFieldAutoText = 79, wdFieldAutoTextList = 89, wdFieldIncludePicture = 67
    }
    public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2 }
    public enum WdGoToItem { wdGoToBookmark = -1, wdGoToPage = 1 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1, wdHeaderFooterFirstPage = 2, wdHeaderFooterEvenPages = 3 }
    public enum WdKey { wdKeyC = 67, wdKeyControl = 512 }
    public enum WdKeyCategory { wdKeyCategoryNil = -1, wdKeyCategoryCommand = 1 }
    public enum WdMovementType { wdMove = 0, wdExtend = 1 }
    public enum WdOpenFormat { wdOpenFormatAuto = 0 }
    public enum WdPaperSize { wdPaperLetter = 2, wdPaperA4 = 7 }
    public enum WdProtectionType { wdNoProtection = -1, wdAllowOnlyRevisions = 0, wdAllowOnlyComments = 1, wdAllowOnlyFormFields = 2, wdAllowOnlyReading = 3 }
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }
    public enum WdSaveFormat { wdFormatDocument = 0, wdFormatTemplate = 1, wdFormatText = 2, wdFormatRTF = 6 }
    public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdPromptToSaveChanges = -2, wdSaveChanges = -1 }
    public enum WdSeekView { wdSeekMainDocument = 0, wdSeekPrimaryHeader = 1, wdSeekCurrentPageHeader = 9 }
    public enum WdSelectionType { wdNoSelection = 0, wdSelectionIP = 1, wdSelectionNormal = 2 }
    public enum WdSpecialPane { wdPaneNone = 0 }
    public enum WdStatistic { wdStatisticWords = 0, wdStatisticLines = 1, wdStatisticPages = 2, wdStatisticCharacters = 3, wdStatisticParagraphs = 4, wdStatisticCharactersWithSpaces = 5 }
    public enum WdTabLeader { wdTabLeaderSpaces = 0, wdTabLeaderDots = 1 }
    public enum WdTableFieldSeparator { wdSeparateByParagraphs = 0, wdSeparateByTabs = 1 }
    public enum WdTableFormat { wdTableFormatNone = 0, wdTableFormatGrid1 = 16 }
    public enum WdTocFormat { wdTOCTemplate = 0, wdTOCClassic = 1 }
    public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }
    /// <summary>
    /// Word's own WdUnits also has wdSentence = 3, which this stub lacks, so (WdUnits)3 prints as
    /// "3" here rather than "wdSentence" as it would in Word.
    /// </summary>
    public enum WdUnits { wdCharacter = 1, wdWord = 2, wdLine = 5, wdStory = 6, wdSection = 8, wdParagraph = 4 }
    public enum WdViewType { wdNormalView = 1, wdPrintView = 3 }
    public enum WdWindowState { wdWindowStateNormal = 0, wdWindowStateMaximize = 1, wdWindowStateMinimize = 2 }
}
