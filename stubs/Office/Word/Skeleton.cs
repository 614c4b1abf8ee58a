// SKELETON
namespace Microsoft.Office.Interop.Word
{
    public partial class Document : _Document { }
    public partial class Documents { }
    public partial class Range { }
    public partial class Selection { }
    public partial class Find { }
    public partial class Replacement { }
    public partial class Font { }
    public partial class Bookmark { }
    public partial class Bookmarks { }
    public partial class Field { }
    public partial class Fields { }
    public partial class Section { }
    public partial class Sections { }
    public partial class HeaderFooter { }
    public partial class HeadersFooters { }
    public partial class PageSetup { }
    public partial class Shape { }
    public partial class Shapes { }
    public partial class InlineShape { }
    public partial class InlineShapes { }
    public partial class Window { }
    public partial class Windows { }
    public partial class View { }
    public partial class Pane { }
    public partial class Panes { }
    public partial class Options { }
    public partial class Template { }
    public partial class Templates { }
    public partial class AddIn { }
    public partial class AddIns { }
    public partial class KeyBindings { }
    public partial class KeyBinding { }
    public partial class Table { }
    public partial class Tables { }
    public partial class Row { }
    public partial class Rows { }
    public partial class Column { }
    public partial class Columns { }
    public partial class Cell { }
    public partial class Cells { }
    public partial class Paragraphs { }
    public partial class Paragraph { }
    public partial class Words { }
    public partial class StoryRanges { }
    public partial class TablesOfContents { }
    public partial class TableOfContents { }
    public partial class Styles { }
    public partial class Style { }
    public partial class Variables { }
    public partial class Variable { }
    public partial class Dialogs { }
    public partial class Dialog { }
    public partial class Tasks { }
    public partial class Task { }
    public partial class System { }
    public partial class Zoom { }
    public partial class PictureFormat { }
    public partial class LinkFormat { }
    public abstract partial class _Application { }
    public partial class Application : _Application { }
    public partial class ApplicationClass : Application { }
    public abstract partial class _Document { }
}
