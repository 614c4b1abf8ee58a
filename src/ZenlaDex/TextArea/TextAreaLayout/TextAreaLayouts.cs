namespace ZenlaDex.TextArea.TextAreaLayout
{
    /// <summary>
    /// Each comment gives the panel arrangement for that layout. The order sets the numeric values,
    /// so insert new layouts only at the end.
    /// </summary>
    public enum TextAreaLayouts
    {
        One, //one wide by full height
        Two, //two columns by full height
        Three, //three columns by full height
        Four, //standard quad layout 2 columns by two rows
        Five, //One wide on top Two columns on bottom
        Six //One full width by tall on left 2 columns by 2 rows on right
    }
}
