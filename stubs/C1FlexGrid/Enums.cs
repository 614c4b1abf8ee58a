// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the enumerations the client names.
using System;

namespace C1.Win.C1FlexGrid
{
    [Flags]
    public enum SortFlags { None = 0, Ascending = 1, Descending = 2, AsDisplayed = 4, IgnoreCase = 8, UseColSort = 16 }
    public enum SelectionModeEnum { Default, Cell, CellRange, Column, ColumnRange, ListBox, Row, RowRange, MultiRange, MultiColumnRange, MultiRowRange }
    public enum FocusRectEnum { None, Light, Heavy, Solid, Raised, Inset }
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowResizingEnum { None, Columns, Rows, Both, ColumnsUniform, RowsUniform, BothUniform }
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn, Free }
    public enum KeyActionEnum { None, MoveDown, MoveAcross, MoveAcrossOut }
    public enum HighLightEnum { Never, Always, WithFocus }
    public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
    [Flags]
    public enum EditFlags { None = 0, AutoSearch = 1, CycleOnDoubleClick = 2, MultiCheck = 4, UseNumericEditor = 8, ExitOnLeftRightKeys = 16, DelayedCommit = 32, KeepSel = 64, KeyboardEdit = 128, ClickEdit = 256, NotSelectOnClick = 512, AllowEditing = 1024 }
    public enum DragModeEnum { Manual, Automatic, AutomaticCopy, AutomaticMove, Auto }
    public enum DropModeEnum { None, Manual, Automatic }
    public enum CheckEnum { None, Checked, Unchecked, Grayed, TSChecked, TSUnchecked, TSGrayed }
    public enum GlyphEnum { Ascending, Descending, Checked, Unchecked, Grayed, Collapsed, Expanded, ErrorInfo, DBCursor, DBAdd }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum AutoSearchEnum { None, FromTop, FromCursor, FromCode }
    public enum HitTestTypeEnum { None, Cell, ColumnHeader, RowHeader, TopLeftCell, ColumnResize, RowResize, ColumnFreeze, RowFreeze, Checkbox, OutlineBar, OutlineTree, EditButton, FilterIcon }
    public enum BorderStyleEnum { None, Flat, Double, Raised, Inset, Groove, Fillet, Dotted }
    public enum BorderDirEnum { Both, Horizontal, Vertical }
    public enum ImageAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, Scale, Stretch, Tile, Hide, TileStretch }
    [Flags]
    public enum DrawCellFlags { Background = 1, Border = 2, Content = 4, All = 7 }
    public enum CellStyleEnum { Normal, Alternate, Fixed, Highlight, Focus, Editor, Search, Frozen, EmptyArea, GrandTotal, Subtotal0, Subtotal1, Subtotal2, Subtotal3, Subtotal4, Subtotal5 }
    public enum NodeTypeEnum { Root, Parent, FirstChild, LastChild, FirstSibling, LastSibling, NextSibling, PreviousSibling }
    [Flags]
    public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, ButtonBar = 4, Leaf = 8, Simple = Lines | Symbols, SimpleLeaf = Simple | Leaf, Complete = Simple | ButtonBar, CompleteLeaf = Complete | Leaf }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, XpThemes, Flat }
}
